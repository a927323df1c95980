/*
 * Builds a raw test map holding one sound whose data is split across two raw chunks, and points
 * the global cache folder at a directory beside that map. It then presses the sound panel's play,
 * pause and stop buttons, checking the player's state after each press. Finally it extracts the
 * sound and checks that the file is a RIFF file whose sample data is the two chunks joined in
 * order. The original cache folder is always restored.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Dark.Tests
{
	public class SoundTests
	{
		[Fact]
		public void SoundLoadsIntoAFreshCacheFolderPlaysAndExtracts()
		{
			RawTestMap t = new RawTestMap();
			// The first chunk is bytes 0 to 99 and the second is 9, 8, 7, so the sizes 100 and 3
			// passed to AddSound match the chunk lengths.
			byte[] first = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray(), second = new byte[] { 9, 8, 7 };
			t.AddSound("sound\\test\\beep", 0, t.AddRaw(first), 100, t.AddRaw(second), 3);
			string path = t.Write();
			string oldFolder = Globals.folder;
			// Globals.folder is shared static state, so the finally block puts it back for every
			// later test.
			Globals.folder = Path.Combine(Path.GetDirectoryName(path), "cache") + Path.DirectorySeparatorChar;
			try
			{
				MapForm f = RawTestMap.OpenRawPanel(path, 1);
				Assert.True(RawTestMap.Field<Control>(f, "headerControl6").Enabled);
				// the mono header's data chunk is 0x3038 bytes at 0x5622 bytes a second
				Assert.Equal("Duration: " + (0x3038 / (double)0x5622) + " seconds", RawTestMap.Field<Label>(f, "label11").Text);
				RawTestMap.Call(f, "button17_Click", null, null);
				Assert.Equal("Running", f.map.snd_.aud.State);
				RawTestMap.Call(f, "button24_Click", null, null);
				Assert.Equal("Paused", f.map.snd_.aud.State);
				RawTestMap.Call(f, "button25_Click", null, null);
				Assert.Equal("Stopped", f.map.snd_.aud.State);

				string wav = Path.Combine(Path.GetDirectoryName(path), "beep.wav");
				f.map.snd_.ExtractSelectedSound(wav, 0);
				f.Close();
				byte[] bytes = File.ReadAllBytes(wav);
				Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
				// The extracted file has 48 bytes before the sample data, followed by the 100 + 3
				// chunk bytes.
				Assert.Equal(first.Concat(second), bytes.Skip(48));
				// The extracted file must be byte-for-byte the same as the file the player loaded
				// from audPath.
				Assert.Equal(File.ReadAllBytes(f.map.snd_.audPath), bytes);
			}
			finally { Globals.folder = oldFolder; }
		}
	}
}
