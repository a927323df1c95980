/*
 * Reads a bitmap tag's image headers from the map file, converts raw pixel chunks between their
 * stored formats and 32-bit-per-pixel arrays, and can move a bitmap's raw data into the map file
 * itself. LoadBitmap must run first, because ReturnBitmap and both converters index into
 * BitmapInfoList. ReturnBitmap records which raw chunk it matched in selectedChunkIndex, and
 * InternalizeSelectedBitmap later reads that index. DecodeByteArray unswizzles before expanding
 * pixels, and EncodeByteArray packs pixels before reswizzling, so each undoes the other's order.
 * Internalizing rewrites the file and shifts the index offset, magics, tag meta offsets and raw
 * pointers by the bytes inserted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dark
{
	public partial class BitmapSpecific
	{
		public DDS dds;
		/// <summary>
		/// One entry per image in the selected tag, filled by LoadBitmap and indexed by a raw
		/// chunk's chunkNum.
		/// </summary>
		public BitmapInfo[] BitmapInfoList;
		/// <summary>
		/// Position in the raw chunk list of the chunk last matched by ReturnBitmap;
		/// InternalizeSelectedBitmap uses it to pick the source stream.
		/// </summary>
		public int selectedChunkIndex;
		/// <summary>
		/// Set by LoadBitmap to the file offset where the image entries begin.
		/// </summary>
		public int headerSize = 0;

		partial void CreateDDS()
		{
			dds = new DDS(map);
		}

		public void LoadBitmap(int TagIndx)
		{
			BinaryReader br = new BinaryReader(new FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));

			// The tag's meta holds the image count at +68 and a pointer to the entries at +72;
			// subtracting secondaryMagic turns that pointer into a file offset.
			br.BaseStream.Position = map.tags.tagsList[TagIndx].MetaOffset + 68;
			int BitmapCount = br.ReadInt32();
			int BitmapStart = br.ReadInt32() - map.index.secondaryMagic;// start of bitmaps

			headerSize = BitmapStart;

			// start of headers
			BitmapInfoList = new BitmapInfo[BitmapCount];
			br.BaseStream.Position = BitmapStart;

			// entries are 116 bytes apart; BitmapInfo reads only the first 24
			for (int i = 0; i < BitmapCount; i++)
			{
				// Each entry is seeked to directly, so BitmapInfo may leave the reader anywhere
				// inside the 116 bytes.
				br.BaseStream.Position = BitmapStart + i * 116;
				BitmapInfoList[i] = new BitmapInfo(br);
			}

			br.Close();
		}

		/// <summary>
		/// Linear search for the raw chunk with both chunk numbers matching. Every element must be
		/// a BitmapRawDataChunk or the cast throws. Returns null when nothing matches, and
		/// selectedChunkIndex then keeps its old value.
		/// </summary>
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

		/// <summary>
		/// Returns a buffer ready to display. Swizzled data is reordered first, then 8- and 16-bit
		/// formats are widened to 4 bytes per pixel. Formats with no case here come back unchanged.
		/// </summary>
		public byte[] DecodeByteArray(byte[] byteArray, BitmapInfo bitmapInfo, int visChunkIndx, int ID)
		{
			switch (bitmapInfo.bitmFormat)
			{
				// 32-bit formats use the Swizzle overload without PixelOffset and need no
				// widening.
				case BitmapFormat.A8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 32, true);
						break;
					}
				case BitmapFormat.X8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 32, true);
						break;
					}
				case BitmapFormat.A4R4G4B4:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);
						break;
					}
				case BitmapFormat.Unknown:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, 0, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);

						// Each 2-byte pixel becomes 4 bytes: the second byte fills the first three
						// slots and the first byte goes last, e.g. [0x40, 0x80] becomes [0x80,
						// 0x80, 0x80, 0x40]. An odd trailing byte is dropped.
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
						break;
					}
				case BitmapFormat.R5G6B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, true);
						break;
					}
				case BitmapFormat.A8Y8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 16, true);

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

						// The palette is loaded lazily, once, on first use.
						if (!H2PaletteLoaded)
							LoadHalo2Palette();

						byte[] convertedArray = new byte[byteArray.Length * 4];

						for (int i = 0; i < byteArray.Length; i++)
						{
							int temp = i * 4;

							// Each index byte is replaced by its palette entry's r, g, b and a, so
							// the output is four times the input length.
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

						byte[] convertedArray = new byte[byteArray.Length * 4];
						int temp;

						for (int i = 0; i < byteArray.Length; i++)
						{
							temp = i * 4;
							// The grey value is copied into three channels, and the fourth is set
							// to 255.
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

		/// <summary>
		/// Reverses DecodeByteArray. Widened formats are narrowed back to their stored size, and
		/// only then swizzled, the opposite of the decode order.
		/// </summary>
		public byte[] EncodeByteArray(byte[] byteArray, BitmapInfo bitmapInfo, int visChunkIndx, int ID)
		{
			switch (bitmapInfo.bitmFormat)
			{
				case BitmapFormat.A8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 32, false);
						break;
					}
				case BitmapFormat.X8R8G8B8:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 32, false);
						break;
					}
				case BitmapFormat.A4R4G4B4:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, false);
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
							byteArray = swizzler.Swizzle(byteArray, 0, bitmapInfo.Width, bitmapInfo.Height, -1, 16, false);
						break;
					}
				case BitmapFormat.A1R5G5B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, false);
						break;
					}
				case BitmapFormat.R5G6B5:
					{
						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, -1, 16, false);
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
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 16, false);
						break;
					}
				case BitmapFormat.P8:
					{
						if (!H2PaletteLoaded)
							LoadHalo2Palette();

						// Quantizes 4-byte pixels back to palette indices; any trailing bytes
						// short of a full pixel are ignored.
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

							for (int c = 0; c < 256; c++)
							{
								dstPixel.r = H2Palette[c].r;
								dstPixel.g = H2Palette[c].g;
								dstPixel.b = H2Palette[c].b;
								dstPixel.a = H2Palette[c].a;

								// Squared RGB distance only; alpha plays no part in choosing the
								// entry.
								float _dist =	(srcPixel.r - dstPixel.r) * (srcPixel.r - dstPixel.r) +
												(srcPixel.g - dstPixel.g) * (srcPixel.g - dstPixel.g) +
												(srcPixel.b - dstPixel.b) * (srcPixel.b - dstPixel.b);


								// The test uses <=, so on a tie the higher palette index wins.
								if (_dist <= dist)
								{
									color = (byte)c;
									dist = _dist;
								}
							}

							tempArray[i] = color;
						}

						byteArray = tempArray;

						if (bitmapInfo.Swizzled)
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 8, false);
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
							byteArray = swizzler.Swizzle(byteArray, bitmapInfo.PixelOffset, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Depth, 8, false);
						break;
					}
			}

			return byteArray;
		}

		public void InternalizeSelectedBitmap()
		{
			// All of this tag's chunks are read from the stream of the chunk chosen by
			// ReturnBitmap, so they are assumed to share its location.
			BinaryReader br = new BinaryReader(Globals.returnStreamFromType(map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].rawLocation));
			FileStream fs = new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			BinaryReader fsbr = new BinaryReader(fs);
			BinaryWriter fsbw = new BinaryWriter(fs);

			// store off the index
			fsbr.BaseStream.Position = map.header.indexOffset;
			// Everything from the index to the end of file is held in memory, because the raw data
			// is written over it and it is appended again afterwards.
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
				// Looping over chunk numbers first writes chunks in chunkNum order, whatever their
				// order in the list.
				for (int s = 0; s < map.rawData.rdh.rawChunks.Count; s++)
				{
					if (((BitmapRawDataChunk)map.rawData.rdh.rawChunks[s]).chunkNum != i) continue;
					br.BaseStream.Position = map.rawData.rdh.rawChunks[s].Offset;

					// override rawChunk write location
					map.rawData.rdh.rawChunks[s].Offset = (int)fsbw.BaseStream.Position;

					// write bitmap data
					fsbw.Write(br.ReadBytes(map.rawData.rdh.rawChunks[s].Size));

					// Pads each chunk to a 512-byte boundary. A 1000-byte chunk gives 1000 % 512 =
					// 488 and a fill of 24, ending at 1024. An exact multiple gives a fill of 512,
					// which is skipped.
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
			// Meta now sits indexSizeChange bytes later, and file offset = pointer - magic (as in
			// LoadBitmap), so lowering the magics by the same amount keeps existing pointers
			// valid.
			map.index.primaryMagic -= indexSizeChange;
			map.index.offsetOfObjectIndex += indexSizeChange;
			map.index.secondaryMagic -= indexSizeChange;


			for (int i = 0; i < BitmapCount; i++)
			{
				for (int s = 0; s < map.rawData.rdh.rawChunks.Count; s++)
				{
					if (((BitmapRawDataChunk)map.rawData.rdh.rawChunks[s]).chunkNum != i) continue;
					// The chunk's pointer lives in meta that has moved. The compound assignment
					// updates PointerOffset in place and seeks there, so the new Offset lands at
					// the shifted spot.
					fsbw.BaseStream.Position = map.rawData.rdh.rawChunks[s].PointerOffset += indexSizeChange;

					// write rawOffset
					fsbw.Write(map.rawData.rdh.rawChunks[s].Offset);
				}
			}

			// sbsp and ltmp metas keep their offsets, while every other tag's offset is shifted.
			for (int i = 0; i < map.tags.tagsList.Length; i++)
				if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp")
					map.tags.tagsList[i].MetaOffset += indexSizeChange;


			//calculate fill bytes
			fsbw.BaseStream.Position = map.tags.tagsList[map.tags.tagsList.Length - 1].MetaOffset + map.tags.tagsList[map.tags.tagsList.Length - 1].MetaSize;
			// Pads from the end of the last tag's meta to a 512 multiple plus extra blocks. Ending
			// at 1000 gives 24 + 1024 = 1048 bytes and a size of 2048; ending at 1024 gives 512 +
			// 512 and also 2048.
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
			// The file size field at header offset 8 is updated and cached in map.header in one
			// step.
			fsbw.Write(map.header.filesize = newFileSize);


			br.Close(); fsbr.Close(); fsbw.Close();
		}
	}
}
