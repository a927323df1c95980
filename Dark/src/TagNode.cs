using System;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// A tag reference: the referenced tag's type code (stored reversed) and its ident, 8 bytes.
    /// The path list holds the map's tags of the chosen class, "Nulled Out" (ident -1) first.
    /// </summary>
    public class TagNode : BaseNode
    {
        Label label, label2;
        ComboBox typebox, pathbox;
        string type = "";
        int ident = -1;
        // True while the boxes are filled from the file, so their events keep the read value.
        bool reading;

        public TagNode(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 8;
            NodeType = NodeType.Tag;
        }
        public override void InitializeControls()
        {
            label = new Label();
            label2 = new Label();
            typebox = new ComboBox();
            pathbox = new ComboBox();
        }
        private void typebox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reading) return;
            type = typebox.Text;
            FillPaths();
        }
        private void pathbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reading) return;
            int i = map.tags.FindTagIndexByTypeAndPath(type, pathbox.Text);
            ident = i == -1 ? -1 : map.tags.tagsList[i].Ident;
        }
        /// <summary>
        /// Lists the paths of the current type and selects the tag whose ident is held.
        /// </summary>
        void FillPaths()
        {
            pathbox.BeginUpdate();
            pathbox.Items.Clear();
            pathbox.Items.Add("Nulled Out");
            pathbox.Items.AddRange(map.tags.LoadTagsFromTypeIntoStrings(type));
            pathbox.EndUpdate();
            int i = map.tags.FindTagIndexByID(ident);
            int sel = (i == -1 || map.tags.tagsList[i].Type != type) ? -1 : pathbox.Items.IndexOf(map.tags.tagsList[i].Path);
            pathbox.SelectedIndex = sel == -1 ? 0 : sel;
            if (sel == -1 && !reading) ident = -1;
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "Tag";
            label.Left = xpos;
            label.Top = ypos;
            pnl.Controls.Add(label);

            xpos += label.Width + 2;
            ypos -= 3;
            typebox.DropDownStyle = ComboBoxStyle.DropDownList;
            typebox.Width = 60;
            typebox.Left = xpos;
            typebox.Top = ypos;
            pnl.Controls.Add(typebox);

            xpos += typebox.Width + 2;
            pathbox.DropDownStyle = ComboBoxStyle.DropDownList;
            pathbox.Width = 300;
            pathbox.Left = xpos;
            pathbox.Top = ypos;
            pnl.Controls.Add(pathbox);

            xpos += pathbox.Width + 2;
            ypos += 3;
            label2.AutoSize = true;
            label2.Text = Name;
            label2.Left = xpos;
            label2.Top = ypos;
            pnl.Controls.Add(label2);

            if (Parent == null || Parent.Enabled)
            {
                typebox.SelectedIndexChanged += typebox_SelectedIndexChanged;
                pathbox.SelectedIndexChanged += pathbox_SelectedIndexChanged;
            }
            return ypos + pathbox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = Position(seekOffset);
            type = map.Reverse(new string(br.ReadChars(4)));
            ident = br.ReadInt32();
            typebox.Items.Clear();
            typebox.Items.AddRange(map.tags.tagTypes.ToArray());
            // A type code that is no tag class of this map (such as an empty reference's) is
            // listed too, so the value is shown as stored.
            if (!typebox.Items.Contains(type)) typebox.Items.Add(type);
            reading = true;
            typebox.SelectedItem = type;
            FillPaths();
            reading = false;
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = Position(seekOffset);
            bw.Write(map.Reverse(type).ToCharArray());
            bw.Write(ident);
        }
        public override void UpdateVisibility()
        {
            IsVisible = Globals.MetaEditorShownItems[1];
        }
    }
}
