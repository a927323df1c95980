/*
 * Opens a map file through a Map object and shows it in a tag tree, a search tree, property grids
 * and layout figures, with tools to edit the header, index and tag details, search tags, export or
 * import a tag's meta, and swap references. The constructor builds the controls and then calls
 * LoadMap. Selecting a tag in either tree goes through TreeviewTagSelected, which sets
 * map.tags.selectedIndex; the details grid, meta export and import, and the document tabs all act
 * on that index. Each document tab's Tag string is a flag: "0" means its content is not yet loaded
 * for the current tag, "1" means it is. Long steps report through map.StartProgress,
 * UpdateProgress and EndProgress.
 */
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System;
using Microsoft.Win32;

namespace Dark
{
    public partial class MapForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because every later line touches designer controls.
        /// The map object must exist before LoadMap, which reads it throughout.
        /// </summary>
        public MapForm(string path, ToolStripProgressBar progbar, ToolStripStatusLabel proglabel)
        {
            InitializeComponent();
            tv1.Sorted = true;
            leftSandDock.Width = splitContainer1.Panel1.Width;
            tv2.Nodes[0].Expand();
            pluginpanel.BackColor = Globals.ReflexiveStartingColor;
            this.Text = path;
            map = new Map(progbar, proglabel);
            LoadMap(path);
        }

        /// <summary>
        /// Rebuilds the tag tree under a root node named after the header's internal name. It then
        /// fills the header and index grids and the type list, and writes alignment figures into
        /// the text boxes. Can be called again for another path on the same Map object.
        /// </summary>
        public void LoadMap(string path)
        {
            map.Load(path);
            map.UpdateProgress("Displaying Map Info...", 6);
            tv1.Nodes.Clear();
            tv1.Nodes.Add("", map.header.internalName, 0, 0);
            tv1.Nodes[0].Nodes.AddRange(map.tags.LoadTagsIntoTreenodes(""));
            tv1.Nodes[0].Expand();
            grid1.SelectedObject = new HeaderControl(map);
            grid2.SelectedObject = new IndexControl(map);
            ttbox.Items.Clear();
            ttbox.Items.AddRange(map.tags.tagTypes.ToArray());

            textBox8.Text = map.header.indexOffset.ToString();
            textBox10.Text = map.header.indexSize.ToString();
            textBox12.Text = map.header.metaStart.ToString();
            // Bytes needed to reach the next 512-byte boundary after the index. For indexSize
            // 1000: 1000 % 512 = 488, giving 24. An already aligned size shows 512, not 0.
            textBox11.Text = (512 - map.header.indexSize % 512).ToString();

            // End of the object index table, measured from the start of the index, at 16 bytes per
            // tag. Example: indexOffset 1000, offsetOfObjectIndex 1040 and 100 tags give 40 + 1600
            // = 1640.
            int last = map.index.offsetOfObjectIndex - map.header.indexOffset + map.tags.tagsList.Length * 16;
            textBox20.Text = (map.header.indexSize - last).ToString();
            // Padding after the table to the next 512 boundary: 1640 % 512 = 104, so 408.
            textBox13.Text = (512 - last % 512).ToString();
            // Parses textBox13 back, so the line above must run first. The result is what the
            // index holds past the table and its padding; the next line counts the whole 512-byte
            // blocks in it.
            textBox14.Text = (map.header.indexSize - last - int.Parse(textBox13.Text)).ToString();
            textBox17.Text = (int.Parse(textBox14.Text) / 512).ToString();

            // The last entry in tagsList is taken as the end of the meta area. This needs at least
            // one tag, or the index is -1 and the access throws.
            Tag lastTag = map.tags.tagsList[map.tags.tagsList.Length - 1];
            // Same 512 padding rule as above, applied to the end of the last tag's meta. The two
            // lines after give the bytes left before the file's end, then the whole blocks in
            // them.
            textBox15.Text = (512 - (lastTag.MetaOffset + lastTag.MetaSize) % 512).ToString();
            textBox16.Text = (map.header.filesize - (lastTag.MetaOffset + lastTag.MetaSize + int.Parse(textBox15.Text))).ToString();
            textBox18.Text = (int.Parse(textBox16.Text) / 512).ToString();

            // These three boxes put the header's meta end, the last tag's meta end and the file
            // size side by side for comparison.
            textBox21.Text = (map.header.metaStart + map.header.metaSize).ToString();
            textBox22.Text = (lastTag.MetaOffset + lastTag.MetaSize).ToString();
            textBox23.Text = map.header.filesize.ToString();

            // File table index offset plus 4 bytes per tag, shown in two boxes at once.
            textBox24.Text = textBox7.Text = (map.header.fileTableIndexOffset + map.tags.tagsList.Length * 4).ToString();

            map.EndProgress();
        }

