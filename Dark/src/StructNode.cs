using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// A struct (reflexive): a chunk count and a pointer at Offset, and chunkCount chunks of Size
    /// bytes at the pointer. Its children are laid out in panel and read from the chunk that the
    /// selector picks (atmChunk).
    /// </summary>
    public class StructNode : BaseNode
    {
        public int chunkCount;
        /// <summary>
        /// File offset of the first chunk (the stored pointer less the magic).
        /// </summary>
        public int translation;
        /// <summary>
        /// File offset of the current chunk.
        /// </summary>
        public int atmChunk;
        public int yposPanel;
        public Panel panel;
        Label label, label2;
        ComboBox combobox;
        // The first chunk as this node last read it; References and the cloner reuse translation
        // for every chunk of the parent.
        int firstChunk;

        public StructNode(Map map, StructNode Parent, string Name, string Offset, string Visible, string Size)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = int.Parse(Size);
            NodeType = NodeType.Reflexive;
        }
        /// <summary>
        /// False while the struct has no chunk or its pointer lies before the file, so its
        /// children are neither read nor written.
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// The magic of the tag's pointers: sbsp and ltmp tags use the magic of their BSP, every
        /// other tag the index's secondary magic.
        /// </summary>
        public static int Magic(Map map, Tag tag)
        {
            switch (tag.Type)
            {
                case "sbsp": return map.sbsp.sbspInfoList[map.sbsp.FindIndexByTagID(tag.Ident)].Magic;
                case "ltmp": return map.sbsp.sbspInfoList[map.sbsp.FindIndexByLightmapTagID(tag.Ident)].Magic;
                default: return map.index.secondaryMagic;
            }
        }
        public override void InitializeControls()
        {
            panel = new Panel();
            label = new Label();
            label2 = new Label();
            combobox = new ComboBox();
        }
        /// <summary>
        /// Depth 1 is a top-level struct; each level adds the shifts to the starting colour.
        /// </summary>
        Color DepthColor()
        {
            int depth = 1;
            for (StructNode s = Parent; s != null; s = s.Parent) depth++;
            Color c = Globals.ReflexiveStartingColor;
            return Color.FromArgb((c.R + depth * Globals.rShift) & 255, (c.G + depth * Globals.gShift) & 255, (c.B + depth * Globals.bShift) & 255);
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            panel.Controls.Clear();
            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.BackColor = DepthColor();
            panel.Left = xpos;
            panel.Top = ypos;
            panel.Width = pnl.Width - 24;
            panel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            label.AutoSize = true;
            label.Text = Name;
            label.Left = 12;
            label.Top = 9;
            panel.Controls.Add(label);

            combobox.DropDownStyle = ComboBoxStyle.DropDownList;
            combobox.Width = 60;
            combobox.Left = label.Right + 12;
            combobox.Top = 6;
            panel.Controls.Add(combobox);

            label2.AutoSize = true;
            label2.Left = combobox.Right + 6;
            label2.Top = 9;
            panel.Controls.Add(label2);
            FillSelector();
            combobox.SelectedIndexChanged += combobox_SelectedIndexChanged;

            yposPanel = combobox.Bottom + 12;
            panel.Height = yposPanel;
            pnl.Controls.Add(panel);
            if (Parent == null)
                map.entReader.RControls.Add(panel);
            return panel.Bottom + 12;
        }
        void FillSelector()
        {
            if (combobox == null) return;
            combobox.BeginUpdate();
            combobox.Items.Clear();
            for (int i = 0; i < chunkCount && Enabled; i++)
                combobox.Items.Add(i.ToString());
            combobox.EndUpdate();
            if (combobox.Items.Count > 0) combobox.SelectedIndex = 0;
            label2.Text = "Chunks: " + chunkCount;
        }
        /// <summary>
        /// Moves to another chunk and reads the values of every node below this struct from it.
        /// </summary>
        private void combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            atmChunk = firstChunk + combobox.SelectedIndex * Size;
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));
            foreach (BaseNode n in map.entReader.Nodes)
            {
                if (!n.IsVisible || n.Parent == null || !n.Parent.IsVisible || !n.Parent.Enabled) continue;
                for (StructNode s = n.Parent; s != null; s = s.Parent)
                    if (s == this)
                    {
                        n.ReadValue(br, n.Parent.atmChunk);
                        break;
                    }
            }
            br.Close();
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = Position(seekOffset);
            chunkCount = br.ReadInt32();
            translation = br.ReadInt32() - Magic(map, map.tags.tagsList[map.tags.selectedIndex]);
            Enabled = chunkCount > 0 && translation >= 0;
            atmChunk = firstChunk = translation;
            FillSelector();
        }
        public override void UpdateVisibility()
        {
            // Structs hold every other field, so they are always shown; item 0 decides whether
            // their children are.
            IsVisible = true;
        }
    }
}
