/*
 * Opens maps under one main form and calls the tree views' drag, drop and key handlers directly
 * through MetaDriver's Get and Call helpers. TwoBitmaps writes a map with one bitm tag and one
 * hlmt tag, and Drop wraps a tree node the way a real drag would. The first test checks that
 * cloner memory is shared: Globals.clonerMemoryNodes is mirrored in every window's tv4, and its
 * nodes can be dropped into the struct tree. The other tests copy a tag from one map into another
 * and check the meta it carries, or check that a refused or rootless drop leaves the file
 * unchanged.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static Dark.Tests.MetaDriver;

namespace Dark.Tests
{
	public class TransferTests
	{
		/// <summary>
		/// Returns the written map's path. Each call overwrites t and b, so a caller that builds
		/// two maps keeps the last map's objects unless it passes separate variables.
		/// </summary>
		static string TwoBitmaps(string name, out TestMap t, out TestMap.Entry b)
		{
			t = new TestMap();
			t.InternalName = name;
			b = t.Add("bitm", "objects\\" + name + "\\bitmaps\\" + name, new byte[400]);
			t.Add("hlmt", "objects\\" + name + "\\" + name, new byte[64]);
			t.Layout();
			// The values 64 and 128 are the ones the copy test later reads back as shorts from the
			// copied meta.
			FillBitm(t, b, 64, 128);
			return t.Write();
		}

		static DragEventArgs Drop(TreeNode node)
		{
			// Key state and coordinates are 0, and both the allowed effect and the current effect
			// are Copy.
			return new DragEventArgs(new DataObject(node), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
		}

		[Fact]
		public void ClonerNodesAreSharedByEveryWindowAndDropIntoTheStructTree()
		{
			TestMap t; TestMap.Entry b;
			Form1 main = Main();
			MapForm f = main.OpenMap(TwoBitmaps("one", out t, out b));
			MapForm g = main.OpenMap(TwoBitmaps("two", out t, out b));
			f.TreeviewTagSelected(1);
			f.map.entReader.Load("bitm");
			f.LoadReflexivesAndChunks();
			TreeView tv3 = Get<TreeView>(f, "tv3");
			TreeNode bitmaps = tv3.Nodes[0].Nodes[0];
			Assert.Equal("Bitmaps CS=116", bitmaps.Text);
			Assert.Equal(2, bitmaps.Nodes.Count);

			// Dropping the second bitmap chunk into tv4 adds exactly one node to the global list,
			// and it appears at once in both windows.
			Call(f, "tv4_DragDrop", f.tv4, Drop(bitmaps.Nodes[1]));
			Assert.Single(Globals.clonerMemoryNodes);
			Assert.Equal("Chunk 1", f.tv4.Nodes[0].Text);
			Assert.Equal("Chunk 1", g.tv4.Nodes[0].Text);

			// radioButton5 adds the dropped node as a child, otherwise it replaces the selection.
			tv3.SelectedNode = bitmaps.Nodes[0];
			// The default mode nests the dropped chunk under the selected node.
			Call(f, "tv3_DragDrop", tv3, Drop(f.tv4.Nodes[0]));
			Assert.Equal("Chunk 1", bitmaps.Nodes[0].Nodes[0].Text);
			Get<RadioButton>(f, "radioButton6").Checked = true;
			tv3.SelectedNode = bitmaps.Nodes[0];
			// In this mode the selected node is replaced, so both top-level entries now read Chunk
			// 1.
			Call(f, "tv3_DragDrop", tv3, Drop(f.tv4.Nodes[0]));
			Assert.Equal(new[] { "Chunk 1", "Chunk 1" }, new[] { bitmaps.Nodes[0].Text, bitmaps.Nodes[1].Text });

			g.tv4.SelectedNode = g.tv4.Nodes[0];
			// Deleting from the second window's tv4 clears the shared list and both windows'
			// views.
			Call(g, "tv4_PreviewKeyDown", g.tv4, new PreviewKeyDownEventArgs(Keys.Delete));
			Assert.Empty(Globals.clonerMemoryNodes);
			Assert.Empty(f.tv4.Nodes);
			Assert.Empty(g.tv4.Nodes);
			main.Dispose();
		}

		[Fact]
		public void DraggedTagIsCopiedIntoTheOtherMapWithItsMeta()
		{
			TestMap st, dt; TestMap.Entry sb, db;
			string source = TwoBitmaps("source", out st, out sb);
			string dest = TwoBitmaps("dest", out dt, out db);
			Form1 main = Main();
			MapForm from = main.OpenMap(source);
			MapForm to = main.OpenMap(dest);
			// The tag's node sits three levels below the tree root.
			TreeNode node = Get<TreeView>(from, "tv1").Nodes[0].Nodes[0].Nodes[0];
			Assert.Equal(sb.Path, node.Text);

			// Supplies the reply to the confirmation prompt that the drop raises.
			Answer("Yes");
			Call(to, "tv1_DragDrop", Get<TreeView>(to, "tv1"), Drop(node));
			Assert.Equal(sb.Path, Get<TreeView>(to, "tv1").SelectedNode.Text);

			Map map = TestMap.Load(dest);
			// The destination started with three tags, as the next test confirms, so the copy adds
			// one.
			Assert.Equal(4, map.tags.tagsList.Length);
			int i = map.tags.FindTagIndexByTypeAndPath("bitm", sb.Path);
			Assert.NotEqual(-1, i);
			Assert.NotEqual(-1, map.tags.FindTagIndexByTypeAndPath("hlmt", "objects\\dest\\dest"));
			int at = map.tags.tagsList[i].MetaOffset;
			Assert.Equal(400, map.tags.tagsList[i].MetaSize);
			// The copy holds a reflexive with count 2 at +68. The pointer at +72, less
			// secondaryMagic, lands on +120 of the copy's own meta. Its chunks are 116 bytes
			// apart, so the values filled in appear at +124 (120 + 4) and +240 (120 + 116 + 4).
			Assert.Equal(2, ReadInt(dest, at + 68));
			Assert.Equal(at + 120, ReadInt(dest, at + 72) - map.index.secondaryMagic);
			Assert.Equal(new[] { 64, 128 }, new int[] { ReadShort(dest, at + 124), ReadShort(dest, at + 240) });

			// The moved tag keeps its meta too.
			int h = map.tags.FindTagIndexByTypeAndPath("bitm", db.Path);
			// The destination's own bitm tag moved when the copy was inserted, and its pointer was
			// rebased to follow it.
			Assert.Equal(map.tags.tagsList[h].MetaOffset + 120, ReadInt(dest, map.tags.tagsList[h].MetaOffset + 72) - map.index.secondaryMagic);
			main.Dispose();
		}

		[Fact]
		public void AnsweringNoOrDroppingARootNodeLeavesTheMapAsItWas()
		{
			TestMap st, dt; TestMap.Entry sb, db;
			string source = TwoBitmaps("source", out st, out sb);
			string dest = TwoBitmaps("dest", out dt, out db);
			byte[] before = File.ReadAllBytes(dest);
			Form1 main = Main();
			MapForm from = main.OpenMap(source);
			MapForm to = main.OpenMap(dest);

			// The other map's root node names no tag: the drop is ignored.
			Call(to, "tv1_DragDrop", Get<TreeView>(to, "tv1"), Drop(Get<TreeView>(from, "tv1").Nodes[0]));
			Answer("No");
			Call(to, "tv1_DragDrop", Get<TreeView>(to, "tv1"), Drop(Get<TreeView>(from, "tv1").Nodes[0].Nodes[0].Nodes[0]));
			// Neither drop wrote to the file, and the open map still lists its three tags.
			Assert.Equal(before, File.ReadAllBytes(dest));
			Assert.Equal(3, to.map.tags.tagsList.Length);
			main.Dispose();
		}
	}
}
