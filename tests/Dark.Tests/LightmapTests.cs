/*
 * Drives the lightmap raw panel through its private controls. It checks that a colour-balance
 * slide changes only the chosen palette, that the reset button restores both palettes before
 * saving, and that an out-of-range number typed for a slider is ignored. Each test builds a
 * two-palette map with Open, edits through reflection and saves with button5_Click. It then closes
 * the form and reloads the file with SavedPalette to compare bytes.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Dark.Tests
{
	public class LightmapTests
	{
		static byte[] Palette(int seed)
		{
			// Builds 256 four-byte colours: every fourth byte is 255 and the others are (i / 4 +
			// seed) % 200. No byte exceeds 199, so adding 30 never wraps. With seed 50 the first
			// colour is 50, 50, 50, 255.
			return Enumerable.Range(0, 1024).Select(i => (byte)(i % 4 == 3 ? 255 : (i / 4 + seed) % 200)).ToArray();
		}

		static byte[] SavedPalette(string path, int p)
		{
			Map map = TestMap.Load(path);
			// Flattens the reloaded palette in r, g, b, a order, the same layout Palette produces.
			return map.sbsp.sbspInfoList[0].lightmap.Palettes[p].SelectMany(c => new[] { (byte)c.r, (byte)c.g, (byte)c.b, (byte)c.a }).ToArray();
		}

		static MapForm Open(out string path)
		{
			RawTestMap t = new RawTestMap();
			t.AddLightmap(Palette(0), Palette(50));
			path = t.Write();
			return RawTestMap.OpenRawPanel(path, 3);
		}

		static void Slide(MapForm f, int v1, int v2, int v3)
		{
			RawTestMap.Field<TrackBar>(f, "trackint1").Value = v1;
			RawTestMap.Field<TrackBar>(f, "trackint2").Value = v2;
			RawTestMap.Field<TrackBar>(f, "trackint3").Value = v3;
			// Setting TrackBar.Value does not raise Scroll, so the handler is called directly to
			// apply the three values.
			RawTestMap.Call(f, "trackint123_Scroll_checkbox1_Checked", null, null);
		}

		[Fact]
		public void ColourBalanceOnOnePaletteIsSavedToTheMap()
		{
			string path;
			MapForm f = Open(out path);
			Panel panel8 = RawTestMap.Field<Panel>(f, "panel8");
			Assert.Equal(new object[] { 0, 1 }, panel8.Controls.Cast<Control>().Select(c => c.Tag));

			RawTestMap.Field<RadioButton>(f, "radioButton4").Checked = true;
			RawTestMap.Field<NumericUpDown>(f, "numUD4").Value = 1;
			RawTestMap.Field<RadioButton>(f, "radioButton2").Checked = true;
			Slide(f, 30, 0, -20);
			RawTestMap.Call(f, "button5_Click", null, null);
			f.Close();

			Assert.Equal(Palette(0), SavedPalette(path, 0));
			byte[] expected = Palette(50);
			for (int i = 0; i < 1024; i += 4)
			{
				expected[i] = (byte)(expected[i] + 30);
				expected[i + 2] = (byte)System.Math.Max(0, expected[i + 2] - 20);
			}
			Assert.Equal(expected, SavedPalette(path, 1));
		}

		[Fact]
		public void ResetAfterAnEditSavesTheOriginalPalettes()
		{
			string path;
			MapForm f = Open(out path);
			Slide(f, 90, 40, 10);
			Assert.NotEqual(Palette(0), f.map.sbsp.sbspInfoList[0].lightmap.Palettes[0].SelectMany(c => new[] { (byte)c.r, (byte)c.g, (byte)c.b, (byte)c.a }).ToArray());
			RawTestMap.Call(f, "button4_Click", null, null);
			RawTestMap.Call(f, "button5_Click", null, null);
			f.Close();

			Assert.Equal(Palette(0), SavedPalette(path, 0));
			Assert.Equal(Palette(50), SavedPalette(path, 1));
		}

		[Fact]
		public void ANumberOutsideTheSliderRangeIsNotApplied()
		{
			string path;
			MapForm f = Open(out path);
			TrackBar trackint1 = RawTestMap.Field<TrackBar>(f, "trackint1");
			RawTestMap.Field<TextBox>(f, "textBox4").Text = "150";
			Assert.Equal(0, trackint1.Value);
			RawTestMap.Field<TextBox>(f, "textBox4").Text = "-30";
			Assert.Equal(-30, trackint1.Value);
			f.Close();
		}
	}
}
