using System;
using System.IO;
using System.Windows.Forms;

namespace Dark
{
    public partial class TransferForm : Form
    {
        Map TagMap;
        int TagIndx;
        MapForm DestinationMF;

        public TransferForm(Map TagMap, int TagIndx, MapForm DestinationMF) {
            InitializeComponent();
            this.TagMap = TagMap;
            this.TagIndx = TagIndx;
            this.DestinationMF = DestinationMF;
            Tag tag = TagMap.tags.tagsList[TagIndx];
            // Asks for confirmation first; answering No closes the form, which disposes it since
            // it has not been shown, so the caller does not show it.
            if (MessageBox.Show("You have requested to transfer \r\n" + tag.Type + " - " + tag.Path + "\r\nfrom\r\n" + System.IO.Path.GetFileName(TagMap.path) +
                "\r\nto\r\n" + System.IO.Path.GetFileName(DestinationMF.map.path) + ". \r\nContinue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No) Close();
        }

        private void TransferForm_Shown(object sender, EventArgs e)
        {
            DestinationMF.ShowTransferredTag(Transfer());
            Close();
        }

        void Step(string text, int value)
        {
            label1.Text = text;
            progressBar1.Value = value;
            Application.DoEvents();
        }

        /// <summary>
        /// Copies the tag into the destination map the way Tags.DuplicateSelectedTag adds a tag.
        /// The meta's pointers into itself are first set as if it lay where the destination adds
        /// it (at its last tag's meta); AddTag then moves them with the rest of the file.
        /// </summary>
        public Tag Transfer()
        {
            Tag tag = TagMap.tags.tagsList[TagIndx];
            Map dest = DestinationMF.map;
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Maximum = 3;

            Step("Reading " + tag.Path + "...", 1);
            BinaryReader br = new BinaryReader(new FileStream(TagMap.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            br.BaseStream.Position = tag.MetaOffset;
            byte[] meta = br.ReadBytes(tag.MetaSize);
            br.Close();

            Step("Rebasing pointers...", 2);
            Tag place = tag;
            place.MetaOffset = dest.tags.tagsList[dest.tags.tagsList.Length - 1].MetaOffset;
            int srcMagic = StructNode.Magic(TagMap, tag);
            for (int x = 4; x + 4 <= meta.Length; x += 4)
            {
                int trim = BitConverter.ToInt32(meta, x) - srcMagic;
                if (trim >= tag.MetaOffset && trim <= tag.MetaOffset + tag.MetaSize)
                {
                    BitConverter.GetBytes(trim - tag.MetaOffset + place.MetaOffset + dest.index.secondaryMagic).CopyTo(meta, x);
                    x += 4;
                }
            }

            Step("Writing " + tag.Path + " into " + Path.GetFileName(dest.path) + "...", 3);
            return dest.tags.AddTag(place, meta);
        }
    }
}
