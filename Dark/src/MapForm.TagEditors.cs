/*
 * Drives the map form's tag-editing panes against the map file at map.path, always acting on the
 * tag at map.tags.selectedIndex. Meta is shown either as plugin controls or as a hex/ASCII dump,
 * and edits are written back in the same two ways. A cloner tree is built from the reflexive
 * headers in the meta, and tags can be dragged between map forms. Raw-data panels cover bitmaps,
 * lightmaps, unicode strings, sounds and models, and the form shows only the panel that is
 * visible. The ltmpLoaded flag stays false while lightmap controls are set from code, so their
 * change handlers do not start edits part-way through.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using Microsoft.Win32;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Dark
{   
    /// <summary>
    /// Map Form
    /// </summary>
    public partial class MapForm : Form
    {
        #region MetaEditor
        /// <summary>
        /// Parsed Radio button was clicked
        /// </summary>
        private void parsedBtn_Click(object sender, EventArgs e)
        {
            // Switches to the parsed view by hiding the raw hex panel and its tools and showing
            // the plugin panel; rawBtn_Click does the mirror image, so only one view is visible at
            // a time.
            rawBtn.Checked = false;
            rToolsBtn.Visible = false;
            hexpanel.Visible = false;
            parsedBtn.Checked = true;
            pToolsBtn.Visible = true;
            pluginpanel.Visible = true;
            map.StartProgress(1);
            map.UpdateProgress("Reading Meta...", 1);

            // pluginpanel.Tag holds the type of the tag whose controls were built last. A newly
            // selected tag of the same type reuses those controls and only re-reads their values;
            // any other type rebuilds them from scratch.
            if (pluginpanel.Tag.ToString() == map.tags.tagsList[map.tags.selectedIndex].Type)
            {
                // Just read the new meta values
                map.entReader.ReadMetaValues();
            }
            else
            {
                // The rebuild sets visibility, creates the controls, fills them and then places
                // them on the panel, in that order.
                map.entReader.UpdateMetaVisibility();
                map.entReader.InitializeMetaControls();
                map.entReader.ReadMetaValues();   // It's important to read the new meta 
                map.entReader.DisplayMeta(pluginpanel);
                pluginpanel_Resize(null, null);   // Resize to get scrolls to work pronto
                // The type is recorded only after the build finishes, so if any step above throws,
                // Tag keeps its old value and the next click rebuilds again.
                pluginpanel.Tag = map.tags.tagsList[map.tags.selectedIndex].Type;
            }
            map.EndProgress();
        }

        /// <summary>
        /// Raw Radio button was clicked
        /// </summary>
        private void rawBtn_Click(object sender, EventArgs e)
        {
            parsedBtn.Checked = false;
            pToolsBtn.Visible = false;
            pluginpanel.Visible = false;
            rawBtn.Checked = true;
            rToolsBtn.Visible = true;
            hexpanel.Visible = true;
            map.StartProgress(1);
            map.UpdateProgress("Reading Meta...", 1);

            using BinaryReader r = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

            string hex = "", ascii = "", temp = "";
            byte b;
            char q;

            // The dump covers exactly MetaSize bytes starting at the tag's MetaOffset, read one
            // byte at a time.
            r.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
            for (int x = 0; x < map.tags.tagsList[map.tags.selectedIndex].MetaSize; x++)
            {
                b = r.ReadByte();
                // Each byte becomes two upper-case hex digits and a space. For example, 10 gives
                // "A", which is padded to "0A ", so the hex text is three characters per byte.
                temp = b.ToString("X");
                if (temp.Length == 1) temp = "0" + temp;
                hex = hex + temp + " ";
                
                // The ASCII column has one character per byte. Letters, digits and punctuation are
                // shown as they are; any other byte, including 0 and the space 0x20, becomes '.'.
                // For example, 0x41 gives "A".
                q = Convert.ToChar(b);
                if ((q != 0x00) && (char.IsLetterOrDigit(q) || char.IsPunctuation(q)))
                    ascii = ascii + q;
                else ascii += ".";
            }

            richTextBox1.Text = hex;
            richTextBox2.Text = ascii;
            map.EndProgress();
        }

        /// <summary>
        /// Save Tag Changes Button was Clicked
        /// </summary>
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            map.StartProgress(1);
            map.UpdateProgress("Writing Meta...", 1);

            using BinaryWriter w = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

            // In the parsed view each visible node writes itself. A top-level node gets -1, and a
            // nested node gets its parent's atmChunk. Nodes whose parent is disabled are skipped,
            // so nothing is written under reflexives whose block pointer was negative.
            if (parsedBtn.Checked)
            {
                for (int x = 0; x < map.entReader.Nodes.Count; x++)
                {
                    if (map.entReader.Nodes[x].IsVisible)
                    {
                        if (map.entReader.Nodes[x].Parent == null)
                            map.entReader.Nodes[x].SaveChanges(w, -1);
                        else if (map.entReader.Nodes[x].Parent.Enabled)
                            map.entReader.Nodes[x].SaveChanges(w, map.entReader.Nodes[x].Parent.atmChunk);
                    }
                }
            }
            else if (rawBtn.Checked)
            {
                // The edited hex text is written back over the tag's meta, which keeps its length.
                string[] hex = richTextBox1.Text.Split(new char[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // The token count must equal MetaSize exactly. For example, a 0x40-byte meta needs
                // 64 tokens; any other count shows the warning and writes nothing.
                if (hex.Length != map.tags.tagsList[map.tags.selectedIndex].MetaSize)
                    MessageBox.Show("The hex text must hold " + map.tags.tagsList[map.tags.selectedIndex].MetaSize + " bytes.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                {
                    byte[] meta = new byte[hex.Length];
                    // Every token is converted before the writer seeks, so a token that is not
                    // hex, or that is above FF, throws here and leaves the file untouched.
                    for (int x = 0; x < hex.Length; x++) meta[x] = Convert.ToByte(hex[x], 16);
                    w.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                    w.Write(meta);
                }
            }

            map.EndProgress();
        }

        /// <summary>
        /// Editor Button was Clicked
        /// </summary>
        private void entEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new EntEditor().ShowDialog();
        }

        /// <summary>
        /// Preferences button was clicked
        /// </summary>
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new EntPreferences(this).ShowDialog();
        }

        /// <summary>
        /// Builds the meta view again with the current preferences and plugin
        /// </summary>
        public void ApplyMetaPreferences()
        {
            // Clearing Tag makes the type comparison in parsedBtn_Click fail for any tag with a
            // non-empty type, which forces the controls to be rebuilt with the new colours.
            pluginpanel.BackColor = Globals.ReflexiveStartingColor;
            pluginpanel.Tag = "";
            // The rebuild runs at once only when a tag is selected and the parsed view is active;
            // otherwise it happens the next time the parsed view is opened, because Tag no longer
            // matches.
            if (map.tags.selectedIndex != -1 && parsedBtn.Checked) parsedBtn_Click(null, null);
        }

        /// <summary>
        /// Duplicate button was clicked
        /// </summary>
        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The duplicate is added as a sibling of the selected node, so a selected node with a
            // parent is needed, and the new node becomes the selection. In the tag-type view the
            // node text is the full path. In the folder view it is the last path segment plus "."
            // plus the type; for example, "a\b\c" of type "bitm" gives "c.bitm". Other sort modes
            // add no node.
            Tag t = map.tags.DuplicateSelectedTag();
            switch (map.tags.sortTagsBy)
            {
                case SortTagsBy.TagType:
                    tv1.SelectedNode = tv1.SelectedNode.Parent.Nodes.Add("", t.Path, 2, 2);
                    break;
                case SortTagsBy.FolderHierarchy:
                    tv1.SelectedNode = tv1.SelectedNode.Parent.Nodes.Add("", t.Path.Substring(t.Path.LastIndexOf('\\') + 1) + '.' + t.Type, 2, 2);
                    break;
            }
        }
        #endregion

        #region ClonerTools
        /// <summary>
        /// Loads tbe Tags Hierarchy into the Reflexives' Tree Node
        /// </summary>
        public void LoadReflexivesAndChunks()
        {
            // Layout is suspended while the whole tree is rebuilt and resumed at the end of the
            // method.
            tv3.SuspendLayout();
            tv3.Nodes.Clear();
            // The root node is named after the last path segment; for example, "a\b\c" gives "c".
            string[] p = map.tags.tagsList[map.tags.selectedIndex].Path.Split('\\');
            tv3.Nodes.Add(p[p.Length - 1]);

            BinaryReader r = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // This magic is subtracted from each stored block pointer to give the file offset that
            // is kept as translation and later used as a seek position.
            int bspMagic = StructNode.Magic(map, map.tags.tagsList[map.tags.selectedIndex]);

            TreeNode nTN = null;
            // The tree node and file offset of each block a struct was found at: one for a
            // top-level struct, one per chunk of its parent's blocks for a nested one, leaving out
            // those at a negative offset. Child reflexives must follow their parent in Nodes.
            Dictionary<StructNode, List<KeyValuePair<TreeNode, int>>> blocks = new Dictionary<StructNode, List<KeyValuePair<TreeNode, int>>>();
            for (int x = 0; x < map.entReader.Nodes.Count; x++)
            {
                if (map.entReader.Nodes[x].NodeType == NodeType.Reflexive)
                {
                    StructNode sn = map.entReader.Nodes[x] as StructNode;
                    blocks[sn] = new List<KeyValuePair<TreeNode, int>>();
                    if (sn.Parent == null)
                    {
                        // A top-level reflexive's header lies inside the tag's meta: an Int32
                        // chunk count followed by an Int32 pointer. For example, with a pointer of
                        // 0x1500 and a magic of 0x500, translation is 0x1000.
                        r.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + sn.Offset;
                        sn.chunkCount = r.ReadInt32();
                        sn.translation = r.ReadInt32() - bspMagic;
                        // Its children are read below only when it has chunks, as in EntScan.
                        sn.Enabled = sn.translation >= 0;
                        // A "Chunk y" child is added for every counted chunk, even when the block
                        // is disabled. Only enabled blocks are recorded, so children are read only
                        // from real blocks.
                        nTN = tv3.Nodes[0].Nodes.Add(sn.Name + " CS=" + sn.Size.ToString());
                        for (int y = 0; y < sn.chunkCount; y++) nTN.Nodes.Add("Chunk " + y.ToString());
                        if (sn.Enabled) blocks[sn].Add(new KeyValuePair<TreeNode, int>(nTN, sn.translation));
                    }
                    else
                        foreach (KeyValuePair<TreeNode, int> b in blocks[sn.Parent])
                            for (int y = 0; y < b.Key.Nodes.Count; y++)
                            {
                                // A child's header sits inside each of the parent block's chunks:
                                // chunk y starts at the block's offset plus y times the parent
                                // chunk size, for example 0x1000 + 0x8 + 2*0x40.
                                r.BaseStream.Position = b.Value + sn.Offset + y * sn.Parent.Size;
                                // chunkCount and translation are overwritten for every parent
                                // chunk read, so after the loop they hold the values from the last
                                // block visited.
                                sn.chunkCount = r.ReadInt32();
                                sn.translation = r.ReadInt32() - bspMagic;
                                // The node text is the struct's name and its chunk size after " CS=".
                                TreeNode o = b.Key.Nodes[y].Nodes.Add(sn.Name + " CS=" + sn.Size.ToString());
                                for (int z = 0; z < sn.chunkCount; z++) o.Nodes.Add("Chunk " + z.ToString());
                                // Blocks at a negative offset still appear in the tree but are not
                                // recorded, so none of their nested reflexives are read.
                                if (sn.translation >= 0) blocks[sn].Add(new KeyValuePair<TreeNode, int>(o, sn.translation));
                            }
                }
            }
            tv3.Nodes[0].Expand();
            r.Close();
            tv3.ResumeLayout(false);
        }

        /// <summary>
        /// Tree view is expanding so we need to load chunks
        /// </summary>
        private void tv3_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // An int in Tag marks a node whose chunks are added lazily. Its first child is taken
            // to be a placeholder and removed, the chunk nodes are added, and Tag is cleared so
            // this happens only once. Nodes built by LoadReflexivesAndChunks have no Tag and are
            // left as they are.
            if (e.Node.Tag != null)
            {
                int chunkCount = (int)e.Node.Tag;
                e.Node.Nodes.RemoveAt(0);
                for (int x = 0; x < chunkCount; x++) e.Node.Nodes.Add("Chunk " + x.ToString());
                e.Node.Tag = null;
            }
        }

        /// <summary>
        /// Tree node drag
        /// </summary>
        private void tv34_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only left-button drags start a drag; the node itself is the payload and is offered
            // as a copy.
            if (e.Button == MouseButtons.Left) DoDragDrop(e.Item, DragDropEffects.Copy); 
        }

        /// <summary>
        /// Drag enter
        /// </summary>
        private void tv34_DragEnter(object sender, DragEventArgs e)
        {
            // Only tree-node payloads are accepted, so dragging files or text over the tree shows
            // no drop effect.
            if (e.Data.GetDataPresent(typeof(TreeNode)))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Drag drop
        /// </summary>
        private void tv3_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode x = (TreeNode)e.Data.GetData(typeof(TreeNode));
                // Only nodes that come from tv4 can be dropped onto tv3, and a node must be
                // selected in tv3 for the drop to work.
                if (x.TreeView == tv4)
                {
                    if (radioButton5.Checked)
                    {
                            // Nodes.Add returns the new child's index, which is used to select the
                            // clone added under the selected node.
                            tv3.SelectedNode = tv3.SelectedNode.Nodes[tv3.SelectedNode.Nodes.Add((TreeNode)x.Clone())];
                    }
                    else
                    {
                        // The index and parent are taken before Remove, because a removed node no
                        // longer has a parent. The clone then takes the removed node's place,
                        // which requires the selected node to have a parent.
                        int ind = tv3.SelectedNode.Index;
                        TreeNode p = tv3.SelectedNode.Parent;
                        tv3.SelectedNode.Remove();
                        p.Nodes.Insert(ind, (TreeNode)x.Clone());
                        tv3.SelectedNode = p.Nodes[ind];
                    }
                }
            }
        }

        /// <summary>
        /// Drag drop
        /// </summary>
        private void tv4_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode x = (TreeNode)e.Data.GetData(typeof(TreeNode));
                if (x.TreeView == tv3)
                {
                    // Nodes dragged from tv3 are handed to Globals together with the MDI parent,
                    // which must be a Form1 for this cast to work.
                    Globals.AddClonerMemoryNode(x, (Form1)MdiParent);
                }
            }
        }

        /// <summary>
        /// Node has been selected in treeview
        /// </summary>
        private void tv3_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The root node is excluded, so button21 and tv4 are enabled only while a reflexive or
            // chunk node is selected.
            if (e.Node != null && e.Node != tv3.Nodes[0])
                button21.Enabled = tv4.Enabled = true;
            else
                button21.Enabled = tv4.Enabled = false;
        }

        /// <summary>
        /// Paste button was clicked
        /// </summary>
        private void button19_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Key has been pressed
        /// </summary>
        private void tv4_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Delete removes the selected tv4 entry by its index, so the entries held in Globals
            // must stay in the same order as tv4's nodes.
            if (e.KeyCode == Keys.Delete && tv4.SelectedNode != null)
                Globals.RemoveClonerMemoryNode(tv4.SelectedNode.Index, (Form1)MdiParent);
        }

        private void textBox7_TextChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region TagTransfer

        /// <summary>
        /// Tree node drag
        /// </summary>
        private void tv1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left) DoDragDrop(e.Item, DragDropEffects.Copy);
        }

        /// <summary>
        /// Tag has been dropped on the treeview
        /// </summary>
        private void tv1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode x = (TreeNode)e.Data.GetData(typeof(TreeNode));
                // Drops that start in tv1 itself are ignored. The source map is taken from the
                // form that owns the dragged node's tree, which must be a MapForm.
                if (x.TreeView != tv1)
                {
                    Map map2 = ((MapForm)x.TreeView.FindForm()).map;
                    // The parent node text is taken as the tag type and the node text as its path,
                    // which matches the tag-type sort layout; the drop is ignored when no tag
                    // matches, or when the node is a root and has no parent.
                    int i = x.Parent == null ? -1 : map2.tags.FindTagIndexByTypeAndPath(x.Parent.Text, x.Text);
                    if (i == -1)
                        return;
                    else
                    {
                        // Answering No closes (and disposes) the form before it is shown.
                        TransferForm transfer = new TransferForm(map2, i, this);
                        if (!transfer.IsDisposed) transfer.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Shows a tag that a transfer added to this map in tv1 and selects it
        /// </summary>
        public void ShowTransferredTag(Tag t)
        {
            // A type new to this map is added and the type list is re-sorted before the tree is
            // rebuilt, so the new type gets a node in the sorted position.
            if (!map.tags.tagTypes.Contains(t.Type))
            {
                map.tags.tagTypes.Add(t.Type);
                map.tags.tagTypes.Sort();
            }
            tv1.Nodes[0].Nodes.Clear();
            // The whole tree under the root is rebuilt rather than patched, then the transferred
            // tag is looked up by name.
            tv1.Nodes[0].Nodes.AddRange(map.tags.LoadTagsIntoTreenodes(""));
            SelectTagNode(t);
        }

        /// <summary>
        /// Selects the tag's node in tv1, in the view the tree is sorted by
        /// </summary>
        private void SelectTagNode(Tag t)
        {
            // These are the node names to walk down. In the tag-type view they are [type, path].
            // In the folder view the path plus "." plus the type is split on '\'; for example,
            // "a\b\c" of type "bitm" gives ["a", "b", "c.bitm"].
            string[] names = map.tags.sortTagsBy == SortTagsBy.TagType ? new string[] { t.Type, t.Path } : (t.Path + "." + t.Type).Split('\\');
            TreeNode n = tv1.Nodes[0];
            // At each level the first child with a matching text is taken. If no child matches,
            // the walk stays on the current node and tries the next name there, so the deepest
            // node reached is the one selected.
            foreach (string name in names)
                foreach (TreeNode c in n.Nodes)
                    if (c.Text == name)
                    {
                        n = c;
                        break;
                    }
            tv1.SelectedNode = n;
        }

        /// <summary>
        /// Drag Enter
        /// </summary>
        private void tv1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
        #endregion

        #region RawDataPanels
        /// <summary>
        /// Checks visiblity of section, and initializes and reads data if able
        /// </summary>
        public void LoadSpecificPanel()
        {
            // Without a loaded raw-data handler, the dock is disabled and no panel is filled.
            // Otherwise only the first visible panel is filled, checked in the order bitmap,
            // lightmap, unicode, sound, model.
            if (map.rawData.rdh == null || !map.rawData.rdh.Loaded)
            {
                dockControl4.Enabled = false;
                return;
            }

            if (bitmpanel.Visible)
            {
                // The preview and all labels use the first bitmap entry, while the location and
                // the internalize button use the chunk at selectedChunkIndex. The button is
                // enabled only when that chunk is not already internal.
                map.bitm.LoadBitmap(map.tags.selectedIndex);
                pictureBox1.Image = map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
                this.label5.Text = "Size: " + map.bitm.BitmapInfoList[0].Width + "x" + map.bitm.BitmapInfoList[0].Height;
                this.label6.Text = "Format: " + map.bitm.BitmapInfoList[0].bitmFormat;
                this.label9.Text = "MipMap Count: " + map.bitm.BitmapInfoList[0].MipMapCount.ToString();
                this.label7.Text = "Swizzled: " + map.bitm.BitmapInfoList[0].Swizzled;
                this.label8.Text = "Location: " + map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].rawLocation;
                this.button11.Enabled = (map.rawData.rdh.rawChunks[map.bitm.selectedChunkIndex].rawLocation != RawLocations.Internal);
            }
            else if (ltmppanel.Visible)
            {

                // ltmpLoaded stays false while the controls are reset, so the lightmap change
                // handlers that these assignments trigger do nothing until the images are in
                // place.
                ltmpLoaded = false;
                map.ltmp.LoadLightmapsIntoAnArray();
                trackint3.Value = trackint2.Value = trackint1.Value = 0;
                textBox6.Text = textBox5.Text = textBox4.Text = "0";
                radioButton1.Checked = true;
                checkBox1.Checked = false;
                radioButton3.Checked = true;
                // The palette spinner covers indices 0 to count-1; for example, four palettes give
                // a range of 0 to 3.
                numUD4.Maximum = map.sbsp.sbspInfoList[map.ltmp.bspIndx].lightmap.Palettes.Count - 1;
                map.ltmp.PositionLightmapImgs(panel8, new EventHandler(img_Click));
                ltmpLoaded = true;
            }
            else if (matgpanel.Visible)
            {
                // Setting SelectedIndex to 0 after the clear changes it from -1, which raises
                // comboBox1_SelectedIndexChanged and fills lv2 with the first language's strings.
                // DoEvents first processes the messages already queued.
                comboBox1.Items.Clear(); lv2.Items.Clear();
                comboBox1.Items.AddRange(Enum.GetNames(typeof(Language)));
                Application.DoEvents();
                comboBox1.SelectedIndex = 0;
            }
            else if (sndpanel.Visible)
            {
                SoundData snd = map.rawData.rdh as SoundData;
                // Only types 0, 1 and 2 set the label; any other value leaves the previous text in
                // place.
                switch (snd.sndType)
                {
                    case 0: this.label10.Text = "Type:  ADPCM Mono 22050kbps"; break;
                    case 1: this.label10.Text = "Type: ADPCM Stereo 44100kbps"; break;
                    case 2: this.label10.Text = "Type: Windows Media Audio (WMA)"; break;
                }

                // When the sound fails to load, the duration is shown as unknown and the playback
                // controls are disabled.
                if (map.snd_.LoadSelectedSound(snd.sndType))
                {
                    this.label11.Text = "Duration: " + map.snd_.aud.Duration.ToString() + " seconds";
                    headerControl6.Enabled = true;
                }
                else
                {
                    this.label11.Text = "Duration: Unk";
                    headerControl6.Enabled = false;
                }
            }
            else if (modepanel.Visible)
            {
                // The model control is added to headerControl7 only once, and later loads reuse it
                // and just reinitialise it with the three labels.
                if (headerControl7.Controls.Count == 0) headerControl7.Controls.Add(map.mode);
                map.mode.Initialize(label34, label33, label13);
                this.label32.Text = "Polygon Count: " + map.mode.PolygonCount;
                // The location is that of the model's first raw chunk.
                this.label29.Text = "Location: " + map.rawData.rdh.rawChunks[0].rawLocation;
                comboBox2.Items.Clear();
                for (int x = 0; x < map.mode.Frames.Length; x++)
                    comboBox2.Items.Add(map.mode.Frames[x].Name);
            }

            // The dock is re-enabled only on this path, after a panel has been filled.
            dockControl4.Enabled = true;
        }
        #endregion

        #region LtmpTool
        /// <summary>
        /// Outlines the clicked lightmap picture, removes the outline from the one selected before,
        /// and records the new one in spb. The picture's Tag is its palette index. Setting
        /// numUD4.Value and radioButton4 can raise handlers that call back into img_Click, and the
        /// calls stop once the values no longer change.
        /// </summary>
        public void img_Click(object sender, EventArgs e)
        {
            if (ltmpLoaded)
            {
                PictureBox p = (PictureBox)sender;
                p.BorderStyle = BorderStyle.FixedSingle;
                if (map.ltmp.spb != null) map.ltmp.spb.BorderStyle = BorderStyle.None;
                // numUD4_ValueChanged looks pictures up in panel8.Controls by this value, so the
                // pictures must sit in panel8 in palette order.
                numUD4.Value = (int)p.Tag;
                radioButton4.Checked = true;
                map.ltmp.spb = p;
                panel8.Invalidate();
            }
        }

        private void panel8_Resize(object sender, EventArgs e)
        {
            if (ltmpLoaded) map.ltmp.RepositionLightmapImgs(panel8);
        }

        /// <summary>
        /// Applies the three bar values to the lightmaps. ltmpLoaded is cleared for the duration
        /// because setting the text boxes below raises textBox456_TextChanged, which would
        /// otherwise call this method again.
        /// </summary>
        private void trackint123_Scroll_checkbox1_Checked(object sender, EventArgs e)
        {
            if (ltmpLoaded)
            {
                ltmpLoaded = false;
                // The edit receives the three bar values, the checkbox, the selected palette index
                // and the two mode radio buttons.
                map.ltmp.EditLightmaps(ref panel8, trackint1.Value, trackint2.Value, trackint3.Value, checkBox1.Checked, (int)numUD4.Value, radioButton1.Checked, radioButton3.Checked);
                textBox4.Text = trackint1.Value.ToString();
                textBox5.Text = trackint2.Value.ToString();
                textBox6.Text = trackint3.Value.ToString();
                ltmpLoaded = true;
                panel8.Invalidate();
            }
        }

        private void textBox456_TextChanged(object sender, EventArgs e)
        {
            int v1, v2, v3;
            // Editing stops until all three boxes parse as numbers within the bars' Minimum to
            // Maximum range, outside which TrackBar.Value throws.
            if (!int.TryParse(textBox4.Text, out v1) || !int.TryParse(textBox5.Text, out v2) || !int.TryParse(textBox6.Text, out v3))
                return;
            if (v1 < trackint1.Minimum || v1 > trackint1.Maximum || v2 < trackint2.Minimum || v2 > trackint2.Maximum || v3 < trackint3.Minimum || v3 > trackint3.Maximum)
                return;
            // Setting TrackBar.Value from code does not raise Scroll, so the edit is run directly
            // afterwards.
            trackint1.Value = v1;
            trackint2.Value = v2;
            trackint3.Value = v3;
            if (ltmpLoaded) trackint123_Scroll_checkbox1_Checked(null, null);
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            if (ltmpLoaded)
            {
                // While radioButton3 is checked, the palette spinner is disabled and the selected
                // picture is cleared. Otherwise the spinner is enabled and the picture at its
                // current index is selected again.
                if (radioButton3.Checked)
                {
                    numUD4.Enabled = false;
                    if (map.ltmp.spb != null)
                    {
                        map.ltmp.spb.BorderStyle = BorderStyle.None;
                        map.ltmp.spb = null;
                    }
                }
                else
                {
                    numUD4.Enabled = true;
                    img_Click(panel8.Controls[(int)numUD4.Value], null);
                }
                panel8.Invalidate();
            }
        }

        private void numUD4_ValueChanged(object sender, EventArgs e)
        {
            // img_Click ignores the call while ltmpLoaded is false.
            img_Click(panel8.Controls[(int)numUD4.Value], null);
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (ltmpLoaded)
            {
                // Changing mode first restores the working lightmaps from the backup, which
                // discards unsaved edits, and zeroes the bars. It then relabels the controls for
                // hue/saturation/lightness or colour balance and re-renders each picture from its
                // palette index.
                Array.ConstrainedCopy(map.ltmp.LightMap_Array_Backup, 0, map.ltmp.LightMap_Array, 0, map.ltmp.LightMap_Array.Length);
                trackint3.Value = trackint2.Value = trackint1.Value = 0;
                textBox6.Text = textBox5.Text = textBox4.Text = "0";
                if (radioButton1.Checked)
                {
                    checkBox1.Text = "Colorize";
                    toolTip1.SetToolTip(trackint1, "Hue");
                    toolTip1.SetToolTip(trackint2, "Saturation");
                    toolTip1.SetToolTip(trackint3, "Lightness"); 
                }
                else
                {
                    checkBox1.Text = "Preserve Lightness";
                    toolTip1.SetToolTip(trackint1, "Cyan - Red");
                    toolTip1.SetToolTip(trackint2, "Magenta - Green");
                    toolTip1.SetToolTip(trackint3, "Yellow - Blue"); 
                }
                foreach (Control c in panel8.Controls)
                    ((PictureBox)c).Image = map.ltmp.RenderLightmap((int)c.Tag);
                panel8.Invalidate();
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Reverts to the backup copy without changing mode; the backup holds the state at load
            // time or at the last button5 save.
            Array.ConstrainedCopy(map.ltmp.LightMap_Array_Backup, 0, map.ltmp.LightMap_Array, 0, map.ltmp.LightMap_Array.Length);
            trackint3.Value = trackint2.Value = trackint1.Value = 0;
            textBox6.Text = textBox5.Text = textBox4.Text = "0";
            foreach (Control c in panel8.Controls)
                ((PictureBox)c).Image = map.ltmp.RenderLightmap((int)c.Tag);
            panel8.Invalidate();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // Saving copies the working lightmaps into the backup, so later reverts return to this
            // state, writes the palettes of the current BSP into the map file, and zeroes the
            // bars.
            Array.ConstrainedCopy(map.ltmp.LightMap_Array, 0, map.ltmp.LightMap_Array_Backup, 0, map.ltmp.LightMap_Array.Length);
            map.sbsp.sbspInfoList[map.ltmp.bspIndx].lightmap.WritePalettes(map.path);
            trackint3.Value = trackint2.Value = trackint1.Value = 0;
            textBox6.Text = textBox5.Text = textBox4.Text = "0";
        }
        #endregion

        #region Unicode
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lists every string of the selected language with its text, length and offset. Tag
            // holds the string's index in UniStrings, and every second row, starting with the
            // second, is shaded.
            lv2.Items.Clear();
            rtb3.Text = "";
            Lang l = (map.rawData.rdh as UnicodeData).langs[comboBox1.SelectedIndex];
            map.StartProgress(1);
            map.UpdateProgress("Populating list...", 1);
            
            bool d = false;
            for (int x = 0; x < l.UniStrings.Length; x++)
            {
                ListViewItem li = lv2.Items.Add(l.UniStrings[x].uString);
                li.Tag = x;
                li.SubItems.Add(l.UniStrings[x].Length.ToString());
                li.SubItems.Add(l.UniStrings[x].Offset.ToString());
                if (d) li.BackColor = Color.Gainsboro;
                d = !d;
            }
            map.EndProgress();
        }

        private void textBox9_TextChanged(object sender, EventArgs e)
        {
            // The filter is case-sensitive through Contains, and an empty filter matches every
            // string. Shading alternates over the rows that match, not over the string indices.
            lv2.Items.Clear();
            rtb3.Text = "";
            Lang l = (map.rawData.rdh as UnicodeData).langs[comboBox1.SelectedIndex];
            string s = textBox9.Text;
            bool c = false;
            for (int i = 0; i < l.UniStrings.Length; i++)
            {
                // The loop returns early if textBox9 no longer holds the text the filter started
                // with.
                if (s != textBox9.Text) return; 
                if (l.UniStrings[i].uString.Contains(s))
                {
                    ListViewItem li = lv2.Items.Add(l.UniStrings[i].uString);
                    li.Tag = i;
                    li.SubItems.Add(l.UniStrings[i].Length.ToString());
                    li.SubItems.Add(l.UniStrings[i].Offset.ToString());
                    if (c) li.BackColor = Color.Gainsboro;
                    c = !c;
                }
            }
        }

        private void lv2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // List rows show line breaks as the literal marker " \r\n " (backslash characters),
            // which is turned back into real line breaks for editing; for example, "A \r\n B"
            // becomes two lines.
            rtb3.Text = (lv2.FocusedItem == null ? "" : lv2.FocusedItem.Text.Replace(" \\r\\n ", "\r\n"));
        }

        private void richTextBox3_TextChanged(object sender, EventArgs e)
        {
            // Highlighting clears the background of the whole text and then marks every occurrence
            // of each Globals.uniTranslations entry. The write button is enabled only when the
            // text is not empty.
            if (rtb3.TextLength != 0)
            {
                // The selection is kept and restored, so highlighting does not move the caret.
                int start = rtb3.SelectionStart, length = rtb3.SelectionLength;

                rtb3.SelectAll();
                rtb3.SelectionBackColor = rtb3.BackColor;
                for (int x = 0; x < Globals.uniTranslations.Length; x++)
                    SearchText(Globals.uniTranslations[x], 0);

                rtb3.SelectionStart = start;
                rtb3.SelectionLength = length;
                button7.Enabled = true;
            }
            else
                button7.Enabled = false;
        }

        /// <summary>
        /// Searches for translations and highlights them
        /// </summary>
        public void SearchText(string txt, int indx)
        {
            // Recursion continues after the end of each match, so matches do not overlap; for
            // example, "aa" in "aaaa" is highlighted at positions 0 and 2.
            int pos = rtb3.Text.IndexOf(txt, indx);
            if (pos != -1)
            {
                rtb3.SelectionStart = pos;
                rtb3.SelectionLength = txt.Length;
                rtb3.SelectionBackColor = Color.LightSteelBlue;
                SearchText(txt, pos + txt.Length);
            }
        }

        private void button7_Click(object sender, EventArgs e)
        {
            // The text is written over the selected strings; with none selected there is nothing
            // to write.
            if (lv2.SelectedItems.Count == 0) return;
            map.StartProgress(1);
            map.UpdateProgress("Writing Unicode...", 1);

            Lang l = (map.rawData.rdh as UnicodeData).langs[comboBox1.SelectedIndex];
            for (int x = 0; x < lv2.SelectedItems.Count; x++)
            {
                // The rich text box uses "\n" for new lines, while the stored strings use "\r\n".
                // Tag holds the string's index, which differs from the row index in a filtered list.
                map.unic.WriteUnicode(comboBox1.SelectedIndex, (int)lv2.SelectedItems[x].Tag, rtb3.Text.Replace("\n", "\r\n"));
                // The row text is stored back in the list's marker form, with each new line shown
                // as " \r\n ".
                lv2.SelectedItems[x].Text = rtb3.Text.Replace("\n", " \\r\\n ");
                // The length is read back from UniStrings after the write rather than taken from
                // the text box.
                lv2.SelectedItems[x].SubItems[1].Text = l.UniStrings[(int)lv2.SelectedItems[x].Tag].Length.ToString();
            }
            // A write can change string lengths, so every row after the first selected one gets
            // its offset shown again.
            for (int x = lv2.SelectedItems[0].Index + 1; x < lv2.Items.Count; x++)
                lv2.Items[x].SubItems[2].Text = l.UniStrings[(int)lv2.Items[x].Tag].Offset.ToString();
            map.EndProgress();
        }

        private void lv2_Resize(object sender, EventArgs e)
        {
            // The first column gets three fifths of the width minus the scrollbar width, and the
            // other two get a fifth each; for example, a width of 500 gives 300 minus the
            // scrollbar, 100 and 100.
            int nwid = lv2.Width / 5;
            lv2.Columns[0].Width = nwid * 3 - SystemInformation.VerticalScrollBarWidth;
            lv2.Columns[1].Width = nwid;
            lv2.Columns[2].Width = nwid;
        }

        private void button8_Click(object sender, EventArgs e)
        {
            // Nothing is extracted until a language is chosen; otherwise the selected language's
            // string table region is passed to TempExtract.
            if (comboBox1.SelectedIndex < 0) return;
            map.TempExtract((map.rawData.rdh as UnicodeData).langs[comboBox1.SelectedIndex].tableOffset,
                (map.rawData.rdh as UnicodeData).langs[comboBox1.SelectedIndex].tableSize);
        }
        #endregion
        private void SizeMode_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem t = (ToolStripMenuItem)sender;
            // The item's position in contextMenuStrip2 is used directly as the PictureBoxSizeMode
            // value, so the items must follow the enum order: Normal 0, StretchImage 1, AutoSize
            // 2, CenterImage 3, Zoom 4. Every item must also be a ToolStripMenuItem for the loop's
            // cast to work.
            pictureBox1.SizeMode = (PictureBoxSizeMode)contextMenuStrip2.Items.IndexOf(t);
            foreach (ToolStripMenuItem z in contextMenuStrip2.Items)
                z.Checked = (z == t);
        }

        private void button11_Click(object sender, EventArgs e)
        {
            // After the bitmap is internalized, the button and label are updated directly instead
            // of reloading the panel.
            map.bitm.InternalizeSelectedBitmap();
            button11.Enabled = false;
            label8.Text = "Location: " + RawLocations.Internal;
        }
        #region SaveAndInject
        private void button9_Click(object sender, EventArgs e)
        {
            // The default file name is the last segment of the tag path. DDS exports the first
            // bitmap entry from its raw data, while the other formats save the image shown in the
            // preview through GDI+.
            s.FileName = map.tags.tagsList[map.tags.selectedIndex].Path.Substring(map.tags.tagsList[map.tags.selectedIndex].Path.LastIndexOf('\\') + 1);
            s.Filter = "DDS (*.dds)|*.dds|JPEG (*.jpg, *.jpeg)|*.jpg;*.jpeg|BMP (*.bmp)|*.bmp|GIF (*.gif)|*.gif";
            if (s.ShowDialog() == DialogResult.Cancel) return;
            switch (s.FilterIndex)
            {
                case 1:
                    map.bitm.dds.ExtractDDS(map.bitm.BitmapInfoList[0], s.FileName);
                    break;
                case 2:
                    pictureBox1.Image.Save(s.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
                case 3:
                    pictureBox1.Image.Save(s.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;
                case 4:
                    pictureBox1.Image.Save(s.FileName, System.Drawing.Imaging.ImageFormat.Gif);
                    break;
            }
        }

        private void button10_Click(object sender, EventArgs e)
        {
            o.FileName = map.tags.tagsList[map.tags.selectedIndex].Path.Substring(map.tags.tagsList[map.tags.selectedIndex].Path.LastIndexOf('\\') + 1);
            o.Filter = "DDS (*.dds)|*.dds";
            if (o.ShowDialog() == DialogResult.Cancel) return;
            // The DDS is injected into the first bitmap entry, the same one the preview shows,
            // which is why the preview is rebuilt afterwards.
            map.bitm.dds.InjectDDS(map.bitm.BitmapInfoList[0], o.FileName);
            
            // Reload and set the bitmap
            pictureBox1.Image = map.bitm.ReturnBitmap(0, 0, 0, 0, map.rawData.rdh.rawChunks);
        }

        private void button14_Click(object sender, EventArgs e)
        {
            // The filter follows the sound type: WAV for 0 and 1, WMA for 2. Any other type keeps
            // whatever filter the dialog had before.
            s.FileName = map.tags.tagsList[map.tags.selectedIndex].Path.Substring(map.tags.tagsList[map.tags.selectedIndex].Path.LastIndexOf('\\') + 1);
            SoundData snd = map.rawData.rdh as SoundData;
            switch (snd.sndType)
            {
                case 0: case 1:
                    s.Filter = "Windows Audio Video (*.wav)|*.wav|All Files (*.*)|*.*";
                    break;
                case 2:
                    s.Filter = "Windows Media Audio (*.wma)|*.wma|All Files (*.*)|*.*";
                    break;
            }
            if (s.ShowDialog() == DialogResult.Cancel) return;
            map.snd_.ExtractSelectedSound(s.FileName, snd.sndType);
        }
        #endregion

        #region Sounds
        private void button17_Click(object sender, EventArgs e)
        {
            map.snd_.aud.Stop();
            map.snd_.aud.Play();
        }
        
        private void button24_Click(object sender, EventArgs e) { map.snd_.aud.Pause(); }
        private void button25_Click(object sender, EventArgs e) { map.snd_.aud.Stop(); }
        #endregion

        #region Models
        private void button32_Click(object sender, EventArgs e)
        {
            FrameInfo f = map.mode.Frames[comboBox2.SelectedIndex];
        }
        #endregion

        private void button20_Click(object sender, EventArgs e)
        {
            // Passes the map's index region, from the header's offset and size, to TempExtract.
            map.TempExtract(map.header.indexOffset, map.header.indexSize);
        }

        private void button22_Click(object sender, EventArgs e)
        {
            // Writes zero bytes from the end of the object index, counted as 16 bytes per tag, up
            // to the header's metaStart. For example, an index at 0x800 with 100 tags starts at
            // 0xE40 and zeroes everything before metaStart.
            BinaryWriter w = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            w.BaseStream.Position = map.index.offsetOfObjectIndex + map.tags.tagsList.Length * 16;
            byte[] b = new byte[map.header.metaStart - w.BaseStream.Position];
            w.Write(b);
            w.Close();
        }
    }
}
