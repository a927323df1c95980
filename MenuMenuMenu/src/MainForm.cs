using System;
using System.IO;
using System.Windows.Forms;

namespace Menu_Menu_Menu
{
    /// <summary>
    /// Main window: opens a menu map, lists its map slots with the chosen layout and edits, saves,
    /// duplicates or deletes the selected one. After each write the slots are read again, since
    /// the in-memory slots don't follow a duplicate or delete.
    /// </summary>
    public partial class MainForm : Form
    {
        public Map map;
        public MainMenu mainMenu;
        /// <summary>
        /// The slot the fields show, or -1 for none
        /// </summary>
        int shownSlot = -1;

        public MainForm()
        {
            InitializeComponent();
            layoutBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Opens a map and reads its slots with the layout chosen in layoutBox.
        /// </summary>
        public void OpenMap(string path)
        {
            map = new Map(progressBar, statusLabel);
            map.Load(path);
            map.EndProgress();
            mainMenu = new MainMenu(map);
            Text = "Menu Menu Menu - " + Path.GetFileName(path);
            LoadSlots();
        }

        /// <summary>
        /// Reads the slots again and lists them, keeping the selected row where it still exists.
        /// </summary>
        public void LoadSlots()
        {
            int selected = Math.Max(slotList.SelectedIndex, 0);
            shownSlot = -1;
            slotList.Items.Clear();
            mainMenu.mapFilter = layoutBox.SelectedIndex;
            mainMenu.Load();
            if (mainMenu.Loaded)
                for (int i = 0; i < mainMenu.Slots; i++)
                    slotList.Items.Add(i + ": " + mainMenu.mapSlots[i].mapName);
            statusLabel.Text = mainMenu.Loaded ? mainMenu.Slots + " slots" : "No slot table in this layout";
            if (slotList.Items.Count > 0) slotList.SelectedIndex = Math.Min(selected, slotList.Items.Count - 1);
            else ShowSlot();
        }

        /// <summary>
        /// Shows the selected slot's image and values in the fields.
        /// </summary>
        void ShowSlot()
        {
            shownSlot = slotList.SelectedIndex;
            MapSlot slot = shownSlot >= 0 ? mainMenu.mapSlots[shownSlot] : new MapSlot();
            mapNameBox.Text = slot.mapName;
            mapDescriptionBox.Text = slot.mapDescription;
            for (int i = 0; i < 8; i++)
            {
                nameBoxes[i].Text = slot.Names != null ? slot.Names[i] : "";
                descriptionBoxes[i].Text = slot.Descriptions != null ? slot.Descriptions[i] : "";
            }
            scenarioBox.Text = slot.Scenario;
            lockedBox.Value = slot.Locked;
            teamOptionsBox.Value = slot.TeamOptions;
            scenarioBox.Enabled = lockedBox.Enabled = teamOptionsBox.Enabled = mainMenu != null && mainMenu.mapFilter == 1;
            imageBox.Image = slot.Img;
        }

        /// <summary>
        /// Puts the fields' values into the shown slot.
        /// </summary>
        void ApplyFields()
        {
            if (shownSlot < 0) return;
            MapSlot[] slots = mainMenu.mapSlots;
            slots[shownSlot].mapName = mapNameBox.Text;
            slots[shownSlot].mapDescription = mapDescriptionBox.Text;
            for (int i = 0; i < 8; i++)
            {
                slots[shownSlot].Names[i] = nameBoxes[i].Text;
                slots[shownSlot].Descriptions[i] = descriptionBoxes[i].Text;
            }
            if (mainMenu.mapFilter == 1)
            {
                slots[shownSlot].Scenario = scenarioBox.Text;
                slots[shownSlot].Locked = (int)lockedBox.Value;
                slots[shownSlot].TeamOptions = (int)teamOptionsBox.Value;
            }
        }

        public void SaveSlot()
        {
            ApplyFields();
            mainMenu.SaveMapSlot(slotList.SelectedIndex);
            LoadSlots();
        }

        public void SaveAll()
        {
            ApplyFields();
            mainMenu.SaveAllChanges();
            LoadSlots();
        }

        public void DuplicateSlot()
        {
            mainMenu.DuplicateMapSlot(slotList.SelectedIndex);
            LoadSlots();
            slotList.SelectedIndex = slotList.Items.Count - 1;
        }

        public void DeleteSlot()
        {
            mainMenu.DeleteMapSlot(slotList.SelectedIndex);
            LoadSlots();
        }

        /// <summary>
        /// Runs a job from a button, with its error shown in a message box.
        /// </summary>
        void Run(Action job, bool needsSlot)
        {
            if (mainMenu == null || (needsSlot && slotList.SelectedIndex < 0)) return;
            try { job(); }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Menu Menu Menu", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Map files (*.map)|*.map|All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    mainMenu = null;
                    try { OpenMap(ofd.FileName); }
                    catch (Exception ex) { MessageBox.Show(ex.Message, "Menu Menu Menu", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
            }
        }

        private void layoutBox_SelectedIndexChanged(object sender, EventArgs e) { Run(LoadSlots, false); }

        private void slotList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (slotList.SelectedIndex == shownSlot) return;
            ApplyFields();
            ShowSlot();
        }

        private void saveSlotButton_Click(object sender, EventArgs e) { Run(SaveSlot, true); }
        private void saveAllButton_Click(object sender, EventArgs e) { Run(SaveAll, true); }
        private void duplicateButton_Click(object sender, EventArgs e) { Run(DuplicateSlot, true); }
        private void deleteButton_Click(object sender, EventArgs e) { Run(DeleteSlot, true); }
    }
}
