namespace Dark
{
	/// <summary>
	/// A model piece and its permutations (LODInfo).
	/// </summary>
	public struct LODPieceInfo
	{
		public string Name;
		public LODPermutationInfo[] Permutation;
	}

	public struct LODPermutationInfo
	{
		public string Name;
	}

	/// <summary>
	/// A permutation of a model (HlmtInfo).
	/// </summary>
	public struct HlmtPermutationInfo
	{
		public string Name;
	}
}
