/*
 * Expands DXT1, DXT2/3 and DXT4/5 block-compressed pixel data into a width * height * 4 byte array
 * in B, G, R, A order. Each method walks the source one block at a time and builds a four-entry
 * colour palette from two 16-bit colours through the shared ImageLib instance. It then writes each
 * 2-bit-indexed pixel of the 4x4 block to its row-major place in the output. The methods differ in
 * block size and alpha: DXT1 uses 8-byte blocks with an optional transparent entry, DXT2/3 uses
 * 16-byte blocks with 4-bit explicit alpha, and DXT4/5 uses 16-byte blocks whose 3-bit indices
 * select interpolated alpha levels.
 */
using System;

namespace Dark
{
	/// <summary>
	/// Class to decode DXT1, DXT23 and DXT45 bitmap byte[]
	/// </summary>
	public class DecodeDXT
	{
		/// <summary>
		/// Shared by all three decoders to turn 16-bit colours into RGBA values and to compute the
		/// in-between palette colours.
		/// </summary>
		ImageLib il = new ImageLib();

		/// <summary>
		/// Decode's a 32bit DXT1 compressed byte[]
		/// </summary>
		public byte[] DecodeDXT1(int height, int width, byte[] SourceData)
		{
			ImageLib.RGBA_IntColor[] colorArray = new ImageLib.RGBA_IntColor[5];
			ImageLib.RGBA_IntColor RGBValue, transparent;
			int color, color0_16, color1_16, counter = 0;
			bool FourColor;
			// Output is 4 bytes per pixel; for example, 64x64 gives 16384 bytes.
			byte[] destArray = new byte[width * height * 4];

			// Number of 4x4 blocks per row. It is forced to 1 for images narrower than 4, so the
			// modulo below never divides by zero.
			int blockWidth = width / 4;
			if (blockWidth == 0) blockWidth = 1;

			// i counts pixels, 16 per block, while counter advances 8 source bytes per block. For
			// example, a 64x64 image runs 256 blocks and reads 2048 bytes.
			for (int i = 0; i < (width * height); i += 16)
			{
				color0_16 = (SourceData[counter + 1] << 8)
					| SourceData[counter + 0];
				color1_16 = (SourceData[counter + 3] << 8)
					| SourceData[counter + 2];
				// color0 above color1 selects four-colour mode; equal or smaller selects three
				// colours plus transparency.
				FourColor = color0_16 > color1_16;

				colorArray[0] = il.short_to_rgba(color0_16);
				colorArray[1] = il.short_to_rgba(color1_16);

				if ( FourColor == true )
				{
					colorArray[2] = il.GradientColors(colorArray[0], colorArray[1]);
					colorArray[3] = il.GradientColors(colorArray[1], colorArray[0]);
				}
				else
				{
					// Three-colour mode: index 3 is transparent black.
					transparent = new ImageLib.RGBA_IntColor();
					colorArray[2] = il.GradientColorsHalf(colorArray[0], colorArray[1]);
					colorArray[3] = transparent;
				}
				// 32 bits of 2-bit palette indices, one per pixel in row order, lowest pair first.
				color = SourceData[counter + 4]
					| (SourceData[counter + 5] << 8)
					| (SourceData[counter + 6] << 16)
					| (SourceData[counter + 7] << 24);
				//copy4x4block:
				int block = i / 16;
				// For example, with width 64 (blockWidth 16), block 17 gives bx = 1 and by = 1,
				// covering pixels x 4-7, y 4-7.
				long bx = block % blockWidth; //x-block
				long by = (block - bx) / blockWidth; //y-block
				long row, column, hold;

				// For an image smaller than 4 in a dimension, only the valid part of the single
				// block is written.
				int jMax = height < 4 ? height : 4;
				int iMax = width < 4 ? width : 4;
				//pixel#
				for (int j = 0; j < jMax; j++)
				{
					for ( int k = 0; k < iMax; k++)
					{
						RGBValue = colorArray[color & 3];
						color >>= 2;
						// hold becomes the byte offset (row * width + column) * 4.
						row = by * 4 + j;
						column = bx * 4 + k;
						hold = row * width + column;
						hold *= 4;
						// Convert.ToByte throws if a channel lies outside 0-255, whereas the byte
						// casts in the other decoders keep only the low 8 bits.
						destArray[hold] = Convert.ToByte(RGBValue.b);
						destArray[hold + 1] = Convert.ToByte(RGBValue.g);
						destArray[hold + 2] = Convert.ToByte(RGBValue.r);
						destArray[hold + 3] = Convert.ToByte(RGBValue.a);
					}
					// Skips the index bits of unwritten columns so the next row starts at its own
					// pair; with iMax 4 the shift is 0.
					color >>= 2 * (4 - iMax);
				}
				counter += 8;
			}
			return destArray;
		}

