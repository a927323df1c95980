/*
 * Lists the .ent files in EntReader.entFolder sorted by name, shows the chosen one as plain text,
 * and on Save writes the text box back over that file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// Edits the plugin files in Plugins\Ent of the program's folder: pick a file, change its
    /// XML, save it.
    /// </summary>
    public class EntEditor : Form
    {
        /// <summary>
        /// File paths are built as entFolder plus the file name, so this folder path has to end
        /// with a separator.
        /// </summary>
        string entFolder = EntReader.entFolder;
        ComboBox fileBox;
        TextBox textBox;
        Button saveButton;

        public EntEditor()
        {
            InitializeComponent();
            if (Directory.Exists(entFolder))
            {
                string[] files = Directory.GetFiles(entFolder, "*.ent");
                Array.Sort(files);
                foreach (string f in files)
                    fileBox.Items.Add(Path.GetFileName(f));
            }
            // Selecting the first file raises SelectedIndexChanged, which loads it; with no files
            // the box and the text stay empty.
            if (fileBox.Items.Count > 0) fileBox.SelectedIndex = 0;
        }

        void InitializeComponent()
        {
            fileBox = new ComboBox();
            textBox = new TextBox();
            saveButton = new Button();

            fileBox.DropDownStyle = ComboBoxStyle.DropDownList;
            fileBox.Location = new Point(12, 12);
            fileBox.Width = 200;
            fileBox.Name = "fileBox";
            fileBox.SelectedIndexChanged += fileBox_SelectedIndexChanged;

            saveButton.Text = "Save";
            saveButton.Location = new Point(220, 11);
            saveButton.Name = "saveButton";
            saveButton.Click += saveButton_Click;

            textBox.Multiline = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.WordWrap = false;
            textBox.AcceptsTab = true;
            textBox.Font = new Font(FontFamily.GenericMonospace, 9f);
            textBox.Location = new Point(12, 40);
            textBox.Size = new Size(560, 410);
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox.Name = "textBox";

            Controls.Add(fileBox);
            Controls.Add(saveButton);
            Controls.Add(textBox);
            ClientSize = new Size(584, 462);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = "Plugin Editor";
        }

        private void fileBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBox.Text = File.ReadAllText(entFolder + fileBox.SelectedItem);
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (fileBox.SelectedItem == null) return;
            // Overwrites the whole file with the box's text; with nothing selected, nothing is
            // written.
            File.WriteAllText(entFolder + fileBox.SelectedItem, textBox.Text);
        }
    }
}
