/*
 * Shows a small fixed dialog that asks where the named external map lives. Browse fills the text
 * box from a file dialog, and OK copies the text into the Pref field chosen by type before closing
 * with OK. Cancel and Escape close without touching Pref.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bunker
{
    /// <summary>
    /// Asks for the path of an external map a raw chunk lives in, and stores it in the matching
    /// Pref field when OK is pressed.
    /// </summary>
    public class SelectExternalMap : Form
    {
        /// <summary>
        /// Picks which Pref path ok_Click writes.
        /// </summary>
        RawLocations type;
        string mapFileName;
        internal TextBox pathBox = new TextBox();

        public SelectExternalMap(string mapFileName, RawLocations type)
        {
            this.type = type;
            this.mapFileName = mapFileName;
            Text = "Locate " + mapFileName;
            ClientSize = new Size(420, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;

            Label label = new Label();
            label.Text = "This map's raw data lies in " + mapFileName + ". Where is it?";
            label.SetBounds(10, 10, 400, 20);
            pathBox.SetBounds(10, 35, 320, 22);
            Button browse = new Button();
            browse.Text = "Browse...";
            browse.SetBounds(335, 34, 75, 24);
            browse.Click += new EventHandler(browse_Click);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(254, 68, 75, 24);
            ok.Click += new EventHandler(ok_Click);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(335, 68, 75, 24);
            Controls.AddRange(new Control[] { label, pathBox, browse, ok, cancel });
            // Enter presses OK, and Escape presses Cancel, whose DialogResult closes the form.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        void browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // The first filter entry matches only the exact file name asked for; the second allows
            // any .map file.
            ofd.Filter = mapFileName + "|" + mapFileName + "|Maps (*.map)|*.map";
            if (ofd.ShowDialog() == DialogResult.OK)
                pathBox.Text = ofd.FileName;
        }

        internal void ok_Click(object sender, EventArgs e)
        {
            // The text is stored as typed, without checking that the file exists; an empty box
            // stores an empty path.
            switch (type)
            {
                case RawLocations.MainMenu:
                    Pref.mainmenuLoc = pathBox.Text;
                    break;
                case RawLocations.Shared:
                    Pref.MPSharedLoc = pathBox.Text;
                    break;
                case RawLocations.Single_Player_Shared:
                    Pref.SPSharedLoc = pathBox.Text;
                    break;
            }
            // Any other RawLocations value stores nothing but still closes the dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
