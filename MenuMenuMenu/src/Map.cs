using System;
using System.Windows.Forms;
using System.IO;

namespace Menu_Menu_Menu
{
    public class Map
    {
        public string path;
        public Header header;
        public Index index;
        public Tags tags;
        public Strings strings;
        public BitmapSpecific bitm;
        public ToolStripProgressBar ProgressBar;
        public ToolStripStatusLabel ProgressLabel;
        public Map(ToolStripProgressBar progbar, ToolStripStatusLabel proglabel)
        {
            ProgressBar = progbar;
            ProgressLabel = proglabel;
        }
        public void Load(string mpath)
        {
            path = mpath;
            StartProgress(6);
            using BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

            UpdateProgress("Initializing...", 1);
            bitm = new BitmapSpecific(this);

            UpdateProgress("Reading Header...", 2);
            header = new Header(this, br);

            UpdateProgress("Reading Index...", 3);
            index = new Index(this, br);

            UpdateProgress("Reading Tags...", 4);
            tags = new Tags(this, br);

            UpdateProgress("Reading Strings...", 5);
            strings = new Strings(this, br);
        }

        /// <summary>
        /// This is a helper method to reverse a string, Xbox maps have 'egap' instead of 'page'.
        /// </summary>
        /// <param name="str">The string you want to reverse.</param>
        /// <returns>Reversed string.</returns>
        public string Reverse(string str)
        {
            char[] arr = str.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }
        #region Debug

        /// <summary>
        /// Tells the progress bar how many steps to complete
        /// </summary>
        /// <param name="max">Number of steps</param>
        public void StartProgress(int max)
        {
            ProgressBar.Value = 0;
            ProgressBar.Maximum = max < 0 ? 0 : max;
        }

        /// <summary>
        /// Increments the progress bar one step
        /// </summary>
        /// <param name="txt">Says this while running</param>
        /// <param name="val">The step you're going to</param>
        public void UpdateProgress(string txt, int val)
        {
            ProgressLabel.Text = txt;
            ProgressBar.Value = val <= ProgressBar.Maximum ? val : ProgressBar.Maximum;
            Application.DoEvents();
        }

        /// <summary>
        /// Use this to end the progress bar, resets all the values
        /// </summary>
        public void EndProgress()
        {
            ProgressBar.Value = 0;
            ProgressLabel.Text = "Idle";
        }

        #endregion
    }
}
