/*
 * Binds a 4-byte float field to a labelled text box. InitializeControls creates the controls, and
 * DisplayControls places them on one row and hooks the change handler. ReadValue loads the float
 * and shows it, and SaveChanges writes the last accepted value back to the same position. Text
 * that will not parse is undone by restoring the last good text kept in the box's Tag.
 */
namespace Dark
{
    using System.Windows.Forms;

    public class FloatNode : BaseNode
    {
        private Label label;
        private Label label2;
        private TextBox textbox;
        private float val;

        public FloatNode(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.val = 0f;
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 4;
            base.NodeType = Dark.NodeType.Float;
        }

        public override void InitializeControls()
        {
            this.label = new Label();
            this.textbox = new TextBox();
            this.label2 = new Label();
        }

        /// <summary>
        /// Text such as "abc" fails to parse and is replaced by the Tag text. That assignment
        /// raises this event once more, and the restored text parses.
        /// </summary>
        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            float result;
            if (float.TryParse(this.textbox.Text, out result))
            {
                this.val = result;
                this.textbox.Tag = this.textbox.Text;
            }
            else
            {
                this.textbox.Text = this.textbox.Tag.ToString();
            }
        }

        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            this.label.AutoSize = true;
            this.label.Text = "Float";
            this.label.Left = xpos;
            this.label.Top = ypos;
            pnl.Controls.Add(this.label);
            xpos += this.label.Width + 2;
            // The box is raised 3 pixels relative to the labels; this is undone before the name
            // label is placed.
            ypos -= 3;
            this.textbox.Left = xpos;
            this.textbox.Top = ypos;
            pnl.Controls.Add(this.textbox);
            xpos += this.textbox.Width + 2;
            ypos += 3;
            this.label2.AutoSize = true;
            this.label2.Text = this.Name;
            this.label2.Left = xpos;
            this.label2.Top = ypos;
            pnl.Controls.Add(this.label2);
            // Edits are stored only when there is no parent or the parent is enabled. Otherwise
            // SaveChanges writes back the value that was read.
            if ((this.Parent == null) || this.Parent.Enabled)
            {
                this.textbox.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            }
            // The next row's y is this row's top plus the box height plus 6.
            return ((ypos + this.textbox.Height) + 6);
        }

        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = ((seekOffset == -1) ? this.map.tags.tagsList[this.map.tags.selectedIndex].MetaOffset : seekOffset) + this.Offset;
            this.val = br.ReadSingle();
            // Tag is set before Text. When the handler is attached, the Text assignment makes it
            // reparse the displayed text, and that parsed value becomes val.
            this.textbox.Tag = this.val.ToString();
            this.textbox.Text = this.val.ToString();
        }

        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = ((seekOffset == -1) ? this.map.tags.tagsList[this.map.tags.selectedIndex].MetaOffset : seekOffset) + this.Offset;
            bw.Write(this.val);
        }

        public override void UpdateVisibility()
        {
            base.IsVisible = Globals.MetaEditorShownItems[7];
        }
    }
}
