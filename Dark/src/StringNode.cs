/*
 * Edits a fixed-length text field of Size characters through a text box. ReadValue collects
 * characters from the field's position until it reaches a zero or Size characters, then caps the
 * box at Size. The TextChanged handler copies edits into sString. SaveChanges writes sString and
 * fills the rest of the field with zero bytes.
 */
using System.Windows.Forms;

namespace Dark
{
    public class StringNode : BaseNode
    {
        Label label, label2;
        TextBox textbox;
        public string sString;
        public StringNode(Map map, StructNode Parent, string Name, string Offset, string Visible, int Size)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = Size;
            NodeType = NodeType.String;
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }

        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            sString = textbox.Text;
        }

        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "String" + Size;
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
            label2.Text = Name;
            label2.Left = xpos;
            label2.Top = ypos;
            pnl.Controls.Add(label2);


            // With a disabled parent, edits never reach sString, so SaveChanges writes back the
            // text that was read.
            if (Parent == null || Parent.Enabled)
                textbox.TextChanged += textbox_TextChanged;

            return ypos + textbox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            sString = "";
            char c;
            // Reading stops at the first zero character or at the end of the field: a field
            // filled to its Size holds no terminator.
            while (sString.Length < Size && (c = br.ReadChar()) != 0x00)
                sString += c;
            textbox.Text = sString;
            // Capping typing at Size keeps the padding length in SaveChanges from going negative.
            textbox.MaxLength = Size;
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            // Characters go out through the writer's encoding. With Size 32 and "abc", three
            // characters are followed by 29 zero bytes.
            bw.Write(sString.ToCharArray());
            // Requires sString to be no longer than Size; a longer string gives a negative array
            // length, and the array creation throws.
            byte[] endOfString = new byte[Size - sString.Length];
            bw.Write(endOfString);
        }
        public override void UpdateVisibility()
        {
            switch (Size)
            {
                // Only 32 and 256 map to visibility entries; other sizes leave IsVisible
                // unchanged.
                case 32: IsVisible = Globals.MetaEditorShownItems[19]; break;
                case 256: IsVisible = Globals.MetaEditorShownItems[20]; break;
            }
        }
    }
}
