/*
 * Runs each editor job through MapForm's event handlers and checks the result by reading the map
 * file back with TestMap.Load. The jobs are opening maps, editing header, index and tag entries,
 * searching, duplicating tags, extracting and importing meta, keeping external map paths, and the
 * analyzer's index save and gap clearing. The handlers and controls are private, so Call and Get
 * reach them by reflection. Where a test makes a path or a meta longer, it checks that everything
 * after it moved by the right amount and that the header's file size still matches the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Dark.Tests
{
	/// <summary>
	/// One test per job of the editor, through MapForm's handlers, reading the file back.
	/// </summary>
	public class JobTests
	{
		public JobTests()
		{
			// A new settings folder for each instance, so a Settings.cfg that one test writes is
			// never read by another.
			string dir = Path.Combine(Path.GetTempPath(), "DarkTests-settings-" + Guid.NewGuid().ToString("N"));
			Globals.folder = dir + Path.DirectorySeparatorChar;
			Globals.sav = Globals.folder + "Settings.cfg";
		}

		/// <summary>
		/// Invokes a handler by name, public or not; with no arguments it passes the (null,
		/// EventArgs.Empty) pair a click handler takes, otherwise the given arguments, such as
		/// (null, null) for PropertyValueChanged.
		/// </summary>
		static object Call(object form, string handler, params object[] args)
		{
			MethodInfo m = form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m.Invoke(form, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);
		}

		static T Get<T>(object form, string field)
		{
			// Reads a private control field by name; a misspelt name makes GetField return null
			// and throws here.
			return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>
		/// matg, two bitm (no bitmaps: count 0 at +68), a hlmt whose meta points into itself at +8,
		/// and a snd!.
		/// </summary>
		static TestMap Sample()
		{
			// With the matg that TestMap adds, the tags are matg, rifle bitm, pistol bitm, hlmt
			// and snd!, at indexes 0 to 4.
			TestMap t = new TestMap();
			t.Add("bitm", "objects\\weapons\\rifle\\bitmaps\\rifle", Fill(256, 1, 68));
			t.Add("bitm", "objects\\weapons\\pistol\\bitmaps\\pistol", Fill(96, 2, 68));
			t.Add("hlmt", "objects\\weapons\\rifle\\rifle", new byte[128]);
			t.Add("snd!", "sound\\fire", Fill(64, 4));
			t.Strings.Add("default");
			// Layout fixes the meta offsets before the hlmt's self-pointer is written, since
			// Pointer needs the final address.
			t.Layout();
			// The hlmt's word at +8 points to its own +8, so moving its meta can be checked
			// against that word.
			BitConverter.GetBytes(t.Pointer(t.Tags[3].MetaOffset + 8)).CopyTo(t.Tags[3].Meta, 8);
			return t;
		}

		/// <summary>size bytes of b, with 8 zero bytes at zeroAt when given.</summary>
		static byte[] Fill(int size, byte b, int zeroAt = -1)
		{
			byte[] data = Enumerable.Repeat(b, size).ToArray();
			if (zeroAt >= 0) Array.Clear(data, zeroAt, 8);
			return data;
		}

		static MapForm Open(string path)
		{
			// A MapForm on its own, with no main window and its own progress bar and status label;
			// Show lets selection events fire.
			MapForm f = new MapForm(path, new ToolStripProgressBar(), new ToolStripStatusLabel());
			f.Show();
			return f;
		}

		static byte[] MetaOf(Map map, int tag)
		{
			byte[] file = File.ReadAllBytes(map.path);
			// The tag's meta as stored in the file now, cut out using the reloaded offset and
			// size.
			return file.Skip(map.tags.tagsList[tag].MetaOffset).Take(map.tags.tagsList[tag].MetaSize).ToArray();
		}

		static TreeNode Leaf(TreeView tv, string text)
		{
			TreeNode found = null;
			Action<TreeNodeCollection> walk = null;
			// Walks the whole tree depth first; if several nodes share the text, the last one
			// visited is returned.
			walk = nodes => { foreach (TreeNode n in nodes) { if (n.Text == text) found = n; walk(n.Nodes); } };
			walk(tv.Nodes);
			return found;
		}

		[Fact]
		public void Job1_OpenMapsShowsTreesGridsAndFigures()
		{
			TestMap two = new TestMap { InternalName = "second" };
			// clonerMemoryNodes is static: the one remembered node must appear in a new map's tv4,
			// and it is cleared again afterwards.
			Globals.clonerMemoryNodes.Clear();
			Globals.clonerMemoryNodes.Add(new TreeNode("remembered"));
			using (Form1 main = new Form1())
			{
				main.Show();
				MapForm f = main.OpenMap(Sample().Write());
				main.OpenMap(two.Write());
				Assert.Equal(2, main.MdiChildren.Length);
				Assert.Equal("remembered", f.tv4.Nodes[0].Text);

				TreeView tv1 = Get<TreeView>(f, "tv1");
				Assert.Equal("testmap", tv1.Nodes[0].Text);
				// Type nodes are sorted by name, not listed in index order.
				Assert.Equal(new[] { "bitm", "hlmt", "matg", "snd!" }, tv1.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
				Assert.Equal(2, tv1.Nodes[0].Nodes[0].Nodes.Count);
				Assert.IsType<HeaderControl>(Get<PropertyGrid>(f, "grid1").SelectedObject);
				Assert.IsType<IndexControl>(Get<PropertyGrid>(f, "grid2").SelectedObject);
				Assert.Equal(4, Get<ComboBox>(f, "ttbox").Items.Count);
				Assert.Equal(f.map.header.indexOffset.ToString(), Get<TextBox>(f, "textBox8").Text);
				// The entries end at the 32-byte index header plus 16 bytes per tag, 32 + 5 × 16 =
				// 112; textBox20 shows the index bytes left after them.
				int entriesEnd = 32 + 5 * 16;
				Assert.Equal((f.map.header.indexSize - entriesEnd).ToString(), Get<TextBox>(f, "textBox20").Text);

				// Folder view: leaves are named file.type under one node per path segment.
				Call(f, "folderHierarchyToolStripMenuItem_Click");
				Assert.NotNull(Leaf(tv1, "pistol.bitm"));
				Assert.Contains(tv1.Nodes[0].Nodes.Cast<TreeNode>(), n => n.Text == "objects" && n.Nodes[0].Text == "weapons");
				tv1.SelectedNode = Leaf(tv1, "pistol.bitm");
				// pistol.bitm is tag 2 in Sample.
				Assert.Equal(2, f.map.tags.selectedIndex);
			}
			Globals.clonerMemoryNodes.Clear();
		}

		[Fact]
		public void Job2_HeaderAndIndexEditsReachTheFile()
		{
			MapForm f = Open(Sample().Write());
			HeaderControl header = (HeaderControl)Get<PropertyGrid>(f, "grid1").SelectedObject;
			header.ScenarioName = "scenarios\\multi\\edited";
			// The property-changed handlers write the grid objects' values to the file.
			Call(f, "grid1_PropertyValueChanged", null, null);
			IndexControl index = (IndexControl)Get<PropertyGrid>(f, "grid2").SelectedObject;
			index.ScnrID = 1234;
			Call(f, "grid2_PropertyValueChanged", null, null);

			Map map = TestMap.Load(f.map.path);
			Assert.Equal("scenarios\\multi\\edited", map.header.scenarioName);
			Assert.Equal(1234, map.index.scnrID);
			Assert.Equal("tags", map.index.tags);
			Assert.Equal(5, map.tags.tagsList.Length);
			f.Close();
		}

		[Fact]
		public void Job2_TagEntryEditsMetaOffsetAndMovesTheFileTable()
		{
			TestMap t = Sample();
			MapForm f = Open(t.Write());
			TreeView tv1 = Get<TreeView>(f, "tv1");
			Call(f, "folderHierarchyToolStripMenuItem_Click");
			tv1.SelectedNode = Leaf(tv1, "rifle.bitm");
			Assert.Equal(1, f.map.tags.selectedIndex);
			DetailsControl details = (DetailsControl)Get<PropertyGrid>(f, "grid3").SelectedObject;
			// Moves the entry's meta offset by 16 and writes it; the folder-view selection keeps
			// its name.
			details.MetaOffset += 16;
			Call(f, "grid3_PropertyValueChanged", null, null);
			Assert.Equal("rifle.bitm", tv1.SelectedNode.Text);
			Assert.Equal(t.Tags[1].MetaOffset + 16, TestMap.Load(f.map.path).tags.tagsList[1].MetaOffset);
			// Restored in the control, so the next write of this entry puts the original offset
			// back, as the meta checks below rely on.
			details.MetaOffset -= 16;

			// Back to the tag-type view, where leaves show full paths.
			Call(f, "tagTypeToolStripMenuItem_Click");
			tv1.SelectedNode = Leaf(tv1, "objects\\weapons\\rifle\\bitmaps\\rifle");

			// 600 more characters push the file table over a 512-byte boundary: everything after it moves
			string longPath = "objects\\" + new string('x', 600);
			details.Path = longPath;
			Call(f, "grid3_PropertyValueChanged", null, null);
			Assert.Equal(longPath, tv1.SelectedNode.Text);

			Map map = TestMap.Load(f.map.path);
			// The index moves by exactly one 512-byte step.
			Assert.Equal(t.IndexOffset + 512, map.header.indexOffset);
			Assert.Equal(longPath, map.tags.tagsList[1].Path);
			Assert.Equal("objects\\weapons\\pistol\\bitmaps\\pistol", map.tags.tagsList[2].Path);
			Assert.Equal("sound\\fire", map.tags.tagsList[4].Path);
			// Tags 1 to 4 all keep their metas at their new offsets.
			for (int i = 1; i < 5; i++)
				Assert.Equal(t.Tags[i].Meta, MetaOf(map, i));
			Assert.Equal(new FileInfo(map.path).Length, map.header.filesize);
			Assert.Equal("default", map.strings.stringsList[0]);
			f.Close();
		}

		[Fact]
		public void Job2_SameLengthPathEditAfterALongerOneLandsOnItsTag()
		{
			TestMap t = Sample();
			MapForm f = Open(t.Write());
			TreeView tv1 = Get<TreeView>(f, "tv1");
			tv1.SelectedNode = Leaf(tv1, "objects\\weapons\\rifle\\bitmaps\\rifle");
			((DetailsControl)Get<PropertyGrid>(f, "grid3").SelectedObject).Path = "objects\\weapons\\rifle\\bitmaps\\rifle_hd";
			// The rifle path grows by three characters; the pistol edit after it keeps its length
			// and must still land on the pistol's entry.
			Call(f, "grid3_PropertyValueChanged", null, null);
			tv1.SelectedNode = Leaf(tv1, "objects\\weapons\\pistol\\bitmaps\\pistol");
			((DetailsControl)Get<PropertyGrid>(f, "grid3").SelectedObject).Path = "objects\\weapons\\pistol\\bitmaps\\revolv";
			Call(f, "grid3_PropertyValueChanged", null, null);

			Map map = TestMap.Load(f.map.path);
			Assert.Equal(new[] { "objects\\weapons\\rifle\\bitmaps\\rifle_hd", "objects\\weapons\\pistol\\bitmaps\\revolv", "objects\\weapons\\rifle\\rifle" },
				map.tags.tagsList.Skip(1).Take(3).Select(x => x.Path));
			f.Close();
		}

		[Fact]
		public void Job3_SearchByPathPrefixAndSelect()
		{
			MapForm f = Open(Sample().Write());
			TextBox searchBox = Get<TextBox>(f, "searchBox");
			TreeView tv2 = Get<TreeView>(f, "tv2");
			searchBox.Text = "objects\\weapons";
			// A prefix search finds three tags under objects\weapons.
			Assert.Equal("Search Results (3)", tv2.Nodes[0].Text);
			tv2.SelectedNode = tv2.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "objects\\weapons\\rifle\\rifle");
			Assert.Equal(3, f.map.tags.selectedIndex);
			Assert.Equal(f.map.tags.tagsList[3].Ident, ((DetailsControl)Get<PropertyGrid>(f, "grid3").SelectedObject).Ident);

			searchBox.Text = "nothing";
			// No match gives a single {NONE} node; selecting it leaves tag 3 selected.
			Assert.Equal("{NONE}", tv2.Nodes[0].Nodes[0].Text);
			tv2.SelectedNode = tv2.Nodes[0].Nodes[0];
			Assert.Equal(3, f.map.tags.selectedIndex);
			f.Close();
		}

		[Fact]
		public void Job4_DuplicateTagInBothViews()
		{
			TestMap t = Sample();
			MapForm f = Open(t.Write());
			TreeView tv1 = Get<TreeView>(f, "tv1");
			tv1.SelectedNode = Leaf(tv1, "objects\\weapons\\pistol\\bitmaps\\pistol");
			Call(f, "duplicateToolStripMenuItem_Click");
			// The copy is named with 2 appended and is selected under its type node.
			Assert.Equal("objects\\weapons\\pistol\\bitmaps\\pistol2", tv1.SelectedNode.Text);
			Assert.Equal("bitm", tv1.SelectedNode.Parent.Text);
			// A header write after the duplicate; the recorded file size must then match the
			// file's length.
			Call(f, "grid1_PropertyValueChanged", null, null);

			Map map = TestMap.Load(f.map.path);
			Assert.Equal(new FileInfo(map.path).Length, map.header.filesize);
			// The copy goes straight after the pistol at index 4, pushing the sound to 5, and
			// every meta stays intact.
			Assert.Equal(6, map.tags.tagsList.Length);
			Assert.Equal("objects\\weapons\\pistol\\bitmaps\\pistol2", map.tags.tagsList[4].Path);
			Assert.Equal(t.Tags[2].Meta, MetaOf(map, 4));
			Assert.Equal("sound\\fire", map.tags.tagsList[5].Path);
			Assert.Equal(t.Tags[4].Meta, MetaOf(map, 5));
			Assert.Equal(t.Tags[3].Meta, MetaOf(map, 3));

			Call(f, "folderHierarchyToolStripMenuItem_Click");
			tv1.SelectedNode = Leaf(tv1, "rifle.hlmt");
			Call(f, "duplicateToolStripMenuItem_Click");
			// In the folder view the copy's leaf is rifle2.hlmt and its path ends in rifle2.
			Assert.Equal("rifle2.hlmt", tv1.SelectedNode.Text);
			Assert.Equal("objects\\weapons\\rifle\\rifle2", f.map.tags.tagsList[f.map.tags.selectedIndex].Path);
			Assert.Equal(7, TestMap.Load(f.map.path).tags.tagsList.Length);
			f.Close();
		}

		[Fact]
		public void Job4_SearchResultIsTheTagThatTheTagTreeEditsAndDuplicates()
		{
			MapForm f = Open(Sample().Write());
			TreeView tv1 = Get<TreeView>(f, "tv1"), tv2 = Get<TreeView>(f, "tv2");
			tv1.SelectedNode = Leaf(tv1, "objects\\weapons\\rifle\\bitmaps\\rifle");
			Get<TextBox>(f, "searchBox").Text = "sound";
			// Selecting the search result makes the sound tag the one grid3 edits and duplicate
			// copies, even though tv1 still has the rifle bitm selected.
			tv2.SelectedNode = tv2.Nodes[0].Nodes[0];
			DetailsControl details = (DetailsControl)Get<PropertyGrid>(f, "grid3").SelectedObject;
			details.Path = "sound\\shot";
			Call(f, "grid3_PropertyValueChanged", null, null);
			Call(f, "duplicateToolStripMenuItem_Click");

			Map map = TestMap.Load(f.map.path);
			// The two sound paths are sorted before comparing, so the order of the last entries is
			// not checked.
			Assert.Equal(new[] { "sound\\shot", "sound\\shot2" }, map.tags.tagsList.Skip(4).Select(t => t.Path).OrderBy(p => p));
			TreeNode snd = tv1.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "snd!");
			Assert.Equal(new[] { "sound\\shot", "sound\\shot2" }, snd.Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.NotNull(Leaf(tv1, "objects\\weapons\\rifle\\bitmaps\\rifle"));
			f.Close();
		}

		[Fact]
		public void Job4_DuplicateThatMovesTheFileTable()
		{
			// the copy's path pushes the file table over a 512-byte boundary: everything after it moves
			TestMap t = new TestMap();
			// A 440-character path whose copy, with the 2 added, moves the file table by 512
			// bytes.
			t.Add("bitm", "objects\\" + new string('y', 440), Fill(96, 2, 68));
			t.Add("hlmt", "objects\\rifle", Fill(128, 3));
			MapForm f = Open(t.Write());
			TreeView tv1 = Get<TreeView>(f, "tv1");
			tv1.SelectedNode = Leaf(tv1, t.Tags[1].Path);
			Call(f, "duplicateToolStripMenuItem_Click");

			Map map = TestMap.Load(f.map.path);
			// The strings offset and the index offset both move by 512.
			Assert.Equal(t.StrangeOffset + 512, map.header.strangeFileStringsOffset);
			Assert.Equal(t.IndexOffset + 512, map.header.indexOffset);
			Assert.Equal(t.Tags[1].Path + "2", map.tags.tagsList[2].Path);
			Assert.Equal(t.Tags[1].Meta, MetaOf(map, 1));
			Assert.Equal(t.Tags[1].Meta, MetaOf(map, 2));
			Assert.Equal("objects\\rifle", map.tags.tagsList[3].Path);
			Assert.Equal(t.Tags[2].Meta, MetaOf(map, 3));
			f.Close();
		}

		[Fact]
		public void Job5_MetaExtractAndImport()
		{
			TestMap t = Sample();
			MapForm f = Open(t.Write());
			TreeView tv1 = Get<TreeView>(f, "tv1");
			tv1.SelectedNode = Leaf(tv1, "objects\\weapons\\pistol\\bitmaps\\pistol");
			string meta = Path.Combine(Path.GetDirectoryName(f.map.path), "pistol.meta");
			// FileDialogs.Answer sets the path the handler's next file dialog returns, so button15
			// extracts the meta there without a dialog.
			FileDialogs.Answer(meta);
			Call(f, "button15_Click");
			Assert.Equal(t.Tags[2].Meta, File.ReadAllBytes(meta));

			string same = Path.Combine(Path.GetDirectoryName(f.map.path), "same.meta");
			File.WriteAllBytes(same, Fill(96, 9, 68));
			FileDialogs.Answer(same);
			// A meta of the same size is written over the old one in place.
			Call(f, "button16_Click");
			Assert.Equal(Fill(96, 9, 68), MetaOf(TestMap.Load(f.map.path), 2));

			// 64 bytes more, holding at +80 a word that points into the tag's own meta: the tag did
			// not move, so it stays; the hlmt after it moves and its pointer follows
			byte[] bigger = Fill(160, 7, 68);
			int selfPointer = t.Pointer(t.Tags[2].MetaOffset + 8);
			BitConverter.GetBytes(selfPointer).CopyTo(bigger, 80);
			string other = Path.Combine(Path.GetDirectoryName(f.map.path), "bigger.meta");
			File.WriteAllBytes(other, bigger);
			FileDialogs.Answer(other);
			Call(f, "button16_Click");

			Map map = TestMap.Load(f.map.path);
			Assert.Equal(bigger, MetaOf(map, 2));
			// The hlmt after the pistol moves 64 bytes, and its self-pointer at +8 grows by 64
			// with it.
			Assert.Equal(t.Tags[3].MetaOffset + 64, map.tags.tagsList[3].MetaOffset);
			Assert.Equal(t.Pointer(t.Tags[3].MetaOffset + 8) + 64, BitConverter.ToInt32(MetaOf(map, 3), 8));
			Assert.Equal(t.Tags[4].Meta, MetaOf(map, 4));
			// The header's meta size and file size both grow by 64.
			Assert.Equal(t.MetaEnd - t.MetaStart + 64, map.header.metaSize);
			Assert.Equal(new FileInfo(map.path).Length, map.header.filesize);
			f.Close();
		}

		[Fact]
		public void Job6_ExternalMapPathsPersistThroughClosing()
		{
			string path = Sample().Write();
			Form1 main = new Form1();
			main.Show();
			MapForm f = main.OpenMap(path);
			// button1 takes the main menu path from the answered dialog; the two text boxes hold
			// the shared and single-player shared paths.
			Call(f, "toolStripButton3_Click");
			FileDialogs.Answer(path);
			Call(f, "button1_Click");
			Get<TextBox>(f, "textBox2").Text = "shared.map";
			Get<TextBox>(f, "textBox3").Text = "single_player_shared.map";
			// Closing the main window saves the paths; clearing them and reloading from the
			// settings file shows they were written.
			main.Close();
			Globals.mainMenuLoc = Globals.sharedLoc = Globals.singlePlayerSharedLoc = null;
			Globals.Load();
			Assert.Equal(path, Globals.mainMenuLoc);
			Assert.Equal("shared.map", Globals.sharedLoc);
			Assert.Equal("single_player_shared.map", Globals.singlePlayerSharedLoc);
		}

		[Fact]
		public void Job7_AnalyzerSavesIndexAndZeroesTheGap()
		{
			TestMap t = Sample();
			MapForm f = Open(t.Write());
			string saved = Path.Combine(Path.GetDirectoryName(f.map.path), "index.bin");
			FileDialogs.Answer(saved);
			Call(f, "button20_Click");
			byte[] file = File.ReadAllBytes(f.map.path);
			// The saved file is exactly the index bytes.
			Assert.Equal(file.Skip(t.IndexOffset).Take(t.IndexSize).ToArray(), File.ReadAllBytes(saved));

			// The gap runs from the end of the five 16-byte entries after the 32-byte index header
			// up to the start of the metas.
			int gap = t.IndexOffset + 32 + 5 * 16;
			using (FileStream fs = new FileStream(f.map.path, FileMode.Open))
			{
				fs.Position = gap;
				fs.Write(Fill(t.MetaStart - gap, 0xAA), 0, t.MetaStart - gap);
			}
			// button22 zeroes the gap after it is filled with 0xAA, and must leave the metas
			// alone: the rifle bitm's 256 bytes at MetaStart + 1024 are unchanged.
			Call(f, "button22_Click");
			file = File.ReadAllBytes(f.map.path);
			Assert.All(file.Skip(gap).Take(t.MetaStart - gap), b => Assert.Equal(0, b));
			Assert.Equal(t.Tags[1].Meta, file.Skip(t.MetaStart + 1024).Take(256).ToArray());
			f.Close();
		}
	}
}
