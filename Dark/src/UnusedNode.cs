using System;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// A run of Size bytes no field uses, shown and edited as hex. An edit of another length is
    /// refused, so the run keeps its size.
    /// </summary>
    public class UnusedNode : BaseNode
    {
        Label label, label2;
        TextBox textbox;
        byte[] val = new byte[0];

        public UnusedNode(Map map, StructNode Parent, string Name, string Offset, string Visible, string Size)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = int.Parse(Size);
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            string hex = textbox.Text.Replace(" ", "");
            if (hex.Length != Size * 2) return;
            byte[] b = new byte[Size];
            for (int i = 0; i < Size; i++)
                if (!byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out b[i])) return;
            val = b;
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "Unused" + Size;
            label.Left = xpos;
            label.Top = ypos;
            pnl.Controls.Add(label);

            xpos += label.Width + 2;
            ypos -= 3;
            textbox.Left = xpos;
            textbox.Top = ypos;
            textbox.Width = 200;
            pnl.Controls.Add(textbox);

            xpos += textbox.Width + 2;
            ypos += 3;
            label2.AutoSize = true;
            label2.Text = Name;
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
            val = br.ReadBytes(Size);
            textbox.Text = BitConverter.ToString(val).Replace("-", " ");
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            if (val.Length != Size) return;
            bw.BaseStream.Position = Position(seekOffset);
            bw.Write(val);
        }
        public override void UpdateVisibility()
        {
            IsVisible = Globals.MetaEditorShownItems[5];
        }
    }
}
