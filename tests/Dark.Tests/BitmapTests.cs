/*
 * Exercises the Dark bitmap code on maps that RawTestMap builds. The tests read each bitmap of a
 * bitm tag in its own pixel format, decode DXT blocks, extract DDS files and inject them back into
 * the map or the shared map, and internalize shared pixels into the map. LoadTag selects a tag,
 * reads its raw chunks and parses its bitmap headers, in that order, because ReturnBitmap and the
 * DDS calls need both the chunks and the headers. Globals.sharedLoc is static, so every test that
 * sets it clears it again in finally.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Menu_Menu_Menu;
using Xunit;

namespace Dark.Tests
{
	public class BitmapTests
	{
		/// <summary>
		/// Format codes written into the bitmap headers that RawTestMap builds.
		/// </summary>
		const int A8R8G8B8 = 0x0B, R5G6B5 = 0x06, DXT1 = 0x0E, DXT4_5 = 0x10;

		static byte[] Repeat(int count, params byte[] unit)
		{
			return Enumerable.Range(0, count).SelectMany(i => unit).ToArray();
		}

		/// <summary>The bitmap as the picture box draws it.</summary>
		static Bitmap Shown(Bitmap b)
		{
			// Drawing onto a fresh canvas means GetPixel reads the colours as drawn, not the
			// source bitmap's own pixel format.
			Bitmap canvas = new Bitmap(b.Width, b.Height);
			using (Graphics g = Graphics.FromImage(canvas)) g.DrawImage(b, 0, 0, b.Width, b.Height);
			return canvas;
		}

		static Map LoadTag(string path, int tagIndex)
		{
			// Order matters: selectedIndex picks the tag, LoadSelectedTag fills rawData.rdh with
			// its chunks, and LoadBitmap then parses the headers against them.
			Map map = TestMap.Load(path);
			map.tags.selectedIndex = tagIndex;
			map.rawData.LoadSelectedTag();
			map.bitm.LoadBitmap(tagIndex);
			return map;
		}

		/// <summary>A map with one 12x8 A8R8G8B8 bitmap (padded to 16 when read); its raw data starts at RawOffset.</summary>
		static RawTestMap TwelveWide(int pointer)
		{
			RawTestMap t = new RawTestMap();
			// 12 × 8 pixels × 4 bytes = 384 bytes counting up from 0 and wrapping at 256, so an
			// edit at any offset is visible.
			t.AddRaw(Enumerable.Range(0, 384).Select(i => (byte)i).ToArray());
			t.AddBitmap("ui\\twelve", new RawTestMap.Bmp { Width = 12, Height = 8, Format = A8R8G8B8, Pointer = pointer, Size = 384 });
			return t;
		}

		[Fact]
		public void ViewsEachBitmapOfATagWithTheRightPixels()
		{
			RawTestMap t = new RawTestMap();
			// first pixel red, the rest green (bytes b, g, r, a)
			int argb = t.AddRaw(new byte[] { 0, 0, 255, 255 }.Concat(Repeat(63, 0, 255, 0, 255)).ToArray());
			// first pixel red, the rest blue
			int rgb565 = t.AddRaw(new byte[] { 0x00, 0xF8 }.Concat(Repeat(63, 0x1F, 0x00)).ToArray());
			// block 0: red and blue, pixel 1 blue; blocks 1-3 green
			int dxt1 = t.AddRaw(new byte[] { 0x00, 0xF8, 0x1F, 0x00, 0x04, 0, 0, 0 }.Concat(Repeat(3, 0xE0, 0x07, 0, 0, 0, 0, 0, 0)).ToArray());
			t.AddBitmap("ui\\three",
				new RawTestMap.Bmp { Width = 8, Height = 8, Format = A8R8G8B8, Pointer = argb, Size = 256 },
				new RawTestMap.Bmp { Width = 8, Height = 8, Format = R5G6B5, Pointer = rgb565, Size = 128 },
				new RawTestMap.Bmp { Width = 8, Height = 8, Format = DXT1, Pointer = dxt1, Size = 32 });
			Map map = LoadTag(t.Write(), 1);

			Assert.Equal(new[] { BitmapFormat.A8R8G8B8, BitmapFormat.R5G6B5, BitmapFormat.DXT1 }, map.bitm.BitmapInfoList.Select(b => b.bitmFormat).ToArray());
			// Lime is pure (0, 255, 0), which Color.Green is not, so the filler pixels are
			// compared against Lime.
			Bitmap a = Shown(map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks));
			Assert.Equal(Color.Red.ToArgb(), a.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), a.GetPixel(7, 7).ToArgb());
			Bitmap r = Shown(map.bitm.ReturnBitmap(1, 0, 0, 0, map.rawData.rdh.rawChunks));
			Assert.Equal(Color.Red.ToArgb(), r.GetPixel(0, 0).ToArgb());
			// (5, 3) lies past the first pixel, so it shows the blue filler of the R5G6B5 data.
			Assert.Equal(Color.Blue.ToArgb(), r.GetPixel(5, 3).ToArgb());
			Bitmap d = Shown(map.bitm.ReturnBitmap(2, 0, 0, 0, map.rawData.rdh.rawChunks));
			Assert.Equal(Color.Red.ToArgb(), d.GetPixel(0, 0).ToArgb());
			// In block 0 the index byte 0x04 gives pixel 1 index 1 (blue), while pixel 0 keeps
			// index 0 (red); x = 4 falls in block 1, which is all green.
			Assert.Equal(Color.Blue.ToArgb(), d.GetPixel(1, 0).ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), d.GetPixel(4, 0).ToArgb());
		}

		[Fact]
		public void ExtractedDdsInjectsBackWithTheSameBytesAndAnEditLands()
		{
			RawTestMap t = TwelveWide(2048);
			string path = t.Write();
			byte[] before = File.ReadAllBytes(path);
			Map map = LoadTag(path, 1);
			map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
			string dds = Path.Combine(Path.GetDirectoryName(path), "twelve.dds");
			map.bitm.dds.ExtractDDS(map.bitm.BitmapInfoList[0], dds);
			byte[] ddsBytes = File.ReadAllBytes(dds);
			Assert.Equal("DDS ", System.Text.Encoding.ASCII.GetString(ddsBytes, 0, 4));
			// The 128-byte DDS header plus the 384 pixel bytes.
			Assert.Equal(128 + 384, ddsBytes.Length);

			// Injecting the unchanged file writes the same bytes, so the map equals its earlier
			// copy.
			Assert.True(map.bitm.dds.InjectDDS(map.bitm.BitmapInfoList[0], dds));
			Assert.Equal(before, File.ReadAllBytes(path));

			// Pixel byte 5 of the DDS lands at raw offset 2048 + 5 in the map, and no other byte
			// of the map changes.
			ddsBytes[128 + 5] = 0xAB;
			File.WriteAllBytes(dds, ddsBytes);
			Assert.True(map.bitm.dds.InjectDDS(map.bitm.BitmapInfoList[0], dds));
			byte[] after = File.ReadAllBytes(path);
			Assert.Equal(0xAB, after[2048 + 5]);
			after[2048 + 5] = before[2048 + 5];
			Assert.Equal(before, after);
		}

		[Fact]
		public void DdsLargerThanTheChunkIsRefusedAndTheMapKept()
		{
			string path = TwelveWide(2048).Write();
			byte[] before = File.ReadAllBytes(path);
			Map map = LoadTag(path, 1);
			map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
			string dds = Path.Combine(Path.GetDirectoryName(path), "big.dds");
			map.bitm.dds.ExtractDDS(map.bitm.BitmapInfoList[0], dds);
			// Sixteen extra bytes make the DDS larger than the 384-byte chunk.
			File.WriteAllBytes(dds, File.ReadAllBytes(dds).Concat(new byte[16]).ToArray());

			bool injected = true;
			// DismissingMessageBoxes closes every box the call shows and returns how many there
			// were: exactly one, for the refusal.
			Assert.Equal(1, RawTestMap.DismissingMessageBoxes(() => injected = map.bitm.dds.InjectDDS(map.bitm.BitmapInfoList[0], dds)));
			Assert.False(injected);
			Assert.Equal(before, File.ReadAllBytes(path));
		}

		[Fact]
		public void ExternalChunkNeedsItsExternalMap()
		{
			// 0x80000000: the pixels live in the shared map at offset 1024
			string path = TwelveWide(unchecked((int)0x80000400)).Write();
			string shared = Path.Combine(Path.GetDirectoryName(path), "shared.map");
			File.WriteAllBytes(shared, Enumerable.Range(0, 2048).Select(i => (byte)(i / 7)).ToArray());
			try
			{
				// With no shared map known, loading a tag whose pixels are shared shows one
				// message and leaves rdh unloaded and with no chunks.
				Globals.sharedLoc = null;
				Map map = TestMap.Load(path);
				map.tags.selectedIndex = 1;
				Assert.Equal(1, RawTestMap.DismissingMessageBoxes(() => map.rawData.LoadSelectedTag()));
				Assert.False(map.rawData.rdh.Loaded);
				Assert.Empty(map.rawData.rdh.rawChunks);

				Globals.sharedLoc = shared;
				map = LoadTag(path, 1);
				Bitmap b = map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
				Assert.Equal(RawLocations.Shared, map.rawData.rdh.rawChunks[0].rawLocation);
				// The chunk holds the 384 bytes starting at offset 1024 of the shared map.
				Assert.Equal(File.ReadAllBytes(shared).Skip(1024).Take(384), map.rawData.rdh.rawChunks[0].MS.ToArray());
				string dds = Path.Combine(Path.GetDirectoryName(path), "ext.dds");
				map.bitm.dds.ExtractDDS(map.bitm.BitmapInfoList[0], dds);
				byte[] ddsBytes = File.ReadAllBytes(dds);
				// Changing the first pixel byte shows the injection landing in the shared map at
				// 1024, while this map stays unchanged.
				ddsBytes[128] = 0xEE;
				File.WriteAllBytes(dds, ddsBytes);
				byte[] mapBefore = File.ReadAllBytes(path);

				Assert.True(map.bitm.dds.InjectDDS(map.bitm.BitmapInfoList[0], dds));
				Assert.Equal(0xEE, File.ReadAllBytes(shared)[1024]);
				Assert.Equal(mapBefore, File.ReadAllBytes(path));

				// internalized: the pixels are copied into this map and the pointer marks them internal
				map.bitm.InternalizeSelectedBitmap();
				// Clearing sharedLoc before the reload shows that the pixels now load from this
				// map alone.
				Globals.sharedLoc = null;
				map = LoadTag(path, 1);
				Assert.True(map.rawData.rdh.Loaded);
				Assert.Equal(RawLocations.Internal, map.rawData.rdh.rawChunks[0].rawLocation);
				// The internal copy holds the injected DDS pixels, edit included.
				Assert.Equal(ddsBytes.Skip(128), map.rawData.rdh.rawChunks[0].MS.ToArray());
			}
			finally { Globals.sharedLoc = null; }
		}

		/// <summary>
		/// Each decode returns four bytes per pixel in b, g, r, a order; in the DXT1 case the index
		/// bytes 0x03 and 0x01 give transparent black and blue on row 0, then red and blue on row
		/// 1.
		/// </summary>
		[Fact]
		public void DxtDecodesThreeColourTransparencyAndRowsOfImagesNarrowerThanABlock()
		{
			// 2x2: blue and red endpoints; row 1 takes index bits 8-9 (alpha bits 12-14), not those after row 0
			DecodeDXT d = new DecodeDXT();
			// DXT1 with blue <= red: three colours, index 3 transparent black
			Assert.Equal(new byte[] { 0, 0, 0, 0, 255, 0, 0, 255, 0, 0, 255, 255, 255, 0, 0, 255 },
				d.DecodeDXT1(2, 2, new byte[] { 0x1F, 0, 0, 0xF8, 0x03, 0x01, 0, 0 }));
			// The explicit alpha of DXT2/3 is all zero here, so every alpha is 0; colour index
			// bytes 0x00 and 0x01 give blue, blue on row 0 and red, blue on row 1.
			Assert.Equal(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 0, 0, 255, 0, 255, 0, 0, 0 },
				d.DecodeDXT23(2, 2, new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0x1F, 0, 0, 0xF8, 0, 0x01, 0, 0 }));
			// Alpha endpoints are 255 and 0; the index byte 0x10 sets bit 12, so pixel (0, 1)
			// takes index 1 (alpha 0) and the rest take index 0 (alpha 255).
			Assert.Equal(new byte[] { 255, 0, 0, 255, 255, 0, 0, 255, 0, 0, 255, 0, 255, 0, 0, 255 },
				d.DecodeDXT45(2, 2, new byte[] { 255, 0, 0, 0x10, 0, 0, 0, 0, 0x1F, 0, 0, 0xF8, 0, 0x01, 0, 0 }));
		}

		[Fact]
		public void DecodedBitmapsFreeTheirPixelsWhenDisposed()
		{
			// Decodes from a byte array and a BitmapInfo alone, with no map behind the
			// BitmapSpecific.
			BitmapSpecific bitm = new BitmapSpecific(null);
			BitmapInfo info = new BitmapInfo { Width = 512, Height = 512, bitmFormat = BitmapFormat.A8R8G8B8 };
			byte[] pixels = new byte[512 * 512 * 4];
			// Working set after a full collection and a finalizer run, so only memory still held
			// is counted.
			Func<long> used = () => { GC.Collect(); GC.WaitForPendingFinalizers(); return Process.GetCurrentProcess().WorkingSet64; };
			// One decode before the baseline keeps first-use allocations out of the measurement.
			bitm.DecodeByteArrayAndReturnBitmap(pixels, info, 0, 0).Dispose();
			long before = used();
			for (int i = 0; i < 100; i++)
				bitm.DecodeByteArrayAndReturnBitmap(pixels, info, 0, 0).Dispose();
			// One 512 × 512 A8R8G8B8 bitmap is 1 MiB of pixels, so a hundred left undisposed would
			// pass the 50 MiB allowance.
			Assert.True(used() - before < 50 << 20);
		}

		[Fact]
		public void DxtFourFiveExtractsAsDxt5()
		{
			RawTestMap t = new RawTestMap();
			// Zero bytes are enough because only the FourCC at offset 84 is checked; 8 × 4 in
			// DXT4/5 is two 16-byte blocks, 32 bytes.
			int p = t.AddRaw(new byte[32]);
			t.AddBitmap("ui\\five", new RawTestMap.Bmp { Width = 8, Height = 4, Format = DXT4_5, Pointer = p, Size = 32 });
			string path = t.Write();
			Map map = LoadTag(path, 1);
			map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
			string dds = Path.Combine(Path.GetDirectoryName(path), "five.dds");
			map.bitm.dds.ExtractDDS(map.bitm.BitmapInfoList[0], dds);
			Assert.Equal("DXT5", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(dds), 84, 4));
		}

		[Fact]
		public void InternalizingATagOfTwoBitmapsCopiesEachOnceAndKeepsTheNextTag()
		{
			RawTestMap t = new RawTestMap();
			// Both pointers have the high bit set, so both bitmaps are shared: 256 bytes each at
			// 0x400 and 0x500.
			t.AddBitmap("ui\\two",
				new RawTestMap.Bmp { Width = 8, Height = 8, Format = A8R8G8B8, Pointer = unchecked((int)0x80000400), Size = 256 },
				new RawTestMap.Bmp { Width = 8, Height = 8, Format = A8R8G8B8, Pointer = unchecked((int)0x80000500), Size = 256 });
			byte[] next = Repeat(1024, 0x5A);
			// A tag after the bitmap tag whose meta must come through the internalizing move
			// unchanged.
			t.Add("hlmt", "objects\\next", next);
			string path = t.Write();
			string shared = Path.Combine(Path.GetDirectoryName(path), "shared.map");
			byte[] sharedBytes = Enumerable.Range(0, 2048).Select(i => (byte)(i / 3)).ToArray();
			File.WriteAllBytes(shared, sharedBytes);
			try
			{
				Globals.sharedLoc = shared;
				Map map = LoadTag(path, 1);
				map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
				map.bitm.InternalizeSelectedBitmap();
				Globals.sharedLoc = null;
				map = LoadTag(path, 1);
				Assert.Equal(new[] { RawLocations.Internal, RawLocations.Internal }, map.rawData.rdh.rawChunks.Select(c => c.rawLocation).ToArray());
				// The two internal chunks together equal shared bytes 1024 to 1535, each copied
				// once and in order.
				Assert.Equal(sharedBytes.Skip(1024).Take(512), map.rawData.rdh.rawChunks.SelectMany(c => c.MS.ToArray()));
				// The next tag's meta is found intact at its offset after the map grew.
				Assert.Equal(next, File.ReadAllBytes(path).Skip(map.tags.tagsList[2].MetaOffset).Take(1024));
			}
			finally { Globals.sharedLoc = null; }
		}
	}
}
