/*
 * Copies pixel bytes between row-major order and an order whose index interleaves the bits of the
 * x and y coordinates. MaskSet gives each bit of that index to x, y or z in turn. SwizzleAxis
 * spreads one coordinate's bits into its axis mask. The byte-array Swizzle copies each pixel
 * between its linear and interleaved positions, in the direction deswizzle picks. Depth only
 * shapes the masks; z is never used per pixel.
 */
namespace Dark
{
    public class Swizzler
    {
        private class MaskSet
        {
            public int x = 0;
            public int y = 0;
            public int z = 0;

            /// <summary>
            /// Bits are handed out from the lowest upward, one per axis per round while that axis
            /// still has room: for 4x2x1, x gets bits 0 and 2 (mask 5) and y gets bit 1 (mask 2).
            /// </summary>
            public MaskSet(int w, int h, int d)
            {
                int index = 1, offset = 1;

                while ((index < w || index < h) || index < d)
                {
                    if (index < w)
                    {
                        x |= offset;
                        offset <<= 1;
                    }

                    if (index < h)
                    {
                        y |= offset;
                        offset <<= 1;
                    }

                    if (index < d)
                    {
                        z |= offset;
                        offset <<= 1;
                    }

                    index <<= 1;
                }
            }
        }

        public byte[] Swizzle(byte[] raw, int pixOffset, int width, int height, int depth, int bitCount, bool deswizzle)
        {
            // bitCount arrives in bits and becomes bytes per pixel.
            bitCount /= 8;
            int pixIndex = 0, pixel = 0;
            byte[] newstream = new byte[raw.Length];
            MaskSet masks = new MaskSet(width, height, depth);

            // The pixOffset argument is discarded, so each pixel is copied from its byte 0.
            pixOffset = 0;

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    if (deswizzle)
                    {
                        pixIndex = (y * width + x) * bitCount;
                        pixel = Swizzle(x, y, -1, masks) * bitCount;
                    }
                    else
                    {
                        pixel = (y * width + x) * bitCount;
                        pixIndex = Swizzle(x, y, -1, masks) * bitCount;
                    }

                    for (int z = pixOffset; z < bitCount + pixOffset; z++)
                        newstream[pixIndex + z] = raw[pixel + z];
                }

            return newstream;
        }

        public byte[] Swizzle(byte[] raw, int width, int height, int depth, int bitCount, bool deswizzle)
        {
            return Swizzle(raw, 0, width, height, depth, bitCount, deswizzle);
        }

        private int Swizzle(int x, int y, int z, MaskSet masks)
        {
            return
                SwizzleAxis(x, masks.x) |
                SwizzleAxis(y, masks.y) |
                ((z == -1) ? 0 : SwizzleAxis(z, masks.z));
        }

        /// <summary>
        /// Scatters val's bits into the set bits of mask in order; each clear mask bit shifts val
        /// left to skip that position. With mask 5, x=3 gives 1|4=5; with y mask 2, y=1 gives 2, so
        /// pixel (3,1) lands at index 7.
        /// </summary>
        private int SwizzleAxis(int val, int mask)
        {
            int a = 1;
            int b = 0;

            while (a <= mask)
            {
                int bit = mask & a;
                if (bit != 0)
                    b |= val & a;
                else
                    val <<= 1;

                a <<= 1;
            }

            return b;
        }
    }
}
