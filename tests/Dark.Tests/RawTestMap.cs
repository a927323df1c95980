using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Dark.Tests
{
	/// <summary>
	/// A TestMap with the raw-data tags: bitmaps, sounds, a lightmap with its scenario and bsp,
	/// models, and strings in the first language. Metas that hold pointers are filled when the
	/// map is written, once the layout is known.
	/// </summary>
	public class RawTestMap : TestMap
	{
		public struct Bmp
		{
			public int Width, Height, Format, Flags, Pointer, Size;
		}

		List<Action> fills = new List<Action>();
		List<string> uniStrings;

		public new string Write(string path = null)
		{
			Layout();
			foreach (Action f in fills) f();
			path = base.Write(path);
			if (uniStrings != null) WriteUnicode(path);
			return path;
		}

		/// <summary>Appends bytes to the internal raw data; returns their file offset.</summary>
		public int AddRaw(byte[] data)
		{
			int offset = RawOffset + Raw.Length;
			Raw = Raw.Concat(data).ToArray();
			return offset;
		}

		static void Put(byte[] meta, int at, params object[] values)
		{
			BinaryWriter bw = new BinaryWriter(new MemoryStream(meta));
			bw.BaseStream.Position = at;
			foreach (object v in values)
				if (v is short) bw.Write((short)v); else if (v is byte) bw.Write((byte)v); else bw.Write((int)v);
		}

		/// <summary>A bitm tag, one 116-byte entry per bitmap with only the first raw slot used.</summary>
		public Entry AddBitmap(string path, params Bmp[] bitmaps)
		{
			Entry e = Add("bitm", path, new byte[76 + 116 * bitmaps.Length]);
			fills.Add(() =>
			{
				Put(e.Meta, 68, bitmaps.Length, Pointer(e.MetaOffset + 76));
				for (int i = 0; i < bitmaps.Length; i++)
				{
					int at = 76 + 116 * i;
					Encoding.ASCII.GetBytes("bitm").CopyTo(e.Meta, at);
					Put(e.Meta, at + 4, (short)bitmaps[i].Width, (short)bitmaps[i].Height, (short)1, (short)0, (short)bitmaps[i].Format, (short)bitmaps[i].Flags);
					Put(e.Meta, at + 28, bitmaps[i].Pointer, -1, -1, -1, -1, -1, bitmaps[i].Size);
				}
			});
			return e;
		}

		/// <summary>A snd! tag of the given type and the sound tables' ugh! tag, one chunk per (pointer, size).</summary>
		public Entry AddSound(string path, byte type, params int[] pointersAndSizes)
		{
			Entry e = Add("snd!", path, new byte[16]);
			Put(e.Meta, 4, type, (byte)0, (byte)0, (byte)0, (short)0, (byte)1);
			Entry ugh = Add("ugh!", "i've got a lovely bunch of coconuts", new byte[108 + 6 * pointersAndSizes.Length]);
			fills.Add(() =>
			{
				int m = ugh.MetaOffset;
				Put(ugh.Meta, 36, Pointer(m + 80));
				Put(ugh.Meta, 44, Pointer(m + 92));
				Put(ugh.Meta, 68, Pointer(m + 108));
				Put(ugh.Meta, 80 + 8, (short)0, (short)1);
				Put(ugh.Meta, 92 + 12, (short)0, (short)(pointersAndSizes.Length / 2));
				for (int i = 0; i < pointersAndSizes.Length; i += 2)
					Put(ugh.Meta, 108 + i * 6, pointersAndSizes[i], pointersAndSizes[i + 1]);
			});
			return e;
		}

		public const int BspMagic = 0x02000000;

		/// <summary>
		/// A scnr (the scenario) with one bsp entry, the sbsp block holding the lightmap and its
		/// palettes (each 256 x r, g, b, a), and the ltmp tag. Returns the ltmp tag.
		/// </summary>
		public Entry AddLightmap(params byte[][] palettes)
		{
			Entry scnr = Add("scnr", "scenarios\\multi\\test\\test", new byte[604]);
			ScenarioID = scnr.Ident;
			Entry sbsp = Add("sbsp", "scenarios\\multi\\test\\bsp", new byte[232 + 1024 * palettes.Length]);
			Entry ltmp = Add("ltmp", "scenarios\\multi\\test\\bsp_lightmap", new byte[16]);
			for (int p = 0; p < palettes.Length; p++) palettes[p].CopyTo(sbsp.Meta, 232 + 1024 * p);
			fills.Add(() =>
			{
				int b = sbsp.MetaOffset;
				Put(scnr.Meta, 528, 1, Pointer(scnr.MetaOffset + 536));
				Put(scnr.Meta, 536, b, sbsp.Meta.Length, b + BspMagic, 0, 0, sbsp.Ident, 0, ltmp.Ident);
				Put(sbsp.Meta, 8, b + 16 + BspMagic);
				Put(sbsp.Meta, 16 + 128, 1, b + 152 + BspMagic);
				Put(sbsp.Meta, 152 + 8, palettes.Length, b + 232 + BspMagic);
			});
			return ltmp;
		}

		/// <summary>A mode tag with one chunk in each of its two raw tables.</summary>
		public Entry AddModel(string path, int pointer1, int size1, int pointer2, int size2)
		{
			Entry e = Add("mode", path, new byte[128 + 92 + 88]);
			fills.Add(() =>
			{
				Put(e.Meta, 36, 1, Pointer(e.MetaOffset + 128));
				Put(e.Meta, 116, 1, Pointer(e.MetaOffset + 220));
				Put(e.Meta, 128 + 56, pointer1, size1);
				Put(e.Meta, 220 + 52, pointer2, size2);
			});
			return e;
		}

		/// <summary>
		/// Strings of the first language: its index goes in the raw data, its table fills the
		/// unicode block; the other languages are empty, just after it.
		/// </summary>
		public void AddUnicode(params string[] strings)
		{
			uniStrings = strings.ToList();
			int rel = 0;
			byte[] index = new byte[strings.Length * 8];
			for (int i = 0; i < strings.Length; i++)
			{
				Put(index, i * 8, (short)i, (byte)0, (byte)0, rel);
				rel += strings[i].Length + 1;
			}
			uniIndex = AddRaw(index);
		}

		int uniIndex;

		void WriteUnicode(string path)
		{
			using (BinaryWriter bw = new BinaryWriter(new FileStream(path, FileMode.Open)))
			{
				byte[] table = Encoding.ASCII.GetBytes(string.Join("\0", uniStrings) + "\0");
				bw.Seek(Tags[0].MetaOffset + 400, SeekOrigin.Begin);
				bw.Write(uniStrings.Count); bw.Write(table.Length); bw.Write(uniIndex); bw.Write(UnicodeOffset);
				for (int l = 1; l < 8; l++)
				{
					bw.Seek(Tags[0].MetaOffset + 400 + 28 * l + 8, SeekOrigin.Begin);
					bw.Write(StrangeOffset); bw.Write(StrangeOffset);
				}
				bw.Seek(UnicodeOffset, SeekOrigin.Begin);
				bw.Write(table);
			}
		}

		/// <summary>A shown MapForm on the map, with the tag at index selected and the raw-data document active.</summary>
		public static MapForm OpenRawPanel(string path, int tagIndex)
		{
			Globals.Load();
			MapForm f = new MapForm(path, new ToolStripProgressBar(), new ToolStripStatusLabel());
			f.Show();
			Application.DoEvents();
			f.TreeviewTagSelected(tagIndex);
			Field<TD.SandDock.DockControl>(f, "dockControl4").Activate();
			Application.DoEvents();
			return f;
		}

		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		public static void Call(object o, string name, params object[] args)
		{
			o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		/// <summary>Runs the action, closing every message box it shows; returns how many it closed.</summary>
		public static int DismissingMessageBoxes(Action action)
		{
			int closed = 0;
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					if (f.GetType().Name == "MessageBoxForm") { f.Close(); closed++; }
			};
			timer.Start();
			try { action(); } finally { timer.Stop(); timer.Dispose(); }
			return closed;
		}
	}
}
