/*
 * Loads a sound's raw data by following three index tables. The starting index comes from the
 * selected tag's meta, and the tables themselves are read from a second tag found by type and
 * path. Each table entry supplies the index and count used in the next table, and the last table
 * lists offset/size pairs whose bytes are copied into rawChunks. A missing external file aborts
 * the load with rawChunks empty and Loaded false.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Dark
{
    public class SoundData : RawDataHandler
    {
        public int sndType;
        public int sndPermIndex;
        public int sndPermChunkCount;
        public int sndPermReflex;

        public int sndChoiceIndex;
        public int sndChoiceChunkCount;
        public int sndChoiceReflex;

        public int sndRawIndex;
        public int sndRawChunkCount;
        public int sndRawReflex;

        public SoundData(Map map)
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));
            Tag SndTag = map.tags.tagsList[map.tags.FindTagIndexByTypeAndPath("ugh!", "i've got a lovely bunch of coconuts")];

            // At meta +4 come a type byte, three skipped bytes, a 16-bit index into the first
            // table and a one-byte count.
            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + 4;
            sndType = br.ReadByte();
            br.BaseStream.Position += 3;
            sndPermIndex = br.ReadInt16();
            sndPermChunkCount = br.ReadByte();

            br.BaseStream.Position = SndTag.MetaOffset + 36;
            // Each table pointer becomes a file offset by subtracting secondaryMagic.
            sndPermReflex = br.ReadInt32() - map.index.secondaryMagic;

            // First-table entries are 12 bytes, and the next level's 16-bit index and count sit at
            // +8.
            br.BaseStream.Position = sndPermReflex + sndPermIndex * 12 + 8;
            sndChoiceIndex = br.ReadInt16();
            sndChoiceChunkCount = br.ReadInt16();

            br.BaseStream.Position = SndTag.MetaOffset + 44;
            sndChoiceReflex = br.ReadInt32() - map.index.secondaryMagic;

            // Second-table entries are 16 bytes, with the raw index and count at +12.
            br.BaseStream.Position = sndChoiceReflex + sndChoiceIndex * 16 + 12;
            sndRawIndex = br.ReadInt16();
            sndRawChunkCount = br.ReadInt16();

            br.BaseStream.Position = SndTag.MetaOffset + 68;
            sndRawReflex = br.ReadInt32() - map.index.secondaryMagic;

            for (int i = 0; i < sndRawChunkCount; i++)
            {
                // Raw entries are 12 bytes counted from sndRawIndex. Example: reflex 5000, index
                // 3, i = 1 gives 5000 + 36 + 12 = 5048.
                br.BaseStream.Position = sndRawReflex + sndRawIndex * 12 + i * 12;
                RawDataChunk chunk = new RawDataChunk();
                chunk.Offset = br.ReadInt32();
                chunk.Size = br.ReadInt32();
                // A zero or negative size ends the loop early; chunks read before it are kept, and
                // Loaded is still set true.
                if (chunk.Size <= 0) break;

                RawData.ParseSPointer(ref chunk.Offset, ref chunk.rawLocation);
                if (chunk.rawLocation == RawLocations.Internal)
                {
                    br.BaseStream.Position = chunk.Offset;
                    chunk.MS = new System.IO.MemoryStream(br.ReadBytes(chunk.Size));
                }
                else
                {
                    System.IO.FileStream fs = Globals.returnStreamFromType(chunk.rawLocation);
                    // A missing external file discards every chunk read so far and reports the
                    // error instead of loading partially.
                    if (fs == null)
                    {
                        br.Close();
                        rawChunks.Clear();
                        Loaded = false;
                        Globals.PerformExternalMapNotFoundError();
                        return;
                    }
                    System.IO.BinaryReader br2 = new System.IO.BinaryReader(fs);
                    br2.BaseStream.Position = chunk.Offset;
                    chunk.MS = new System.IO.MemoryStream(br2.ReadBytes(chunk.Size));
                    br2.Close();
                }
                rawChunks.Add(chunk);
            }
            br.Close();
            Loaded = true;
        }
    }
}
