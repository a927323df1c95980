/*
 * Binds a signed 32-bit field to a labelled text box. After InitializeControls builds the
 * controls, DisplayControls lays out the type label, box and name label on one row and attaches
 * the change handler. ReadValue loads the integer and shows it, and SaveChanges writes the last
 * accepted value to the same position. The box's Tag holds the last text that parsed, which is
 * used to undo bad input.
 */
using System.Windows.Forms;

namespace Dark
{
    public class Int32Node : BaseNode
    {
        Label label,label2;
        TextBox textbox;
        int val = 0;
        public Int32Node(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 4;
            NodeType = NodeType.Int;
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }
        /// <summary>
        /// Text outside the int range, such as 2147483648, or non-numeric text is replaced by the
        /// Tag text. Setting Text raises this event once more, and that text parses.
        /// </summary>
        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            int value;
            if (int.TryParse(textbox.Text, out value))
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
            label.Text = "Int32";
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


            // Edits are kept only when there is no parent or the parent is enabled; otherwise
            // SaveChanges writes back what was read.
            if (Parent == null || Parent.Enabled)
                textbox.TextChanged += textbox_TextChanged;

            // Returned y for the next row: this row's top plus the box height plus 6.
            return ypos + textbox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            // A seekOffset of -1 makes the selected tag's meta offset the base.
            br.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            val = br.ReadInt32();
            // Setting Tag first gives the handler a fallback if it fires on the Text assignment.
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
            IsVisible = Globals.MetaEditorShownItems[8];
        }
    }
}
