/*
 * Builds the editor's main window and drives it. Opening maps fills the tree with one node per map
 * and one child per tag. Selecting a tag reads its raw data into Map.mp and lists the chunks, and
 * a 50 ms timer redraws the render pane through Map.dev. selectedMap and selectedTag are both -1
 * until something is chosen, and they tie the handlers together: RenderFrame, the camera keys and
 * the DDS commands all act on Map.mp[selectedMap]. The View flags live in Pref, which is loaded
 * before the menu checks are set and saved when the window closes. The bitmap commands need
 * parsedBitmap, which only a bitm selection fills.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Bunker
{
    /// <summary>
    /// The main window: the loaded maps and their tags on the left, the selected tag's raw chunks
    /// in the "Tags" tab, and the render pane that Map.dev draws on.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Handed to Map.AddMap along with progressBar so loading can report into the status strip;
        /// most handlers also write their result here, each message replacing the last.
        /// </summary>
        internal ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        internal ToolStripProgressBar progressBar = new ToolStripProgressBar();
        internal TabControl tabs = new TabControl();
        internal TabPage mapsTab = new TabPage("Maps");
        internal TabPage tagsTab = new TabPage("Tags");
        internal TreeView mapsTree = new TreeView();
        internal ListView chunksList = new ListView();
        internal Panel renderPane = new Panel();
        /// <summary>
        /// Checkable items made by FlagItem; flag_CheckedChanged tells them apart by reference.
        /// </summary>
        ToolStripMenuItem pausedItem, lightmapItem, skyboxItem, tagsTabItem;
        Timer renderTimer = new Timer();
        /// <summary>
        /// One instance serves every model tag: SelectTag loads into it, and RenderFrame and the
        /// key handler use it and its camera.
        /// </summary>
        ModelRender modelRender = new ModelRender();
        /// <summary>
        /// Null unless the last selection was a bitm tag whose headers were read; ExportDDS and
        /// ImportDDS refuse to run while it is null.
        /// </summary>
        internal ParsedBitmap parsedBitmap;
        /// <summary>
        /// Index into Map.mp, or -1 while no map is chosen, which RenderFrame and
        /// renderPane_KeyDown both check before touching Map.mp.
        /// </summary>
        internal int selectedMap = -1;
        /// <summary>
        /// Index into the selected map's tagsList; ImportDDS uses it to read the same tag again.
        /// </summary>
        internal int selectedTag = -1;
        /// <summary>
        /// Corners of the placeholder triangle drawn in the Triangle view, with coordinates from -1
        /// to 1.
        /// </summary>
        Vector3[] triangle = { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(0, 1, 0) };

        public MainForm()
        {
            Text = "Bunker";
            ClientSize = new Size(900, 600);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open...", null, new EventHandler(open_Click));
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            ToolStripMenuItem bitmap = new ToolStripMenuItem("&Bitmap");
            bitmap.DropDownItems.Add("&Export DDS...", null, new EventHandler(exportDDS_Click));
            bitmap.DropDownItems.Add("&Import DDS...", null, new EventHandler(importDDS_Click));
            ToolStripMenuItem view = new ToolStripMenuItem("&View");
            pausedItem = FlagItem(view, "&Pause drawing");
            lightmapItem = FlagItem(view, "Render &lightmap");
            skyboxItem = FlagItem(view, "Render &skybox");
            tagsTabItem = FlagItem(view, "Show the &Tags tab on selection");
            menu.Items.AddRange(new ToolStripItem[] { file, bitmap, view });

            StatusStrip status = new StatusStrip();
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            status.Items.AddRange(new ToolStripItem[] { statusLabel, progressBar });

            mapsTree.Dock = DockStyle.Fill;
            mapsTree.HideSelection = false;
            mapsTree.AfterSelect += new TreeViewEventHandler(mapsTree_AfterSelect);
            mapsTab.Controls.Add(mapsTree);
            chunksList.Dock = DockStyle.Fill;
            chunksList.View = System.Windows.Forms.View.Details;
            chunksList.FullRowSelect = true;
            chunksList.HideSelection = false;
            chunksList.Columns.Add("Chunk", 60);
            chunksList.Columns.Add("Type", 50);
            chunksList.Columns.Add("Map", 130);
            chunksList.Columns.Add("Offset", 70);
            chunksList.Columns.Add("Size", 60);
            tagsTab.Controls.Add(chunksList);
            tabs.TabPages.AddRange(new TabPage[] { mapsTab, tagsTab });
            tabs.Dock = DockStyle.Fill;

            renderPane.Dock = DockStyle.Fill;
            renderPane.BackColor = Color.Black;
            renderPane.TabStop = true;
            // A Panel does not take focus when clicked, so this is what lets it receive the camera
            // keys.
            renderPane.Click += delegate { renderPane.Focus(); };
            // Marking every key as an input key keeps the arrows from moving focus to another
            // control, so they reach renderPane_KeyDown.
            renderPane.PreviewKeyDown += delegate (object s, PreviewKeyDownEventArgs e) { e.IsInputKey = true; };
            renderPane.KeyDown += new KeyEventHandler(renderPane_KeyDown);

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Size = ClientSize;
            split.SplitterDistance = 380;
            split.Panel1.Controls.Add(tabs);
            split.Panel2.Controls.Add(renderPane);
            // Docking lays controls out from the last added to the first, so the menu takes the
            // top edge and the status strip the bottom before the filled split gets what remains.
            Controls.Add(split);
            Controls.Add(status);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // Preferences must be loaded before ShowFlags copies them into the menu checks; each
            // check set there raises flag_CheckedChanged, which writes the same value back.
            Pref.LoadPreferences();
            ShowFlags();
            CreateDevice();
            // 50 ms gives at most 20 frames a second, each drawn on the UI thread between other
            // messages.
            renderTimer.Interval = 50;
            renderTimer.Tick += delegate { RenderFrame(); };
            renderTimer.Start();
            Disposed += delegate { renderTimer.Dispose(); };
            // The timer is stopped before the preferences are saved, so no further tick calls
            // RenderFrame once closing has begun.
            FormClosing += delegate { renderTimer.Stop(); Pref.SavePreferences(); };
        }

        /// <summary>
        /// Adds a checkable item to menu; CheckOnClick flips its state on each click, and the
        /// shared handler copies the new state into Pref.
        /// </summary>
        ToolStripMenuItem FlagItem(ToolStripMenuItem menu, string text)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.CheckOnClick = true;
            item.CheckedChanged += new EventHandler(flag_CheckedChanged);
            menu.DropDownItems.Add(item);
            return item;
        }

        void ShowFlags()
        {
            pausedItem.Checked = Pref.paused;
            lightmapItem.Checked = Pref.renderLightmap;
            skyboxItem.Checked = Pref.renderSkybox;
            tagsTabItem.Checked = Pref.activateTagsTabOnSelection;
        }

        void flag_CheckedChanged(object sender, EventArgs e)
        {
            bool on = ((ToolStripMenuItem)sender).Checked;
            // Any item that is not one of the first three falls to the last branch and sets
            // activateTagsTabOnSelection.
            if (sender == pausedItem) Pref.paused = on;
            else if (sender == lightmapItem) Pref.renderLightmap = on;
            else if (sender == skyboxItem) Pref.renderSkybox = on;
            else Pref.activateTagsTabOnSelection = on;
        }

        /// <summary>
        /// Creates the Direct3D device on the render pane.
        /// </summary>
        void CreateDevice()
        {
            try
            {
                // Windowed, with a 16-bit depth buffer that RenderFrame clears to 1.0 each frame;
                // vertices are processed in software on adapter 0.
                PresentParameters p = new PresentParameters();
                p.Windowed = true;
                p.SwapEffect = SwapEffect.Discard;
                p.EnableAutoDepthStencil = true;
                p.AutoDepthStencilFormat = DepthFormat.D16;
                Map.dev = new Device(0, DeviceType.Hardware, renderPane, CreateFlags.SoftwareVertexProcessing, p);
            }
            catch (DirectXException)
            {
                // A null device is what RenderFrame checks, so the program runs without drawing
                // instead of failing at start.
                Map.dev = null;
                statusLabel.Text = "No Direct3D device: nothing is drawn.";
            }
        }

        /// <summary>
        /// Draws the selected map's view, as its dxr says, unless drawing is paused.
        /// </summary>
        internal void RenderFrame()
        {
            // Returning before Clear leaves whatever was last presented on the pane.
            if (Map.dev == null || Pref.paused || selectedMap == -1) return;
            Map.dev.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
            Map.dev.BeginScene();
            switch (Map.mp[selectedMap].dxr)
            {
                case Map.MapInfo.DXRender.Triangle:
                    // The placeholder vertices carry only positions, no normals, so lighting is
                    // turned off for it.
                    Map.dev.RenderState.Lighting = false;
                    Map.dev.VertexFormat = VertexFormats.Position;
                    Map.dev.DrawUserPrimitives(PrimitiveType.TriangleList, 1, triangle);
                    break;
                case Map.MapInfo.DXRender.Model:
                    modelRender.Draw();
                    break;
                case Map.MapInfo.DXRender.BSP:
                    // bsprend is built by SelectTag when an sbsp is read, and the BSP view is set
                    // only after that succeeds.
                    Map.mp[selectedMap].bsprend.Draw();
                    break;
            }
            // A dxr value not named above leaves the scene empty, so the pane shows just the
            // cleared black frame.
            Map.dev.EndScene();
            Map.dev.Present();
        }

        void open_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Maps (*.map)|*.map|All files (*.*)|*.*";
            ofd.Multiselect = true;
            if (ofd.ShowDialog() == DialogResult.OK)
                OpenMaps(ofd.FileNames);
        }

        /// <summary>
        /// Loads each map through Map.AddMap and lists it with its tags.
        /// </summary>
        internal void OpenMaps(string[] paths)
        {
            foreach (string path in paths)
            {
                // Each path is handled on its own: a false return is reported and the loop moves
                // on to the next file.
                if (!Map.AddMap(path, statusLabel, progressBar))
                {
                    statusLabel.Text = "Not loaded (already open or unreadable): " + path;
                    continue;
                }
                // A successful AddMap appends to Map.mp, so the new map sits at mapCount - 1; that
                // index is stored on the node for mapsTree_AfterSelect.
                Map.MapInfo mi = Map.mp[Map.mapCount - 1];
                TreeNode mapNode = mapsTree.Nodes.Add(Path.GetFileName(path));
                mapNode.Tag = Map.mapCount - 1;
                // Each child's Tag holds the tag's index in tagsList, so the tree order matches
                // tagsList order.
                for (int i = 0; i < mi.tags.tagsList.Length; i++)
                    mapNode.Nodes.Add(mi.tags.tagsList[i].Type + "  " + mi.tags.tagsList[i].Path).Tag = i;
                // With several files opened at once, only the last file's message stays visible.
                statusLabel.Text = "Loaded " + path + ": " + mi.tags.tagsList.Length + " tags, " + mi.bsp.sbspInfoList.Length + " BSPs";
            }
        }

        void mapsTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Root nodes are maps. Picking one makes it the drawn map without reading any tag and
            // drops parsedBitmap, so the bitmap commands stop until a bitm tag is picked again;
            // dxr keeps whatever that map's last tag set.
            if (e.Node.Parent == null)
            {
                selectedMap = (int)e.Node.Tag;
                parsedBitmap = null;
                return;
            }
            // A tag node's parent holds the map index, and its own Tag holds the tag index.
            SelectTag((int)e.Node.Parent.Tag, (int)e.Node.Tag);
        }

        /// <summary>
        /// Reads the tag's meta with the raw container of its kind and shows its chunks; an sbsp
        /// or a model switches the render pane to its view.
        /// </summary>
        internal void SelectTag(int mapnum, int tagnumber)
        {
            selectedMap = mapnum;
            selectedTag = tagnumber;
            // Cleared before reading so a failed read never leaves the previous tag's bitmap
            // attached to this one.
            parsedBitmap = null;
            chunksList.Items.Clear();
            Meta m = new Meta();
            m.offset = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
            // Only these four types get a raw container; any other type leaves m.raw null, lists
            // no chunks and reports 0 raw chunks.
            switch (Map.mp[mapnum].tags.tagsList[tagnumber].Type)
            {
                case "sbsp": m.raw = new BSPRaw(); break;
                case "ltmp": m.raw = new LightmapRaw(); break;
                case "bitm": m.raw = new BitmapRaw(); break;
                case "mode": m.raw = new ModelRaw(); break;
            }
            Map.mp[mapnum].meta = m;
            // Reset to the placeholder before reading, so if reading or building the view throws,
            // the pane falls back to the triangle instead of the last tag's view.
            Map.mp[mapnum].dxr = Map.MapInfo.DXRender.Triangle;
            try
            {
                if (m.raw != null) m.raw.Read(tagnumber, false, mapnum);
                switch (Map.mp[mapnum].tags.tagsList[tagnumber].Type)
                {
                    case "sbsp":
                        // BSPRender gets the raw container just read and is kept on the map for
                        // RenderFrame.
                        Map.mp[mapnum].bsprend = new BSPRender(m.raw);
                        Map.mp[mapnum].dxr = Map.MapInfo.DXRender.BSP;
                        break;
                    case "mode":
                        modelRender.LoadModel(mapnum);
                        Map.mp[mapnum].dxr = Map.MapInfo.DXRender.Model;
                        break;
                    case "bitm":
                        // Reads the bitmap headers through the meta offset just stored in m.
                        parsedBitmap = new ParsedBitmap(m, mapnum);
                        break;
                }
                statusLabel.Text = Map.mp[mapnum].tags.tagsList[tagnumber].Path + ": meta at " + m.offset + ", " + (m.raw == null ? 0 : m.raw.rawChunks.Count) + " raw chunks";
            }
            catch (Exception ex)
            {
                // The error only replaces the status text; the tab switch and chunk list below
                // still run with whatever m.raw holds.
                statusLabel.Text = "Could not read the raw data: " + ex.Message;
            }
            if (Pref.activateTagsTabOnSelection)
                tabs.SelectedTab = tagsTab;
            if (m.raw != null)
                for (int i = 0; i < m.raw.rawChunks.Count; i++)
                {
                    RawDataChunk rdc = m.raw.rawChunks[i];
                    // Row i shows chunk i of m.raw.rawChunks, and SelectedBitmap later reads that
                    // row position back as the bitmap index; a null from GetMapFromType shows as
                    // an empty Map column.
                    chunksList.Items.Add(new ListViewItem(new string[] { i.ToString(), rdc.rawDataType.ToString(),
                        Path.GetFileName(Map.mp[mapnum].GetMapFromType(rdc.rawLocation) ?? ""), rdc.offset.ToString(), rdc.size.ToString() }));
                }
        }

        /// <summary>
        /// The bitmap chosen in the Tags tab, or the first.
        /// </summary>
        int SelectedBitmap()
        {
            // With rows 0 to 4 listed and row 3 selected this returns 3; with no selection, or an
            // empty list, it returns 0.
            return chunksList.SelectedIndices.Count > 0 ? chunksList.SelectedIndices[0] : 0;
        }

        void exportDDS_Click(object sender, EventArgs e)
        {
            if (parsedBitmap == null) { statusLabel.Text = "Select a bitmap tag first."; return; }
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "DDS (*.dds)|*.dds";
            if (sfd.ShowDialog() == DialogResult.OK)
                ExportDDS(sfd.FileName, SelectedBitmap());
        }

        void importDDS_Click(object sender, EventArgs e)
        {
            if (parsedBitmap == null) { statusLabel.Text = "Select a bitmap tag first."; return; }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "DDS (*.dds)|*.dds";
            if (ofd.ShowDialog() == DialogResult.OK)
                ImportDDS(ofd.FileName, SelectedBitmap());
        }

        internal void ExportDDS(string path, int index)
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(path, FileMode.Create));
            // The writer is passed by ref to DDS.ExtractDDS together with the meta that SelectTag
            // stored for the selected map.
            DDS.ExtractDDS(Map.mp[selectedMap].meta, parsedBitmap, ref bw, index);
            statusLabel.Text = "Exported bitmap " + index + " to " + path;
        }

        /// <summary>
        /// Writes the DDS into the map, then reads the tag again.
        /// </summary>
        internal void ImportDDS(string path, int index)
        {
            // Opened read-only; the finally below closes it whether InjectDDS succeeds or throws.
            BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
            try
            {
                DDS.InjectDDS(Map.mp[selectedMap].meta, parsedBitmap, ref br, index, selectedMap);
            }
            catch (Exception ex)
            {
                statusLabel.Text = "Could not import " + path + ": " + ex.Message;
                // On failure the tag is not read again, so the shown data stays as it was before
                // the import.
                return;
            }
            finally
            {
                br.Close();
            }
            // Reading the tag again rebuilds parsedBitmap and the chunk list from the changed map;
            // the status line is set afterwards because SelectTag overwrites it.
            SelectTag(selectedMap, selectedTag);
            statusLabel.Text = "Imported " + path + " into bitmap " + index;
        }

        /// <summary>
        /// In the model view W and S move the camera by its speed, the arrows turn it.
        /// </summary>
        void renderPane_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys act only in the model view; in any other view they do nothing.
            if (selectedMap == -1 || Map.mp[selectedMap].dxr != Map.MapInfo.DXRender.Model) return;
            Camera cam = modelRender.cam;
            switch (e.KeyCode)
            {
                case Keys.W: cam.Move(1); break;
                case Keys.S: cam.Move(-1); break;
                // Each arrow press turns by 0.05 radians, about 2.9 degrees, so roughly 31 presses
                // make a quarter turn; ComputePosition follows every angle change.
                case Keys.Left: cam.radianh += 0.05f; cam.ComputePosition(); break;
                case Keys.Right: cam.radianh -= 0.05f; cam.ComputePosition(); break;
                case Keys.Up: cam.radianv += 0.05f; cam.ComputePosition(); break;
                case Keys.Down: cam.radianv -= 0.05f; cam.ComputePosition(); break;
                // Other keys return here, so they skip the matrix update and leave the status line
                // alone.
                default: return;
            }
            // Runs after every camera change so the model matrices match the new camera before the
            // next frame.
            modelRender.UpdateModelMatrices();
            statusLabel.Text = string.Format("Camera at {0:0.000}, {1:0.000}, {2:0.000}", cam.Position.X, cam.Position.Y, cam.Position.Z);
        }
    }
}