        private void MapForm_Load(object sender, EventArgs e)
        {
        }

        public void CheckTool(ToolStripButton tool)
        {
            // Makes the four view buttons act as a radio group: all are cleared, then only the
            // given one is checked.
            toolStripButton1.CheckState = toolStripButton2.CheckState = toolStripButton3.CheckState = toolStripButton10.CheckState = CheckState.Unchecked;
            tool.CheckState = CheckState.Checked;
        }

        public void VisiblePanel(Panel panel)
        {
            // Does nothing when the panel is already showing. Otherwise it hides all four view
            // panels and shows only the requested one.
            if (!panel.Visible)
            {
                panel1.Visible = panel2.Visible = panel3.Visible = panel6.Visible = false;
                panel.Visible = true;
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            VisiblePanel(panel1);
            CheckTool(toolStripButton1);
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            VisiblePanel(panel2);
            CheckTool(toolStripButton2);
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            textBox1.Text = Globals.mainMenuLoc;
            textBox2.Text = Globals.sharedLoc;
            textBox3.Text = Globals.singlePlayerSharedLoc;
            VisiblePanel(panel3);
            CheckTool(toolStripButton3);
        }

        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            // This button only opens a menu. The analyzer panel is shown from the menu item
            // handler below, which also checks this button.
            contextMenuStrip3.Show(Cursor.Position);
        }

