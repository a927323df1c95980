using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dark;

namespace Dark.Tests
{
	/// <summary>
	/// Writes a small synthetic map. Add tags (and strings or raw bytes), call Layout() when a
	/// meta needs file offsets or pointers, then Write(). File order: header (2048), Raw, string
	/// index, strings, file table, file table index, unicode block, strange strings, index
	/// (32-byte header, 16-byte entries, slack), the metas in tag order, padding. Tag 0 is a
	/// "matg" of 1024 bytes whose language records (+400) point at the empty unicode block.
	/// </summary>
	public class TestMap
	{
		public class Entry
		{
			public string Type, Path;
			public int Ident;
			public byte[] Meta;
			/// <summary>File offset of the meta, set by Layout().</summary>
			public int MetaOffset;
		}

		public const int PrimaryMagicConstant = 0x00800000;
		public const int SecondaryMagicConstant = 0x01000000;

		public List<Entry> Tags = new List<Entry>();
		public List<string> Strings = new List<string>();
		/// <summary>Bytes written at RawOffset (2048), e.g. internal raw data.</summary>
		public byte[] Raw = new byte[0];
		public int ScenarioID = -1;
		public string InternalName = "testmap";

		public int RawOffset = 2048, StringsIndex, StringsOffset, FileTableOffset, FileTableSize,
			FileTableIndexOffset, UnicodeOffset, StrangeOffset, IndexOffset, IndexSize, MetaStart, MetaEnd, FileSize;

		public int SecondaryMagic { get { return SecondaryMagicConstant - MetaStart; } }

		/// <summary>The value a meta stores to point at a file offset inside the metas.</summary>
		public int Pointer(int fileOffset) { return fileOffset + SecondaryMagic; }

		public TestMap()
		{
			Add("matg", "globals\\globals", new byte[1024]);
		}

		public Entry Add(string type, string path, byte[] meta)
		{
			Entry e = new Entry { Type = type, Path = path, Meta = meta, Ident = unchecked((int)0xE1740000) + Tags.Count * 0x10001 };
			Tags.Add(e);
			return e;
		}

		static int Pad(int n) { return (n + 511) / 512 * 512; }

		public void Layout()
		{
			int pos = Pad(RawOffset + Raw.Length);
			StringsIndex = pos;
			pos = Pad(pos + Strings.Count * 4);
			StringsOffset = pos;
			foreach (string s in Strings) pos += s.Length + 1;
			FileTableOffset = pos = Pad(pos);
			FileTableSize = 0;
			foreach (Entry e in Tags) FileTableSize += e.Path.Length + 1;
			FileTableIndexOffset = Pad(FileTableOffset + FileTableSize);
			UnicodeOffset = Pad(FileTableIndexOffset + Tags.Count * 4);
			StrangeOffset = UnicodeOffset + 512;
			IndexOffset = StrangeOffset + 512;
			IndexSize = Pad(32 + Tags.Count * 16 + 32);
			MetaStart = IndexOffset + IndexSize;
			pos = MetaStart;
			foreach (Entry e in Tags) { e.MetaOffset = pos; pos += e.Meta.Length; }
			MetaEnd = pos;
			FileSize = Pad(pos) + 512;
		}

		/// <summary>Writes the map to path, or to a new temporary folder, and returns its path.</summary>
		public string Write(string path = null)
		{
			Layout();
			if (path == null)
			{
				string dir = Path.Combine(Path.GetTempPath(), "DarkTests-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(dir);
				path = Path.Combine(dir, InternalName + ".map");
			}
			byte[] m0 = Tags[0].Meta;
			for (int l = 0; l < 8; l++)
			{
				// count, table size, index offset, table offset: all languages empty
				BitConverter.GetBytes(UnicodeOffset).CopyTo(m0, 400 + 28 * l + 8);
				BitConverter.GetBytes(UnicodeOffset).CopyTo(m0, 400 + 28 * l + 12);
			}

			using (BinaryWriter bw = new BinaryWriter(new FileStream(path, FileMode.Create)))
			{
				bw.Write(new byte[FileSize]);
				bw.Seek(0, SeekOrigin.Begin);
				bw.Write(Encoding.ASCII.GetBytes("daeh"));
				bw.Write(8); bw.Write(FileSize);
				bw.Seek(16, SeekOrigin.Begin);
				bw.Write(IndexOffset); bw.Write(IndexSize); bw.Write(MetaEnd - MetaStart); bw.Write(MetaEnd - MetaStart);
				At(bw, 32, "origin");
				At(bw, 288, "02.09.27.09809");
				bw.Seek(320, SeekOrigin.Begin); bw.Write(1);
				bw.Seek(340, SeekOrigin.Begin); bw.Write(0); bw.Write(StrangeOffset);
				int stringsSize = 0;
				foreach (string s in Strings) stringsSize += s.Length + 1;
				bw.Seek(352, SeekOrigin.Begin); bw.Write(0); bw.Write(Strings.Count); bw.Write(stringsSize); bw.Write(StringsIndex); bw.Write(StringsOffset);
				At(bw, 408, InternalName);
				At(bw, 444, "scenarios\\multi\\" + InternalName);
				bw.Seek(704, SeekOrigin.Begin);
				bw.Write(Tags.Count); bw.Write(FileTableOffset); bw.Write(FileTableSize); bw.Write(FileTableIndexOffset); bw.Write(0);
				At(bw, 2044, "toof");

				bw.Seek(RawOffset, SeekOrigin.Begin); bw.Write(Raw);

				int rel = 0;
				for (int i = 0; i < Strings.Count; i++)
				{
					bw.Seek(StringsIndex + i * 4, SeekOrigin.Begin); bw.Write(rel);
					At(bw, StringsOffset + rel, Strings[i]);
					rel += Strings[i].Length + 1;
				}

				rel = 0;
				for (int i = 0; i < Tags.Count; i++)
				{
					bw.Seek(FileTableIndexOffset + i * 4, SeekOrigin.Begin); bw.Write(rel);
					At(bw, FileTableOffset + rel, Tags[i].Path);
					rel += Tags[i].Path.Length + 1;
				}

				bw.Seek(IndexOffset, SeekOrigin.Begin);
				bw.Write(PrimaryMagicConstant); bw.Write(0); bw.Write(PrimaryMagicConstant);
				bw.Write(ScenarioID); bw.Write(Tags[0].Ident); bw.Write(0); bw.Write(Tags.Count);
				bw.Write(Encoding.ASCII.GetBytes("sgat"));
				foreach (Entry e in Tags)
				{
					char[] type = e.Type.ToCharArray();
					Array.Reverse(type);
					bw.Write(Encoding.ASCII.GetBytes(type));
					bw.Write(e.Ident); bw.Write(Pointer(e.MetaOffset)); bw.Write(e.Meta.Length);
				}
				foreach (Entry e in Tags)
				{
					bw.Seek(e.MetaOffset, SeekOrigin.Begin); bw.Write(e.Meta);
				}
			}
			return path;
		}

		static void At(BinaryWriter bw, int offset, string text)
		{
			bw.Seek(offset, SeekOrigin.Begin);
			bw.Write(Encoding.ASCII.GetBytes(text));
		}

		/// <summary>Loads a map as MapForm does, without a window.</summary>
		public static Map Load(string path)
		{
			Map map = new Map(new ToolStripProgressBar(), new ToolStripStatusLabel());
			map.Load(path);
			map.EndProgress();
			return map;
		}
	}
}
