namespace Dark
{
	/// <summary>
	/// The file a raw block lives in: the map itself or one of the three external maps
	/// (the top two bits of a raw pointer).
	/// </summary>
	public enum RawLocations { Internal, MainMenu, Shared, Single_Player_Shared }
}
