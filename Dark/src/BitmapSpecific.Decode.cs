/*
 * Turns the raw pixel data of one bitmap into a System.Drawing.Bitmap.
 * DecodeByteArrayAndReturnBitmap first sends the bytes through the DXT decoder or, when flagged,
 * the swizzler, depending on the format. It converts most formats to 32 bits a pixel and sets the
 * row stride in bytes, then checks that the buffer covers every row and copies it into a new
 * Bitmap. P8 looks up a 256-entry palette read lazily from a file beside the program. BitmapInfo
 * reads the 24-byte header, widening Width to a multiple of 8, and narrows it back when written.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dark
{
	/// <summary>
	/// The image-decoding part of BitmapSpecific, kept apart so Menu Menu Menu can link it.
	/// </summary>
	public partial class BitmapSpecific
	{
		public Map map;
		public DecodeDXT decodeDXT = new DecodeDXT();
		public Swizzler swizzler = new Swizzler();
		/// <summary>
		/// Filled once by LoadHalo2Palette, with H2PaletteLoaded marking that it is ready.
		/// </summary>
		public ImageLib.RGBA_ByteColor[] H2Palette;
		public bool H2PaletteLoaded = false;

		public BitmapSpecific(Map map)
		{
			this.map = map;
			// Runs only if another part of this class implements CreateDDS; otherwise the call
			// does nothing.
			CreateDDS();
		}

		/// <summary>
		/// Dark creates its DDS here (BitmapSpecific.cs); a program without DDS leaves it out.
		/// </summary>
		partial void CreateDDS();

		public void LoadHalo2Palette()
		{
			// Read from H2Palette.pal in the program's folder: 256 entries of four bytes, 1024
			// bytes in all, each stored as r, g, b, a.
			BinaryReader br = new BinaryReader(new FileStream(Application.StartupPath + "\\H2Palette.pal", System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));
			H2Palette = new ImageLib.RGBA_ByteColor[256];

			for (int i = 0; i < 256; i++)
			{
				H2Palette[i].r = br.ReadByte();
				H2Palette[i].g = br.ReadByte();
				H2Palette[i].b = br.ReadByte();
				H2Palette[i].a = br.ReadByte();
			}

			br.Close();
			// Set only after all 256 entries are read, so a file that ends early throws here and
			// the next P8 decode tries again.
			H2PaletteLoaded = true;
		}

		public Bitmap DecodeByteArrayAndReturnBitmap(byte[] byteArray, BitmapInfo bitmapInfo, int visChunkIndx, int ID)
		{
			// Starts as the pixel count of a row; each case multiplies it by the bytes a pixel
			// takes in the output, so a 16-wide DXT1 image gets 64.
			int stride = bitmapInfo.Width;


			// Set appropriate pixel format
			System.Drawing.Imaging.PixelFormat pf = System.Drawing.Imaging.PixelFormat.Undefined;

			switch (bitmapInfo.bitmFormat)
			{
				case BitmapFormat.DXT1:
					{
						// The DXT decoders return 4 bytes a pixel, hence stride times 4 in these
						// three cases.
						byteArray = decodeDXT.DecodeDXT1(bitmapInfo.Height, bitmapInfo.Width, byteArray);
						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.DXT2_3:
					{
						byteArray = decodeDXT.DecodeDXT23(bitmapInfo.Height, bitmapInfo.Width, byteArray);
						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.DXT4_5:
					{
						byteArray = decodeDXT.DecodeDXT45(bitmapInfo.Height, bitmapInfo.Width, byteArray);
						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.A8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 32, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.X8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.Width, bitmapInfo.Height, -1, 32, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.A4R4G4B4:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
						break;
					}
				case BitmapFormat.Unknown:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, 0, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

						// Two source bytes a pixel become four: the second byte fills the first
						// three output bytes and the first byte the fourth, which is alpha in
						// Format32bppArgb's memory order.
						int len = byteArray.Length / 2, temp;
						byte[] tempArray = new byte[len * 4];

						for (int i = 0; i < len; i++)
						{
							temp = i * 2;
							tempArray[temp * 2] = byteArray[temp + 1];
							tempArray[temp * 2 + 1] = byteArray[temp + 1];
							tempArray[temp * 2 + 2] = byteArray[temp + 1];
							tempArray[temp * 2 + 3] = byteArray[temp];
						}

						byteArray = tempArray;
						break;
					}
				case BitmapFormat.A1R5G5B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format16bppRgb555;
						break;
					}
				case BitmapFormat.R5G6B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);

						// Expanded to 32 bits a pixel (b, g, r, a): Mono's GDI+ cannot draw a 16-bit bitmap.
						byte[] convertedArray = new byte[byteArray.Length * 2];
						ImageLib il = new ImageLib();
						for (int i = 0; i < byteArray.Length / 2; i++)
						{
							// Bytes are read little-endian, so 0x34 then 0x12 form 0x1234;
							// short_to_rgba splits that into channels, which are written b, g, r
							// with alpha 255.
							ImageLib.RGBA_IntColor c = il.short_to_rgba(byteArray[i * 2] | (byteArray[i * 2 + 1] << 8));
							convertedArray[i * 4] = (byte)c.b;
							convertedArray[i * 4 + 1] = (byte)c.g;
							convertedArray[i * 4 + 2] = (byte)c.r;
							convertedArray[i * 4 + 3] = 255;
						}

						byteArray = convertedArray;
						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.A8Y8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 16, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

						// Same expansion as the Unknown case: the pair (0x80, 0x40) becomes 0x40,
						// 0x40, 0x40, 0x80.
						int len = byteArray.Length / 2, temp;
						byte[] tempArray = new byte[len * 4];

						for (int i = 0; i < len; i++)
						{
							temp = i * 2;
							tempArray[temp * 2] = byteArray[temp + 1];
							tempArray[temp * 2 + 1] = byteArray[temp + 1];
							tempArray[temp * 2 + 2] = byteArray[temp + 1];
							tempArray[temp * 2 + 3] = byteArray[temp];
						}

						byteArray = tempArray;
						break;
					}
				case BitmapFormat.P8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 8, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

						// The palette is loaded on first use only and reused for every later P8
						// image.
						if (!H2PaletteLoaded)
							LoadHalo2Palette();

						byte[] convertedArray = new byte[byteArray.Length * 4];

						for (int i = 0; i < byteArray.Length; i++)
						{
							int temp = i * 4;

							// A byte can only index 0 to 255, so every lookup lands inside the
							// 256-entry palette; the entry's four bytes are copied in palette
							// order.
							convertedArray[temp] = H2Palette[byteArray[i]].r;
							convertedArray[temp + 1] = H2Palette[byteArray[i]].g;
							convertedArray[temp + 2] = H2Palette[byteArray[i]].b;
							convertedArray[temp + 3] = H2Palette[byteArray[i]].a;
						}

						byteArray = convertedArray;
						break;
					}
				case BitmapFormat.Y8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 8, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

						byte[] convertedArray = new byte[byteArray.Length * 4];

						for (int i = 0; i < byteArray.Length; i++) 
						{
							int temp = i * 4;

							// The grey value fills the first three bytes and alpha is forced to
							// 255, so 0x7F becomes 0x7F, 0x7F, 0x7F, 0xFF.
							convertedArray[temp] =	 byteArray[i];
							convertedArray[temp + 1] = byteArray[i];
							convertedArray[temp + 2] = byteArray[i];
							convertedArray[temp + 3] = 255;
						}

						byteArray = convertedArray;
						break; 
					}
				default:
					{
						// Formats with no case here yield null, as does a buffer too small for the
						// image below.
						return null; 
					}
			}


			// the pixel buffer must cover every row the bitmap will read
			long rowBytes = Math.Max((long)stride, (long)bitmapInfo.Width * (Image.GetPixelFormatSize(pf) / 8));
			if (byteArray == null || stride <= 0 || (long)byteArray.Length < rowBytes * bitmapInfo.Height)
				return null;

			// Create the new bitmap object; it holds (and frees) its own pixels, copied in while locked.
			Bitmap image = new Bitmap(bitmapInfo.Width, bitmapInfo.Height, pf);
			System.Drawing.Imaging.BitmapData pixels = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, pf);
			// When Width comes from the BitmapInfo constructor it is a multiple of 8, so every row
			// is already a multiple of 4 bytes, the locked Stride equals the row size checked
			// above, and copying Stride * Height bytes stays within byteArray.
			RtlMoveMemory(pixels.Scan0, byteArray, pixels.Stride * image.Height);
			image.UnlockBits(pixels);
			return image;
		}

		/// <summary>
		/// Copies Count bytes from the managed array into the locked pixel memory.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
		static extern void RtlMoveMemory(IntPtr Pointer, byte[] ByteArray, Int32 Count);
	}


	/// <summary>
	/// Header of one bitmap as read from the map, plus the file position it was read from and the
	/// width padding.
	/// </summary>
	public struct BitmapInfo
	{
		public long mapOffset;
		public byte[] TagType;	// 0, The four-character id "bitm" representing the bitmap tag. 
		public ushort Width;		// 4, 16-bit, Width of the bitmap.  
		/// <summary>
		/// How much Width was widened on reading; 0 when it already was a multiple of 8.
		/// </summary>
		public ushort WidthRem;
		public ushort Height;	// 6, 16-bit, Height of the bitmap.  
		public ushort Depth;		// 8, 16-bit, The bitmap depth. 
		public ushort Type;		// 10, 16-bit, Type of bitmap. 
		public BitmapFormat bitmFormat;	// 12, 16-bit, Format of the bitmap,  
		public bool Swizzled;   // taken from bit 3 of Flags
		public ushort Flags;		// 14, 16-bit
		public ushort RegPointX;	// 16, 16-bit, Registration point X offset  
		public ushort RegPointY;	// 18, 16-bit, Registration point Y offset  
		public ushort MipMapCount;	// 20, 16-bit
		public ushort PixelOffset;	// 22, 16-bit


		public BitmapInfo(BinaryReader br)
		{
			// Recorded before anything is read, so it is the file offset of the header's first
			// byte.
			mapOffset = br.BaseStream.Position;
            TagType = br.ReadBytes(4);
			Width = br.ReadUInt16();//4
            // Width is widened to the next multiple of 8: 13 gives 13 % 8 = 5, WidthRem 3 and
            // Width 16; 16 gives WidthRem 8, which is reset to 0 and leaves 16 unchanged.
            WidthRem = (ushort)(8 - Width % 8);
            if (WidthRem != 8)
                Width += WidthRem;
            else
                WidthRem = 0;
			Height = br.ReadUInt16();//6
			Depth = br.ReadUInt16();//8
			Type = br.ReadUInt16();//10
			bitmFormat = (BitmapFormat)br.ReadUInt16();//12
			Flags = br.ReadUInt16();//14
			Swizzled = (Flags & 8) == 8;
			RegPointX = br.ReadUInt16();//16
			RegPointY = br.ReadUInt16();//18
			MipMapCount = br.ReadUInt16();//20
			PixelOffset = br.ReadUInt16();//22
		}

		public void WriteInfo(BinaryWriter bw) 
		{
			bw.Write(TagType);
			// Subtracting WidthRem writes back the width as stored, so a width read as 13 and held
			// as 16 is written as 13.
			bw.Write((ushort)(Width - WidthRem));
			bw.Write(Height);
			bw.Write(Depth);
			bw.Write(Type);
			bw.Write((ushort)bitmFormat);
			bw.Write(Flags);
			bw.Write(RegPointX);
			bw.Write(RegPointY);
			bw.Write(MipMapCount);
			bw.Write(PixelOffset);
		}
	}
}
