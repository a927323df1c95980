/*
 * Reads the raw data chunks that a BSP or lightmap tag points to, and converts bitmap pixel data
 * to and from DDS files. BSPRaw and LightmapRaw each fill the inherited rawChunks list from blocks
 * in the tag's meta. A count and a pointer are read, the BSP's Magic is subtracted to get a file
 * position, and each element's offset/size pair becomes a RawDataChunk whose bytes are copied in
 * unless dontreadraw is set. DDS builds a 128-byte header from a ParsedBitmap's properties.
 * ExtractDDS writes that header plus a Meta chunk's pixels, and InjectDDS writes the pixels back
 * into the raw file and the new size and properties into the map's meta.
 */
using System;
using System.IO;
using System.Drawing.Imaging;

namespace Bunker
{
	/// <summary>
	/// Collects the raw chunks of one BSP tag: chunks of type bsp1, bsp2, then ltmp when the BSP
	/// has a lightmap, then bsp3 and bsp4, in that order.
	/// </summary>
	public class BSPRaw : RawDataContainer
	{
		public BSPRaw()
		{
			containerType = RawDataContainerType.BSP;
		}
		/// <summary>
		/// Walks the blocks in a fixed order (0xAC, 328, the lightmap through +8, 580, then 548). A
		/// chunk's position in rawChunks therefore depends on the element counts of every earlier
		/// block.
		/// </summary>
		public override void Read(int tagnumber, bool dontreadraw, int mapnum)
		{
			BinaryReader br = new BinaryReader(new FileStream(Map.mp[mapnum].mapLoc, FileMode.Open, FileAccess.Read, FileShare.Read));
			int bspIndex = Map.mp[mapnum].bsp.FindIndexByTagID(Map.mp[mapnum].tags.tagsList[tagnumber].Ident);
			br.BaseStream.Position = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset + 0xAC;
			int entries = br.ReadInt32();
			// Each block stores a count and then a pointer. The pointer is a memory address, and
			// subtracting the Magic of the BSP entry found for this tag's ident turns it into a
			// position in the map file.
			int reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
			int i = 0;
			// Elements are 176 bytes apart and the raw offset/size pair sits 40 bytes in. For
			// example, element 3 of a block at 5000 is read at 5000 + 528 + 40 = 5568.
			while (i < entries)
			{
				RawDataChunk rdc = new RawDataChunk();
				rdc.rawDataType = RawDataType.bsp1;
				// pointerMetaOffset is kept relative to the tag's MetaOffset so the pointer can be
				// relocated or rewritten later. Example: MetaOffset 1000, reflexiveOffset 5000, chunk 2
				// gives 5000 + 352 + 40 - 1000 = 4392.
				rdc.pointerMetaOffset = (reflexiveOffset + (i * 176) + 40) - Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
				br.BaseStream.Position = reflexiveOffset + (i * 176) + 40;
				rdc.offset = br.ReadInt32();
				rdc.size = br.ReadInt32();
				// An offset of -1 marks an element with no raw data. It is still added, with no
				// stream, so chunk indices stay in step with element indices.
				if (rdc.offset == -1)
					rawChunks.Add(rdc);
				else
				{
					// ParseSPointer splits the stored offset into a file position and the map it
					// lives in; rawLocation picks which file is opened below.
					RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
					if (!dontreadraw)
					{
						// The raw bytes can live in a different file from the map being read, so a
						// second reader is opened on the file that GetMapFromType returns for this
						// location.
						BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.Read));
						br2.BaseStream.Position = rdc.offset;
						// MS receives exactly size bytes from that position. With dontreadraw set,
						// only the offset, size and location are kept.
						rdc.MS = new MemoryStream(rdc.size);
						rdc.MS.Write(br2.ReadBytes(rdc.size), 0, rdc.size);
						br2.Close();
					}
					rawChunks.Add(rdc);
				}
				i++;
			}
			br.BaseStream.Position = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset + 328;
			entries = br.ReadInt32();
			reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
			i = 0;
			// Same walk as above, with 200-byte elements and the pair 40 bytes in.
			while (i < entries)
			{
				RawDataChunk rdc = new RawDataChunk();
				rdc.rawDataType = RawDataType.bsp2;
				rdc.pointerMetaOffset = reflexiveOffset + (i * 200) + 40 - Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
				br.BaseStream.Position = reflexiveOffset + (i * 200) + 40;
				rdc.offset = br.ReadInt32();
				rdc.size = br.ReadInt32();
				if (rdc.offset == -1)
					rawChunks.Add(rdc);
				else
				{
					RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
					if (!dontreadraw)
					{
						BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.Read));
						br2.BaseStream.Position = rdc.offset;
						rdc.MS = new MemoryStream(rdc.size);
						rdc.MS.Write(br2.ReadBytes(rdc.size), 0, rdc.size);
						br2.Close();
					}
					rawChunks.Add(rdc);
				}
				i++;
			}

			// Lightmap chunks are read only when the BSP entry names a lightmap (ident not -1) and
			// the pointer at MetaOffset + 8 is nonzero. The zero check comes before Magic is
			// subtracted, since after subtraction a zero pointer would look like a real position.
			if (Map.mp[mapnum].bsp.sbspInfoList[bspIndex].lightmap.Ident != -1)
			{
				br.BaseStream.Position = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset + 8;
				reflexiveOffset = br.ReadInt32();
				if (reflexiveOffset != 0)
				{
					reflexiveOffset -= Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
					// The pointer leads two levels deep: the block at +128 is followed, then the
					// block at +64 of its first element, whose 56-byte elements hold the pair 12
					// bytes in. This is the same path LightmapRaw takes from a lightmap tag's own
					// meta.
					br.BaseStream.Position = reflexiveOffset + 128;
					entries = br.ReadInt32();
					reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;

					br.BaseStream.Position = reflexiveOffset + 64;
					entries = br.ReadInt32();
					reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
					i = 0;
					while (i < entries)
					{
						RawDataChunk rdc = new RawDataChunk();
						rdc.rawDataType = RawDataType.ltmp;
						// These offsets are made relative to the BSP tag's MetaOffset even though
						// the elements are reached through the lightmap pointer.
						rdc.pointerMetaOffset = (reflexiveOffset + (i * 56) + 12) - Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
						br.BaseStream.Position = reflexiveOffset + (i * 56) + 12;
						rdc.offset = br.ReadInt32();
						rdc.size = br.ReadInt32();
						if (rdc.offset == -1)
							rawChunks.Add(rdc);
						else
						{
							RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
							if (!dontreadraw)
							{
								BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.Read));
								br2.BaseStream.Position = rdc.offset;
								rdc.MS = new MemoryStream(rdc.size);
								rdc.MS.Write(br2.ReadBytes(rdc.size), 0, rdc.size);
								br2.Close();
							}
							rawChunks.Add(rdc);
						}
						i++;
					}
				}
			}
			// Only the first element of the block at 580 is followed. Its nested block at +16
			// lists the chunks, 44 bytes apart, with the pair at the start of each element.
			br.BaseStream.Position = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset + 580;
			entries = br.ReadInt32();
			reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;

			br.BaseStream.Position = reflexiveOffset + 16;
			entries = br.ReadInt32();
			reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
			i = 0;
			while (i < entries)
			{
				RawDataChunk rdc = new RawDataChunk();
				rdc.rawDataType = RawDataType.bsp3;
				rdc.pointerMetaOffset = (reflexiveOffset + (i * 44)) - Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
				br.BaseStream.Position = reflexiveOffset + (i * 44);
				rdc.offset = br.ReadInt32();
				rdc.size = br.ReadInt32();
				if (rdc.offset == -1)
					rawChunks.Add(rdc);
				else
				{
					RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
					if (!dontreadraw)
					{
						BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.Read));
						br2.BaseStream.Position = rdc.offset;
						rdc.MS = new MemoryStream(rdc.size);
						rdc.MS.Write(br2.ReadBytes(rdc.size), 0, rdc.size);
						br2.Close();
					}
					rawChunks.Add(rdc);
				}
				i++;
			}
			br.BaseStream.Position = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset + 548;
			entries = br.ReadInt32();
			reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
			i = 0;
			// Unlike the other blocks, an element whose offset is -1 adds no chunk here and its
			// size is not read. After this block, rawChunks indices no longer match element
			// indices.
			while (i < entries)
			{
				RawDataChunk rdc = new RawDataChunk();
				rdc.rawDataType = RawDataType.bsp4;
				rdc.pointerMetaOffset = (reflexiveOffset + (i * 172) + 16) - Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
				br.BaseStream.Position = reflexiveOffset + (i * 172) + 16;
				rdc.offset = br.ReadInt32();
				if (rdc.offset == -1)
				{
				}
				else
				{
					rdc.size = br.ReadInt32();
					RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
					if (!dontreadraw)
					{
						BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.Read));
						br2.BaseStream.Position = rdc.offset;
						rdc.MS = new MemoryStream(rdc.size);
						rdc.MS.Write(br2.ReadBytes(rdc.size), 0, rdc.size);
						br2.Close();
					}
					rawChunks.Add(rdc);
				}
				i++;
			}
			br.Close();
		}
	}
    /// <summary>
    /// Collects the ltmp chunks of a lightmap tag. The BSP that references this lightmap is looked
    /// up, and that BSP's Magic converts the pointers.
    /// </summary>
    public class LightmapRaw : RawDataContainer
    {
        public LightmapRaw()
        {
            containerType = RawDataContainerType.LightMap;
        }
        public override void Read(int tagnumber, bool dontreadraw, int mapnum)
        {
            BinaryReader br = new BinaryReader(new FileStream(Map.mp[mapnum].mapLoc, FileMode.Open, FileAccess.Read, FileShare.Read));
            int bspIndex = Map.mp[mapnum].bsp.FindIndexByLightmapTagID(Map.mp[mapnum].tags.tagsList[tagnumber].Ident);
            // A lightmap that no BSP names yields an empty chunk list.
            if (bspIndex != -1)
            {
                // The walk matches the lightmap branch of BSPRaw.Read, but it starts at this tag's
                // own MetaOffset and makes pointerMetaOffset relative to it.
                int reflexiveOffset = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
                br.BaseStream.Position = reflexiveOffset + 128;
                int entries = br.ReadInt32();
                reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;

                br.BaseStream.Position = reflexiveOffset + 64;
                entries = br.ReadInt32();
                reflexiveOffset = br.ReadInt32() - Map.mp[mapnum].bsp.sbspInfoList[bspIndex].Magic;
                int i = 0;
                while (i < entries)
                {
                    RawDataChunk rdc = new RawDataChunk();
                    rdc.rawDataType = RawDataType.ltmp;
                    rdc.pointerMetaOffset = (reflexiveOffset + (i * 56) + 12) - Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
                    br.BaseStream.Position = reflexiveOffset + (i * 56) + 12;
                    rdc.offset = br.ReadInt32();
                    rdc.size = br.ReadInt32();
                    if (rdc.offset == -1)
                        rawChunks.Add(rdc);
                    else
                    {
                        RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
                        if (!dontreadraw)
                        {
                            BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.Read));
                            br2.BaseStream.Position = rdc.offset;
                            rdc.MS = new MemoryStream(rdc.size);
                            rdc.MS.Write(br2.ReadBytes(rdc.size), 0, rdc.size);
                            br2.Close();
                        }
                        rawChunks.Add(rdc);
                    }
                    i++;
                }
            }
            br.Close();
        }
    }
	/// <summary>
	/// Handles the DDS file layout: a four-character magic and a 124-byte surface description, 128
	/// bytes in all, followed by pixel data.
	/// </summary>
	public class DDS
	{
		public struct DDS_HEADER_STRUCTURE
		{
			public string magic;
			public DDSURFACEDESC2 ddsd;
			public void ReadStruct(ref BinaryReader BR)
			{
				magic = new string(BR.ReadChars(4));
				ddsd.readStruct(ref BR);
			}
			public void WriteStruct(ref BinaryWriter BW)
			{
				// A char array is written through the writer's encoding. For the four ASCII
				// characters used here, that is four bytes, matching ReadChars(4) on the read
				// side.
				BW.Write(magic.ToCharArray());
				ddsd.writeStruct(ref BW);
			}
			public void generate(ref ParsedBitmap.BitmapInfo bi)
			{
				magic = "DDS ";
				ddsd.generate(ref bi);
			}		
		}
    	/// <summary>
    	/// The fields add up to 124 bytes: seven ints (28), Reserved1 (44), pixel format (32), caps
    	/// (16) and Reserved2 (4). That total is the value generate puts in size_of_structure.
    	/// </summary>
    	public struct DDSURFACEDESC2
		{
			public int size_of_structure;
			public int flags;
			public int height;
			public int width;
			public int PitchOrLinearSize;
			public int depth;
			public int MipMapCount;
			public int[] Reserved1;
			public DDPIXELFORMAT ddfPixelFormat;
			public DDSCAPS2 ddsCaps;
			public int Reserved2;
			public void readStruct(ref BinaryReader br)
			{
				size_of_structure = br.ReadInt32();
				flags = br.ReadInt32();
				height = br.ReadInt32();
				width = br.ReadInt32();
				PitchOrLinearSize = br.ReadInt32();
				depth = br.ReadInt32();
				MipMapCount = br.ReadInt32();
				Reserved1 = new int[11];
				for (int i = 0; i < 11; i++) Reserved1[i] = br.ReadInt32();
				ddfPixelFormat.readStruct(ref br);
				ddsCaps.readStruct(ref br);
				Reserved2 = br.ReadInt32();
			}
			public void writeStruct(ref BinaryWriter bw)
			{
				bw.Write(size_of_structure);
				bw.Write(flags);
				bw.Write(height);
				bw.Write(width);
				bw.Write(PitchOrLinearSize);
				bw.Write(depth);
				bw.Write(MipMapCount);
				for (int i = 0; i < 11; i++) bw.Write(Reserved1[i]);
				ddfPixelFormat.writeStruct(ref bw);
				ddsCaps.writeStruct(ref bw);
				bw.Write(Reserved2);
			}
			/// <summary>
			/// Fills the descriptor from bitmap info. Flags are built with += on a field that
			/// starts at zero in a fresh struct, so each distinct bit acts like a bitwise OR.
			/// </summary>
			public void generate(ref ParsedBitmap.BitmapInfo bi)
			{
				// Reserved1 is allocated because writeStruct writes all eleven entries and needs
				// the array to exist.
				Reserved1 = new int[11];
				size_of_structure = 124;
				flags += (int)DDSEnum.DDSD_CAPS;
				flags += (int)DDSEnum.DDSD_PIXELFORMAT;
				flags += (int)DDSEnum.DDSD_HEIGHT;
				flags += (int)DDSEnum.DDSD_WIDTH;
				switch (bi.formatname)
				{
					case ParsedBitmap.BitmapType.BITM_FORMAT_DXT1:
					case ParsedBitmap.BitmapType.BITM_FORMAT_DXT2AND3:
					case ParsedBitmap.BitmapType.BITM_FORMAT_DXT4AND5:
						flags += (int)DDSEnum.DDSD_LINEARSIZE;
						break;
					default:
						flags += (int)DDSEnum.DDSD_PITCH;
						break;
				}
				
				height = bi.height;
				width = bi.width;
				int numBits = 0;
				switch (bi.formatname)
				{
					case ParsedBitmap.BitmapType.BITM_FORMAT_R5G6B5:
						numBits = 16;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A1R5G5B5:
						numBits = 16;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A4R4G4B4:
						numBits = 16;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_X8R8G8B8:
						numBits = 32;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A8R8G8B8:
						numBits = 32;
						break;
				}
				// Pitch is width times bytes per pixel; for example, a 256-wide A8R8G8B8 bitmap
				// gives 256 * 4 = 1024. DXT and P8 formats leave numBits at 0, so the field
				// becomes 0.
				PitchOrLinearSize = (bi.width * (numBits / 8));
				
				depth = 0;
				MipMapCount = bi.mipMapCount;
				// The mip count flag is set only when a count is present, matching the
				// DDSCAPS_MIPMAP check in DDSCAPS2.generate.
				if (MipMapCount > 0) flags += (int)DDSEnum.DDSD_MIPMAPCOUNT;

				ddfPixelFormat.generate(bi);
				ddsCaps.generate(ref bi);
			}
		};
		/// <summary>
		/// 32 bytes in all: seven ints plus the four-character FourCC.
		/// </summary>
		public struct DDPIXELFORMAT
		{
			public int size;
			public int Flags;
			public string FourCC;
			public int RGBBitCount;
			public int RBitMask;
			public int GBitMask;
			public int BBitMask;
			public int RGBAlphaBitMask;
			public void readStruct(ref BinaryReader br)
			{
				size = br.ReadInt32();
				Flags = br.ReadInt32();
				FourCC = new string(br.ReadChars(4));
				RGBBitCount = br.ReadInt32();
				RBitMask = br.ReadInt32();
				GBitMask = br.ReadInt32();
				BBitMask = br.ReadInt32();
				RGBAlphaBitMask = br.ReadInt32();
			}
			public void writeStruct(ref BinaryWriter bw)
			{
				bw.Write(size);
				bw.Write(Flags);
				bw.Write(FourCC.ToCharArray());
				bw.Write(RGBBitCount);
				bw.Write(RBitMask);
				bw.Write(GBitMask);
				bw.Write(BBitMask);
				bw.Write(RGBAlphaBitMask);
			}
			public void generate(ParsedBitmap.BitmapInfo bi)
			{
				size = 32;
				Flags = 0;
				// The first switch picks compressed (FourCC) or uncompressed (RGB) layout; the
				// second switch then adds the alpha bit for alpha-carrying formats.
				switch (bi.formatname)
				{
					case ParsedBitmap.BitmapType.BITM_FORMAT_DXT1:
						FourCC = "DXT1";
						Flags += (int)DDSEnum.DDPF_FOURCC;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_DXT2AND3:
						FourCC = "DXT3";
						Flags += (int)DDSEnum.DDPF_FOURCC;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_DXT4AND5:
						FourCC = "DXT5";
						Flags += (int)DDSEnum.DDPF_FOURCC;
						break;
					default:
						// Uncompressed formats get FourCC "0000" so that writeStruct still has
						// four characters to write.
						FourCC = "0000";
						Flags += (int)DDSEnum.DDPF_RGB;
						break;
				}
				switch (bi.formatname)
				{
					case ParsedBitmap.BitmapType.BITM_FORMAT_P8:
						RGBBitCount = 8;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_R5G6B5:
						RGBBitCount = 16;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A1R5G5B5:
						RGBBitCount = 16;
						Flags += (int)DDSEnum.DDPF_ALPHAPIXELS;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A4R4G4B4:
						RGBBitCount = 16;
						Flags += (int)DDSEnum.DDPF_ALPHAPIXELS;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_X8R8G8B8:
						RGBBitCount = 32;
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A8R8G8B8:
						Flags += (int)DDSEnum.DDPF_ALPHAPIXELS;
						RGBBitCount = 32;
						break;
					default:
						// Formats not listed here, including the DXT ones, get a bit count of 0,
						// and their masks are 0 in the next switch too.
						RGBBitCount = 0;
						break;
				}
				switch (bi.formatname)
				{
					case ParsedBitmap.BitmapType.BITM_FORMAT_R5G6B5:
						RBitMask = (0xF800);
						GBitMask = (0x07E0);
						BBitMask = (0x001F);
						RGBAlphaBitMask = (0);
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A1R5G5B5:
						RBitMask = (0x7C00);
						GBitMask = (0x03E0);
						BBitMask = (0x001F);
						RGBAlphaBitMask = (0x8000);
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A4R4G4B4:
						RBitMask = (0x0F00);
						GBitMask = (0x00F0);
						BBitMask = (0x000F);
						RGBAlphaBitMask = (0xF000);
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_X8R8G8B8:
						RBitMask = (0x00FF0000);
						GBitMask = (0x0000FF00);
						BBitMask = (0x000000FF);
						RGBAlphaBitMask = (0);
						break;
					case ParsedBitmap.BitmapType.BITM_FORMAT_A8R8G8B8:
						RBitMask = (0x00FF0000);
						GBitMask = (0x0000FF00);
						BBitMask = (0x000000FF);
						// The literal 0xFF000000 is a uint in C# and does not fit in an int, so
						// the mask is parsed from hex text. The result is the negative int whose
						// bits are FF000000.
						RGBAlphaBitMask = Convert.ToInt32("FF000000", 16);
						break;
					default:
						RBitMask = (0);
						GBitMask = (0);
						BBitMask = (0);
						RGBAlphaBitMask = (0);
						break;
				}
			}
		};
		public struct DDSCAPS2
		{
			public int caps1;
			public int caps2;
			public int[] Reserved;
			public void readStruct(ref BinaryReader br)
			{
				caps1 = br.ReadInt32();
				caps2 = br.ReadInt32();
				Reserved = new int[2];
				Reserved[0] = br.ReadInt32();
				Reserved[1] = br.ReadInt32();
			}
			/// <summary>
			/// Reserved is not written back; two zero ints go out instead. This lets a struct
			/// filled by generate, which never allocates Reserved, still be written.
			/// </summary>
			public void writeStruct(ref BinaryWriter bw)
			{
				bw.Write(caps1);
				bw.Write(caps2);
				bw.Write(0);
				bw.Write(0);
			}
			public void generate(ref ParsedBitmap.BitmapInfo bi)
			{
				caps1 += (int)DDSEnum.DDSCAPS_TEXTURE;
				if (bi.mipMapCount > 0) caps1 += (int)DDSEnum.DDSCAPS_MIPMAP;
				// TEXTURE and COMPLEX are set for every bitmap, and MIPMAP only when mipMapCount
				// is above zero.
				caps1 += (int)DDSEnum.DDSCAPS_COMPLEX;
				caps2 = 0;
			}
		};
		/// <summary>
		/// Bit values are grouped by the field they go into: DDSD_ for ddsd flags, DDPF_ for pixel
		/// format flags, DDSCAPS_ for caps1 and DDSCAPS2_ for caps2. Values repeat across groups,
		/// so each belongs only in its own field.
		/// </summary>
		enum DDSEnum : int
		{
			DDSD_CAPS = 0x00000001,
			DDSD_HEIGHT = 0x00000002,
			DDSD_WIDTH = 0x00000004,
			DDSD_PITCH = 0x00000008,
			DDSD_PIXELFORMAT = 0x00001000,
			DDSD_MIPMAPCOUNT = 0x00020000,
			DDSD_LINEARSIZE = 0x00080000,
			DDSD_DEPTH = 0x00800000,
			DDPF_ALPHAPIXELS = 0x00000001,
			DDPF_FOURCC = 0x00000004,
			DDPF_RGB = 0x00000040,
			DDSCAPS_COMPLEX = 0x00000008,
			DDSCAPS_TEXTURE = 0x00001000,
			DDSCAPS_MIPMAP = 0x00400000,
			DDSCAPS2_CUBEMAP = 0x00000200,
			DDSCAPS2_CUBEMAP_POSITIVEX = 0x00000400,
			DDSCAPS2_CUBEMAP_NEGATIVEX = 0x00000800,
			DDSCAPS2_CUBEMAP_POSITIVEY = 0x00001000,
			DDSCAPS2_CUBEMAP_NEGATIVEY = 0x00002000,
			DDSCAPS2_CUBEMAP_POSITIVEZ = 0x00004000,
			DDSCAPS2_CUBEMAP_NEGATIVEZ = 0x00008000,
			DDSCAPS2_VOLUME = 0x00200000
		};

		/// <summary>
		/// Writes one bitmap to a DDS stream. index selects both the raw chunk and the bitmap
		/// properties, so the two lists are read in the same order. 32-bit and 16-bit RGB formats
		/// pass through the Swizzler; other formats, such as DXT, are written as stored.
		/// </summary>
		public static void ExtractDDS(Meta m, ParsedBitmap pm, ref BinaryWriter bw, int index)
		{
			DDS_HEADER_STRUCTURE dds = new DDS_HEADER_STRUCTURE();
			byte[] fileData = m.raw.rawChunks[index].MS.ToArray();
			int width = pm.Properties[index].width;
			int height = pm.Properties[index].height;
			
			if (pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_A8R8G8B8 ||
				pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_X8R8G8B8)
			{
				fileData = new Swizzler().Swizzle(fileData, width, height, -1, 32, true);
			}
			if (pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_A1R5G5B5 ||
				pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_R5G6B5 ||
				pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_A4R4G4B4)
			{
				fileData = new Swizzler().Swizzle(fileData, width, height, -1, 16, true);
			}
			dds.generate(ref pm.Properties[index]);
			// SetLength(128) drops any earlier content past the header. The header is then written
			// at 0 and the pixels from 128 on, and the writer is closed here, closing the caller's
			// stream as well.
			bw.BaseStream.SetLength(128);
			bw.BaseStream.Position = 0;
			dds.WriteStruct(ref bw);
			bw.BaseStream.Position = 128;
			bw.Write(fileData);
			bw.Close();
		}
		/// <summary>
		/// Replaces one bitmap's pixels from a DDS stream. The pixel byte count is the stream
		/// length minus the 128-byte header; for example, a 65,664-byte file gives 65,536. Pixels
		/// are written over the chunk in place, then the map file receives the bitmap's properties
		/// and the new size.
		/// </summary>
		public static void InjectDDS(Meta m, ParsedBitmap pm, ref BinaryReader br, int index, int mapnum)
		{
			DDS_HEADER_STRUCTURE dds = new DDS_HEADER_STRUCTURE();
			dds.ReadStruct(ref br);
			int newSize = (int)(br.BaseStream.Length - 128);
			// Position is set to 0x80 explicitly, so the pixels are read starting right after the
			// fixed 128-byte header.
			br.BaseStream.Position = 0x80;
			byte[] pixelData = br.ReadBytes(newSize);
			// Export deswizzles; the pixels are swizzled back here.
			if(pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_A8R8G8B8 ||
				pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_X8R8G8B8)
				pixelData = new Swizzler().Swizzle(pixelData, pm.Properties[index].width, pm.Properties[index].height, -1, 32, false);
			if(pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_A1R5G5B5 ||
				pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_R5G6B5 ||
				pm.Properties[index].formatname == ParsedBitmap.BitmapType.BITM_FORMAT_A4R4G4B4)
				pixelData = new Swizzler().Swizzle(pixelData, pm.Properties[index].width, pm.Properties[index].height, -1, 16, false);
			// The file is chosen by the chunk's rawLocation, and FileMode.Open writes over
			// existing bytes at the chunk's offset without truncating the file.
			BinaryWriter bw = new BinaryWriter(new FileStream(Map.mp[mapnum].GetMapFromType(m.raw.rawChunks[index].rawLocation), FileMode.Open, FileAccess.Write, FileShare.Read));
			bw.BaseStream.Position = m.raw.rawChunks[index].offset;
			bw.Write(pixelData);
			bw.Close();
			BinaryWriter bw2 = new BinaryWriter(new FileStream(Map.mp[mapnum].mapLoc, FileMode.Open, FileAccess.Write, FileShare.Write));
			// Properties are written back at this bitmap's header position within the tag meta.
			bw2.BaseStream.Position = m.offset + pm.headersize + (index * 116);
			pm.Properties[index].Write(ref bw2);
			// The new byte count goes 0x18 past the chunk's pointer field in the meta. For
			// example, m.offset 10000 and pointerMetaOffset 300 write it at 10324.
			bw2.BaseStream.Position = m.offset + m.raw.rawChunks[index].pointerMetaOffset + 0x18;
			bw2.Write(newSize);
			bw2.Close();
		}
	}
}
