using System;

namespace Dark
{
	/// <summary>
	/// Colour helpers for the DXT decoders and the P8 palette
	/// </summary>
	public class ImageLib
	{
		/// <summary>
		/// A colour with int channels, 0-255 each
		/// </summary>
		public struct RGBA_IntColor
		{
			public int r, g, b, a;
		}

		/// <summary>
		/// A colour with byte channels
		/// </summary>
		public struct RGBA_ByteColor
		{
			public byte r, g, b, a;
		}

		/// <summary>
		/// Expands a 5:6:5 colour (red in the high bits) to 0-255 channels, opaque
		/// </summary>
		public RGBA_IntColor short_to_rgba(int color)
		{
			RGBA_IntColor c = new RGBA_IntColor();
			int r = (color >> 11) & 0x1F, g = (color >> 5) & 0x3F, b = color & 0x1F;
			c.r = (r << 3) | (r >> 2);
			c.g = (g << 2) | (g >> 4);
			c.b = (b << 3) | (b >> 2);
			c.a = 255;
			return c;
		}

		/// <summary>
		/// The colour two thirds of the way from c1 to c0: (2 * c0 + c1) / 3
		/// </summary>
		public RGBA_IntColor GradientColors(RGBA_IntColor c0, RGBA_IntColor c1)
		{
			RGBA_IntColor c = new RGBA_IntColor();
			c.r = (2 * c0.r + c1.r) / 3;
			c.g = (2 * c0.g + c1.g) / 3;
			c.b = (2 * c0.b + c1.b) / 3;
			c.a = 255;
			return c;
		}

		/// <summary>
		/// The mean of two colours
		/// </summary>
		public RGBA_IntColor GradientColorsHalf(RGBA_IntColor c0, RGBA_IntColor c1)
		{
			RGBA_IntColor c = new RGBA_IntColor();
			c.r = (c0.r + c1.r) / 2;
			c.g = (c0.g + c1.g) / 2;
			c.b = (c0.b + c1.b) / 2;
			c.a = 255;
			return c;
		}
	}
}
