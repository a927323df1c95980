namespace Dark
{
	/// <summary>
	/// Image indices of the tag trees' image list: 0 the map, 1 a group, 2 a tag, 4 "{NONE}".
	/// </summary>
	public enum TreeViewIconProviderIndices { CLOSED_TAG_GROUP = 1, CLOSED_TAG = 2 }
}
