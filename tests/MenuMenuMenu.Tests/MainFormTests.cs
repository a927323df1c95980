/*
 * Writes a menu map with MenuMapWriter in layout 0 or 1, then opens it through MainForm with the
 * same layout selected. Each test drives the slot editing controls and the save, duplicate or
 * delete commands. It then reads the file back with a fresh window to check that only the intended
 * bytes changed. The maps hold three slots named "Map 0" to "Map 2". The DXT decoder is also
 * tested directly on 2x2 blocks, with the expected BGRA bytes spelled out.
 */
using System;
using System.Drawing;
using System.IO;
using Menu_Menu_Menu;
using Xunit;

namespace MenuMenuMenu.Tests
{
    /// <summary>
    /// Each job runs through the main window on a map MenuMapWriter writes, then the file is read
    /// back by a fresh window.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A unique folder per instance, deleted recursively in Dispose. The forms opened here are
        /// never disposed.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MenuMenuMenu.Tests." + Guid.NewGuid())).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        static MainForm Open(string path, int layout)
        {
            MainForm form = new MainForm();
            // The layout is set before OpenMap, and every test passes the same layout number to
            // MenuMapWriter.Write and to Open.
            form.layoutBox.SelectedIndex = layout;
            form.OpenMap(path);
            return form;
        }

        static string[] MapNames(MainForm form) => Array.ConvertAll(form.mainMenu.mapSlots, slot => slot.mapName);

        [Fact]
        public void Load_ListsTheSlotsWithTheirFieldsAndImage()
        {
            MainForm form = Open(MenuMapWriter.Write(folder, 1), 1);

            Assert.Equal(3, form.slotList.Items.Count);
            Assert.Equal("Map 0", form.mapNameBox.Text);
            Assert.Equal("About map 0", form.mapDescriptionBox.Text);
            Assert.Equal("Name 03", form.nameBoxes[3].Text);
            Assert.Equal("Description 07", form.descriptionBoxes[7].Text);
            Assert.Equal("scenarios\\multi\\map0", form.scenarioBox.Text);
            Assert.Equal(7, form.teamOptionsBox.Value);
            // The first slot is shown after load, and its image is opaque green at (5, 5).
            Assert.Equal(Color.FromArgb(255, 0, 128, 0), ((Bitmap)form.imageBox.Image).GetPixel(5, 5));
        }

