/*
 * Binds an unsigned 16-bit field to a labelled text box. InitializeControls creates the controls,
 * and DisplayControls positions them and hooks the change handler. ReadValue shows the value
 * stored at the field, and SaveChanges writes the last accepted value to the same position. When
 * typed text does not parse, the box's Tag supplies the last good text.
 */
using System.Windows.Forms;

namespace Dark
{
    public class UShortNode : BaseNode
    {
        Label label, label2;
        TextBox textbox;
        ushort val = 0;
        public UShortNode(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 2;
            NodeType = NodeType.UShort;
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }
        /// <summary>
        /// Text such as 70000 or -1 is outside the ushort range, so the box goes back to the Tag
        /// text. That assignment raises the event again, and the text parses.
        /// </summary>
        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            ushort value;
            if (ushort.TryParse(textbox.Text, out value))
            {
                val = value;
                textbox.Tag = textbox.Text;
            }
            else
                textbox.Text = textbox.Tag.ToString();
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "UShort";
            label.Left = xpos;
            label.Top = ypos;
            pnl.Controls.Add(label);

            xpos += label.Width + 2;
            // The box is raised 3 pixels relative to the labels; this is undone before the name
            // label.
            ypos -= 3;
            textbox.Left = xpos;
            textbox.Top = ypos;
            pnl.Controls.Add(textbox);

            xpos += textbox.Width + 2;
            ypos += 3;
            label2.AutoSize = true;
            label2.Text = Name;
            label2.Left = xpos;
            label2.Top = ypos;
            pnl.Controls.Add(label2);


            // Under a disabled parent the handler is never attached, so SaveChanges writes back
            // the value that was read.
            if (Parent == null || Parent.Enabled)
                textbox.TextChanged += textbox_TextChanged;

            // Returns the original ypos plus the box height plus 6 as the next row's position.
            return ypos + textbox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            val = br.ReadUInt16();
            // Tag is set before Text to give the handler a fallback if it runs on the Text
            // assignment.
            textbox.Tag = val.ToString();
            textbox.Text = val.ToString();
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            bw.Write(val);
        }
        public override void UpdateVisibility()
        {
            IsVisible = Globals.MetaEditorShownItems[11];
        }
    }
}
