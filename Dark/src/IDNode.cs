/*
 * Reads a 4-byte int at the node's offset into val, shows it in the box and, beside it, the tag
 * FindTagIndexByID matches to it; edits update val only while they parse, and SaveChanges writes
 * val back at the same position. InitializeControls has to run before DisplayControls or
 * ReadValue, as both use the controls it creates.
 */
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// A lone tag ident (4 bytes). The box edits the ident; the label beside it names the tag it
    /// matches, or "Nulled Out".
    /// </summary>
    public class IDNode : BaseNode
    {
        Label label, label2;
        TextBox textbox;
        /// <summary>
        /// Stays -1 until ReadValue or a valid edit sets it.
        /// </summary>
        int val = -1;

        public IDNode(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 4;
            NodeType = NodeType.ID;
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }
        /// <summary>
        /// Text that is no int reverts to the last good text in Tag, as in Int32Node.
        /// </summary>
        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            int value;
            // For example, typing 12a after 12 fails to parse, so the box is set back to 12, which
            // raises this handler again and then parses.
            if (int.TryParse(textbox.Text, out value))
            {
                val = value;
                textbox.Tag = textbox.Text;
                ShowTag();
            }
            else
                textbox.Text = textbox.Tag.ToString();
        }
        void ShowTag()
        {
            int i = map.tags.FindTagIndexByID(val);
            label2.Text = Name + " (" + (i == -1 ? "Nulled Out" : map.tags.tagsList[i].Type + " - " + map.tags.tagsList[i].Path) + ")";
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "ID";
            label.Left = xpos;
            label.Top = ypos;
            pnl.Controls.Add(label);

            xpos += label.Width + 2;
            // The box sits 3 pixels higher than the labels so their text lines up, and the next
            // row starts 6 pixels below the box.
            ypos -= 3;
            textbox.Left = xpos;
            textbox.Top = ypos;
            pnl.Controls.Add(textbox);

            xpos += textbox.Width + 2;
            ypos += 3;
            label2.AutoSize = true;
            ShowTag();
            label2.Left = xpos;
            label2.Top = ypos;
            pnl.Controls.Add(label2);

            // In a disabled struct the box still takes typing, but val never changes, so saving
            // writes back the value read.
            if (Parent == null || Parent.Enabled)
                textbox.TextChanged += textbox_TextChanged;

            return ypos + textbox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = Position(seekOffset);
            val = br.ReadInt32();
            textbox.Tag = val.ToString();
            textbox.Text = val.ToString();
            ShowTag();
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = Position(seekOffset);
            bw.Write(val);
        }
        public override void UpdateVisibility()
        {
            // Index 2 is the IDs entry in EntPreferences' list.
            IsVisible = Globals.MetaEditorShownItems[2];
        }
    }
}
