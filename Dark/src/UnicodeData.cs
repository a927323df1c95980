/*
 * Loads the string tables of eight language slots from the first tag's meta, turning each byte
 * string into text with escapes expanded. Each slot's header gives a string count, the table size
 * and the offsets of an index and a table. Every string's length comes from the gap to the next
 * index offset, so strings are read one after another from the table start.
 */
using System;
using System.IO;

namespace Dark
{
	public class UnicodeData : RawDataHandler
	{
		public Map map;
		/// <summary>
		/// One slot per Language value 0–7; every slot is read from the file, even when its count
		/// is zero.
		/// </summary>
		public Lang[] langs = new Lang[8]; //max of 8 languages

		public UnicodeData(Map map)
		{
			this.map = map;

			using BinaryReader br = new BinaryReader(new FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));
			// Slot headers start 400 bytes into the first tag's meta and are 28 bytes apart; only
			// the first 16 bytes of each are read.
			int UStrPtr = map.tags.tagsList[0].MetaOffset + 400;


			for (int q = 0; q < 8; q++)
			{
				br.BaseStream.Position = UStrPtr + (28 * q);
				langs[q].language = (Language)q;
				langs[q].stringCount = br.ReadInt32();
				langs[q].tableSize = br.ReadInt32();
				// Records where the index pointer sits, so it can be written back later.
				langs[q].indexPointerOffset = br.BaseStream.Position;
				langs[q].indexOffset = br.ReadInt32();
				langs[q].tableOffset = br.ReadInt32();
				langs[q].IDSizes = new IDSize[langs[q].stringCount];
				langs[q].UniStrings = new UniString[langs[q].stringCount];


				//go the index to read id's and relative string offsets
				br.BaseStream.Position = langs[q].indexOffset;
				for (int v = 0; v < langs[q].stringCount; v++)
				{
					// Each index entry is 8 bytes: a 16-bit ID, an ignored byte, a size byte, then
					// the string's offset within the table.
					langs[q].IDSizes[v] = new IDSize(br.ReadInt16(), br.ReadByte(), br.ReadByte());
					langs[q].UniStrings[v] = new UniString(br.ReadInt32());
				}

				br.BaseStream.Position = langs[q].tableOffset;//goto the beginning of the table to read the actual string

				for (int w = 0; w < langs[q].stringCount; w++)
				{
					// if the string is the last string in the lang group...
					if (w + 1 == langs[q].stringCount)
						langs[q].UniStrings[w].Length = langs[q].tableSize - langs[q].UniStrings[w].Offset - 1;
					else
						langs[q].UniStrings[w].Length = langs[q].UniStrings[w + 1].Offset - langs[q].UniStrings[w].Offset - 1;

					for (int x = 0; x < langs[q].UniStrings[w].Length; x++)
					{
						byte tempChar = br.ReadByte();

						switch (tempChar)
						{
							case 0xEE:
								{
									// 0xEE starts a 2-byte code looked up in Globals.uniDwords; x
									// grows by 2 more so the string's bytes still add up to its
									// length.
									short num = br.ReadInt16();
									x += 2;
									int index = Array.IndexOf(Globals.uniDwords, num);

									if (index == -1)
										langs[q].UniStrings[w].uString += "[ ? ]";//specify an unknown variable
									else
										langs[q].UniStrings[w].uString += Globals.uniTranslations[index];
									break;
								}
							case 0x0D:
								{
									// 0x0D skips the byte that follows it and adds a visible "
									// \r\n " marker instead of a real line break.
									br.BaseStream.Position += 1;
									x++;
									langs[q].UniStrings[w].uString += " \\r\\n ";
									break;
								}
							default:
								{
									langs[q].UniStrings[w].uString += (char)tempChar;
									break;
								}
						}
					}

					// Skips the terminator so the next string starts where its offset expects.
					br.BaseStream.Position += 1;
				}
			}

			Loaded = true;
		}
	}

	public struct DwordTranslation
	{
		public short Dword;
		public string Translation;

		public DwordTranslation(short Dword, string Translation)
		{
			this.Dword = Dword;
			this.Translation = Translation;
		}
	}

	public struct IDSize
	{
		public int ID;
		public byte SizeMayb;
		/// <summary>
		/// The middle byte is read only to keep the entry layout, and is thrown away.
		/// </summary>
		public IDSize(int iID, byte uselessByte, byte iSize)
		{
			ID = iID;
			SizeMayb = iSize;
		}
	}

	public struct UniString
	{
		public int Offset; //offset of the string within the table
		public string uString; //string is held here
		public int Length;

		public UniString(int iOffset)
		{
			Offset = iOffset;
			uString = "";
			Length = 0;
		}
	}
}
