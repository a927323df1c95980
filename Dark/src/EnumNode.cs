/*
 * Edits an 8-, 16- or 32-bit integer field as a group of radio buttons, one per OptionNode. The
 * stored number is the chosen button's position in the option list. Options must be in Nodes
 * before InitializeControls, which sizes the button array from them. ReadValue ticks the button
 * whose position equals the value read, and the handler hooked in DisplayControls records the
 * position of the button the user picks. SaveChanges writes that number back at the field's width.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dark
{
    public class EnumNode : BaseNode
    {
        public List<OptionNode> Nodes = new List<OptionNode>();
        GroupBox groupbox;
        /// <summary>
        /// Parallel to Nodes: button i shows option i.
        /// </summary>
        RadioButton[] radiobuttons;
        /// <summary>
        /// Boxed as byte, short or int by ReadValue, or as int by the change handler.
        /// </summary>
        object val;
        public EnumNode(Map map, StructNode Parent, string Name, string Offset, string Visible, int Size)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = Size;
            NodeType = NodeType.Enum;
        }
        public override void InitializeControls()
        {
            groupbox = new GroupBox();
            radiobuttons = new RadioButton[Nodes.Count];
            for (int i = 0; i < Nodes.Count; i++)
                radiobuttons[i] = new RadioButton();
        }
        /// <summary>
        /// Fires both for the button that turns off and for the one that turns on, and only the
        /// second updates val. DisplayControls clears the group box and adds the buttons in list
        /// order, so the control index equals the option's list position. OptionNode.Value is not
        /// consulted.
        /// </summary>
        private void radiobutton_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
                val = groupbox.Controls.IndexOf(sender as RadioButton);
        }
        public override int DisplayControls(Panel pnl, int xpos, int ypos)
        {
            groupbox.Controls.Clear();
            groupbox.Text = Name;
            groupbox.Left = xpos;
            groupbox.Top = ypos;
            groupbox.Width = pnl.Width - 24;
            ypos = 20;
            xpos = 6;
            bool inSecondColumn = false;
            int longestWidth = 0;
            // Index of the last button in the first column. For 5 options, round(2.5) = 3, minus 1
            // gives 2, so buttons 0–2 form the first column and 3–4 the second.
            int rowMid = (int)Math.Round(Nodes.Count / 2.0, MidpointRounding.AwayFromZero) - 1;
            for (int i = 0; i < Nodes.Count; i++)
            {
                radiobuttons[i].AutoSize = true;
                radiobuttons[i].Text = Nodes[i].Name;
                radiobuttons[i].Left = xpos;
                radiobuttons[i].Top = ypos;
                ypos += radiobuttons[i].Height;
                groupbox.Controls.Add(radiobuttons[i]);
                if (!inSecondColumn)
                {
                    longestWidth = (radiobuttons[i].Width > longestWidth) ? radiobuttons[i].Width : longestWidth;
                    if (i == rowMid)
                    {
                        // The group height is fixed from the first column when that column ends;
                        // the second column restarts at the top.
                        groupbox.Height = ypos;
                        ypos = 20;
                        xpos += longestWidth + 6;
                        inSecondColumn = true;
                    }
                }
            }
            pnl.Controls.Add(groupbox);

            if (Parent == null || Parent.Enabled)
                for (int i = 0; i < radiobuttons.Length; i++)
                    radiobuttons[i].CheckedChanged += new System.EventHandler(radiobutton_CheckedChanged);

            if (Parent != null)
                groupbox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            else
                map.entReader.RControls.Add(groupbox);
            return groupbox.Location.Y + groupbox.Height + 12;
        }
        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            br.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            switch (Size)
            {
                case 8:
                    val = br.ReadByte();
                    // A value outside the button range ticks nothing. val still keeps the raw
                    // number, so SaveChanges writes it back unchanged unless the user picks an
                    // option.
                    if ((byte)val < radiobuttons.Length && (byte)val >= 0)
                        radiobuttons[(byte)val].Checked = true;
                    break;
                case 16:
                    // 16- and 32-bit fields are read as signed, so a negative value matches no
                    // button.
                    val = br.ReadInt16();
                    if ((short)val < radiobuttons.Length && (short)val >= 0)
                        radiobuttons[(short)val].Checked = true;
                    break;
                case 32:
                    val = br.ReadInt32();
                    if ((int)val < radiobuttons.Length && (int)val >= 0)
                        radiobuttons[(int)val].Checked = true;
                    break;
            }
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            // ToString and Parse turn whichever boxed type val holds into the field's width.
            switch (Size)
            {
                case 8:
                    bw.Write(byte.Parse(val.ToString()));
                    break;
                case 16:
                    bw.Write(short.Parse(val.ToString()));
                    break;
                case 32:
                    bw.Write(int.Parse(val.ToString()));
                    break;
            }
        }
        public override void UpdateVisibility()
        {
            // Each width reads its own visibility entry; other sizes leave IsVisible unchanged.
            switch (Size)
            {
                case 8: IsVisible = Globals.MetaEditorShownItems[16]; break;
                case 16: IsVisible = Globals.MetaEditorShownItems[17]; break;
                case 32: IsVisible = Globals.MetaEditorShownItems[18]; break;
            }
        }
    }
}
