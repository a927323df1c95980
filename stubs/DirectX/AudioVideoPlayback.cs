// Stand-in for Managed DirectX 1.1's Microsoft.DirectX.AudioVideoPlayback: no sound device.
// Audio opens the file it is given (a missing file fails) and reads its duration from the WAV
// header; play, pause and stop change only its state.
using System;
using System.IO;
using System.Text;

namespace Microsoft.DirectX.AudioVideoPlayback
{
	public class Audio : IDisposable
	{
		/// <summary>
		/// "Stopped", "Running" or "Paused".
		/// </summary>
		public string State { get; private set; } = "Stopped";

		/// <summary>
		/// Length in seconds: the size of the "data" chunk over the bytes per second of "fmt ".
		/// </summary>
		public double Duration;

		public Audio(string fileName)
		{
			using (BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				if (Encoding.ASCII.GetString(br.ReadBytes(4)) != "RIFF") throw new DirectXException("Not a RIFF file.");
				br.BaseStream.Position = 12;
				int bytesPerSecond = 0;
				while (br.BaseStream.Position + 8 <= br.BaseStream.Length)
				{
					string id = Encoding.ASCII.GetString(br.ReadBytes(4));
					int size = br.ReadInt32();
					long next = br.BaseStream.Position + size;
					if (id == "fmt ")
					{
						br.BaseStream.Position += 8;
						bytesPerSecond = br.ReadInt32();
					}
					else if (id == "data")
					{
						if (bytesPerSecond > 0) Duration = (double)size / bytesPerSecond;
						break;
					}
					br.BaseStream.Position = next;
				}
			}
		}

		public void Play() { State = "Running"; }

		public void Pause() { State = "Paused"; }

		public void Stop() { State = "Stopped"; }

		public void Dispose() { State = "Stopped"; }
	}
}
