using System;
using System.Windows.Forms;

namespace Dark
{
    public partial class TransferForm : Form
    {
        public TransferForm(Map TagMap, int TagIndx, MapForm DestinationMF) {
            InitializeComponent();
            Tag tag = TagMap.tags.tagsList[TagIndx];
            // Asks for confirmation first; answering No closes the form.
            if (MessageBox.Show("You have requested to transfer \r\n" + tag.Type + " - " + tag.Path + "\r\nfrom\r\n" + System.IO.Path.GetFileName(TagMap.path) +
                "\r\nto\r\n" + System.IO.Path.GetFileName(DestinationMF.map.path) + ". \r\nContinue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No) Close();
        }

        private void TransferForm_Shown(object sender, EventArgs e)
        {

        }
    }
}
