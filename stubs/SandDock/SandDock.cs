// Stand-in for the commercial docking library TD.SandDock, which no registry serves: plain
// WinForms controls with only the members Dark's code and designer use. No floating or
// docking by drag; a DocumentContainer shows one document at a time under a strip of tabs.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TD.SandDock
{
	/// <summary>
	/// The manager of a form's docks; the stand-in only sits in the form's components.
	/// </summary>
	public class SandDockManager : Component
	{
		public SandDockManager() { }

		public SandDockManager(IContainer container)
		{
			container.Add(this);
		}
	}

	/// <summary>
	/// A dock at a side of the form holding DockControls.
	/// </summary>
	public class DockContainer : Panel
	{
	}

	/// <summary>
	/// A window of a dock or a document of a DocumentContainer.
	/// </summary>
	public class DockControl : Panel
	{
		/// <summary>
		/// Shows this window; in a DocumentContainer it becomes the active document.
		/// </summary>
		public void Activate()
		{
			if (Parent is DocumentContainer documents)
				documents.ActiveDocument = this;
			else
			{
				Visible = true;
				BringToFront();
			}
		}
	}

	public class ActiveDocumentEventArgs : EventArgs
	{
	}

	public delegate void ActiveDocumentEventHandler(object sender, ActiveDocumentEventArgs e);

	/// <summary>
	/// Holds documents (DockControls), shows the active one and a tab for each.
	/// </summary>
	public class DocumentContainer : Panel
	{
		private readonly ToolStrip tabs = new ToolStrip();
		private DockControl activeDocument;

		public event ActiveDocumentEventHandler ActiveDocumentChanged;

		public DocumentContainer()
		{
			tabs.Dock = DockStyle.Top;
			tabs.GripStyle = ToolStripGripStyle.Hidden;
			Controls.Add(tabs);
		}

		public DockControl[] Documents
		{
			get
			{
				var list = new System.Collections.Generic.List<DockControl>();
				foreach (Control c in Controls)
					if (c is DockControl d) list.Add(d);
				return list.ToArray();
			}
		}

		/// <summary>
		/// The document shown; setting another one shows it, hides the rest and raises
		/// ActiveDocumentChanged.
		/// </summary>
		public DockControl ActiveDocument
		{
			get { return activeDocument; }
			set
			{
				if (value == activeDocument) return;
				activeDocument = value;
				foreach (DockControl d in Documents)
					d.Visible = d == value;
				foreach (ToolStripButton b in tabs.Items)
					b.Checked = b.Tag == value;
				if (value != null) value.BringToFront();
				ActiveDocumentChanged?.Invoke(this, new ActiveDocumentEventArgs());
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is DockControl d)
			{
				d.Dock = DockStyle.Fill;
				d.Visible = d == activeDocument;
				ToolStripButton tab = new ToolStripButton(d.Text) { Tag = d };
				tab.Click += (s, a) => d.Activate();
				d.TextChanged += (s, a) => tab.Text = d.Text;
				tabs.Items.Add(tab);
				tabs.SendToBack();
			}
		}
	}
}