		/// <summary>
		/// Decodes a DXT2 or DXT3 compressed byte[] to a 32bit argb byte[]
		/// </summary>
		public byte[] DecodeDXT23(int height, int width, byte[] SourceData)
		{
			ImageLib.RGBA_IntColor[] colorArray = new ImageLib.RGBA_IntColor[5];
			ImageLib.RGBA_IntColor RGBValue, color0, color1, color2, color3;
			int color;
			byte[] destArray = new byte[width * height * 4];

			int blockWidth = width / 4;
			if (blockWidth == 0) blockWidth = 1;

			// Blocks are 16 bytes for 16 pixels, so i is both the pixel count and the source
			// offset. Each block holds 8 bytes of alpha, then the two colours at i+8 and i+10 and
			// the indices at i+12.
			for (int i = 0; i < (width * height); i += 16)
			{
				color0 = il.short_to_rgba(SourceData[i + 8]
					| SourceData[i + 9] << 8);
				color1 = il.short_to_rgba(SourceData[i + 10]
					| SourceData[i + 11] << 8);
				// No color0 > color1 test here: the palette is always built in four-colour mode.
				color2 = il.GradientColors(color0, color1);
				color3 = il.GradientColors(color1, color0);
				colorArray[0] = color0;
				colorArray[1] = color1;
				colorArray[2] = color2;
				colorArray[3] = color3;

				color = SourceData[i + 12] | SourceData[i + 13] << 8
					| SourceData[i + 14] << 16 | SourceData[i + 15] << 24;
				//copy4x4block:
				int block = i / 16;
				long bx = block % blockWidth; //x-block
				long by = (block - bx) / blockWidth; //y-block
				long hold, row;
				int alpha;

				int jMax = height < 4 ? height : 4;
				int iMax = width < 4 ? width : 4;
				//pixel#
				for (int j = 0; j < jMax; j++)
				{
					// Each row's alpha is one 16-bit value holding four 4-bit alphas, lowest
					// nibble for the leftmost pixel. Reloading it per row means narrow images need
					// no extra alpha shift.
					alpha = ((SourceData[i + (2 * j)] | SourceData[i + (2 * j) + 1] << 8));
					for (int k = 0; k < iMax; k++)
					{
						RGBValue = colorArray[color & 3];
						color >>= 2;
						// Scaling by 17 maps 15 to 255.
						RGBValue.a = (alpha & 0x000F) * 17;
						alpha >>= 4;
						row = by * 4 + j;
						hold = row * width + bx * 4 + k;
						hold *= 4;
						destArray[hold] = (byte)RGBValue.b;
						destArray[hold + 1] = (byte)RGBValue.g;
						destArray[hold + 2] = (byte)RGBValue.r;
						destArray[hold + 3] = (byte)RGBValue.a;
					}
					color >>= 2 * (4 - iMax);
				}
			}
			return destArray;
		}

