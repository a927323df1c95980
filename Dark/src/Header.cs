/*
 * Loads the map header's numeric fields and NUL-terminated strings from the caller's reader by
 * seeking to fixed offsets. WriteHeader later writes them into map.path through its own writer,
 * padding each string to its slot with zero bytes. The head and foot tags pass through map.Reverse
 * in both directions.
 */
using System;
using System.IO;

namespace Dark
{
	/// <summary>
	/// Header class. Fields mirror fixed byte offsets in the map header. The constructor reads
	/// them and WriteHeader writes them back at the same offsets, so a new field needs the same
	/// position in both.
	/// </summary>
	public class Header
	{
		public Map map;

		public string head;
		public string origin;
		public string internalName;
		public string buildDate;
		public string scenarioName;
		public string foot;

		public MapTypes mapType;

		public int version;
		public int filesize;
		public int indexOffset;
		public int indexSize;
		public int metaStart;
		public int metaSize;
		public int nonRawSize;
		public int mapTypeInt;
		public int strangeFileStringsSize;
		public int strangeFileStringsOffset;
		public int stringsOffset128;
		public int stringCount;
		public int stringsSize;
		public int stringsIndex;
		public int stringsOffset;
		public int fileTableCount;
		public int fileTableOffset;
		public int fileTableSize;
		public int fileTableIndexOffset;
		public int checksum;

		/// Header constructor
		public Header(Map map, BinaryReader br)
		{
			this.map = map;

			// head, and foot below, pass through map.Reverse here and again in WriteHeader before
			// being written.
			head = map.Reverse(new string(br.ReadChars(4)));
			version = br.ReadInt32();
			filesize = br.ReadInt32();
			// Skips the 4 bytes at 12-15 that follow filesize.
			br.BaseStream.Position = 16;
			indexOffset = br.ReadInt32();
			indexSize = br.ReadInt32();
			// metaStart is not stored in the header. It is derived as indexOffset + indexSize (for
			// example 0x1000 + 0x2000 = 0x3000), and WriteHeader does not write it.
			metaStart = indexOffset + indexSize;
			metaSize = br.ReadInt32();
			nonRawSize = br.ReadInt32();

			origin = "";
			// The string ends at the first NUL character the reader decodes. With no NUL, reading
			// continues to the end of the stream and throws.
			char letter = br.ReadChar();
			while (letter != '\0')
			{
				origin += letter;
				letter = br.ReadChar();
			} // read everything up until the null byte

			// origin starts at 32 (16 plus four ints) and WriteHeader gives it 256 bytes, ending
			// at 288, where buildDate begins.
			br.BaseStream.Position = 288;
			buildDate = "";
			letter = br.ReadChar();
			while (letter != '\0')
			{
				buildDate += letter;
				letter = br.ReadChar();
			} // read everything up until the null byte

			br.BaseStream.Position = 320;
			mapTypeInt = br.ReadInt32();
			// The cast does no range check, so a value not defined in MapTypes is kept as its
			// number.
			mapType = (MapTypes)mapTypeInt;

			br.BaseStream.Position = 340;
			strangeFileStringsSize = br.ReadInt32();
			strangeFileStringsOffset = br.ReadInt32();
			br.BaseStream.Position = 352;
			stringsOffset128 = br.ReadInt32();
			stringCount = br.ReadInt32();
			stringsSize = br.ReadInt32();
			stringsIndex = br.ReadInt32();
			stringsOffset = br.ReadInt32();

			br.BaseStream.Position = 408;
			internalName = "";
			letter = br.ReadChar();
			while (letter != '\0')
			{
				internalName += letter;
				letter = br.ReadChar();
			} // read everything up until the null byte

			br.BaseStream.Position = 444;
			scenarioName = "";
			letter = br.ReadChar();
			while (letter != '\0')
			{
				scenarioName += letter;
				letter = br.ReadChar();
			} // read everything up until the null byte

			br.BaseStream.Position = 704;
			fileTableCount = br.ReadInt32();
			fileTableOffset = br.ReadInt32();
			fileTableSize = br.ReadInt32();
			fileTableIndexOffset = br.ReadInt32();
			checksum = br.ReadInt32();
			br.BaseStream.Position = 2044;
			foot = map.Reverse(new string(br.ReadChars(4)));
		}

		/// Headerfunction to update the header. Call this function after making changes

		public void WriteHeader()
		{
			BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
			byte b = 0;
			int  amount;

			bw.Write(map.Reverse(head).ToCharArray());bw.Write(version);bw.Write(filesize);bw.BaseStream.Position = 16;bw.Write(indexOffset);bw.Write(indexSize);bw.Write(metaSize);bw.Write(nonRawSize);bw.Write(origin.ToCharArray());
			// Pads each string to its slot: origin 256, buildDate 32, internalName 32 and
			// scenarioName 256 bytes. amount counts characters, so it matches bytes only while
			// each character encodes to one byte. A longer string gets no padding and runs into
			// the following offsets.
			amount = 256 - origin.Length;
			for (int i = 0; i < amount; i++) bw.Write(b);
			bw.BaseStream.Position = 288; bw.Write(buildDate.ToCharArray());
			amount = 32 - buildDate.Length;
			for (int i = 0; i < amount; i++) bw.Write(b);
			bw.BaseStream.Position = 320; bw.Write(mapTypeInt);
 			bw.BaseStream.Position = 340; bw.Write(strangeFileStringsSize);bw.Write(strangeFileStringsOffset);
 			bw.BaseStream.Position = 352; bw.Write(stringsOffset128);bw.Write(stringCount);bw.Write(stringsSize);bw.Write(stringsIndex);bw.Write(stringsOffset);
			bw.BaseStream.Position = 408; bw.Write(internalName.ToCharArray());
			amount = 32 - internalName.Length;
			for (int i = 0; i < amount; i++) bw.Write(b);
			bw.BaseStream.Position = 444; bw.Write(scenarioName.ToCharArray());
			amount = 256 - scenarioName.Length;
			for (int i = 0; i < amount; i++) bw.Write(b);
			// checksum is written back as held in the field; nothing in this method recomputes it.
			bw.BaseStream.Position = 704; bw.Write(fileTableCount);bw.Write(fileTableOffset);bw.Write(fileTableSize);bw.Write(fileTableIndexOffset);bw.Write(checksum);
			bw.BaseStream.Position = 2044; bw.Write(map.Reverse(foot).ToCharArray());
			bw.Close();
		}
	}
}
