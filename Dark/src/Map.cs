using System;
using System.Windows.Forms;
using System.IO;

namespace Dark
{
	public class Map
	{
		public string path;
		public Header header;
		public Index index;
		public Tags tags;
		public Strings strings;
		public BitmapSpecific bitm;
		public RawData rawData;
		public Sbsp sbsp;
		public References refs;
		public EntReader entReader;
		public UnicodeSpecific unic;
		public SoundSpecific snd_;
		public LightmapEditor ltmp;
		public ModelViewer mode;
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
			BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

			UpdateProgress("Initializing...", 1);
			bitm = new BitmapSpecific(this);
			rawData = new RawData(this);
			refs = new References(this);
			entReader = new EntReader(this);
			unic = new UnicodeSpecific(this);
			snd_ = new SoundSpecific(this);
			ltmp = new LightmapEditor(this);
			mode = new ModelViewer(this);

			UpdateProgress("Reading Header...", 2);
			header = new Header(this, br);

			UpdateProgress("Reading Index...", 3);
			index = new Index(this, br);

			UpdateProgress("Reading Tags...", 4);
			tags = new Tags(this, br);
			// Sbsp rewrites the sbsp and ltmp tags' meta offsets and sizes.
			sbsp = new Sbsp(this, br);

			UpdateProgress("Reading Strings...", 5);
			strings = new Strings(this, br);

			br.Close();
		}

		/// <summary>
		/// Saves size bytes of the map from offset to a file the user picks.
		/// </summary>
		public void TempExtract(int offset, int size)
		{
			SaveFileDialog s = new SaveFileDialog();
			s.Filter = "All Files (*.*)|*.*";
			if (s.ShowDialog() == DialogResult.Cancel) return;
			BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
			br.BaseStream.Position = offset;
			byte[] data = br.ReadBytes(size);
			br.Close();
			File.WriteAllBytes(s.FileName, data);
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
