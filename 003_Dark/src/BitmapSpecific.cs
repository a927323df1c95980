using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dark
{
	public class BitmapSpecific
	{
		public Map map;
		public DDS dds;
		public BitmapInfo[] BitmapInfoList;
		public DecodeDXT decodeDXT = new DecodeDXT();
		public Swizzler swizzler = new Swizzler();
		public int selectedChunkIndex;
		public ImageLib.RGBA_ByteColor[] H2Palette;
		public bool H2PaletteLoaded = false;
		public int headerSize = 0;

		public BitmapSpecific(Map map)
		{
			this.map = map;
			dds = new DDS(map);
		}

		public void LoadHalo2Palette()
		{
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
			H2PaletteLoaded = true;
		}

		public void LoadBitmap(int TagIndx)
		{
			BinaryReader br = new BinaryReader(new FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));

			br.BaseStream.Position = map.tags.tagsList[TagIndx].MetaOffset + 68;
			int BitmapCount = br.ReadInt32();
			int BitmapStart = br.ReadInt32() - map.index.secondaryMagic;// start of bitmaps

			headerSize = BitmapStart;

			// start of headers
			BitmapInfoList = new BitmapInfo[BitmapCount];
			br.BaseStream.Position = BitmapStart;

			for (int i = 0; i < BitmapCount; i++)
			{
				BitmapInfoList[i] = new BitmapInfo(br);
				br.BaseStream.Position += 116;
			}

			br.Close();
		}

		public Bitmap ReturnBitmap(int chunkNum, int innerChunkNum, int visualchunkindex, int bspnumber, List<RawDataChunk> rawChunks)
		{
			for (int i = 0; i < rawChunks.Count; i++)
				if (((BitmapRawDataChunk)rawChunks[i]).chunkNum == chunkNum && ((BitmapRawDataChunk)rawChunks[i]).innerChunkNum == innerChunkNum)
				{
					selectedChunkIndex = i;
					return DecodeByteArrayAndReturnBitmap(((BitmapRawDataChunk)rawChunks[i]).MS.ToArray(), BitmapInfoList[chunkNum], visualchunkindex, bspnumber);
				}

				
			return null;
		}

		public Bitmap DecodeByteArrayAndReturnBitmap(byte[] byteArray, BitmapInfo bitmapInfo, int visChunkIndx, int ID)
		{
			IntPtr unmanagedPointer = new IntPtr();
			int stride = (int)bitmapInfo.Width;


			// Set appropriate pixel format
			System.Drawing.Imaging.PixelFormat pf = System.Drawing.Imaging.PixelFormat.Undefined;

			switch (bitmapInfo.bitmFormat)
			{
				case BitmapFormat.DXT1:
					{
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
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 32, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.X8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 32, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					}
				case BitmapFormat.A4R4G4B4:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
						break;
					}
				case BitmapFormat.Unknown:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, 0, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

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
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format16bppRgb555;
						break;
					}
				case BitmapFormat.R5G6B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);

						stride *= 2;
						pf = System.Drawing.Imaging.PixelFormat.Format16bppRgb565;
						break;
					}
				case BitmapFormat.A8Y8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 16, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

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
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 8, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

						if (!H2PaletteLoaded)
							LoadHalo2Palette();

						byte[] convertedArray = new byte[byteArray.Length * 4];

						for (int i = 0; i < byteArray.Length; i++)
						{
							int temp = i * 4;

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
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 8, true);

						stride *= 4;
						pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

						byte[] convertedArray = new byte[byteArray.Length * 4];

						for (int i = 0; i < byteArray.Length; i++) 
						{
							int temp = i * 4;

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
						return null; 
					}
			}


			// the pixel buffer must cover every row the bitmap will read
			long rowBytes = Math.Max((long)stride, (long)bitmapInfo.Width * (Image.GetPixelFormatSize(pf) / 8));
			if (byteArray == null || stride <= 0 || (long)byteArray.Length < rowBytes * bitmapInfo.Height)
				return null;

			Marshal.FreeHGlobal(unmanagedPointer);
			unmanagedPointer = Marshal.AllocHGlobal(byteArray.Length);
			RtlMoveMemory(unmanagedPointer, byteArray, byteArray.Length);

			// Create the new bitmap object. 
			Bitmap image = new Bitmap((int)bitmapInfo.Width, (int)bitmapInfo.Height, stride, pf, unmanagedPointer);
			return image;
		}

		public byte[] DecodeByteArray(byte[] byteArray, BitmapInfo bitmapInfo, int visChunkIndx, int ID)
		{
			switch (bitmapInfo.bitmFormat)
			{
				case BitmapFormat.A8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 32, true);
						break;
					}
				case BitmapFormat.X8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 32, true);
						break;
					}
				case BitmapFormat.A4R4G4B4:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);
						break;
					}
				case BitmapFormat.Unknown:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, 0, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);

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
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);
						break;
					}
				case BitmapFormat.R5G6B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, true);
						break;
					}
				case BitmapFormat.A8Y8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 16, true);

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
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 8, true);

						if (!H2PaletteLoaded)
							LoadHalo2Palette();

						byte[] convertedArray = new byte[byteArray.Length * 4];

						for (int i = 0; i < byteArray.Length; i++)
						{
							int temp = i * 4;

							convertedArray[temp] = H2Palette[(int)byteArray[i]].r;
							convertedArray[temp + 1] = H2Palette[(int)byteArray[i]].g;
							convertedArray[temp + 2] = H2Palette[(int)byteArray[i]].b;
							convertedArray[temp + 3] = H2Palette[(int)byteArray[i]].a;
						}

						byteArray = convertedArray;
						break;
					}
				case BitmapFormat.Y8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 8, true);

						byte[] convertedArray = new byte[byteArray.Length * 4];
						int temp;

						for (int i = 0; i < byteArray.Length; i++)
						{
							temp = i * 4;
							convertedArray[temp] = byteArray[i];
							convertedArray[temp + 1] = byteArray[i];
							convertedArray[temp + 2] = byteArray[i];
							convertedArray[temp + 3] = 255;
						}

						byteArray = convertedArray;
						break;
					}
			}

			return byteArray;
		}

		public byte[] EncodeByteArray(byte[] byteArray, BitmapInfo bitmapInfo, int visChunkIndx, int ID)
		{
			switch (bitmapInfo.bitmFormat)
			{
				case BitmapFormat.A8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 32, false);
						break;
					}
				case BitmapFormat.X8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 32, false);
						break;
					}
				case BitmapFormat.A4R4G4B4:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, false);
						break;
					}
				case BitmapFormat.Unknown:
					{
						int origLen = byteArray.Length * 2, temp;
						byte[] tempArray = new byte[origLen / 4];

						for (int i = 0; i < byteArray.Length / 4; i++)
						{
							temp = i * 2;
							tempArray[temp + 1] = byteArray[temp * 2];
							tempArray[temp + 1] = byteArray[temp * 2 + 1];
							tempArray[temp + 1] = byteArray[temp * 2 + 2];
							tempArray[temp] = byteArray[temp * 2 + 3];
						}

						byteArray = tempArray;

						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, 0, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, false);
						break;
					}
				case BitmapFormat.A1R5G5B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, false);
						break;
					}
				case BitmapFormat.R5G6B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, -1, 16, false);
						break;
					}
				case BitmapFormat.A8Y8:
					{
						int origLen = byteArray.Length * 2, temp;
						byte[] tempArray = new byte[origLen / 4];

						for (int i = 0; i < byteArray.Length / 4; i++)
						{
							temp = i * 2;
							tempArray[temp + 1] = byteArray[temp * 2];
							tempArray[temp + 1] = byteArray[temp * 2 + 1];
							tempArray[temp + 1] = byteArray[temp * 2 + 2];
							tempArray[temp] = byteArray[temp * 2 + 3];
						}

						byteArray = tempArray;

						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 16, false);
						break;
					}
				case BitmapFormat.P8:
					{
						if (!H2PaletteLoaded)
							LoadHalo2Palette();

						byte[] tempArray = new byte[byteArray.Length / 4];
						ImageLib.RGBA_ByteColor srcPixel = new ImageLib.RGBA_ByteColor();

						int temp;
						for (int i = 0; i < tempArray.Length; i++)
						{
							temp = i * 4;

							srcPixel.r = byteArray[temp];
							srcPixel.g = byteArray[temp + 1];
							srcPixel.b = byteArray[temp + 2];
							srcPixel.a = byteArray[temp + 3];

							byte color = new byte();
							float dist = float.MaxValue;
							ImageLib.RGBA_ByteColor dstPixel = new ImageLib.RGBA_ByteColor();

							for (byte c = 0; c < 255; c++)
							{
								dstPixel.r = H2Palette[c].r;
								dstPixel.g = H2Palette[c].g;
								dstPixel.b = H2Palette[c].b;
								dstPixel.a = H2Palette[c].a;

								float _dist =	(srcPixel.r - dstPixel.r) * (srcPixel.r - dstPixel.r) +
												(srcPixel.g - dstPixel.g) * (srcPixel.g - dstPixel.g) +
												(srcPixel.b - dstPixel.b) * (srcPixel.b - dstPixel.b);


								if (_dist <= dist)
								{
									color = c;
									dist = _dist;
								}
							}

							tempArray[i] = color;
						}

						byteArray = tempArray;

						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 8, false);
						break;
					}
				case BitmapFormat.Y8:
					{
						int temp;
						byte[] tempArray = new byte[byteArray.Length / 4];

						for (int i = 0; i < tempArray.Length; i++)
						{
							temp = i * 4;
							tempArray[i] = byteArray[temp];
							tempArray[i] = byteArray[temp + 1];
							tempArray[i] = byteArray[temp + 2];
						}

						byteArray = tempArray;

						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, (int)bitmapInfo.PixelOffset, (int)bitmapInfo.Width, (int)bitmapInfo.Height, (int)bitmapInfo.Depth, 8, false);
						break;
					}
			}

			return byteArray;
		}

		public void InternalizeSelectedBitmap()
		{
			BinaryReader br = new BinaryReader(Globals.returnStreamFromType(map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].rawLocation));
			FileStream fs = new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			BinaryReader fsbr = new BinaryReader(fs);
			BinaryWriter fsbw = new BinaryWriter(fs);

			// store off the index
			fsbr.BaseStream.Position = map.header.indexOffset;
			byte[] indexBytes = fsbr.ReadBytes((int)(fsbr.BaseStream.Length - fsbr.BaseStream.Position));

			// set target position to find bitmap location
			fsbr.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + 68;
			int BitmapCount = fsbr.ReadInt32();
			int BitmapStart = fsbr.ReadInt32() - map.index.secondaryMagic;// start of bitmaps

			// set position to start of index
			fsbw.BaseStream.Position = map.header.indexOffset;


			// write files' bitmaps to the map
			for (int i = 0; i < BitmapCount; i++)
			{
				for (int s = 0; s < map.rawData.rdh.rawChunks.Count; s++)
				{
					br.BaseStream.Position = map.rawData.rdh.rawChunks[s].Offset;

					// override rawChunk write location
					map.rawData.rdh.rawChunks[s].Offset = (int)fsbw.BaseStream.Position;

					// write bitmap data
					fsbw.Write(br.ReadBytes(map.rawData.rdh.rawChunks[s].Size));

					byte[] fill = new byte[512 - (map.rawData.rdh.rawChunks[s].Size % 512)];

					// zero fill to next block
					if (fill.Length != 512)
						fsbw.Write(fill);
				}
			}

			// update location in index
			map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].rawLocation = RawLocations.Internal;

			// writing done
			int indexSizeChange = (int)fsbw.BaseStream.Position - map.header.indexOffset;
			// record new index offset
			map.header.indexOffset = (int)fsbw.BaseStream.Position;
			// write index back
			fsbw.Write(indexBytes);

			// fix header
			fsbw.BaseStream.Position = 16;
			fsbw.Write(map.header.indexOffset);

			// fix memvalue
			map.header.metaStart += indexSizeChange;
			map.index.primaryMagic -= indexSizeChange;
			map.index.offsetOfObjectIndex += indexSizeChange;
			map.index.secondaryMagic -= indexSizeChange;


			for (int i = 0; i < BitmapCount; i++)
			{
				for (int s = 0; s < map.rawData.rdh.rawChunks.Count; s++)
				{
					fsbw.BaseStream.Position = map.rawData.rdh.rawChunks[s].PointerOffset += indexSizeChange;

					// write rawOffset
					fsbw.Write(map.rawData.rdh.rawChunks[s].Offset);
				}
			}

			for (int i = 0; i < map.tags.tagsList.Length; i++)
				if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp")
					map.tags.tagsList[i].MetaOffset += indexSizeChange;


			//calculate fill bytes
			fsbw.BaseStream.Position = map.tags.tagsList[map.tags.tagsList.Length - 1].MetaOffset + map.tags.tagsList[map.tags.tagsList.Length - 1].MetaSize;
			int fillBytes = 512 - ((int)fsbw.BaseStream.Position % 512);
			fillBytes += fillBytes == 512 ? 512 : 1024;

			int newFileSize = (int)fsbw.BaseStream.Position + fillBytes;

			// write the file size fill
			while (fsbw.BaseStream.Position < newFileSize)
				fsbw.Write((byte)0xCD);


			// cut the tail
			fsbw.BaseStream.SetLength(newFileSize);


			// update header
			fsbw.BaseStream.Position = 8;
			fsbw.Write(newFileSize);


			br.Close(); fsbr.Close(); fsbw.Close();
		}


		[DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
		static extern void RtlMoveMemory(IntPtr Pointer, byte[] ByteArray, Int32 Count);
	}


	public struct BitmapInfo
	{
		public long mapOffset;
		public byte[] TagType;	// 0, The four-character id "bitm" representing the bitmap tag. 
		public ushort Width;		// 4, 16-bit, Width of the bitmap.  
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
			mapOffset = br.BaseStream.Position;
            TagType = br.ReadBytes(4);
			Width = br.ReadUInt16();//4
            WidthRem = (ushort)(8 - Width % 8);
            if (WidthRem != 8)
                Width += WidthRem;
            WidthRem = (ushort)(Width % 8);
            if (WidthRem != 0)
                Width += (ushort)(8 - WidthRem);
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
