/*
 * Edits a fixed-size UTF-16 text field whose Size is given in bytes. ReadValue decodes all Size
 * bytes as little-endian UTF-16 and cuts the text at the first NUL. The TextChanged handler copies
 * edits into sUnicode. SaveChanges encodes sUnicode and pads it with zero bytes out to Size bytes.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Dark
{
    public class UnicodeNode : BaseNode
    {
        public string sUnicode;
        Label label, label2;
        TextBox textbox;
        public UnicodeNode(Map map, StructNode Parent, string Name, string Offset, string Visible, int Size)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = Size;
            NodeType = NodeType.Unicode;
        }
        public override void InitializeControls()
        {
            label = new Label();
            textbox = new TextBox();
            label2 = new Label();
        }

        private void textbox_TextChanged(object sender, System.EventArgs e)
        {
            sUnicode = textbox.Text;
        }

        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            label.AutoSize = true;
            label.Text = "Unicode" + Size;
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


            // Under a disabled parent, edits never reach sUnicode, so the text that was read is
            // written back.
            if (Parent == null || Parent.Enabled)
                textbox.TextChanged += textbox_TextChanged;

            return ypos + textbox.Height + 6;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            // Reads the whole field at once, so the stream ends Size bytes past the start whatever
            // the text length.
            sUnicode = Encoding.Unicode.GetString(br.ReadBytes(Size));
            // Text after the first NUL is dropped; a field filled with characters has no NUL and
            // is kept whole.
            int end = sUnicode.IndexOf('\0');
            if (end >= 0)
                sUnicode = sUnicode.Remove(end);
            textbox.Text = sUnicode;
            // UTF-16 uses two bytes per character, so Size 64 allows 32 characters.
            textbox.MaxLength = Size / 2;
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            byte[] Outputbytes = Encoding.Unicode.GetBytes(sUnicode);
            bw.Write(Outputbytes);

            // "Hi" encodes to 4 bytes, so a 64-byte field gets 60 zero bytes. Text longer than
            // Size bytes would make this length negative, and the array creation would throw.
            byte[] endOfString = new byte[Size - Outputbytes.Length];
            bw.Write(endOfString);
        }
        public override void UpdateVisibility()
        {
            switch (Size)
            {
                // 64- and 256-byte fields each have their own visibility entry; other sizes leave
                // IsVisible unchanged.
                case 64: IsVisible = Globals.MetaEditorShownItems[21]; break;
                case 256: IsVisible = Globals.MetaEditorShownItems[22]; break;
            }
        }
    }
}
