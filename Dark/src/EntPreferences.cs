/*
 * The constructor copies the current Globals into the controls, and nothing reaches Globals until
 * OK copies every control back, in the same index order, and asks the map window to rebuild;
 * Cancel and the close box leave Globals as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dark
{
    /// <summary>
    /// The meta editor's preferences: which field kinds are shown (Globals.MetaEditorShownItems),
    /// the starting colour of the struct panels and the shift each struct level adds to it.
    /// OK stores them in Globals, which Globals.Save keeps, and rebuilds the map window's meta
    /// view.
    /// </summary>
    public class EntPreferences : Form
    {
        /// <summary>
        /// One name per MetaEditorShownItems index.
        /// </summary>
        static readonly string[] itemNames = {
            "Struct children", "Tag references", "IDs", "String IDs", "Hidden fields and all bitmask bits",
            "Unused", "Undefined", "Float", "Int32", "UInt32", "Int16", "UInt16", "Byte",
            "Bitmask8", "Bitmask16", "Bitmask32", "Enum8", "Enum16", "Enum32",
            "String32", "String256", "Unicode64", "Unicode256" };

        MapForm mapForm;
        CheckedListBox itemsBox;
        Button colorButton, okButton, cancelButton;
        NumericUpDown rShiftUD, gShiftUD, bShiftUD;

        public EntPreferences(MapForm mapForm)
        {
            this.mapForm = mapForm;
            // InitializeComponent must run first: it creates the controls and raises each shift
            // box's Maximum from its default of 100 to 255, and setting Value outside a
            // NumericUpDown's range throws.
            InitializeComponent();
            // Globals.MetaEditorShownItems must hold at least as many entries as itemNames, since
            // entry i backs checkbox i.
            for (int i = 0; i < itemNames.Length; i++)
                itemsBox.Items.Add(itemNames[i], Globals.MetaEditorShownItems[i]);
            colorButton.BackColor = Globals.ReflexiveStartingColor;
            rShiftUD.Value = Globals.rShift;
            gShiftUD.Value = Globals.gShift;
            bShiftUD.Value = Globals.bShift;
        }

        void InitializeComponent()
        {
            itemsBox = new CheckedListBox();
            colorButton = new Button();
            okButton = new Button();
            cancelButton = new Button();
            rShiftUD = new NumericUpDown();
            gShiftUD = new NumericUpDown();
            bShiftUD = new NumericUpDown();

            itemsBox.CheckOnClick = true;
            itemsBox.Location = new Point(12, 12);
            itemsBox.Size = new Size(220, 340);
            itemsBox.Name = "itemsBox";

            Label colorLabel = new Label();
            colorLabel.AutoSize = true;
            colorLabel.Text = "Struct colour";
            colorLabel.Location = new Point(244, 16);
            colorButton.Location = new Point(340, 12);
            colorButton.Size = new Size(60, 23);
            colorButton.Name = "colorButton";
            colorButton.Click += colorButton_Click;

            Controls.Add(itemsBox);
            Controls.Add(colorLabel);
            Controls.Add(colorButton);
            string[] shiftNames = { "Red shift", "Green shift", "Blue shift" };
            NumericUpDown[] shifts = { rShiftUD, gShiftUD, bShiftUD };
            for (int i = 0; i < shifts.Length; i++)
            {
                Label l = new Label();
                l.AutoSize = true;
                l.Text = shiftNames[i];
                l.Location = new Point(244, 50 + i * 30);
                shifts[i].Maximum = 255;
                shifts[i].Location = new Point(340, 46 + i * 30);
                shifts[i].Width = 60;
                Controls.Add(l);
                Controls.Add(shifts[i]);
            }

            okButton.Text = "OK";
            okButton.Location = new Point(244, 329);
            okButton.Name = "okButton";
            okButton.Click += okButton_Click;
            cancelButton.Text = "Cancel";
            cancelButton.Location = new Point(325, 329);
            cancelButton.DialogResult = DialogResult.Cancel;
            Controls.Add(okButton);
            Controls.Add(cancelButton);

            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(412, 364);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Meta Editor Preferences";
        }

        private void colorButton_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            // The dialog opens on the colour already chosen; the pick lives only on the button
            // until OK stores it.
            cd.Color = colorButton.BackColor;
            if (cd.ShowDialog() == DialogResult.OK) colorButton.BackColor = cd.Color;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < itemNames.Length; i++)
                Globals.MetaEditorShownItems[i] = itemsBox.GetItemChecked(i);
            Globals.ReflexiveStartingColor = colorButton.BackColor;
            Globals.rShift = (int)rShiftUD.Value;
            Globals.gShift = (int)gShiftUD.Value;
            Globals.bShift = (int)bShiftUD.Value;
            mapForm.ApplyMetaPreferences();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
