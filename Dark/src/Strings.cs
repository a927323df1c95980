using System;
using System.IO;

namespace Dark
{
	public partial class Strings
	{
		public Map map;

		/// <summary>
		/// Reads the string table the header names (stringCount, stringsIndex, stringsOffset).
		/// </summary>
		public Strings(Map map, BinaryReader br) : this(br, map.header.stringCount, map.header.stringsIndex, map.header.stringsOffset)
		{
			this.map = map;
		}

		public void WriteString(int indx, string newString)
		{
			BinaryWriter bw = new BinaryWriter(new FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));
			bw.BaseStream.Position = offsetsList[indx];
			bw.Write(newString.ToCharArray());
			bw.Close();

			stringsList[indx] = newString;
		}
	}
}
