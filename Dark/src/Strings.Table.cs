using System.IO;

namespace Dark
{
	/// <summary>
	/// The part of Strings that reads the string table; it needs no Map, so Bunker links it too.
	/// </summary>
	public partial class Strings
	{
		public string[] stringsList;
		public long[] offsetsList;

		/// <summary>
		/// Reads the string table: count int offsets at indexOffset, each relative to
		/// stringsOffset, where the zero-terminated strings lie.
		/// </summary>
		public Strings(BinaryReader br, int count, int indexOffset, int stringsOffset)
		{
			stringsList = new string[count];
			offsetsList = new long[count];

			br.BaseStream.Position = indexOffset;
			for (int i = 0; i < offsetsList.Length; i++)
				offsetsList[i] = stringsOffset + br.ReadInt32();

			for (int i = 0; i < offsetsList.Length; i++)
			{
				br.BaseStream.Position = offsetsList[i];
				string str = "";
				byte letter = br.ReadByte();
				while (letter != 0)
				{
					str += (char)letter;
					letter = br.ReadByte();
				} // read everything up until the null byte
				stringsList[i] = str;
			}
		}
	}
}
