using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// A 4-byte field of unknown kind, edited as an int like Int32Node; the label beside it shows
    /// the same bytes as a float.
    /// </summary>
    public class UndefinedNode : BaseNode
    {
        Label label, label2;
        TextBox textbox;
        int val = 0;

        public UndefinedNode(Map map, StructNode Parent, string Name, string Offset, string Visible)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = 4;
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }
        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            int value;
            if (int.TryParse(textbox.Text, out value))
            {
                val = value;
                textbox.Tag = textbox.Text;
                ShowFloat();
            }
            else
                textbox.Text = textbox.Tag.ToString();
        }
        void ShowFloat()
        {
            label2.Text = Name + " (" + System.BitConverter.ToSingle(System.BitConverter.GetBytes(val), 0) + ")";
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "Undefined";
            label.Left = xpos;
            label.Top = ypos;
            pnl.Controls.Add(label);

            xpos += label.Width + 2;
            ypos -= 3;
            textbox.Left = xpos;
            textbox.Top = ypos;
            pnl.Controls.Add(textbox);

            xpos += textbox.Width + 2;
            ypos += 3;
            label2.AutoSize = true;
            ShowFloat();
            label2.Left = xpos;
            label2.Top = ypos;
            pnl.Controls.Add(label2);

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
            ShowFloat();
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = Position(seekOffset);
            bw.Write(val);
        }
        public override void UpdateVisibility()
        {
            IsVisible = Globals.MetaEditorShownItems[6];
        }
    }
}
