namespace Dark
{
	/// <summary>
	/// One colour of a lightmap palette, stored as r, g, b, a bytes.
	/// </summary>
	public class PaletteColor
	{
		public int r, g, b, a;
	}
}
