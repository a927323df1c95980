/*
 * Edits a Unicode string table through the raw panel. The first test filters the list with "game",
 * which leaves two rows. It selects the second filtered row, which is string 3 in the full table,
 * edits it and saves. The saved text must land on string 3 and not on filtered index 1, both in
 * memory and after reloading the file. A line break is stored and shown as the " \r\n " marker.
 * The second test saves with no row selected and expects the file bytes to be unchanged.
 */
using System.Windows.Forms;
using Garlarel;
using Xunit;

namespace Dark.Tests
{
	public class UnicodeTests
	{
		[Fact]
		public void StringEditedInAFilteredListLandsOnThatString()
		{
			RawTestMap t = new RawTestMap();
			t.AddUnicode("Start", "Options", "Quit game", "Load game");
			string path = t.Write();
			MapForm f = RawTestMap.OpenRawPanel(path, 0);
			ListView lv2 = RawTestMap.Field<ListView>(f, "lv2");
			Assert.Equal(4, lv2.Items.Count);

			RawTestMap.Field<TextBox>(f, "textBox9").Text = "game";
			Assert.Equal(2, lv2.Items.Count);
			// The second filtered row is "Load game", index 3 in the unfiltered table.
			lv2.Items[1].Selected = true;
			RawTestMap.Field<RichTextBox>(f, "rtb3").Text = "Load a\nsaved game";
			RawTestMap.Call(f, "button7_Click", null, null);
			f.Close();

			Lang[] langs = (f.map.rawData.rdh as UnicodeData).langs;
			// The editor's newline comes back as the spaced marker and not as a real line break.
			Assert.Equal("Load a \\r\\n saved game", langs[0].UniStrings[3].uString);
			Map map = TestMap.Load(path);
			map.tags.selectedIndex = 0;
			map.rawData.LoadSelectedTag();
			langs = (map.rawData.rdh as UnicodeData).langs;
			Assert.Equal(new[] { "Start", "Options", "Quit game", "Load a \\r\\n saved game" }, System.Array.ConvertAll(langs[0].UniStrings, u => u.uString));
		}

		[Fact]
		public void SaveWithNoRowSelectedWritesNothing()
		{
			RawTestMap t = new RawTestMap();
			t.AddUnicode("Start", "Quit");
			string path = t.Write();
			byte[] before = System.IO.File.ReadAllBytes(path);
			MapForm f = RawTestMap.OpenRawPanel(path, 0);
			RawTestMap.Field<RichTextBox>(f, "rtb3").Text = "typed";
			RawTestMap.Call(f, "button7_Click", null, null);
			f.Close();
			Assert.Equal(before, System.IO.File.ReadAllBytes(path));
		}
	}
}
