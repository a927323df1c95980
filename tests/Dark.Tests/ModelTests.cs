/*
 * Opens a model tag in the raw panel and checks its location label, chunk count and one list entry
 * per chunk.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Dark.Tests
{
	public class ModelTests
	{
		[Fact]
		public void ModelPanelShowsTheModelsChunksOnceEach()
		{
			RawTestMap t = new RawTestMap();
			t.AddModel("objects\\test\\box", t.AddRaw(new byte[40]), 40, unchecked((int)0x80000010), 0);
			string path = t.Write();
			// The shared-map location points at this same file and is cleared in finally, so later
			// tests start without it.
			Globals.sharedLoc = path;
			try
			{
				MapForm f = RawTestMap.OpenRawPanel(path, 1);
				// the bitmap panel's chunk index must not decide the model's location
				f.map.bitm.selectedChunkIndex = 1;
				f.TreeviewTagSelected(1);
				Application.DoEvents();
				Assert.Same(f.map.mode, RawTestMap.Field<Control>(f, "headerControl7").Controls[0]);
				Assert.Equal("Location: Internal", RawTestMap.Field<Label>(f, "label29").Text);
				Assert.Equal("Raw Chunks: 2", RawTestMap.Field<Label>(f, "label34").Text);
				ComboBox frames = RawTestMap.Field<ComboBox>(f, "comboBox2");
				// The raw offset 0x80000010 is listed as Shared 0x10, while chunk 0 shows Internal
				// 0x800 with its 40 bytes.
				Assert.Equal(new[] { "Chunk 0: Internal 0x800, 40 bytes", "Chunk 1: Shared 0x10, 0 bytes" }, frames.Items.Cast<string>());
				f.Close();
			}
			finally { Globals.sharedLoc = null; }
		}
	}
}