        private void mapAnalyzerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VisiblePanel(panel6);
            CheckTool(toolStripButton10);
        }

        /// <summary>
        /// Returns the MD5 of the file at the given path as 32 hex characters, two per byte.
        /// </summary>
        public string GetMd5SumFromStream(string path)
        {
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            md5.Initialize();

            // The file is opened with sharing so it can be hashed while other handles hold it
            // open.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            byte[] hash = md5.ComputeHash(stream);
            stream.Close();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // "X2" gives two uppercase hex digits per byte, so byte 10 becomes "0A".
            for (int c = 0; c < hash.Length; c++) sb.Append(hash[c].ToString("X2"));
            return sb.ToString();
        }

        private void splitContainer1_Panel1_Resize(object sender, EventArgs e)
        {
            // Keeps the dock as wide as the split panel, as the constructor first set it.
            leftSandDock.Width = splitContainer1.Panel1.Width;
        }

        /// <summary>
        /// Rebuilds the search results on every text change, listing tags whose path starts with
        /// the typed text. The match is case-sensitive. Each result node's key is the tag's index
        /// as a string, which tv2_AfterSelect parses back.
        /// </summary>
        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            tv2.Nodes[0].Nodes.Clear();
            if (searchBox.TextLength != 0)
            {
                string s = searchBox.Text;
                for (int i = 0; i != map.tags.tagsList.Length; ++i)
                {
                    // Application.DoEvents below can process further keystrokes, which re-enter
                    // this handler. If the text has changed since this run began, it stops so
                    // stale matches are not added.
                    if (s != searchBox.Text) return;
                    if (map.tags.tagsList[i].Path.StartsWith(searchBox.Text))
                    {
                        // Add returns the new node, whose Index + 1 is the match count so far. The
                        // third match has index 2, so the label reads "Search Results (3)".
                        tv2.Nodes[0].Text = "Search Results (" + (tv2.Nodes[0].Nodes.Add(i.ToString(), map.tags.tagsList[i].Path, (int)TreeViewIconProviderIndices.CLOSED_TAG, (int)TreeViewIconProviderIndices.CLOSED_TAG).Index + 1).ToString() + ")";
                        Application.DoEvents();
                    }
                }
            }
            // Empty text or no matches leaves a single "{NONE}" node with image 4. tv2_AfterSelect
            // uses that image to ignore the node.
            if (tv2.Nodes[0].Nodes.Count == 0)
            {
                tv2.Nodes[0].Text = "Search Results";
                tv2.Nodes[0].Nodes.Add("", "{NONE}", 4, 4);
            }
            tv2.Nodes[0].Expand();
        }

        public bool ShowSpecificControl(string ctrlName)
        {
            // Every "!" is stripped from the name before matching.
            ctrlName = ctrlName.Replace("!", "");
            System.Windows.Forms.Control returnctrl = null;
            // Shows only the child of dockControl4 whose name matches and hides all others.
            // Returns false when none matched, which leaves every child hidden.
            foreach (System.Windows.Forms.Control c in dockControl4.Controls)
            {
                if (c.Name == ctrlName)
                {
                    c.Visible = true;
                    returnctrl = c;
                }
                else c.Visible = false;
            }
            return returnctrl != null;
        }

        /// <summary>
        /// Loads a tab's content when it becomes active. TreeviewTagSelected also calls this with
        /// null arguments to reload the tab that is already active.
        /// </summary>
        private void documentContainer2_ActiveDocumentChanged(object sender, TD.SandDock.ActiveDocumentEventArgs e)
        {
            switch (documentContainer2.ActiveDocument.Name)
            {
                case "dockControl4":
                    // The flag means this tab loads raw data at most once per selected tag.
                    if (dockControl4.Tag.ToString() == "0")
                    {
                        map.StartProgress(1);
                        map.UpdateProgress("Reading raw data...", 1);
                        map.rawData.LoadSelectedTag();
                        LoadSpecificPanel();
                        dockControl4.Tag = "1";
                        map.EndProgress();
                    }
                    break;
                // This tab has no flag, so the reference scan and list rebuild run on every
                // activation.
                case "dockControl5":
                    map.refs.EntScan();
                    MakeRefColumns();
                    lv1.Items.AddRange(map.refs.LoadRefsIntoListviewItems());
                    ResizeRefColumns();
                    break;
                case "dockControl6":
                    if (dockControl6.Tag.ToString() == "0")
                    {
                        // Reloads whichever of the parsed or raw views is checked. If neither is
                        // checked, the tab is still marked as loaded.
                        if (parsedBtn.Checked) parsedBtn_Click(null, null); else
                            if (rawBtn.Checked) rawBtn_Click(null, null);
                        dockControl6.Tag = "1";
                    }
                    break;
                case "dockControl8":
                    if (dockControl8.Tag.ToString() == "0")
                    {
                        LoadReflexivesAndChunks();
                        dockControl8.Tag = "1";
                    }
                    break;
            }
        }

        /// <summary>
        /// Leaf nodes are tags; selecting any other node goes to TreeviewOtherSelected.
        /// </summary>
        private void tv1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                if (e.Node.Nodes.Count == 0)
                {
                    switch (map.tags.sortTagsBy)
                    {
                        case SortTagsBy.TagType:
                            // In type view each tag's parent node text is its type and its own
                            // text is its path.
                            TreeviewTagSelected(map.tags.FindTagIndexByTypeAndPath(e.Node.Parent.Text, e.Node.Text));
                            break;
                        case SortTagsBy.FolderHierarchy:
                            // Folder-view leaves read "name.type". Removing the last 5 characters
                            // drops ".type", which assumes a four-character type, as the Substring
                            // below does.
                            string path = e.Node.Text.Remove(e.Node.Text.Length - 5);
                            // Walks up the tree, prepending folder names and stopping before the
                            // root, whose Parent is null. Example: root > objects > weapons >
                            // rifle.weap gives "weapons\rifle", then "objects\weapons\rifle", with
                            // type "weap".
                            for (TreeNode ParentNode = e.Node.Parent; ParentNode.Parent != null; ParentNode = ParentNode.Parent)
                            {
                                path = path.Insert(0, ParentNode.Text + '\\');
                            }
                            TreeviewTagSelected(map.tags.FindTagIndexByTypeAndPath(e.Node.Text.Substring(e.Node.Text.Length - 4), path));
                            break;
                    }
                }
                else TreeviewOtherSelected();
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Duplicate is offered only when a leaf, meaning a tag, is selected.
            duplicateToolStripMenuItem.Enabled = tv1.SelectedNode != null && tv1.SelectedNode.Nodes.Count == 0;
        }

        private void tv2_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Skips the root, which has no Parent, and the "{NONE}" placeholder, which has image
            // 4.
            if (e.Node != null && e.Node.Parent != null && e.Node.ImageIndex != 4)
            {
                // The tag tree's handlers act on its selected node, so the picked tag's node is
                // selected there too.
                SelectTagNode(map.tags.tagsList[int.Parse(e.Node.Name)]);
                TreeviewTagSelected(int.Parse(e.Node.Name));
            }
            else TreeviewOtherSelected();
        }

        /// <summary>
        /// Nothing tag-specific is selected here, so an open tag view falls back to the first view
        /// and the tag view button is disabled.
        /// </summary>
        public void TreeviewOtherSelected()
        {
            if (toolStripButton2.Checked) toolStripButton1_Click(null, null);
            toolStripButton2.Enabled = false;
        }

        public void TreeviewTagSelected(int tagIndx)
        {
            // The previous type is "" while no tag has been selected yet (index -1).
            string oldTagType = map.tags.selectedIndex == -1 ? "" : map.tags.tagsList[map.tags.selectedIndex].Type;
            map.tags.selectedIndex = tagIndx;
            // The entReader is reloaded only when the type changes. Moving between two tags of the
            // same type keeps the loaded reader.
            if (oldTagType != map.tags.tagsList[map.tags.selectedIndex].Type) map.entReader.Load(map.tags.tagsList[map.tags.selectedIndex].Type);
            // Resets every tab's flag so each one reloads its content for the new tag the next
            // time it is shown.
            foreach (TD.SandDock.DockControl c in documentContainer2.Documents) c.Tag = "0";
            // Built after selectedIndex is set, since the DetailsControl receives the map that
            // holds that index.
            grid3.SelectedObject = new DetailsControl(map);
            // Shows the panel named after the tag type plus "panel". If there is none, it falls
            // back to label1.
            if (!ShowSpecificControl(map.tags.tagsList[tagIndx].Type + "panel")) ShowSpecificControl("label1");
            if (!toolStripButton2.Checked)
            {
                toolStripButton2.Enabled = true;
                dockControl3.Activate();
                toolStripButton2_Click(null, null);
            }
            else
            {
                // The active tab does not change here, so its changed event would not fire. It is
                // called directly to reload that tab for the new tag.
                if (documentContainer2.ActiveDocument == null) dockControl3.Activate();
                else
                    documentContainer2_ActiveDocumentChanged(null, null);
            }
        }

        private void tagTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Rebuilding the tree drops the selection, so the tag view is closed. The two sort
            // menu items are kept mutually exclusive.
            map.tags.sortTagsBy = SortTagsBy.TagType;
            tv1.Nodes[0].Nodes.Clear();
            tv1.Nodes[0].Nodes.AddRange(map.tags.LoadTagsIntoTreenodes(""));
            tv1.Nodes[0].Expand();
            TreeviewOtherSelected();
            tagTypeToolStripMenuItem.Checked = true;
            folderHierarchyToolStripMenuItem.Checked = false;
        }

        private void folderHierarchyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            map.tags.sortTagsBy = SortTagsBy.FolderHierarchy;
            tv1.Nodes[0].Nodes.Clear();
            tv1.Nodes[0].Nodes.AddRange(map.tags.LoadTagsIntoTreenodes(""));
            tv1.Nodes[0].Expand();
            TreeviewOtherSelected();
            folderHierarchyToolStripMenuItem.Checked = true;
            tagTypeToolStripMenuItem.Checked = false;
        }

        private void grid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Refreshes the grid, then writes the header back to the map file after each edit in
            // it.
            grid1.Refresh();
            map.StartProgress(1);
            map.UpdateProgress("Writing Header...", 1);
            map.header.WriteHeader();
            map.EndProgress();
        }

        private void grid2_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Same pattern for the index grid: refresh, then write the index back.
            grid2.Refresh();
            map.StartProgress(1);
            map.UpdateProgress("Writing Index...", 1);
            map.index.WriteIndex();
            map.EndProgress();
        }

        private void grid3_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Writes the edited details of the selected tag, then brings its tree node in line
            // with the new path and type.
            grid3.Refresh();
            map.StartProgress(1);
            map.UpdateProgress("Writing Details...", 1);
            map.tags.WriteSelectedTag();
            Tag t = map.tags.tagsList[map.tags.selectedIndex];
            // Folder view leaves are the last path segment plus "." and the type.
            tv1.SelectedNode.Text = map.tags.sortTagsBy == SortTagsBy.TagType ? t.Path : t.Path.Substring(t.Path.LastIndexOf('\\') + 1) + "." + t.Type;
            // If the type changed, the node is moved under the top-level node named after the new
            // type. Only the root's direct children are searched; if none matches, the node stays
            // where it is.
            if (tv1.SelectedNode.Parent.Text != map.tags.tagsList[map.tags.selectedIndex].Type)
            {
                foreach (TreeNode c in tv1.Nodes[0].Nodes)
                {
                    if (c.Text == map.tags.tagsList[map.tags.selectedIndex].Type)
                    {
                        TreeNode oldTN = tv1.SelectedNode;
                        TreeNode newTN = (TreeNode)tv1.SelectedNode.Clone();
                        c.Nodes.Add(newTN);
                        // The clone is selected before the old node is removed, so the selection
                        // lands on the moved node.
                        tv1.SelectedNode = newTN;
                        oldTN.Remove();
                        break;
                    }
                }
            }
            map.EndProgress();
        }

        private void button15_Click(object sender, EventArgs e)
        {
            // The default file name is the last segment of the tag path.
            saveDlg.FileName = map.tags.tagsList[map.tags.selectedIndex].Path.Substring(map.tags.tagsList[map.tags.selectedIndex].Path.LastIndexOf('\\') + 1);
            saveDlg.Filter = "Meta Files (*.meta)|*.meta|All Files (*.*)|*.*";
            if (saveDlg.ShowDialog() == DialogResult.Cancel) return;
            BinaryReader x = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            BinaryWriter y = new BinaryWriter(new FileStream(saveDlg.FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
            if (checkBox3.Checked)
            {
            }
            else
            {
                // Copies exactly MetaSize bytes starting at the tag's MetaOffset from the map file
                // into the new file.
                x.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                y.Write(x.ReadBytes(map.tags.tagsList[map.tags.selectedIndex].MetaSize));
            }
            x.Close();
            y.Close();
        }

        /// <summary>
        /// Replaces the selected tag's meta with a file's contents. A file of equal size is written
        /// in place. Any other size also shifts the following meta, resizes the file and updates
        /// the header and the index.
        /// </summary>
        private void button16_Click(object sender, EventArgs e)
        {
            openDlg.Filter = "Meta Files (*.meta)|*.meta|All Files (*.*)|*.*";
            if (openDlg.ShowDialog() == DialogResult.Cancel) return;
            BinaryReader x = new BinaryReader(new FileStream(openDlg.FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            byte[] data = x.ReadBytes((int)x.BaseStream.Length);
            x.Close();
            BinaryWriter y = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            if (data.Length == map.tags.tagsList[map.tags.selectedIndex].MetaSize)
            {
                y.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                y.Write(data);
            }
            else
            {
                // This reader wraps the writer's stream, so reads and writes below share one
                // position.
                x = new BinaryReader(y.BaseStream);
                // Positive when the new meta is larger. Example: 0x1200 bytes replacing 0x1000
                // gives +0x200.
                int sizechange = data.Length - map.tags.tagsList[map.tags.selectedIndex].MetaSize;
                x.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + map.tags.tagsList[map.tags.selectedIndex].MetaSize;
                // Everything from the end of the old meta up to the end of the last tag's meta is
                // read so it can be written back after the new data. This assumes the last tag in
                // the list ends the meta area.
                int lastpos = map.tags.tagsList[map.tags.tagsList.Length - 1].MetaOffset + map.tags.tagsList[map.tags.tagsList.Length - 1].MetaSize;
                byte[] restoftags = x.ReadBytes(lastpos - (int)x.BaseStream.Position);
                y.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                y.Write(data);
                y.Write(restoftags);
                // Pads the new end of the meta area out to a 512-byte boundary plus one extra
                // 512-byte block. Example: position 0x10100 gives padding 256 + 1024, so the length
                // is 0x10600. An already-aligned position gives 512 + 512, so one full 1024 bytes
                // of fill is always added.
                uint padding = 512 - (uint)y.BaseStream.Position % 512;
                if (padding == 512) padding += 512; else padding += 1024;
                int length = (int)y.BaseStream.Position + (int)padding;
                while (y.BaseStream.Position < length) y.Write((byte)205);
                // SetLength cuts off any old bytes past the new end, or extends the file.
                y.BaseStream.SetLength(length);
                // Header fields are written at fixed offsets: file size at 8. After that 4-byte
                // write the position is 12, so +12 reaches meta size at 24, followed by the
                // non-raw size at 28. Each assignment also updates the in-memory header.
                y.BaseStream.Position = 8;
                y.Write(map.header.filesize = length);
                y.BaseStream.Position += 12;
                y.Write(map.header.metaSize += sizechange);
                y.Write(map.header.nonRawSize += sizechange);

                // Tags with type sbsp or ltmp are skipped here and when index offsets are
                // rewritten below, so their data and entries are left unshifted. The loop starts
                // after the selected tag, whose meta was replaced in place and did not move, and
                // runs to index.objectCount.
                for (int i = map.tags.selectedIndex + 1; i < map.index.objectCount; i++)
                {
                    if (map.tags.tagsList[i].Type == "sbsp" || map.tags.tagsList[i].Type == "ltmp") continue;
                    // Starts 4 bytes into the tag's new location, which is its old offset plus
                    // sizechange; j starts at 4 to match.
                    x.BaseStream.Position = map.tags.tagsList[i].MetaOffset + sizechange + 4;
                    for (int j = 4; j < map.tags.tagsList[i].MetaSize; j += 4)
                    {
                        int pointer = x.ReadInt32();
                        // The pointer minus secondaryMagic is compared against the tag's old
                        // offset range, inclusive of the end. MetaOffset is only shifted in the
                        // loop below, so this check must run first.
                        int pos = pointer - map.index.secondaryMagic;
                        if (pos >= map.tags.tagsList[i].MetaOffset && pos <= map.tags.tagsList[i].MetaOffset + map.tags.tagsList[i].MetaSize)
                        {
                            // Steps back over the word just read, writes the shifted pointer, then
                            // skips the following word in both the stream and j. Example: a
                            // pointer into the tag's own meta grows by 0x200.
                            y.BaseStream.Position -= 4;
                            y.Write(pointer + sizechange);
                            y.BaseStream.Position += 4; j += 4;
                        }
                    }
                }

                // Each object index entry is 16 bytes. The selected tag's meta size sits at +12 in
                // its entry. After writing it, stepping 8 bytes lands on the +8 meta offset field
                // of the next entry.
                y.BaseStream.Position = map.index.offsetOfObjectIndex + map.tags.selectedIndex * 16 + 12;
                // Also updates the in-memory size.
                y.Write(map.tags.tagsList[map.tags.selectedIndex].MetaSize += sizechange);
                y.BaseStream.Position += 8;
                for (int i = map.tags.selectedIndex + 1; i < map.index.objectCount; i++)
                {
                    // Skipped types jump the whole 16-byte entry.
                    if (map.tags.tagsList[i].Type == "sbsp" || map.tags.tagsList[i].Type == "ltmp") y.BaseStream.Position += 16; else
                    {
                        // Writes the shifted offset at +8. The 4 bytes written plus 12 reach +8 of
                        // the next entry. The in-memory offsets move by the same amount.
                        y.Write(map.tags.tagsList[i].RawMetaOffset += sizechange);
                        map.tags.tagsList[i].MetaOffset += sizechange;
                        y.BaseStream.Position += 12;
                    }
                }
                x.Close();
            }
            y.Close();
        }

        /// <summary>
        /// Sets the swap controls for the current reference filter. The target list is cleared
        /// first and the go-to button disabled until a reference is picked.
        /// </summary>
        public void CorrectSwapPanel()
        {
            button6.Enabled = false;
            tbox.Items.Clear();
            switch (map.refs.Filter)
            {
                case NodeType.Reflexive:
                    ttbox.SelectedItem = null;
                    ttbox.Enabled = tbox.Enabled = SwapButton.Enabled = false;
                    break;
                case NodeType.ID:
                    // If index 0 is already selected, setting it again would not raise the change
                    // event, so the handler is called directly to refill the tag list.
                    if (ttbox.SelectedIndex == 0) ttbox_SelectedIndexChanged(null, null); else ttbox.SelectedIndex = 0;
                    ttbox.Enabled = tbox.Enabled = SwapButton.Enabled = true;
                    break;
                case NodeType.StringID:
                    ttbox.SelectedItem = null;
                    // String IDs do not use the type box. The target list stays empty until
                    // tbox_DropDown fills it when the list is first opened.
                    ttbox.Enabled = tbox.Sorted = false;
                    tbox.Enabled = SwapButton.Enabled = true;
                    break;
            }
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // Acts only when switching from another filter. Without an earlier scan the list waits
            // until the references tab is activated, which scans.
            if (!toolStripButton4.Checked)
            {
                map.refs.Filter = NodeType.Reflexive;
                CorrectSwapPanel();
                if (map.refs.Scanned)
                {
                    MakeRefColumns();
                    lv1.Items.AddRange(map.refs.LoadRefsIntoListviewItems());
                    ResizeRefColumns();
                }
            }
            toolStripButton4.CheckState = CheckState.Checked;
            toolStripButton5.CheckState = toolStripButton7.CheckState = CheckState.Unchecked;
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            if (!toolStripButton5.Checked)
            {
                map.refs.Filter = NodeType.ID;
                CorrectSwapPanel();
                if (map.refs.Scanned)
                {
                    MakeRefColumns();
                    lv1.Items.AddRange(map.refs.LoadRefsIntoListviewItems());
                    ResizeRefColumns();
                }
            }
            toolStripButton5.CheckState = CheckState.Checked;
            toolStripButton4.CheckState = toolStripButton7.CheckState = CheckState.Unchecked;
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (!toolStripButton7.Checked)
            {
                map.refs.Filter = NodeType.StringID;
                CorrectSwapPanel();
                if (map.refs.Scanned)
                {
                    MakeRefColumns();
                    lv1.Items.AddRange(map.refs.LoadRefsIntoListviewItems());
                    ResizeRefColumns();
                }
            }
            toolStripButton7.CheckState = CheckState.Checked;
            toolStripButton4.CheckState = toolStripButton5.CheckState = CheckState.Unchecked;
        }

        public void MakeRefColumns()
        {
            // Clear removes both items and columns before the columns for the current filter are
            // added.
            lv1.Clear();
            switch (map.refs.Filter)
            {
                case NodeType.Reflexive:
                    lv1.Columns.Add("Description");
                    lv1.Columns.Add("Offset");
                    lv1.Columns.Add("Translation");
                    lv1.Columns.Add("Chunk Count");
                    break;
                case NodeType.ID:
                    lv1.Columns.Add("Description");
                    lv1.Columns.Add("Offset");
                    lv1.Columns.Add("Tag Type");
                    lv1.Columns.Add("Tag Path");
                    break;
                case NodeType.StringID:
                    lv1.Columns.Add("Description");
                    lv1.Columns.Add("Offset");
                    lv1.Columns.Add("Name");
                    break;
            }
        }

        public void ResizeRefColumns()
        {
            switch (map.refs.Filter)
            {
                case NodeType.Reflexive:
                    // Numeric columns fit their header and text columns fit their content.
                    lv1.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    lv1.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    lv1.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    lv1.Columns[3].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    break;
                case NodeType.ID:
                    lv1.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    lv1.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    lv1.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    lv1.Columns[3].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    break;
                case NodeType.StringID:
                    lv1.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    lv1.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    lv1.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    break;
            }
        }

        private void ttbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ttbox.SelectedItem != null)
            {
                tbox.Items.Clear();
                // Items are added sorted. For ID references sorting is then turned off so "Nulled
                // Out" stays at index 0; index 0 is what the go-to button check treats as nulled
                // out.
                tbox.Sorted = true;
                tbox.Items.AddRange(map.tags.LoadTagsFromTypeIntoStrings(ttbox.SelectedItem.ToString()));
                if (map.refs.Filter == NodeType.ID)
                {
                    tbox.Sorted = false;
                    tbox.Items.Insert(0, "Nulled Out");
                }
                if (tbox.Items.Count > 0) tbox.SelectedIndex = 0;
            }
        }

        private void tbox_DropDown(object sender, EventArgs e)
        {
            // The string list is loaded once per clearing of the box, on first drop-down, instead
            // of on every filter change.
            if (map.refs.Filter == NodeType.StringID && tbox.Items.Count == 0)
            {
                map.StartProgress(1);
                map.UpdateProgress("Populating combobox...", 1);
                tbox.Items.AddRange(map.strings.stringsList);
                map.EndProgress();
            }
        }

        private void lv1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lv1.FocusedItem != null)
            {
                switch (map.refs.Filter)
                {
                    case NodeType.Reflexive:
                        button6.Enabled = false;
                        break;
                    case NodeType.ID:
                        // Setting the type first refills the target list through its handler, so
                        // the path lookup that follows searches the right tags. A failed
                        // FindStringExact returns -1, which clears the selection.
                        ttbox.SelectedIndex = ttbox.FindStringExact(map.refs.iList[lv1.FocusedItem.Index].Type);
                        tbox.SelectedIndex = tbox.FindStringExact(map.refs.iList[lv1.FocusedItem.Index].Path);
                        // The go-to button stays off for a dependency that is nulled out (index
                        // 0); other ID references can always jump.
                        if (map.refs.iList[lv1.FocusedItem.Index].RefType == RefTypes.Dependency) button6.Enabled = tbox.SelectedIndex != 0; else button6.Enabled = true;
                        break;
                    case NodeType.StringID:
                        // List item positions match sList positions one to one, so the focused
                        // index selects the string entry.
                        tbox.SelectedIndex = tbox.FindStringExact(map.refs.sList[lv1.FocusedItem.Index].Name);
                        button6.Enabled = false;
                        break;
                }
            }
            else button6.Enabled = false;
        }

        /// <summary>
        /// Writes the chosen target into each selected reference, then updates the cached entry and
        /// its list row. The reflexive filter has no case here, so nothing is swapped for it.
        /// </summary>
        private void SwapButton_Click(object sender, EventArgs e)
        {
            if (lv1.SelectedItems.Count == 0) MessageBox.Show("You must first make a selection.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning); else
            {
                switch (map.refs.Filter)
                {
                    case NodeType.ID:
                        foreach (ListViewItem i in lv1.SelectedItems)
                        {
                            map.refs.SwapIdent(i.Index, ttbox.SelectedItem.ToString(), tbox.SelectedItem.ToString());
                            // The entry is read out, edited and stored back, so the cached list
                            // matches what was written.
                            Ident j = map.refs.iList[i.Index];
                            j.Type = ttbox.SelectedItem.ToString();
                            j.Path = tbox.SelectedItem.ToString();
                            map.refs.iList[i.Index] = j;
                            // Sub-items 2 and 3 are the Tag Type and Tag Path columns made by
                            // MakeRefColumns.
                            lv1.Items[i.Index].SubItems[2].Text = ttbox.SelectedItem.ToString();
                            lv1.Items[i.Index].SubItems[3].Text = tbox.SelectedItem.ToString();
                        }
                        break;
                    case NodeType.StringID:
                        foreach (ListViewItem i in lv1.SelectedItems)
                        {
                            map.refs.SwapString(i.Index, tbox.SelectedItem.ToString(), tbox.SelectedIndex);
                            StringID j = map.refs.sList[i.Index];
                            j.Name = tbox.SelectedItem.ToString();
                            map.refs.sList[i.Index] = j;
                            lv1.Items[i.Index].SubItems[2].Text = tbox.SelectedItem.ToString();
                        }
                        break;
                }
                ResizeRefColumns();
            }
        }

        /// <summary>
        /// Finds the focused reference's tag in the tree by its type group and then its path, which
        /// matches the type-sorted layout. Selecting the node raises tv1_AfterSelect, which loads
        /// that tag.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            string type = map.refs.iList[lv1.FocusedItem.Index].Type;
            string path = map.refs.iList[lv1.FocusedItem.Index].Path;
            foreach (TreeNode i in tv1.Nodes[0].Nodes)
            {
                if (i.Text == type)
                {
                    foreach (TreeNode j in i.Nodes)
                    {
                        if (j.Text == path)
                        {
                            tv1.SelectedNode = j;
                            tv1.SelectedNode.EnsureVisible();
                            break;
                        }
                    }
                    // Stops after the first group whose name matches the type, whether or not the
                    // path was found in it.
                    break;
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            openDlg.FileName = "mainmenu";
            openDlg.Filter = "Map (*.map)|*.map|All Files (*.*)|*.*";
            if (openDlg.ShowDialog() == DialogResult.Cancel) return;
            // Setting the text raises textBox1_TextChanged, which stores the path in Globals; the
            // next two buttons do the same.
            textBox1.Text = openDlg.FileName;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            openDlg.FileName = "shared";
            openDlg.Filter = "Map (*.map)|*.map|All Files (*.*)|*.*";
            if (openDlg.ShowDialog() == DialogResult.Cancel) return;
            textBox2.Text = openDlg.FileName;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            openDlg.FileName = "single_player_shared";
            openDlg.Filter = "Map (*.map)|*.map|All Files (*.*)|*.*";
            if (openDlg.ShowDialog() == DialogResult.Cancel) return;
            textBox3.Text = openDlg.FileName;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Each edit, typed or browsed, is stored in the global setting at once.
            Globals.mainMenuLoc = textBox1.Text;
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            Globals.sharedLoc = textBox2.Text;
        }

        private void textBox3_TextChanged(object sender, EventArgs e)
        {
            Globals.singlePlayerSharedLoc = textBox3.Text;
        }

        public void pluginpanel_Resize(object sender, EventArgs e)
        {
            if (pluginpanel.Controls.Count != 0)
            {
                // Width left for each plugin control is the panel width minus 12 on each side,
                // minus the scroll bar width when it shows. A 400-wide panel with a 17-wide scroll
                // bar gives 359.
                int scrollbar = pluginpanel.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0;
                for (int i = 0; i < map.entReader.RControls.Count; i++)
                {
                    map.entReader.RControls[i].Width = pluginpanel.Width - 12 - 12 - scrollbar;
                }
            }
        }
    }
}
