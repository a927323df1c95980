using System;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// A string ID (4 bytes): the 16-bit index of a name in map.strings, a zero byte and the
    /// name's length. The list of names is filled when it first drops down.
    /// </summary>
    public class StringIDNode : BaseNode
    {
        Label label, label2;
        ComboBox combobox;
        int val;
        // The field's four bytes as read, kept when the index is outside map.strings; they are
        // written back unchanged.
        byte[] raw;

        public StringIDNode(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 4;
            NodeType = NodeType.StringID;
        }
        public override void InitializeControls()
        {
            label = new Label();
            combobox = new ComboBox();
            label2 = new Label();
        }
        private void combobox_DropDown(object sender, EventArgs e)
        {
            if (combobox.Items.Count == map.strings.stringsList.Length) return;
            int keep = val;
            combobox.BeginUpdate();
            combobox.Items.Clear();
            combobox.Items.AddRange(map.strings.stringsList);
            combobox.EndUpdate();
            if (keep >= 0 && keep < combobox.Items.Count) combobox.SelectedIndex = keep;
        }
        private void combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the full list has the names at their indices.
            if (combobox.Items.Count == map.strings.stringsList.Length && combobox.SelectedIndex >= 0)
            {
                val = combobox.SelectedIndex;
                raw = null;
            }
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "StringID";
            label.Left = xpos;
            label.Top = ypos;
            pnl.Controls.Add(label);

            xpos += label.Width + 2;
            ypos -= 3;
            combobox.DropDownStyle = ComboBoxStyle.DropDownList;
            combobox.Width = 200;
            combobox.Left = xpos;
            combobox.Top = ypos;
            pnl.Controls.Add(combobox);

            xpos += combobox.Width + 2;
            ypos += 3;
            label2.AutoSize = true;
            label2.Text = Name;
            label2.Left = xpos;
            label2.Top = ypos;
            pnl.Controls.Add(label2);

            if (Parent == null || Parent.Enabled)
            {
                combobox.DropDown += combobox_DropDown;
                combobox.SelectedIndexChanged += combobox_SelectedIndexChanged;
            }
            return ypos + combobox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = Position(seekOffset);
            raw = br.ReadBytes(4);
            val = BitConverter.ToInt16(raw, 0);
            combobox.Items.Clear();
            if (val >= 0 && val < map.strings.stringsList.Length)
            {
                raw = null;
                combobox.Items.Add(map.strings.stringsList[val]);
                combobox.SelectedIndex = 0;
            }
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = Position(seekOffset);
            if (raw != null)
            {
                bw.Write(raw);
                return;
            }
            bw.Write((short)val);
            bw.Write((byte)0);
            bw.Write((byte)map.strings.stringsList[val].Length);
        }
        public override void UpdateVisibility()
        {
            IsVisible = Globals.MetaEditorShownItems[3];
        }
    }
}
