/*
 * Exports the selected raw bitmap chunk of the map as a DDS file, and writes a DDS file's pixels
 * back into that chunk. ExtractDDS takes the chunk's bytes, decodes them through map.bitm and puts
 * a header in front; DDS_Header.Generate builds that header, filling DDS_SurfaceDesc,
 * DDS_PixelFormat and DDS_Caps from the BitmapInfo. InjectDDS goes the other way: it skips the
 * 128-byte header, encodes the rest through map.bitm, overwrites the chunk in place and then
 * rewrites the BitmapInfo in the map file. Both methods assume map.bitm.selectedChunkIndex points
 * at the chunk that inf describes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace Dark
{
	/// <summary>
	/// Class for exporting and injecting DDS bitmaps
	/// </summary>
	public class DDS
	{
		/// <summary>
		/// Supplies the raw chunk table (map.rawData), the encoder and decoder (map.bitm) and the
		/// map file path used for writing.
		/// </summary>
		public Map map;

		public DDS(Map map)
		{ this.map = map; }

		/// <summary>
		/// Extracts the currently viewed bitmap as a DDS file at write path
		/// </summary>
		public void ExtractDDS(BitmapInfo inf, string writePath)
		{
			// FileMode.Create replaces any existing file at writePath.
			BinaryWriter bw = new BinaryWriter(new FileStream(writePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
			DDS_Header dds_Header = new DDS_Header();

			// MemoryStream.ToArray copies the whole stream whatever its current position, so the
			// full stored chunk is taken.
			byte[] imgBytes = map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].MS.ToArray();
			// The bytes from DecodeByteArray, not the stored chunk bytes, become the pixel data
			// that follows the header.
			imgBytes = map.bitm.DecodeByteArray(imgBytes, inf, 0, 0);

			// Generate must run before WriteStruct, because it sets Magic and Reserved1.
			// WriteStruct dereferences both, so a default header would throw a
			// NullReferenceException.
			dds_Header.Generate(ref inf);
			dds_Header.WriteStruct(ref bw);
			bw.Write(imgBytes);
			bw.Close();
		}

		/// <summary>
		/// Injects a dds file into the source map
		/// </summary>
		public bool InjectDDS(BitmapInfo inf, string readPath)
		{
			//Read files and get to pixels
			BinaryReader br = null; BinaryWriter bw = null;
			try
			{
				br = new BinaryReader(new FileStream(readPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
				DDS_Header dds_Header = new DDS_Header();

				// Reads exactly 128 bytes. A file shorter than that fails here with an
				// end-of-stream exception, which the catch below reports.
				dds_Header.ReadStruct(ref br);
				// A DDS header is the 4-byte magic plus a 124-byte surface description: 7 ints, 11
				// reserved ints, a 32-byte pixel format, 16 bytes of caps and one int. So the
				// pixels start at 4 + 28 + 44 + 32 + 16 + 4 = 128.
				br.BaseStream.Position = 128;
				// Everything from byte 128 to the end of the file, mipmaps included, is passed as
				// one array to EncodeByteArray.
				byte[] bin = map.bitm.EncodeByteArray(br.ReadBytes((int)br.BaseStream.Length - 128), inf, 0, 0);
				br.Close();

				// The pixels go to the file that holds the chunk: this map or an external one.
				RawLocations loc = map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].rawLocation;
				// Internal chunks are written into map.path. For any other location,
				// Globals.returnStreamFromType supplies the stream, and a null result means that
				// file could not be opened.
				FileStream pixelTarget = loc == RawLocations.Internal ? new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite) : Globals.returnStreamFromType(loc);
				if (pixelTarget == null)
				{ Globals.PerformExternalMapNotFoundError(); return false; }
				bw = new BinaryWriter(pixelTarget);

				#region Write Pixels
				// Original chunk size minus encoded size. For example, a 0x8000-byte chunk
				// replaced by 0x6000 bytes leaves 0x2000 bytes to zero-fill, while a 0x9000-byte
				// result gives a negative value and nothing is written.
				int difference = map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].Size - bin.Length;
				if (difference < 0)
				{ bw.Close(); MessageBox.Show("Invalid. Filesize is bigger than original", "", MessageBoxButtons.OK, MessageBoxIcon.Warning); return false; }
				// Pixels overwrite the chunk at its stored Offset and no chunk offset or size is
				// changed, which is why the new data must fit within Size.
				bw.BaseStream.Position = map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].Offset;
				bw.Write(bin);
				// Replaces the cached chunk bytes, so later reads of this chunk, such as a
				// following ExtractDDS, see the injected data. The cache holds only bin, without
				// the padding written below.
				map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].MS = new MemoryStream(bin);
				if (difference > 0)
				{
					// Zero fill covers the rest of the original Size, so no old pixel bytes remain
					// after the new data.
					byte[] dif = new byte[difference];
					bw.Write(dif);
				}
				#endregion

				#region Write Bitmap Info
				// Bitmap info is written only after the pixels, at inf.mapOffset in this map.
				if (loc != RawLocations.Internal)
				{ bw.Close(); bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)); }
				// The bitmap info lives in the map file. For an internal chunk the writer already
				// on map.path is reused; for an external chunk it was reopened on map.path above.
				bw.BaseStream.Position = inf.mapOffset;
				inf.WriteInfo(bw);
				#endregion
				bw.Close();
				// Returns true only when both the pixels and the bitmap info were written; each
				// other path returns false.
				return true;
			}
			catch (Exception e)
			{ if (br != null) br.Close(); if (bw != null) bw.Close(); MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning); return false; }
		}

		/// <summary>
		/// Bit values for the DDS header fields. The Generate methods combine them by addition,
		/// which equals OR only while each flag is added once to a field that starts at 0.
		/// </summary>
		private enum DDSEnum : int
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
		}

		/// <summary>
		/// Characters go through the writer's default UTF-8 encoding, so the ASCII magic "DDS "
		/// takes exactly 4 bytes on both read and write.
		/// </summary>
		public struct DDS_Header
		{
			public string Magic;
			public DDS_SurfaceDesc dds_SurfaceDesc;

			public void ReadStruct(ref BinaryReader br)
			{
				this.Magic = new string(br.ReadChars(4));
				dds_SurfaceDesc.ReadStruct(ref br);
			}

			public void WriteStruct(ref BinaryWriter bw)
			{
				bw.Write(this.Magic.ToCharArray());
				dds_SurfaceDesc.WriteStruct(ref bw);
			}

			public void Generate(ref BitmapInfo bi)
			{
				this.Magic = "DDS ";
				dds_SurfaceDesc.Generate(ref bi);
			}
		}

		/// <summary>
		/// The 124-byte body of the header; size_of_structure stores that count. ReadStruct and
		/// WriteStruct must keep the same field order.
		/// </summary>
		public struct DDS_SurfaceDesc
		{
			public int size_of_structure;
			public int flags;
			public int height;
			public int width;
			public int PitchOrLinearSize;
			public int depth;
			public int MipMapCount;
			public int[] Reserved1;
			public DDS_PixelFormat dds_PixelFormat;
			public DDS_Caps dds_Caps;
			public int Reserved2;

			public void ReadStruct(ref BinaryReader br)
			{
				this.size_of_structure = br.ReadInt32();
				this.flags = br.ReadInt32();
				this.height = br.ReadInt32();
				this.width = br.ReadInt32();
				this.PitchOrLinearSize = br.ReadInt32();
				this.depth = br.ReadInt32();
				this.MipMapCount = br.ReadInt32();
				// A defaulted struct leaves Reserved1 null, so it is allocated here with the 11
				// entries that WriteStruct expects.
				this.Reserved1 = new int[11];
				for (int i = 0; i < 11; i++) Reserved1[i] = br.ReadInt32();
				this.dds_PixelFormat.ReadStruct(ref br);
				this.dds_Caps.ReadStruct(ref br);
				this.Reserved2 = br.ReadInt32();
			}

			public void WriteStruct(ref BinaryWriter bw)
			{
				bw.Write(size_of_structure);
				bw.Write(flags);
				bw.Write(height);
				bw.Write(width);
				bw.Write(PitchOrLinearSize);
				bw.Write(depth);
				bw.Write(MipMapCount);
				for (int i = 0; i < 11; i++) bw.Write(Reserved1[i]);
				dds_PixelFormat.WriteStruct(ref bw);
				dds_Caps.WriteStruct(ref bw);
				bw.Write(Reserved2);
			}

			/// <summary>
			/// Adds flags to flags and dds_Caps.caps1 rather than assigning them, so it expects a
			/// freshly defaulted struct. A second call on the same value would add each flag twice
			/// and produce different bits.
			/// </summary>
			public void Generate(ref BitmapInfo bi)
			{
				Reserved1 = new int[11];
				size_of_structure = 124;
				flags = flags + (int)DDSEnum.DDSD_CAPS;
				flags = flags + (int)DDSEnum.DDSD_PIXELFORMAT;
				flags = flags + (int)DDSEnum.DDSD_HEIGHT;
				flags = flags + (int)DDSEnum.DDSD_WIDTH;
				// DXT formats get DDSD_LINEARSIZE and every other format gets DDSD_PITCH.
				switch (bi.bitmFormat)
				{
					case BitmapFormat.DXT1:
					case BitmapFormat.DXT2_3:
					case BitmapFormat.DXT4_5:
						flags = flags + (int)DDSEnum.DDSD_LINEARSIZE;
						break;
					default:
						flags = flags + (int)DDSEnum.DDSD_PITCH;
						break;
				}
				height = bi.Height;
				width = bi.Width;

				// bpp stays 0 for formats not listed here, including the DXT ones, so
				// PitchOrLinearSize becomes 0 for them.
				int bpp = 0;
				switch (bi.bitmFormat)
				{
					case BitmapFormat.R5G6B5:
					case BitmapFormat.A1R5G5B5:
					case BitmapFormat.A4R4G4B4:
						bpp = 16;
						break;
					case BitmapFormat.X8R8G8B8:
					case BitmapFormat.A8R8G8B8:
					case BitmapFormat.P8:
						bpp = 32;
						break;
				}

				// Row pitch in bytes: for example, Width 256 in A8R8G8B8 gives 256 * (32 / 8) =
				// 1024.
				PitchOrLinearSize = bi.Width * (bpp / 8);

				depth = 0;
				// The mipmap count is copied as is; DDSD_MIPMAPCOUNT is added only when it is
				// above 0.
				MipMapCount = bi.MipMapCount;
				if (MipMapCount > 0)
					flags = flags + (int)DDSEnum.DDSD_MIPMAPCOUNT;

				dds_PixelFormat.Generate(bi);
				dds_Caps.Generate(ref bi);
			}

		}

		/// <summary>
		/// The 32-byte pixel format block: seven ints plus the 4-character FourCC.
		/// </summary>
		public struct DDS_PixelFormat
		{
			public int size;
			public int Flags;
			public string FourCC;
			public int RGBBitCount;
			public int RBitMask;
			public int GBitMask;
			public int BBitMask;
			public int RGBAlphaBitMask;

			public void ReadStruct(ref BinaryReader br)
			{
				this.size = br.ReadInt32();
				this.Flags = br.ReadInt32();
				this.FourCC = new string(br.ReadChars(4));
				this.RGBBitCount = br.ReadInt32();
				this.RBitMask = br.ReadInt32();
				this.GBitMask = br.ReadInt32();
				this.BBitMask = br.ReadInt32();
				this.RGBAlphaBitMask = br.ReadInt32();
			}

			public void WriteStruct(ref BinaryWriter bw)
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

			public void Generate(BitmapInfo bi)
			{
				size = 32;
				Flags = 0;

				// Compressed formats are named by FourCC, with DXT2_3 written as DXT3 and DXT4_5
				// as DXT5. All other formats are flagged as RGB with four NUL characters as
				// FourCC.
				switch (bi.bitmFormat)
				{
					case BitmapFormat.DXT1:
						FourCC = "DXT1";
						Flags = Flags + (int)DDSEnum.DDPF_FOURCC;
						break;
					case BitmapFormat.DXT2_3:
						FourCC = "DXT3";
						Flags = Flags + (int)DDSEnum.DDPF_FOURCC;
						break;
					case BitmapFormat.DXT4_5:
						FourCC = "DXT5";
						Flags = Flags + (int)DDSEnum.DDPF_FOURCC;
						break;
					default:
						FourCC = "\0\0\0\0";
						Flags = Flags + (int)DDSEnum.DDPF_RGB;
						break;
				}

				switch (bi.bitmFormat)
				{
					case BitmapFormat.R5G6B5:
						RGBBitCount = 16;
						break;
					case BitmapFormat.A1R5G5B5:
					case BitmapFormat.A4R4G4B4:
						RGBBitCount = 16;
						Flags = Flags + (int)DDSEnum.DDPF_ALPHAPIXELS;
						break;
					case BitmapFormat.X8R8G8B8:
						RGBBitCount = 32;
						break;
					case BitmapFormat.A8R8G8B8:
					case BitmapFormat.P8:
						Flags = Flags + (int)DDSEnum.DDPF_ALPHAPIXELS;
						RGBBitCount = 32;
						break;
					default:
						RGBBitCount = 0;
						break;
				}

				// The masks mark each channel's bits in a pixel. For R5G6B5, red is bits 11-15
				// (0xF800), green bits 5-10 (0x7E0) and blue bits 0-4 (0x1F).
				switch (bi.bitmFormat)
				{
					case BitmapFormat.R5G6B5:
						RBitMask = 0xF800;
						GBitMask = 0x7E0;
						BBitMask = 0x1F;
						RGBAlphaBitMask = 0;
						break;
					case BitmapFormat.A1R5G5B5:
						RBitMask = 0x7C00;
						GBitMask = 0x3E0;
						BBitMask = 0x1F;
						RGBAlphaBitMask = 0x8000;
						break;
					case BitmapFormat.A4R4G4B4:
						RBitMask = 0xF00;
						GBitMask = 0xF0;
						BBitMask = 0x0F;
						RGBAlphaBitMask = 0xF000;
						break;
					case BitmapFormat.X8R8G8B8:
						RBitMask = 0xFF0000;
						GBitMask = 0xFF00;
						BBitMask = 0xFF;
						RGBAlphaBitMask = 0;
						break;
					case BitmapFormat.A8R8G8B8:
					case BitmapFormat.P8:
						RBitMask = 0xFF0000;
						GBitMask = 0xFF00;
						BBitMask = 0xFF;
						// 0xFF000000 is above int.MaxValue, so it is not used as a plain int
						// literal. Parsing the hex string with HexNumber yields that bit pattern
						// as the negative int -16777216.
						RGBAlphaBitMask = int.Parse("FF000000", System.Globalization.NumberStyles.HexNumber);
						break;
					default:
						RBitMask = 0;
						GBitMask = 0;
						BBitMask = 0;
						RGBAlphaBitMask = 0;
						break;
				}
			}
		}

		/// <summary>
		/// 16 bytes: caps1, caps2 and two reserved ints.
		/// </summary>
		public struct DDS_Caps
		{
			public int caps1;
			public int caps2;
			public int[] Reserved;

			public void ReadStruct(ref BinaryReader br)
			{
				this.caps1 = br.ReadInt32();
				this.caps2 = br.ReadInt32();
				this.Reserved = new int[2];
				this.Reserved[0] = br.ReadInt32();
				this.Reserved[1] = br.ReadInt32();
			}

			public void WriteStruct(ref BinaryWriter bw)
			{
				bw.Write(caps1);
				bw.Write(caps2);
				// The reserved ints are written as 0 whatever Reserved holds, so Reserved may stay
				// null after Generate.
				bw.Write(0);
				bw.Write(0);
			}

			/// <summary>
			/// TEXTURE and COMPLEX are added on every call, and MIPMAP only when bi.MipMapCount is
			/// above 0.
			/// </summary>
			public void Generate(ref BitmapInfo bi)
			{
				caps1 = caps1 + (int)DDSEnum.DDSCAPS_TEXTURE;
				if (bi.MipMapCount > 0)
					caps1 = caps1 + (int)DDSEnum.DDSCAPS_MIPMAP;

				caps1 = caps1 + (int)DDSEnum.DDSCAPS_COMPLEX;
				caps2 = 0;
			}
		}

	}
}
