/*
 * Turns the raw chunks now held by map.rawData.rdh into an audio file by writing a fixed header
 * template and then every chunk's bytes in list order. LoadSelectedSound writes this to a cache
 * path from Globals and opens it with a DirectX Audio object kept in aud. ExtractSelectedSound
 * writes the same bytes to a path the caller chooses. Both read the chunks as they stand, so the
 * sound's raw data must be loaded first.
 */
using System.Windows.Forms;
using System.IO;
using Microsoft.DirectX.AudioVideoPlayback;

namespace Dark
{
    public class SoundSpecific
    {
        public Map map;
        /// <summary>
        /// File that each loaded sound is written to before it is opened for playing.
        /// </summary>
        public string audPath;
        /// <summary>
        /// Player for the last loaded sound. It is null before any load and after a failed one.
        /// </summary>
        public Audio aud;

        public SoundSpecific(Map map)
        {
            this.map = map;
            this.audPath = Globals.returnSoundCachePath();
        }
        //returns false if couldn't be loaded, true if successful
        public bool LoadSelectedSound(int type)
        {
            // The previous player is disposed before the cache file is recreated below with
            // FileMode.Create.
            if (aud != null)
            {
                aud.Dispose();
                aud = null;
            }
            BinaryWriter trackWriter = new BinaryWriter(new FileStream(audPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
            // type 0 writes the mono template and 1 writes the stereo one. Any other value writes
            // no header, only the raw bytes.
            switch (type)
            {
                case 0:
                    {
                        byte[] headerTemplateMono = new byte[] { 82, 73, 70, 70, 0x64, 0x30, 0x00, 0x00, 87, 65, 86, 69, 102, 109, 116, 32, 0x14, 0x00, 0x00, 0x00, 0x69, 0x00, 1, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x22, 0x56, 0x00, 0x00, 0x24, 0x00, 0x04, 0x00, 0x02, 0x00, 0x40, 0x00, 100, 97, 116, 97, 0x38, 0x30, 0x00, 0x00 };
                        trackWriter.Write(headerTemplateMono);
                    }
                    break;
                case 1:
                    {
                        byte[] headerTemplateStereo = new byte[] { 82, 73, 70, 70, 0x80, 0x44, 0x00, 0x00, 87, 65, 86, 69, 102, 109, 116, 32, 0x14, 0x00, 0x00, 0x00, 0x69, 0x00, 2, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x48, 0x00, 0x04, 0x00, 0x02, 0x00, 0x40, 0x00, 100, 97, 116, 97, 0x54, 0x44, 0x00, 0x00 };
                        trackWriter.Write(headerTemplateStereo);
                    }
                    break;
            }
            // Chunks are appended in list order with nothing between them.
            foreach (RawDataChunk rdc in map.rawData.rdh.rawChunks)
                trackWriter.Write(rdc.MS.ToArray());

            // The file is closed before Audio opens it, so the whole track is on disk first.
            trackWriter.Close();

            // Any exception from opening the file counts as a failed load: the player is cleared,
            // the cache path is fetched again, and false is returned.
            try
            {
                aud = new Audio(audPath);
            }
            catch
            {
                aud = null;
                audPath = Globals.returnSoundCachePath();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the same bytes as LoadSelectedSound, but to writePath instead of the cache.
        /// FileMode.Create replaces any file already there, and nothing is played.
        /// </summary>
        public void ExtractSelectedSound(string writePath, int type)
        {
            BinaryWriter Extractor = new BinaryWriter(new FileStream(writePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite));
            switch (type)
            {
                case 0:
                    {
                        byte[] headerTemplateMono = new byte[] { 82, 73, 70, 70, 0x64, 0x30, 0x00, 0x00, 87, 65, 86, 69, 102, 109, 116, 32, 0x14, 0x00, 0x00, 0x00, 0x69, 0x00, 1, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x22, 0x56, 0x00, 0x00, 0x24, 0x00, 0x04, 0x00, 0x02, 0x00, 0x40, 0x00, 100, 97, 116, 97, 0x38, 0x30, 0x00, 0x00 };
                        Extractor.Write(headerTemplateMono);
                    }
                    break;
                case 1:
                    {
                        byte[] headerTemplateStereo = new byte[] { 82, 73, 70, 70, 0x80, 0x44, 0x00, 0x00, 87, 65, 86, 69, 102, 109, 116, 32, 0x14, 0x00, 0x00, 0x00, 0x69, 0x00, 2, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x44, 0xAC, 0x00, 0x00, 0x48, 0x00, 0x04, 0x00, 0x02, 0x00, 0x40, 0x00, 100, 97, 116, 97, 0x54, 0x44, 0x00, 0x00 };
                        Extractor.Write(headerTemplateStereo);
                    }
                    break;
            }
            foreach (RawDataChunk rdc in map.rawData.rdh.rawChunks)
                Extractor.Write(rdc.MS.ToArray());

            Extractor.Close();
        }
    }
}
