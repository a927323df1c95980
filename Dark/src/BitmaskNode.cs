/*
 * Edits an integer flag field of 8, 16 or 32 bits as a group of checkboxes laid out in columns,
 * with one checkbox per bit. InitializeControls must run first, because DisplayControls, ReadValue
 * and SaveChanges all index the checkbox array it builds. ReadValue seeks to the field and ticks
 * each checkbox whose bit is set. SaveChanges adds the ticked bits back into one value and writes
 * it at the same position. Bit labels come from the OptionNode list, whose Value is taken as a bit
 * index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dark
{
    public class BitmaskNode : BaseNode
    {
        /// <summary>
        /// Named bits: ReturnName compares each option's Value with a bit index.
        /// </summary>
        public List<OptionNode> Nodes = new List<OptionNode>();
        GroupBox groupbox;
        /// <summary>
        /// One checkbox per bit, indexed by bit number; Size here counts bits, not bytes.
        /// </summary>
        CheckBox[] checkboxes;
        /// <summary>
        /// Raw value, boxed as byte, ushort or uint by ReadValue, or as uint by SaveChanges.
        /// </summary>
        object val;
        public BitmaskNode(Map map, StructNode Parent, string Name, string Offset, string Visible, int Size)
        {
            this.map = map;
            this.Parent = Parent;
            this.Name = Name;
            this.Offset = int.Parse(Offset);
            this.Visible = bool.Parse(Visible);
            this.Size = Size;
            NodeType = NodeType.Bitmask;
        }
        public override void InitializeControls()
        {
            groupbox = new GroupBox();
            checkboxes = new CheckBox[Size];
            for (int i = 0; i < Size; i++)
                checkboxes[i] = new CheckBox();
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
            string sCheckname;
            int longestWidth = 0;
            // Number of checkboxes in the first column. When every bit is shown it is half of
            // Size, so 32 bits give 16. Otherwise it is half the named options rounded away from
            // zero, so 5 options give round(2.5) = 3.
            int rowSize = Globals.MetaEditorShownItems[4] ? (Size / 2) : (int)Math.Round(Nodes.Count / 2.0, MidpointRounding.AwayFromZero);
            int currentRow = 0;
            for (int i = 0; i < Size; i++)
            {
                // A bit gets a checkbox when an option names it, or when entry 4 of
                // MetaEditorShownItems is set. In that second case unnamed bits show as "Bit n".
                if (!ReturnName(i, out sCheckname) || Globals.MetaEditorShownItems[4])// Show all bits or non existent ones
                {
                    checkboxes[i].AutoSize = true;
                    checkboxes[i].Text = sCheckname;
                    checkboxes[i].Left = xpos;
                    checkboxes[i].Top = ypos;
                    ypos += checkboxes[i].Height;
                    groupbox.Controls.Add(checkboxes[i]);
                    if (!inSecondColumn)
                    {
                        // The height follows the first column only. Later checkboxes go into the
                        // second column, which starts again at the top.
                        groupbox.Height = ypos;
                        longestWidth = (checkboxes[i].Width > longestWidth) ? checkboxes[i].Width : longestWidth;
                        currentRow++;
                        // After rowSize checkboxes, all the rest move right by the widest
                        // first-column checkbox plus a 6-pixel gap.
                        if (currentRow == rowSize)
                        {
                            ypos = 20;
                            xpos += longestWidth + 6;
                            inSecondColumn = true;
                        }
                    }
                }

            }
            pnl.Controls.Add(groupbox);
            if (Parent != null)
                groupbox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            else
                map.entReader.RControls.Add(groupbox);
            // Gives the caller the y position for the next control, 12 pixels below the group box.
            return groupbox.Location.Y + groupbox.Height + 12;
        }

        public override void ReadValue(System.IO.BinaryReader br, int seekOffset)
        {
            // When seekOffset is -1 the field sits at Offset inside the selected tag's meta;
            // otherwise seekOffset is the base.
            br.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            switch (Size)
            {
                case 8:
                    val = br.ReadByte();
                    break;
                case 16:
                    val = br.ReadUInt16();
                    break;
                case 32:
                    val = br.ReadUInt32();
                    break;
            }
            // Bit i sets checkbox i, so a value of 5 ticks checkboxes 0 and 2.
            uint mask = 0x000001;
            uint value = Convert.ToUInt32(val);
            for (int i = 0; i < Size; i++)
            {
                checkboxes[i].Checked = ((mask & value) == mask);
                mask <<= 1;
            }
        }
        public override void SaveChanges(System.IO.BinaryWriter bw, int seekOffset)
        {
            bw.BaseStream.Position = (seekOffset == -1 ? map.tags.tagsList[map.tags.selectedIndex].MetaOffset : seekOffset) + Offset;
            uint mask = 0x00000001;
            uint total = 0;
            // Rebuilds the value from the checkboxes alone, so ticks on 0 and 2 give 1 + 4 = 5.
            for (int i = 0; i < Size; i++)
            {
                if (checkboxes[i].Checked)
                    total += mask;
                mask <<= 1;
            }
            val = total;
            // Passing through a string lets the uint total be written at the field's own width.
            switch (Size)
            {
                case 8:
                    bw.Write(byte.Parse(val.ToString()));
                    break;
                case 16:
                    bw.Write(ushort.Parse(val.ToString()));
                    break;
                case 32:
                    bw.Write(uint.Parse(val.ToString()));
                    break;
            }
        }
        /// <summary>
        /// Returns false and that option's name when an option's Value equals indx. Otherwise it
        /// returns true with "Bit indx" as the label. When several options share a Value, the first
        /// one wins.
        /// </summary>
        public bool ReturnName(int indx, out string returnStr)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].Value == indx)
                {
                    returnStr = Nodes[i].Name;
                    return false;
                }
            }
            returnStr = "Bit " + indx;
            return true;
        }

        public override void UpdateVisibility()
        {
            // Each width reads its own entry of MetaEditorShownItems; other sizes leave IsVisible
            // unchanged.
            switch (Size)
            {
                case 8: IsVisible = Globals.MetaEditorShownItems[13]; break;
                case 16: IsVisible = Globals.MetaEditorShownItems[14]; break;
                case 32: IsVisible = Globals.MetaEditorShownItems[15]; break;
            }
        }
    }
}
