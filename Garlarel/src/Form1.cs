using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Garlarel
{
    /// <summary>
    /// Main window: opens a map, lists the chosen language's strings and rewrites the selected one
    /// in the file.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The string tables of the open map.
        /// </summary>
        public Unicode unicode;

        public Form1()
        {
            InitializeComponent();
            // The tag texts must be known before any string is decoded.
            Globals.Load();
            comboBox1.Items.AddRange(Enum.GetNames(typeof(Language)));
        }

        /// <summary>
        /// Reads the header, index, tags and string tables on one reader, each from what the one
        /// before it found, then lists the strings of the chosen language.
        /// </summary>
        public void OpenMap(string path)
        {
            Map.path = path;
            BinaryReader br = new BinaryReader(new FileStream(Map.path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Map.header = new Header(br);
            Map.index = new Index(br);
            Map.tags = new Tags(br);
            unicode = new Unicode(br);
            br.Close();

            Text = "Garlarel - " + Path.GetFileName(path);
            comboBox1.Enabled = true;
            reReadToolStripMenuItem.Enabled = true;
            if (comboBox1.SelectedIndex == -1)
                comboBox1.SelectedIndex = 0;
            else
                comboBox1_SelectedIndexChanged(comboBox1, EventArgs.Empty);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                OpenMap(openFileDialog1.FileName);
        }

        private void reReadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            unicode.ReReadStrings();
            comboBox1_SelectedIndexChanged(comboBox1, EventArgs.Empty);
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            stringsList.Items.Clear();
            stringBox.Text = "";
            Lang l = unicode.langs[comboBox1.SelectedIndex];
            bool d = false;
            for (int x = 0; x < l.UniStrings.Length; x++)
            {
                ListViewItem li = stringsList.Items.Add(l.UniStrings[x].uString);
                li.SubItems.Add(l.UniStrings[x].Length.ToString());
                li.SubItems.Add(l.UniStrings[x].Offset.ToString());
                if (d) li.BackColor = Color.Gainsboro;
                d = !d;
            }
        }

        private void stringsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list shows line breaks as the marker " \r\n "; here they turn back into real
            // newlines for editing.
            stringBox.Text = (stringsList.SelectedItems.Count == 0 ? "" : stringsList.SelectedItems[0].Text.Replace(" \\r\\n ", "\r\n"));
        }

        private void stringBox_TextChanged(object sender, EventArgs e)
        {
            writeButton.Enabled = stringBox.TextLength != 0 && stringsList.SelectedItems.Count != 0;
        }

        private void writeButton_Click(object sender, EventArgs e)
        {
            ListViewItem li = stringsList.SelectedItems[0];
            // The stored strings use "\r\n" for a line break.
            unicode.WriteString(comboBox1.SelectedIndex, li.Index, string.Join("\r\n", stringBox.Lines));

            // A write can change the string's length, so every row after it gets its offset shown
            // again.
            Lang l = unicode.langs[comboBox1.SelectedIndex];
            li.Text = string.Join(" \\r\\n ", stringBox.Lines);
            li.SubItems[1].Text = l.UniStrings[li.Index].Length.ToString();
            for (int x = li.Index + 1; x < stringsList.Items.Count; x++)
                stringsList.Items[x].SubItems[2].Text = l.UniStrings[x].Offset.ToString();
        }

        private void stringsList_Resize(object sender, EventArgs e)
        {
            // The string column takes three fifths of the width, less room for the scroll bar.
            int nwid = stringsList.Width / 5;
            stringsList.Columns[0].Width = nwid * 3 - SystemInformation.VerticalScrollBarWidth;
            stringsList.Columns[1].Width = nwid;
            stringsList.Columns[2].Width = nwid;
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            Globals.Save();
        }
    }
}
