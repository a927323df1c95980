using System;
using System.Windows.Forms;

namespace Dark
{
	/// <summary>
	/// The MDI parent: one MapForm per open map, sharing the status strip's progress controls.
	/// </summary>
	public partial class Form1 : Form
	{
		public Form1()
		{
			InitializeComponent();
			Globals.Load();
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (openDlg.ShowDialog() == DialogResult.Cancel) return;
			foreach (string path in openDlg.FileNames) OpenMap(path);
		}

		/// <summary>
		/// Opens a map in a new window, which starts with the cloner memory every other window
		/// holds, so a node's index is the same in all of them.
		/// </summary>
		public MapForm OpenMap(string path)
		{
			MapForm frm = new MapForm(path, toolStripProgressBar1, toolStripStatusLabel1);
			frm.MdiParent = this;
			foreach (TreeNode node in Globals.clonerMemoryNodes)
				frm.tv4.Nodes.Add((TreeNode)node.Clone());
			frm.Show();
			return frm;
		}

		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			Globals.Save();
		}
	}
}
