using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// WinForms state (Globals, Application.OpenForms, modal dialogs) is shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dark.Tests
{
	/// <summary>
	/// Drives MapForm as a user does: opens maps in a Form1, calls its handlers, finds the meta
	/// view's controls, answers its dialogs. Also writes the metas and plugins the meta-editor,
	/// reference and transfer tests read.
	/// </summary>
	static class MetaDriver
	{
		static MetaDriver()
		{
			// The plugins ship next to the test assembly; settings go to a temporary folder.
			EntReader.entFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "Ent") + Path.DirectorySeparatorChar;
			Globals.folder = Path.Combine(Path.GetTempPath(), "DarkTests-settings-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Globals.sav = Globals.folder + "Settings.cfg";
		}

		public static Form1 Main()
		{
			Form1 main = new Form1();
			main.Show();
			return main;
		}

		public static MapForm Open(string path, out Form1 main)
		{
			main = Main();
			return main.OpenMap(path);
		}

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		public static object Call(object o, string method, params object[] args)
		{
			MethodInfo m = o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (args.Length == 0 && m.GetParameters().Length == 2) args = new object[] { null, EventArgs.Empty };
			return m.Invoke(o, args);
		}

		/// <summary>Selects the tag and shows the parsed meta view.</summary>
		public static Panel Parsed(MapForm f, int tagIndex)
		{
			f.TreeviewTagSelected(tagIndex);
			Call(f, "parsedBtn_Click");
			return Get<Panel>(f, "pluginpanel");
		}

		/// <summary>The edit box of the field labelled name (each node adds: kind, box, name).</summary>
		public static Control Box(Control parent, string name)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Label && c.Text == name) return parent.Controls[parent.Controls.IndexOf(c) - 1];
				Control inner = c is Panel ? Box(c, name) : null;
				if (inner != null) return inner;
			}
			return null;
		}

		/// <summary>
		/// Runs act on the first open form of which match is true once it shows, and again every tenth
		/// of a second until it closes (an answer the form was not ready for is lost).
		/// </summary>
		public static void WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			Timer t = new Timer { Interval = 100 };
			Form shown = null;
			t.Tick += (s, e) =>
			{
				if (shown == null)
				{
					shown = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
					if (shown == null) return;
					shown.VisibleChanged += (a, b) => t.Stop();
				}
				act(shown);
			};
			t.Start();
		}

		/// <summary>Clicks the button with text answer in the next message box.</summary>
		public static void Answer(string answer)
		{
			WhenShown(x => x.GetType().Name.Contains("MessageBox"), f => Buttons(f).First(b => b.Text.Replace("&", "") == answer).PerformClick());
		}

		static System.Collections.Generic.IEnumerable<Button> Buttons(Control c)
		{
			foreach (Control k in c.Controls)
			{
				if (k is Button) yield return (Button)k;
				foreach (Button b in Buttons(k)) yield return b;
			}
		}

		public static void Put(byte[] meta, int at, int value) { BitConverter.GetBytes(value).CopyTo(meta, at); }
		public static void Put(byte[] meta, int at, short value) { BitConverter.GetBytes(value).CopyTo(meta, at); }

		/// <summary>A reversed type code and an ident, as a tag reference stores them.</summary>
		public static void PutRef(byte[] meta, int at, string type, int ident)
		{
			char[] c = type.ToCharArray();
			Array.Reverse(c);
			System.Text.Encoding.ASCII.GetBytes(c).CopyTo(meta, at);
			Put(meta, at + 4, ident);
		}

		/// <summary>A string ID: index, zero, length.</summary>
		public static void PutString(byte[] meta, int at, TestMap t, int index)
		{
			Put(meta, at, (short)index);
			meta[at + 2] = 0;
			meta[at + 3] = (byte)t.Strings[index].Length;
		}

		/// <summary>
		/// Fills a bitm of 400 bytes, after Layout: its bitmap block (+68) holds one 116-byte entry
		/// per width at +120, height half the width, no raw data.
		/// </summary>
		public static void FillBitm(TestMap t, TestMap.Entry e, params int[] widths)
		{
			Put(e.Meta, 68, widths.Length);
			Put(e.Meta, 72, t.Pointer(e.MetaOffset + 120));
			for (int i = 0; i < widths.Length; i++)
			{
				int at = 120 + i * 116;
				Put(e.Meta, at + 4, (short)widths[i]);
				Put(e.Meta, at + 6, (short)(widths[i] / 2));
				Put(e.Meta, at + 28, -1);
			}
		}

		/// <summary>Writes a plugin file for type into the plugin folder; dispose to delete it.</summary>
		public static IDisposable Plugin(string type, string fields)
		{
			string path = EntReader.entFolder + type + ".ent";
			File.WriteAllText(path, "<plugin class=\"" + type + "\" author=\"tests\" version=\"1\">\n" + fields + "\n</plugin>\n");
			return new Deleter(path);
		}

		class Deleter : IDisposable
		{
			string path;
			public Deleter(string path) { this.path = path; }
			public void Dispose() { File.Delete(path); }
		}

		public static int ReadInt(string path, long at)
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				br.BaseStream.Position = at;
				return br.ReadInt32();
			}
		}

		public static short ReadShort(string path, long at)
		{
			return (short)(ReadInt(path, at) & 0xFFFF);
		}
	}
}