        [Fact]
        public void Dxt1Image_Decodes()
        {
            MainForm form = Open(MenuMapWriter.Write(folder, 1), 1);
            // Changing the selection swaps in slot 1's image and fields.
            form.slotList.SelectedIndex = 1;

            Bitmap image = (Bitmap)form.imageBox.Image;
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), image.GetPixel(0, 0));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), image.GetPixel(1, 0));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), image.GetPixel(15, 15));
        }

        [Fact]
        public void NarrowDxtImages_DecodeEachRowFromItsOwnIndices()
        {
            // 2x2, BGRA out. DXT1 with blue <= red is three-colour mode: index 3 is transparent black;
            // row 0's indices are 3, 1 and row 1's (byte 5) are 0, 2, not the rest of byte 4.
            byte[] dxt1 = { 0x1F, 0x00, 0x00, 0xF8, 0xF7, 0x08, 0, 0 };
            // The output is 4 bytes per pixel in rows of two, so row 1 starts at byte 8. The
            // transparent pixel comes out as all zeros.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 255, 255, 255, 0, 0, 255, 127, 0, 127, 255 }, new DecodeDXT().DecodeDXT1(2, 2, dxt1));

            // DXT3 (always four colours, red > blue here): row 0's indices are 0, 1 and row 1's 1, 0;
            // explicit alpha 15 is opaque.
            byte[] dxt3 = { 0xFF, 0xFF, 0x0F, 0x00, 0, 0, 0, 0, 0x00, 0xF8, 0x1F, 0x00, 0xF4, 0x01, 0, 0 };
            // The last pixel keeps its colour but comes out with alpha 0.
            Assert.Equal(new byte[] { 0, 0, 255, 255, 255, 0, 0, 255, 255, 0, 0, 255, 0, 0, 255, 0 }, new DecodeDXT().DecodeDXT23(2, 2, dxt3));

            // DXT5: alpha indices 0, 1 and, from bit 12, 1, 0 over alphas 255 and 0.
            byte[] dxt5 = { 255, 0, 0x08, 0x10, 0, 0, 0, 0, 0x00, 0xF8, 0x1F, 0x00, 0xF4, 0x01, 0, 0 };
            // The pixel alphas come out 255, 0, 0, 255, matching indices 0, 1 and 1, 0 over the
            // two alphas.
            Assert.Equal(new byte[] { 0, 0, 255, 255, 255, 0, 0, 0, 255, 0, 0, 0, 0, 0, 255, 255 }, new DecodeDXT().DecodeDXT45(2, 2, dxt5));
        }

        [Fact]
        public void SaveSlot_WritesTheEditedFields()
        {
            string path = MenuMapWriter.Write(folder, 1);
            MainForm form = Open(path, 1);
            form.slotList.SelectedIndex = 1;
            form.mapNameBox.Text = "Renamed";
            form.descriptionBoxes[2].Text = "New description";
            form.scenarioBox.Text = "scenarios\\multi\\other";
            form.lockedBox.Value = 5;
            // Writes only the selected slot, which is slot 1 here.
            form.SaveSlot();

            MainForm reopened = Open(path, 1);
            MapSlot slot = reopened.mainMenu.mapSlots[1];
            Assert.Equal(new[] { "Map 0", "Renamed", "Map 2" }, MapNames(reopened));
            Assert.Equal("New description", slot.Descriptions[2]);
            Assert.Equal("scenarios\\multi\\other", slot.Scenario);
            Assert.Equal(0x1001, slot.End);
            // The locked value from lockedBox reads back as 5.
            Assert.Equal(5, slot.Locked);
        }

        [Fact]
        public void SaveSlot_Layout0_LeavesTheNextSlotUntouched()
        {
            string path = MenuMapWriter.Write(folder, 0);
            // The slot table offset plus one slot size is where slot 1 begins.
            int slotSize = MenuMapWriter.SlotSize(0), nextSlot = MenuMapWriter.SlotTable + slotSize;
            byte[] before = File.ReadAllBytes(path);
            MainForm form = Open(path, 0);
            form.mapNameBox.Text = "Renamed";
            form.SaveSlot();

            byte[] after = File.ReadAllBytes(path);
            // Slot 1's bytes are unchanged, so saving slot 0 stays within its own slot size.
            Assert.Equal(new ArraySegment<byte>(before, nextSlot, slotSize), new ArraySegment<byte>(after, nextSlot, slotSize));
            Assert.Equal("Renamed", Open(path, 0).mainMenu.mapSlots[0].mapName);
        }

        [Fact]
        public void SaveAll_WritesTheEditsOfEverySlot()
        {
            string path = MenuMapWriter.Write(folder, 0);
            MainForm form = Open(path, 0);
            form.nameBoxes[0].Text = "First";
            // Slot 0's name is edited before the selection moves to slot 2, so SaveAll has to keep
            // the edit made under the earlier selection.
            form.slotList.SelectedIndex = 2;
            form.mapDescriptionBox.Text = "Third";
            form.SaveAll();

            // Layout 0 slots end with the descriptions: the next slot's leading word stays.
            Assert.Equal(0x5A5A5A01, BitConverter.ToInt32(File.ReadAllBytes(path), MenuMapWriter.SlotTable + MenuMapWriter.SlotSize(0)));
            MainForm reopened = Open(path, 0);
            Assert.Equal("First", reopened.mainMenu.mapSlots[0].Names[0]);
            Assert.Equal("Third", reopened.mainMenu.mapSlots[2].mapDescription);
            // The slot that was never edited keeps its written description.
            Assert.Equal("About map 1", reopened.mainMenu.mapSlots[1].mapDescription);
        }

        [Fact]
        public void Duplicate_AddsACopyOfTheSlotAndTheMapStillOpens()
        {
            string path = MenuMapWriter.Write(folder, 0);
            MainForm form = Open(path, 0);
            form.slotList.SelectedIndex = 1;
            // The copy is appended after the existing slots, so the list grows from 3 to 4, ending
            // with "Map 1".
            form.DuplicateSlot();
            Assert.Equal(4, form.slotList.Items.Count);

            MainForm reopened = Open(path, 0);
            Assert.Equal(new[] { "Map 0", "Map 1", "Map 2", "Map 1" }, MapNames(reopened));
            Assert.All(reopened.mainMenu.mapSlots, slot => Assert.NotNull(slot.Img));
            // After the file grows, the header's file size still matches the real length.
            Assert.Equal(new FileInfo(path).Length, reopened.map.header.filesize);
        }

        [Fact]
        public void Delete_RemovesTheSlotAndTheMapStillOpens()
        {
            string path = MenuMapWriter.Write(folder, 1);
            MainForm form = Open(path, 1);
            // With the selection left as it was, the first slot is removed, as the reopened names
            // show.
            form.DeleteSlot();
            Assert.Equal(2, form.slotList.Items.Count);

            MainForm reopened = Open(path, 1);
            Assert.Equal(new[] { "Map 1", "Map 2" }, MapNames(reopened));
            Assert.All(reopened.mainMenu.mapSlots, slot => Assert.NotNull(slot.Img));
            Assert.Equal(new FileInfo(path).Length, reopened.map.header.filesize);
        }
    }
}
