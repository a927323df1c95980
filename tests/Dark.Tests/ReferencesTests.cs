/*
 * Checks the references dock: lv1 lists a tag's structs, tag references, lone IDs and string IDs,
 * and swaps chosen in tbox are written into the file at the listed offsets. Tests build a tsr! tag
 * by hand with Put, PutRef and PutString and install its fields with Plugin. They select the tag,
 * activate dockControl5 and switch lists with toolStripButton5_Click for references or
 * toolStripButton7_Click for string IDs. Each swap focuses a row with Focus, picks in tbox and
 * calls SwapButton_Click, then reads the file back.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Dark.Tests.MetaDriver;

namespace Dark.Tests
{
	public class ReferencesTests
	{
		// An id right after a tag is that tag's ident (EntReader drops it), so Owner comes last.
		const string Fields =
			"<stringid name=\"Name\" offset=\"12\" visible=\"true\" />\n" +
			"<tag name=\"Model\" offset=\"0\" visible=\"true\" />\n" +
			"<struct name=\"Parts\" offset=\"16\" visible=\"true\" size=\"12\">\n" +
			"<tag name=\"Part Bitmap\" offset=\"0\" visible=\"true\" />\n" +
			"<stringid name=\"Part Name\" offset=\"8\" visible=\"true\" />\n" +
			"</struct>\n" +
			"<id name=\"Owner\" offset=\"8\" visible=\"true\" />";

		static string[] Row(ListView lv, int i)
		{
			// Returns every column's text of row i, starting with the description.
			return lv.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
		}

		static void Focus(MapForm f, ListView lv, int i)
		{
			foreach (ListViewItem item in lv.Items) item.Selected = false;
			lv.Items[i].Selected = lv.Items[i].Focused = true;
			lv.FocusedItem = lv.Items[i];
			// Only row i is selected and focused before the selection handler is called, so tbox
			// is loaded for that row alone.
			Call(f, "lv1_SelectedIndexChanged");
		}

		[Fact]
		public void ListsFillAndSwapsLandInTheFile()
		{
			TestMap t = new TestMap();
			t.Strings.AddRange(new[] { "default", "rifle_scope", "rifle", "pistol" });
			TestMap.Entry a = t.Add("bitm", "objects\\a", new byte[16]);
			TestMap.Entry b = t.Add("bitm", "objects\\b", new byte[16]);
			TestMap.Entry r = t.Add("tsr!", "test\\refs", new byte[64]);
			t.Layout();
			// r's 64 bytes: Model refers to a at 0, Owner holds a's ident at 8 and Name is string
			// 2 at 12. Parts counts 2 chunks of 12 bytes from +28: the first refers to b with
			// string 0, the second is nulled with string 2.
			PutRef(r.Meta, 0, "bitm", a.Ident);
			Put(r.Meta, 8, a.Ident);
			PutString(r.Meta, 12, t, 2);
			Put(r.Meta, 16, 2);
			Put(r.Meta, 20, t.Pointer(r.MetaOffset + 28));
			PutRef(r.Meta, 28, "bitm", b.Ident);
			PutString(r.Meta, 36, t, 0);
			PutRef(r.Meta, 40, "bitm", -1);
			PutString(r.Meta, 48, t, 2);
			string path = t.Write();

			using (Plugin("tsr!", Fields))
			{
				Form1 main;
				MapForm f = Open(path, out main);
				f.TreeviewTagSelected(3);
				Get<TD.SandDock.DockControl>(f, "dockControl5").Activate();
				ListView lv = Get<ListView>(f, "lv1");
				ComboBox ttbox = Get<ComboBox>(f, "ttbox"), tbox = Get<ComboBox>(f, "tbox");

				// Structs
				Assert.Equal(new[] { "Description", "Offset", "Translation", "Chunk Count" }, lv.Columns.Cast<ColumnHeader>().Select(c => c.Text));
				// Translation shows r.MetaOffset + 28, the offset that was handed to Pointer.
				Assert.Equal(new[] { "Parts", "16", (r.MetaOffset + 28).ToString(), "2" }, Row(lv, 0));

				// Tag references and IDs
				Call(f, "toolStripButton5_Click");
				Assert.Equal("Tag Path", lv.Columns[3].Text);
				Assert.Equal(new[] { "Model", "0", "bitm", "objects\\a" }, Row(lv, 0));
				// Struct fields are listed per chunk with their offset from the tag's start: chunk
				// 0's Part Bitmap at 28 and chunk 1's at 28 + 12 = 40.
				Assert.Equal(new[] { "Part Bitmap [0]", "28", "bitm", "objects\\b" }, Row(lv, 1));
				Assert.Equal(new[] { "Part Bitmap [1]", "40", "bitm", "Nulled Out" }, Row(lv, 2));
				Assert.Equal(new[] { "Owner", "8", "bitm", "objects\\a" }, Row(lv, 3));

				Focus(f, lv, 0);
				Assert.Equal("objects\\a", tbox.SelectedItem);
				tbox.SelectedItem = "objects\\b";
				Call(f, "SwapButton_Click");
				// Swapping the Model row writes b's ident at +4, the ident half of the reference,
				// and refreshes the row's path.
				Assert.Equal(b.Ident, ReadInt(path, r.MetaOffset + 4));
				Assert.Equal("objects\\b", Row(lv, 0)[3]);

				// A lone ID is written at its own offset, not over the string ID after it.
				Focus(f, lv, 3);
				tbox.SelectedItem = "objects\\b";
				Call(f, "SwapButton_Click");
				Assert.Equal(b.Ident, ReadInt(path, r.MetaOffset + 8));
				// The string ID at +12 still reads 2, so the four-byte write stopped before it.
				Assert.Equal(2, ReadShort(path, r.MetaOffset + 12));

				Focus(f, lv, 0);
				tbox.SelectedIndex = 0;
				Assert.Equal("Nulled Out", tbox.SelectedItem);
				Call(f, "SwapButton_Click");
				Assert.Equal(0x6269746D, ReadInt(path, r.MetaOffset));
				// Nulling keeps the class word and writes -1 into the ident at +4.
				Assert.Equal(-1, ReadInt(path, r.MetaOffset + 4));

				// button6 shows the referenced tag in tv1.
				Focus(f, lv, 1);
				Call(f, "button6_Click");
				Assert.Equal("objects\\b", Get<TreeView>(f, "tv1").SelectedNode.Text);

				// String IDs: the exact name is picked, not the first one it begins.
				f.TreeviewTagSelected(3);
				Get<TD.SandDock.DockControl>(f, "dockControl5").Activate();
				Call(f, "toolStripButton7_Click");
				Assert.Equal(3, lv.Columns.Count);
				Assert.Equal(new[] { "Name", "12", "rifle" }, Row(lv, 0).Take(3));
				Assert.Equal(new[] { "Part Name [0]", "36", "default" }, Row(lv, 1).Take(3));
				// The drop-down handler fills tbox with the strings in order, so index 2 is rifle
				// and index 3 is pistol.
				Call(f, "tbox_DropDown");
				Focus(f, lv, 0);
				Assert.Equal(2, tbox.SelectedIndex);
				tbox.SelectedIndex = 3;
				Call(f, "SwapButton_Click");
				Assert.Equal(3, ReadShort(path, r.MetaOffset + 12));
				Assert.Equal(0, ReadInt(path, r.MetaOffset + 12) >> 16 & 0xFF);
				// After the swap the low half holds index 3, the next byte is 0 and the top byte
				// is 6.
				Assert.Equal(6, ReadInt(path, r.MetaOffset + 12) >> 24);
				Assert.Equal("pistol", Row(lv, 0)[2]);
				main.Dispose();
			}
		}

		[Fact]
		public void ALoneIdSwappedToNulledOutGetsMinusOne()
		{
			TestMap t = new TestMap();
			TestMap.Entry b = t.Add("bitm", "objects\\b", new byte[16]);
			t.Layout();
			// Tag 0 is listed through its own type's fields; b's ident at 756 gives the Last Tag
			// row.
			Put(t.Tags[0].Meta, 756, b.Ident);
			string path = t.Write();

			Form1 main;
			MapForm f = Open(path, out main);
			f.TreeviewTagSelected(0);
			Get<TD.SandDock.DockControl>(f, "dockControl5").Activate();
			Call(f, "toolStripButton5_Click");
			ListView lv = Get<ListView>(f, "lv1");
			Assert.Equal(new[] { "Last Tag", "756", "bitm", "objects\\b" }, Row(lv, 0));
			Focus(f, lv, 0);
			ComboBox tbox = Get<ComboBox>(f, "tbox");
			tbox.SelectedIndex = 0;
			Assert.Equal("Nulled Out", tbox.SelectedItem);
			Call(f, "SwapButton_Click");
			// Nulling a lone ID writes -1 at 756 itself.
			Assert.Equal(-1, ReadInt(path, t.Tags[0].MetaOffset + 756));
			main.Dispose();
		}

		[Fact]
		public void ManualScanSwapsLandInTheScannedTag()
		{
			TestMap t = new TestMap();
			t.Strings.AddRange(new[] { "default", "rifle", "pistol" });
			TestMap.Entry a = t.Add("bitm", "objects\\a", new byte[16]);
			TestMap.Entry b = t.Add("bitm", "objects\\b", new byte[16]);
			TestMap.Entry r = t.Add("tsr!", "test\\refs", new byte[32]);
			t.Layout();
			PutRef(r.Meta, 0, "bitm", a.Ident);
			Put(r.Meta, 12, b.Ident);
			PutString(r.Meta, 16, t, 1);
			string path = t.Write();

			// An empty plugin declares no fields, so the rows come from ManualScan(3, -1): the
			// reference at 0 and the lone ident at 12.
			using (Plugin("tsr!", ""))
			{
				Form1 main;
				MapForm f = Open(path, out main);
				f.TreeviewTagSelected(3);
				Get<TD.SandDock.DockControl>(f, "dockControl5").Activate();
				f.map.refs.ManualScan(3, -1);
				ListView lv = Get<ListView>(f, "lv1");
				ComboBox tbox = Get<ComboBox>(f, "tbox");
				Call(f, "toolStripButton5_Click");
				Focus(f, lv, 0);
				tbox.SelectedItem = "objects\\b";
				Call(f, "SwapButton_Click");
				Focus(f, lv, 1);
				tbox.SelectedItem = "objects\\a";
				Call(f, "SwapButton_Click");
				Assert.Equal(b.Ident, ReadInt(path, r.MetaOffset + 4));
				// Each swap lands in tag 3's bytes: the reference's ident at +4 and the lone ident
				// at +12.
				Assert.Equal(a.Ident, ReadInt(path, r.MetaOffset + 12));

				Call(f, "toolStripButton7_Click");
				Call(f, "tbox_DropDown");
				Focus(f, lv, 0);
				tbox.SelectedIndex = 2;
				Call(f, "SwapButton_Click");
				Assert.Equal(2, ReadShort(path, r.MetaOffset + 16));
				// Swaps overwrite in place, so the file keeps its written size.
				Assert.Equal(t.FileSize, new FileInfo(path).Length);
				main.Dispose();
			}
		}

		[Fact]
		public void NestedStructsAreReadInEveryChunkOfTheirParent()
		{
			TestMap t = new TestMap();
			TestMap.Entry x = t.Add("bitm", "objects\\x", new byte[16]);
			TestMap.Entry y = t.Add("bitm", "objects\\y", new byte[16]);
			TestMap.Entry r = t.Add("tsr!", "test\\refs", new byte[96]);
			t.Layout();
			// Outer: two 16-byte chunks at +16, each an Inner of one 16-byte chunk (at +48, +64)
			// holding a tag reference and a Deep struct: none in the first, three in the second.
			Put(r.Meta, 0, 2);
			Put(r.Meta, 4, t.Pointer(r.MetaOffset + 16));
			Put(r.Meta, 16, 1);
			Put(r.Meta, 20, t.Pointer(r.MetaOffset + 48));
			Put(r.Meta, 32, 1);
			Put(r.Meta, 36, t.Pointer(r.MetaOffset + 64));
			PutRef(r.Meta, 48, "bitm", x.Ident);
			PutRef(r.Meta, 64, "bitm", y.Ident);
			Put(r.Meta, 72, 3);
			// Deep's three 4-byte chunks fill +80 to +92, inside the 96 bytes.
			Put(r.Meta, 76, t.Pointer(r.MetaOffset + 80));
			string path = t.Write();

			using (Plugin("tsr!", "<struct name=\"Outer\" offset=\"0\" visible=\"true\" size=\"16\">\n<struct name=\"Inner\" offset=\"0\" visible=\"true\" size=\"16\">\n<tag name=\"Ref\" offset=\"0\" visible=\"true\" />\n<struct name=\"Deep\" offset=\"8\" visible=\"true\" size=\"4\" />\n</struct>\n</struct>"))
			{
				Form1 main;
				MapForm f = Open(path, out main);
				f.TreeviewTagSelected(3);
				Get<TD.SandDock.DockControl>(f, "dockControl5").Activate();
				Call(f, "toolStripButton5_Click");
				ListView lv = Get<ListView>(f, "lv1");
				// Each Inner is read through its own outer chunk's pointer, giving one Ref at 48
				// and one at 64.
				Assert.Equal(2, lv.Items.Count);
				Assert.Equal(new[] { "48", "objects\\x" }, new[] { Row(lv, 0)[1], Row(lv, 0)[3] });
				Assert.Equal(new[] { "64", "objects\\y" }, new[] { Row(lv, 1)[1], Row(lv, 1)[3] });

				// The cloner's tree puts each Deep under its own Inner chunk.
				f.LoadReflexivesAndChunks();
				TreeNode outer = Get<TreeView>(f, "tv3").Nodes[0].Nodes[0];
				// Under each outer chunk's node the path down to Deep is followed. Its child count
				// is Deep's chunk count: 0, then 3.
				Assert.Equal(new[] { 0, 3 }, outer.Nodes.Cast<TreeNode>().Select(c => c.Nodes[0].Nodes[0].Nodes[0].Nodes.Count));
				main.Dispose();
			}
		}

		[Fact]
		public void LightmapStructsUseTheirBspMagic()
		{
			// BSP addresses are file offsets plus this magic, and the checks below expect it
			// removed when the addresses are resolved.
			const int magic = 0x20000000;
			TestMap t = new TestMap();
			TestMap.Entry scnr = t.Add("scnr", "scenarios\\test", new byte[640]);
			TestMap.Entry sbsp = t.Add("sbsp", "scenarios\\test_bsp", new byte[512]);
			TestMap.Entry ltmp = t.Add("ltmp", "scenarios\\test_lightmap", new byte[16]);
			t.ScenarioID = scnr.Ident;
			t.Layout();
			// scnr +528: one BSP entry (68 bytes) at +540: offset, size, address, sbsp and ltmp refs.
			Put(scnr.Meta, 528, 1);
			Put(scnr.Meta, 532, t.Pointer(scnr.MetaOffset + 540));
			// The entry gives the sbsp meta as its offset and the same value plus magic as its
			// address, and it names both the sbsp and ltmp tags.
			Put(scnr.Meta, 540, sbsp.MetaOffset);
			Put(scnr.Meta, 544, 512);
			Put(scnr.Meta, 548, sbsp.MetaOffset + magic);
			PutRef(scnr.Meta, 556, "sbsp", sbsp.Ident);
			PutRef(scnr.Meta, 564, "ltmp", ltmp.Ident);
			// The lightmap lies at +256 of the BSP block; its one group at +160 of the lightmap.
			int lightmap = sbsp.MetaOffset + 256;
			// sbsp +8 points to the lightmap block, and the lightmap's group count and pointer sit
			// at +128 and +132.
			Put(sbsp.Meta, 8, lightmap + magic);
			Put(sbsp.Meta, 256 + 128, 1);
			Put(sbsp.Meta, 256 + 132, lightmap + 160 + magic);
			string path = t.Write();

			Form1 main;
			MapForm f = Open(path, out main);
			// The ltmp tag's meta offset comes from the BSP's pointer with the magic removed:
			// sbsp.MetaOffset + 256.
			Assert.Equal(lightmap, f.map.tags.tagsList[3].MetaOffset);
			f.TreeviewTagSelected(3);
			Get<TD.SandDock.DockControl>(f, "dockControl5").Activate();
			ListView lv = Get<ListView>(f, "lv1");
			// The struct row shows offset 128, one chunk and the group address minus magic,
			// lightmap + 160.
			Assert.Equal(new[] { "Lightmap Groups", "128", (lightmap + 160).ToString(), "1" }, Row(lv, 0));
			main.Dispose();
		}
	}
}
