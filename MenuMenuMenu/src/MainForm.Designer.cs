namespace Menu_Menu_Menu
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support. Names hold 32 characters and descriptions 128
        /// (64 and 256 bytes in the slot); a longer text would make the save throw.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.layoutBox = new System.Windows.Forms.ToolStripComboBox();
            this.saveSlotButton = new System.Windows.Forms.ToolStripButton();
            this.saveAllButton = new System.Windows.Forms.ToolStripButton();
            this.duplicateButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.slotList = new System.Windows.Forms.ListBox();
            this.imageBox = new System.Windows.Forms.PictureBox();
            this.fieldsPanel = new System.Windows.Forms.Panel();
            this.mapNameBox = new System.Windows.Forms.TextBox();
            this.mapDescriptionBox = new System.Windows.Forms.TextBox();
            this.nameBoxes = new System.Windows.Forms.TextBox[8];
            this.descriptionBoxes = new System.Windows.Forms.TextBox[8];
            this.scenarioBox = new System.Windows.Forms.TextBox();
            this.lockedBox = new System.Windows.Forms.NumericUpDown();
            this.teamOptionsBox = new System.Windows.Forms.NumericUpDown();
            this.SuspendLayout();
            //
            // toolStrip
            //
            this.layoutBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutBox.Items.AddRange(new object[] { "Layout 0 (2896-byte slot)", "Layout 1 (3172-byte slot)" });
            this.layoutBox.Size = new System.Drawing.Size(220, 25);
            this.layoutBox.SelectedIndexChanged += new System.EventHandler(this.layoutBox_SelectedIndexChanged);
            this.openButton.Text = "Open...";
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            this.saveSlotButton.Text = "Save slot";
            this.saveSlotButton.Click += new System.EventHandler(this.saveSlotButton_Click);
            this.saveAllButton.Text = "Save all";
            this.saveAllButton.Click += new System.EventHandler(this.saveAllButton_Click);
            this.duplicateButton.Text = "Duplicate";
            this.duplicateButton.Click += new System.EventHandler(this.duplicateButton_Click);
            this.deleteButton.Text = "Delete";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.openButton, this.layoutBox, this.saveSlotButton, this.saveAllButton, this.duplicateButton, this.deleteButton });
            //
            // statusStrip
            //
            this.statusLabel.Text = "Idle";
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.progressBar, this.statusLabel });
            //
            // slotList
            //
            this.slotList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.slotList.Location = new System.Drawing.Point(8, 34);
            this.slotList.Size = new System.Drawing.Size(260, 330);
            this.slotList.SelectedIndexChanged += new System.EventHandler(this.slotList_SelectedIndexChanged);
            //
            // imageBox
            //
            this.imageBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.imageBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imageBox.Location = new System.Drawing.Point(8, 372);
            this.imageBox.Size = new System.Drawing.Size(260, 260);
            this.imageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            //
            // fieldsPanel
            //
            this.fieldsPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fieldsPanel.AutoScroll = true;
            this.fieldsPanel.Location = new System.Drawing.Point(276, 34);
            this.fieldsPanel.Size = new System.Drawing.Size(800, 598);
            this.AddField("Map name", this.mapNameBox, 0, 0, 32);
            this.AddField("Map description", this.mapDescriptionBox, 0, 1, 128);
            for (int i = 0; i < 8; i++)
            {
                this.nameBoxes[i] = new System.Windows.Forms.TextBox();
                this.descriptionBoxes[i] = new System.Windows.Forms.TextBox();
                this.AddField("Name " + (i + 1), this.nameBoxes[i], 0, i + 2, 32);
                this.AddField("Description " + (i + 1), this.descriptionBoxes[i], 1, i + 2, 128);
            }
            this.AddField("Scenario", this.scenarioBox, 0, 10, 256);
            this.lockedBox.Minimum = this.teamOptionsBox.Minimum = int.MinValue;
            this.lockedBox.Maximum = this.teamOptionsBox.Maximum = int.MaxValue;
            this.AddField("Locked", this.lockedBox, 0, 11, 0);
            this.AddField("Team options", this.teamOptionsBox, 1, 11, 0);
            //
            // MainForm
            //
            this.ClientSize = new System.Drawing.Size(1084, 662);
            this.Controls.Add(this.fieldsPanel);
            this.Controls.Add(this.imageBox);
            this.Controls.Add(this.slotList);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Text = "Menu Menu Menu";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Places a labelled field in column 0 (name side) or 1 (description side) of row row.
        /// </summary>
        private void AddField(string label, System.Windows.Forms.Control field, int column, int row, int maxLength)
        {
            int x = column == 0 ? 0 : 300, y = 4 + row * 30;
            this.fieldsPanel.Controls.Add(new System.Windows.Forms.Label { Text = label, Location = new System.Drawing.Point(x, y + 3), Size = new System.Drawing.Size(95, 20) });
            field.Location = new System.Drawing.Point(x + 95, y);
            field.Width = column == 1 ? 380 : row < 2 || row == 10 ? 600 : 195;
            if (field is System.Windows.Forms.TextBox textBox) textBox.MaxLength = maxLength;
            this.fieldsPanel.Controls.Add(field);
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton openButton;
        internal System.Windows.Forms.ToolStripComboBox layoutBox;
        private System.Windows.Forms.ToolStripButton saveSlotButton;
        private System.Windows.Forms.ToolStripButton saveAllButton;
        private System.Windows.Forms.ToolStripButton duplicateButton;
        private System.Windows.Forms.ToolStripButton deleteButton;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        internal System.Windows.Forms.ListBox slotList;
        internal System.Windows.Forms.PictureBox imageBox;
        private System.Windows.Forms.Panel fieldsPanel;
        internal System.Windows.Forms.TextBox mapNameBox;
        internal System.Windows.Forms.TextBox mapDescriptionBox;
        internal System.Windows.Forms.TextBox[] nameBoxes;
        internal System.Windows.Forms.TextBox[] descriptionBoxes;
        internal System.Windows.Forms.TextBox scenarioBox;
        internal System.Windows.Forms.NumericUpDown lockedBox;
        internal System.Windows.Forms.NumericUpDown teamOptionsBox;
    }
}
