using System;
using System.IO;

namespace Dark
{
	public class Strings
	{
		public Map map;
		public string[] stringsList;
		public long[] offsetsList;

		/// <summary>
		/// Reads the string table: header.stringCount int offsets at header.stringsIndex, each
		/// relative to header.stringsOffset, where the zero-terminated strings lie.
		/// </summary>
		public Strings(Map map, BinaryReader br)
		{
			this.map = map;
			stringsList = new string[map.header.stringCount];
			offsetsList = new long[map.header.stringCount];

			br.BaseStream.Position = map.header.stringsIndex;
			for (int i = 0; i < offsetsList.Length; i++)
				offsetsList[i] = map.header.stringsOffset + br.ReadInt32();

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
