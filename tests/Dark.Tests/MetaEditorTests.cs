/*
 * Exercises the meta editor's parsed, raw and plugin-editing views on maps built with TestMap,
 * checking both what is shown and what is written. Each test writes a map, opens it and selects a
 * tag with Parsed. It edits controls found by label through Box or by field name through Get,
 * saves with toolStripButton6_Click and reads the file back with ReadShort or ReadInt. Tests that
 * need a tag type's fields install one with Plugin inside a using block.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Dark.Tests.MetaDriver;

namespace Dark.Tests
{
	public class MetaEditorTests
	{
		/// <summary>
		/// FillBitm runs after Layout so the bitm's meta offset is known; the tests select this
		/// bitm as tag 1 and the hlmt as tag 2.
		/// </summary>
		static string BitmMap(out TestMap t, out TestMap.Entry b)
		{
			t = new TestMap();
			b = t.Add("bitm", "objects\\rifle\\bitmaps\\rifle", new byte[400]);
			t.Add("hlmt", "objects\\rifle\\rifle", new byte[64]);
			t.Layout();
			FillBitm(t, b, 64, 128);
			return t.Write();
		}

		[Fact]
		public void StructShowsTheSelectedChunkAndAnEditIsSavedThere()
		{
			TestMap t; TestMap.Entry b;
			string path = BitmMap(out t, out b);
			Form1 main;
			MapForm f = Open(path, out main);
			Panel pp = Parsed(f, 1);

			// The bitmaps struct is taken as the first panel with more than three controls; its
			// combo box picks which chunk the panel's boxes show.
			Panel bitmaps = pp.Controls.OfType<Panel>().First(p => p.Controls.Count > 3);
			Assert.Contains(bitmaps.Controls.OfType<Label>(), l => l.Text == "Chunks: 2");
			ComboBox chunk = bitmaps.Controls.OfType<ComboBox>().First();
			Control width = Box(pp, "Width");
			Assert.Equal("64", width.Text);
			chunk.SelectedIndex = 1;
			Assert.Equal("128", width.Text);
			Assert.Equal("64", Box(pp, "Height").Text);

			width.Text = "200";
			Call(f, "toolStripButton6_Click");
			// Chunks start at +120 and are 116 bytes long with the width at +4. The edit of chunk
			// 1 therefore lands at 120 + 116 + 4 = 240, while chunk 0's width at +124 keeps 64.
			Assert.Equal(200, ReadShort(path, b.MetaOffset + 120 + 116 + 4));
			Assert.Equal(64, ReadShort(path, b.MetaOffset + 120 + 4));

			// Read back as a new selection of the tag.
			f.TreeviewTagSelected(0);
			Parsed(f, 1);
			chunk.SelectedIndex = 1;
			Assert.Equal("200", Box(pp, "Width").Text);
			main.Dispose();
		}

		[Fact]
		public void RawViewSavesTheEditedHexThatTheParsedViewThenShows()
		{
			TestMap t = new TestMap();
			string path = t.Write();
			int matg = t.Tags[0].MetaOffset;
			Form1 main;
			MapForm f = Open(path, out main);
			Panel pp = Parsed(f, 0);
			Assert.Equal("0", Box(pp, "English String Count").Text);
			Assert.Equal(t.UnicodeOffset.ToString(), Box(pp, "English Index Offset").Text);

			Call(f, "rawBtn_Click");
			RichTextBox hex = Get<RichTextBox>(f, "richTextBox1");
			// Each byte takes three characters, two hex digits and a space. So 1024 bytes give
			// 3072 characters, and byte 400 starts at character 1200.
			Assert.Equal(1024 * 3, hex.Text.Length);
			hex.Text = hex.Text.Substring(0, 400 * 3) + "2A " + hex.Text.Substring(401 * 3);
			Call(f, "toolStripButton6_Click");
			// Only one byte became 0x2A, and the field was 0 before, so the four-byte
			// little-endian read gives 42.
			Assert.Equal(42, ReadInt(path, matg + 400));

			// A text of another length is not written.
			hex.Text = hex.Text.Substring(3).Replace("2A", "2B");
			Answer("OK");
			Call(f, "toolStripButton6_Click");
			Assert.Equal(42, ReadInt(path, matg + 400));

			Call(f, "parsedBtn_Click");
			Assert.Equal("42", Box(pp, "English String Count").Text);
			main.Dispose();
		}

		[Fact]
		public void TagReferenceIdAndStringIdFieldsAreShownAndSaved()
		{
			TestMap t = new TestMap();
			t.Strings.AddRange(new[] { "default", "rifle", "pistol" });
			TestMap.Entry a = t.Add("bitm", "objects\\a", new byte[16]);
			TestMap.Entry b = t.Add("bitm", "objects\\b", new byte[16]);
			TestMap.Entry r = t.Add("tst!", "test\\refs", new byte[16]);
			t.Layout();
			// r's meta holds a tag reference to a at 0, a's ident alone at 8 and string index 1 at
			// 12, matching the three plugin fields.
			PutRef(r.Meta, 0, "bitm", a.Ident);
			Put(r.Meta, 8, a.Ident);
			PutString(r.Meta, 12, t, 1);
			string path = t.Write();
			using (Plugin("tst!", "<tag name=\"Model\" offset=\"0\" visible=\"true\" />\n<stringid name=\"Name\" offset=\"12\" visible=\"true\" />\n<id name=\"Owner\" offset=\"8\" visible=\"true\" />"))
			{
				Form1 main;
				MapForm f = Open(path, out main);
				Panel pp = Parsed(f, 3);
				ComboBox model = (ComboBox)Box(pp, "Model");
				Assert.Equal("objects\\a", model.Text);
				Assert.Equal("bitm", pp.Controls[pp.Controls.IndexOf(model) - 1].Text);
				model.SelectedItem = "objects\\b";

				ComboBox name = (ComboBox)Box(pp, "Name");
				Assert.Equal("rifle", name.Text);
				// The name list is filled by the string ID node's drop-down handler, after which
				// the stored index 1 is the selection.
				Call(f.map.entReader.Nodes.OfType<StringIDNode>().First(), "combobox_DropDown");
				Assert.Equal(1, name.SelectedIndex);
				name.SelectedIndex = 2;

				Label owner = pp.Controls.OfType<Label>().First(l => l.Text.StartsWith("Owner"));
				Assert.Equal("Owner (bitm - objects\\a)", owner.Text);
				pp.Controls[pp.Controls.IndexOf(owner) - 1].Text = b.Ident.ToString();
				Assert.Equal("Owner (bitm - objects\\b)", owner.Text);

				Call(f, "toolStripButton6_Click");
				// A tag reference keeps its ident at +4 after the class word at +0, while the lone
				// ID field sits at +8.
				Assert.Equal(b.Ident, ReadInt(path, r.MetaOffset + 4));
				Assert.Equal(b.Ident, ReadInt(path, r.MetaOffset + 8));
				// The string ID word carries the index 2 in its low bits and 6 in its top byte.
				Assert.Equal(2 | 6 << 24, ReadInt(path, r.MetaOffset + 12));

				model.SelectedIndex = 0;
				Assert.Equal("Nulled Out", model.Text);
				Call(f, "toolStripButton6_Click");
				Assert.Equal(0x6269746D, ReadInt(path, r.MetaOffset));
				// Choosing Nulled Out leaves the class word as asserted and writes -1 as the
				// ident.
				Assert.Equal(-1, ReadInt(path, r.MetaOffset + 4));
				main.Dispose();
			}
		}

		[Fact]
		public void TagTypeWithoutPluginShowsAndSavesNothing()
		{
			TestMap t; TestMap.Entry b;
			string path = BitmMap(out t, out b);
			Form1 main;
			MapForm f = Open(path, out main);
			Parsed(f, 0);
			byte[] before = File.ReadAllBytes(path);

			Panel pp = Parsed(f, 2);
			// The hlmt tag has no plugin, so no nodes are read and the panel holds a single
			// control. Saving then leaves the file byte for byte as it was.
			Assert.Empty(f.map.entReader.Nodes);
			Assert.Single(pp.Controls.Cast<Control>());
			Call(f, "toolStripButton6_Click");
			Assert.Equal(before, File.ReadAllBytes(path));
			main.Dispose();
		}

		[Fact]
		public void PreferencesHideAndShowFieldKindsAndColourTheStructs()
		{
			TestMap t; TestMap.Entry b;
			string path = BitmMap(out t, out b);
			Form1 main;
			MapForm f = Open(path, out main);
			Panel pp = Parsed(f, 1);
			Assert.NotNull(Box(pp, "Width"));

			EntPreferences prefs = new EntPreferences(f);
			CheckedListBox items = Get<CheckedListBox>(prefs, "itemsBox");
			Assert.Equal("UInt16", items.Items[11]);
			// Item 11 is the UInt16 kind. Unchecking it hides the Width box but keeps other fields
			// such as Raw Size 0.
			items.SetItemChecked(11, false);
			Get<Button>(prefs, "colorButton").BackColor = Color.FromArgb(10, 20, 30);
			Call(prefs, "okButton_Click");
			Assert.False(Globals.MetaEditorShownItems[11]);
			Assert.Null(Box(pp, "Width"));
			Assert.NotNull(Box(pp, "Raw Size 0"));
			Panel bitmaps = pp.Controls.OfType<Panel>().First(p => p.Controls.Count > 3);
			// The struct's colour is the picked colour plus the global shifts: 10 + rShift, 20 +
			// gShift, 30 + bShift.
			Assert.Equal(Color.FromArgb(10 + Globals.rShift, 20 + Globals.gShift, 30 + Globals.bShift).ToArgb(), bitmaps.BackColor.ToArgb());

			prefs = new EntPreferences(f);
			Get<CheckedListBox>(prefs, "itemsBox").SetItemChecked(11, true);
			Call(prefs, "okButton_Click");
			Assert.Equal("64", Box(pp, "Width").Text);
			main.Dispose();
		}

		[Fact]
		public void PluginEditorSavesAChangeThatTheParsedViewShows()
		{
			TestMap t = new TestMap();
			byte[] meta = new byte[16];
			Put(meta, 0, 7);
			Put(meta, 4, 9);
			t.Add("tst!", "test\\one", meta);
			string path = t.Write();
			using (Plugin("tst!", "<int name=\"First\" offset=\"0\" visible=\"true\" />"))
			{
				Form1 main;
				MapForm f = Open(path, out main);
				Panel pp = Parsed(f, 1);
				Assert.Equal("7", Box(pp, "First").Text);

				// Runs when an EntEditor is shown. It renames First to Second at offset 4 in the
				// tst! plugin text, saves it and closes the editor.
				WhenShown(x => x is EntEditor, e =>
				{
					ComboBox files = Get<ComboBox>(e, "fileBox");
					files.SelectedItem = "tst!.ent";
					TextBox text = Get<TextBox>(e, "textBox");
					text.Text = text.Text.Replace("\"First\" offset=\"0\"", "\"Second\" offset=\"4\"");
					Call(e, "saveButton_Click");
					e.Close();
				});
				Call(f, "entEditorToolStripMenuItem_Click");
				Assert.Contains("\"Second\" offset=\"4\"", File.ReadAllText(EntReader.entFolder + "tst!.ent"));
				// The plugin is read again when a tag of another type has been shown in between.
				Parsed(f, 0);
				pp = Parsed(f, 1);
				// Offset 4 holds 9, so the renamed field shows the second int written into the
				// meta.
				Assert.Null(Box(pp, "First"));
				Assert.Equal("9", Box(pp, "Second").Text);
				main.Dispose();
			}
		}
	}
}