		/// <summary>
		/// Decodes a DXT4 or DXT5 compressed byte[] to a 32bit argb byte[]
		/// </summary>
		public byte[] DecodeDXT45(int height, int width, byte[] SourceData)
		{
			ImageLib.RGBA_IntColor[] colorArray = new ImageLib.RGBA_IntColor[4];
			ImageLib.RGBA_IntColor RGBValue;
			int color;
			byte[] destArray = new byte[width * height * 4];

			int blockWidth = width / 4;
			if (blockWidth == 0) blockWidth = 1;

			// Colour layout matches DXT2/3. Bytes 0-1 are the two alpha endpoints and bytes 2-7
			// hold the 3-bit alpha indices.
			for (int i = 0; i < (width * height); i += 16)
			{
				colorArray[0] = il.short_to_rgba(SourceData[i + 8] | SourceData[i + 9] << 8);
				colorArray[1] = il.short_to_rgba(SourceData[i + 10] | SourceData[i + 11] << 8);
				colorArray[2] = il.GradientColors(colorArray[0], colorArray[1]);
				colorArray[3] = il.GradientColors(colorArray[1], colorArray[0]);

				color = SourceData[i + 12] | SourceData[i + 13] << 8
					| SourceData[i + 14] << 16 | SourceData[i + 15] << 24;

				byte[] alpha = new byte[8];
				alpha[0] = SourceData[i + 0];
				alpha[1] = SourceData[i + 1];
				// When alpha0 > alpha1 there are eight levels, six of them interpolated; otherwise
				// four are interpolated plus a fixed 0 and 255. The +3 and +2 round the divisions
				// by 7 and 5: endpoints 255 and 0 give alpha[2] = (1530 + 3) / 7 = 219.
				if (alpha[0] > alpha[1])
				{
					//do interpolation
					alpha[2] = (byte)((6 * alpha[0] + 1 * alpha[1] + 3) / 7);
					alpha[3] = (byte)((5 * alpha[0] + 2 * alpha[1] + 3) / 7);
					alpha[4] = (byte)((4 * alpha[0] + 3 * alpha[1] + 3) / 7);
					alpha[5] = (byte)((3 * alpha[0] + 4 * alpha[1] + 3) / 7);
					alpha[6] = (byte)((2 * alpha[0] + 5 * alpha[1] + 3) / 7);
					alpha[7] = (byte)((1 * alpha[0] + 6 * alpha[1] + 3) / 7);
				}
				else
				{
					//do interpolation
					alpha[2] = (byte)((4 * alpha[0] + 1 * alpha[1] + 2) / 5);
					alpha[3] = (byte)((3 * alpha[0] + 2 * alpha[1] + 2) / 5);
					alpha[4] = (byte)((2 * alpha[0] + 3 * alpha[1] + 2) / 5);
					alpha[5] = (byte)((1 * alpha[0] + 4 * alpha[1] + 2) / 5);
					alpha[6] = 0;
					alpha[7] = 255;
				}

				int alphaHold1 = SourceData[i + 2] | SourceData[i + 3] << 8;
				long alphaHold2 = SourceData[i + 4] | SourceData[i + 5] << 8
					| SourceData[i + 6] << 16 | SourceData[i + 7] << 24;
				// Bytes 2-3 form the low 16 bits and bytes 4-7 the next 32, so the 16 pixels'
				// 3-bit indices are taken from the lowest bits upward.
				long alphaHold3 = alphaHold1 | (alphaHold2 << 16);

				//copy4x4block:
				int block = i / 16;
				long bx = block % blockWidth; //x-block
				long by = (block - bx) / blockWidth; //y-block
				long x;

				//pixel#
				int jMax = height < 4 ? height : 4;
				int iMax = width < 4 ? width : 4;
				for (int j = 0; j < jMax; j++)
				{
					for (int k = 0; k < iMax; k++)
					{
						RGBValue = colorArray[color & 3];
						color >>= 2;
						RGBValue.a = alpha[alphaHold3 & 7];
						alphaHold3 >>= 3;
						x = ((by * 4 + j) * width + bx * 4 + k) * 4;
						destArray[x] = (byte)RGBValue.b;
						destArray[x + 1] = (byte)RGBValue.g;
						destArray[x + 2] = (byte)RGBValue.r;
						destArray[x + 3] = (byte)RGBValue.a;
					}
					color >>= 2 * (4 - iMax);
					// Also skips the alpha indices of unwritten columns, 3 bits per column.
					alphaHold3 >>= 3 * (4 - iMax);
				}
			}
			return destArray;
		}


	}
}
