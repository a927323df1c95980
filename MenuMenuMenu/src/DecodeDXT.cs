/*
 * Expands DXT1, DXT2/3 and DXT4/5 compressed textures into a pixel array with four bytes per pixel
 * in blue, green, red, alpha order. ImageLib turns 16-bit colours into RGBA and blends the
 * endpoints. Each method walks the source one 4x4 block at a time, counting pixels in steps of 16,
 * and works out the block's column and row from that count. It then builds the block's four-entry
 * colour table and writes each pixel using its two-bit index. The three decoders differ in block
 * size and in how each pixel's alpha is found, and they share only the ImageLib instance.
 */
using System;

namespace Menu_Menu_Menu
{
    public class DecodeDXT
    {
        ImageLib il = new ImageLib();

        /// <summary>
        /// Decoding for DXT1 extended
        /// http://forum.xentax.com/viewtopic.php?f=10&t=2667&p=31537&hilit=DXT1+decode#p31537
        /// </summary>
        public byte[] DecodeDXT1(int height, int width, byte[] SourceData)
        {
            ImageLib.RGBA_IntColor[] rgba = new ImageLib.RGBA_IntColor[5];
            ImageLib.RGBA_IntColor linecolor;
            int color;
            int color0_16, color1_16;
            int MainPosition = 0;
            bool threeColor;
            byte[] output = new byte[width * height * 4]; //all = 4 vs rgb = 3
            // At least one block per row, so images narrower than 4 pixels still map to block
            // column 0.
            int numxBlocks = (width / 4);
            if (numxBlocks == 0) numxBlocks = 1;
            int xtimesy = 0;
            int i, j;
            // xtimesy counts pixels, 16 per block, so a 16x8 image runs 8 blocks; MainPosition
            // separately walks the 8 source bytes that each DXT1 block takes.
            for (xtimesy = 0; xtimesy < width * height; xtimesy += 16)
            {
                // Both endpoints are little-endian 16-bit values from the block's first four
                // bytes.
                color0_16 = (SourceData[MainPosition + 1] << 8 | SourceData[MainPosition + 0]);
                color1_16 = (SourceData[MainPosition + 3] << 8 | SourceData[MainPosition + 2]);

                //
                //find color varients
                //
                threeColor = (color0_16 <= color1_16);
                rgba[0] = il.short_to_rgba(color0_16);
                rgba[1] = il.short_to_rgba(color1_16);

                // When the first endpoint is not greater than the second, the block uses three
                // colours plus one transparent entry; otherwise both middle entries are blends of
                // the endpoints, made with the arguments in opposite order.
                if (!threeColor)
                {
                    rgba[2] = il.GradientColors(rgba[0], rgba[1]);
                    rgba[3] = il.GradientColors(rgba[1], rgba[0]);
                }
                else
                {
                    // Three-colour mode: index 3 is transparent black.
                    linecolor = new ImageLib.RGBA_IntColor();
                    rgba[2] = il.GradientColorsHalf(rgba[0], rgba[1]);
                    rgba[3] = linecolor;
                }

                // Sixteen 2-bit palette indices; the lowest two bits belong to the top-left pixel
                // and each row uses eight bits.
                color = SourceData[MainPosition + 4] |
                SourceData[MainPosition + 5] << 8 |
                SourceData[MainPosition + 6] << 16 |
                SourceData[MainPosition + 7] << 24;


                // Block number xtimesy/16 gives the block's column and row; with width 16 (4
                // blocks across), block 6 is column 2, row 1.
                long bx = (xtimesy / 16) % numxBlocks;
                long by = ((xtimesy / 16) - bx) / numxBlocks;

                // Clamps the decoded area for images smaller than one block, so a 2x2 image writes
                // only its four pixels.
                int tempHeight = height < 4 ? height : 4;
                int tempWidth = width < 4 ? width : 4;
                for (j = 0; j < tempHeight; j++)
                {
                    for (i = 0; i < tempWidth; i++)
                    {
                        linecolor = rgba[color & 3];
                        color >>= 2;

                        // Byte offset of the pixel: for block column 2, row 1, j=0, i=3 in a
                        // 16-wide image, this is ((4+0)*16 + 11)*4 = 300.
                        long k = (((by * 4) + j) * width + ((bx * 4) + i)) * 4;
        
                        // Convert.ToByte throws on a value outside 0-255, unlike the plain casts
                        // in the other two decoders.
                        output[k] = Convert.ToByte(linecolor.b);
                        output[k + 1] = Convert.ToByte(linecolor.g);
                        output[k + 2] = Convert.ToByte(linecolor.r);
                        output[k + 3] = Convert.ToByte(linecolor.a);
                    }
                    // A row of a block always holds four indices, also when fewer pixels are decoded.
                    color >>= 2 * (4 - tempWidth);
                }
                // Each DXT1 block is 8 bytes: two endpoints and the index word.
                MainPosition += 8;
            }
            return output;
        }
        /// <summary>
        /// Decoding for DXT2/3 extended
        /// http://forum.xentax.com/viewtopic.php?f=10&t=2667&p=31537&hilit=DXT1+decode#p31537
        /// </summary>
        public byte[] DecodeDXT23(int height, int width, byte[] SourceData)
        {
            ImageLib.RGBA_IntColor[] rgba = new ImageLib.RGBA_IntColor[5];
            ImageLib.RGBA_IntColor finalcolor, color_0, color_1, color_2, color_3;
            int color;
            byte[] output = new byte[width * height * 4]; //all = 4 vs rgb = 3
            int numxBlocks = (width / 4);
            if (numxBlocks == 0) numxBlocks = 1;
            int xtimesy = 0;
            int i, j, k;
            // Here each block is 16 bytes and covers 16 pixels, so xtimesy serves both as the
            // pixel counter and as the block's byte offset.
            for (xtimesy = 0; xtimesy < width * height; xtimesy += 16)
            {
                // The colour endpoints sit after the 8 alpha bytes, and this decoder always builds
                // the four-colour table, whatever the endpoint order.
                color_0 = il.short_to_rgba(SourceData[xtimesy + 8] | SourceData[xtimesy + 9] << 8);
                color_1 = il.short_to_rgba(SourceData[xtimesy + 10] | SourceData[xtimesy + 11] << 8);
                color_2 = il.GradientColors(color_0, color_1);
                color_3 = il.GradientColors(color_1, color_0);

                rgba[0] = color_0;
                rgba[1] = color_1;
                rgba[2] = color_2;
                rgba[3] = color_3;

                color = SourceData[xtimesy + 12] |
                SourceData[xtimesy + 13] << 8 |
                SourceData[xtimesy + 14] << 16 |
                SourceData[xtimesy + 15] << 24;

                long bx = (xtimesy / 16) % numxBlocks;
                long by = ((xtimesy / 16) - bx) / numxBlocks;

                int tempHeight = height < 4 ? height : 4;
                int tempWidth = width < 4 ? width : 4;
                for (j = 0; j < tempHeight; j++)
                {
                    // Each row's explicit alpha is one little-endian 16-bit word from the first 8
                    // bytes, with four bits per pixel, lowest nibble first.
                    int Alpha = SourceData[xtimesy + (2 * j)] | SourceData[xtimesy + (2 * j) + 1] << 8;
                    for (i = 0; i < tempWidth; i++)
                    {
                        finalcolor = rgba[color & 3];
                        color >>= 2;

                        // Multiplying by 0x11 (17) stretches 0-15 to 0-255: 15 gives 255 and 8
                        // gives 136.
                        finalcolor.a = (Alpha & 0xf) * 0x11;
                        Alpha >>= 4;

                        k = (int)((((by * 4) + j) * width + ((bx * 4) + i)) * 4);

                        output[k] = (Byte)finalcolor.b;
                        output[k + 1] = (Byte)finalcolor.g;
                        output[k + 2] = (Byte)finalcolor.r;
                        output[k + 3] = (Byte)finalcolor.a;
                    }
                    color >>= 2 * (4 - tempWidth);
                }
            }
            return output;
        }
        /// <summary>
        /// Decoding for DXT4/5 extended
        /// http://forum.xentax.com/viewtopic.php?f=10&t=2667&p=31537&hilit=DXT1+decode#p31537
        /// </summary>
        public byte[] DecodeDXT45(int height, int width, byte[] SourceData)
        {
            ImageLib.RGBA_IntColor[] rgba = new ImageLib.RGBA_IntColor[4];
            ImageLib.RGBA_IntColor finalcolor;
            int color;
            byte[] output = new byte[width * height * 4]; //all = 4 vs rgb = 3
            int numxBlocks = (width / 4);
            if (numxBlocks == 0) numxBlocks = 1;
            int xtimesy = 0;
            int i, j;
            // As in DXT2/3, a block is 16 bytes for 16 pixels, so the counter is also the byte
            // offset.
            for (xtimesy = 0; xtimesy < width * height; xtimesy += 16)
            {
                rgba[0] = il.short_to_rgba(SourceData[xtimesy + 8] | SourceData[xtimesy + 9] << 8);
                rgba[1] = il.short_to_rgba(SourceData[xtimesy + 10] | SourceData[xtimesy + 11] << 8);
                rgba[2] = il.GradientColors(rgba[0], rgba[1]);
                rgba[3] = il.GradientColors(rgba[1], rgba[0]);

                color = SourceData[xtimesy + 12] |
                SourceData[xtimesy + 13] << 8 |
                SourceData[xtimesy + 14] << 16 |
                SourceData[xtimesy + 15] << 24;

                byte[] alphas = new byte[8];
                alphas[0] = SourceData[xtimesy];
                alphas[1] = SourceData[xtimesy + 1];

                // The endpoint order selects the mode. If the first is greater, there are eight
                // levels, with six blends rounded by adding 3 before dividing by 7, so endpoints
                // 255 and 0 give 219 for code 2. Otherwise there are six levels plus fixed 0 and
                // 255.
                if (alphas[0] > alphas[1])
                {
                    alphas[2] = (byte)((6 * alphas[0] + alphas[1] + 3) / 7); // bit code 010
                    alphas[3] = (byte)((5 * alphas[0] + 2 * alphas[1] + 3) / 7); // bit code 011
                    alphas[4] = (byte)((4 * alphas[0] + 3 * alphas[1] + 3) / 7); // bit code 100
                    alphas[5] = (byte)((3 * alphas[0] + 4 * alphas[1] + 3) / 7); // bit code 101
                    alphas[6] = (byte)((2 * alphas[0] + 5 * alphas[1] + 3) / 7); // bit code 110
                    alphas[7] = (byte)((alphas[0] + 6 * alphas[1] + 3) / 7); // bit code 111
                }
                else
                {
                    alphas[2] = (byte)((4 * alphas[0] + alphas[1] + 2) / 5); // Bit code 010
                    alphas[3] = (byte)((3 * alphas[0] + 2 * alphas[1] + 2) / 5); // Bit code 011
                    alphas[4] = (byte)((2 * alphas[0] + 3 * alphas[1] + 2) / 5); // Bit code 100
                    alphas[5] = (byte)((alphas[0] + 4 * alphas[1] + 2) / 5); // Bit code 101
                    alphas[6] = 0x00; // Bit code 110
                    alphas[7] = 0xff; // Bit code 111
                }

                // Decode the alpha data
                int low = SourceData[xtimesy + 2] | SourceData[xtimesy + 3] << 8;
                // The remaining six bytes hold sixteen 3-bit alpha codes, packed low bytes first
                // and read from the lowest bits upward.
                long high = SourceData[xtimesy + 4] | SourceData[xtimesy + 5] << 8 | SourceData[xtimesy + 6] << 16 | SourceData[xtimesy + 7] << 24;
                long texturedata = low | (high << 16);

                long bx = (xtimesy / 16) % numxBlocks;
                long by = ((xtimesy / 16) - bx) / numxBlocks;

                int tempHeight = height < 4 ? height : 4;
                int tempWidth = width < 4 ? width : 4;
                for (j = 0; j < tempHeight; j++)
                {
                    for (i = 0; i < tempWidth; i++)
                    {
                        finalcolor = rgba[color & 3];
                        color >>= 2;

                        // Each pixel takes the next three bits as an index into the eight alpha
                        // levels.
                        finalcolor.a = alphas[texturedata & 0x07];
                        texturedata >>= 3;

                        long k = (((by * 4) + j) * width + ((bx * 4) + i)) * 4;

                        output[k] = (Byte)finalcolor.b;
                        output[k + 1] = (Byte)finalcolor.g;
                        output[k + 2] = (Byte)finalcolor.r;
                        output[k + 3] = (Byte)finalcolor.a;
                    }
                    color >>= 2 * (4 - tempWidth);
                    // Each row stores four codes of each kind, so this skips the colour and alpha
                    // codes of columns that a narrow image doesn't decode.
                    texturedata >>= 3 * (4 - tempWidth);
                }
            }
            return output;
        }
    }
}
