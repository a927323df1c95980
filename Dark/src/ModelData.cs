/*
 * Loads a model tag's raw data into memory by reading two chunk pointer tables from the selected
 * tag's meta, one after the other. For each entry it reads an offset and size, resolves where that
 * offset points, and copies that many bytes into a MemoryStream added to rawChunks. The bytes come
 * from the open map file or from a stream Globals returns for an external location. Loaded becomes
 * true only after both tables finish; a missing external file leaves rawChunks empty and Loaded
 * false.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Dark
{
    public class ModelData : RawDataHandler
    {
        public Map map;

        public ModelData(Map map)
        {
            this.map = map;
            // This reader is closed both at the end of the constructor and before each early
            // return.
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.FileStream(map.path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite));
            // The first table header sits 36 bytes into the meta: a count, then a pointer that
            // becomes a file offset once secondaryMagic is subtracted.
            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + 36;
            int ChunkCount = br.ReadInt32();
            int ChunkPointerTablePointer = br.ReadInt32() - map.index.secondaryMagic;

            for (int i = 0; i < ChunkCount; i++)
            {
                RawDataChunk chunk = new RawDataChunk();
                // Entries are 92 bytes with the offset/size pair at byte 56, and PointerOffset is
                // kept relative to the tag's meta. Example: table at 1000, meta at 800, i = 2
                // gives 1000 + 184 + 56 - 800 = 440, read from 800 + 440 = 1240.
                chunk.PointerOffset = ChunkPointerTablePointer + (i * 92) + 56 - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + chunk.PointerOffset;
                chunk.Offset = br.ReadInt32();
                chunk.Size = br.ReadInt32();

                // After this call, chunk.Offset is used as a position within whichever file
                // rawLocation names.
                RawData.ParseSPointer(ref chunk.Offset, ref chunk.rawLocation);
                if (chunk.rawLocation == RawLocations.Internal)
                {
                    br.BaseStream.Position = chunk.Offset;
                    chunk.MS = new System.IO.MemoryStream(br.ReadBytes(chunk.Size));
                }
                else
                {
                    System.IO.FileStream fs = Globals.returnStreamFromType(chunk.rawLocation);
                    // Without the external file the whole load fails: chunks gathered so far,
                    // including any from the first table, are dropped before the error is
                    // reported.
                    if (fs == null)
                    {
                        rawChunks.Clear();
                        Loaded = false;
                        Globals.PerformExternalMapNotFoundError();
                        br.Close();
                        return;
                    }
                    System.IO.BinaryReader br2 = new System.IO.BinaryReader(fs);
                    br2.BaseStream.Position = chunk.Offset;
                    chunk.MS = new System.IO.MemoryStream(br2.ReadBytes(chunk.Size));
                    // Closing this reader also closes the stream returned for that location,
                    // which is opened anew for each chunk.
                    br2.Close();
                }
                rawChunks.Add(chunk);
            }

            // The second table header is at meta offset 116 and is read the same way as the first.
            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + 116;
            ChunkCount = br.ReadInt32();
            ChunkPointerTablePointer = br.ReadInt32() - map.index.secondaryMagic;

            for (int i = 0; i < ChunkCount; i++)
            {
                RawDataChunk chunk = new RawDataChunk();
                // Here entries are 88 bytes with the offset/size pair at byte 52, again stored
                // relative to the meta offset.
                chunk.PointerOffset = ChunkPointerTablePointer + (i * 88) + 52 - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + chunk.PointerOffset;
                chunk.Offset = br.ReadInt32();
                chunk.Size = br.ReadInt32();

                RawData.ParseSPointer(ref chunk.Offset, ref chunk.rawLocation);
                if (chunk.rawLocation == RawLocations.Internal)
                {
                    br.BaseStream.Position = chunk.Offset;
                    chunk.MS = new System.IO.MemoryStream(br.ReadBytes(chunk.Size));
                }
                else
                {
                    System.IO.FileStream fs = Globals.returnStreamFromType(chunk.rawLocation);
                    if (fs == null)
                    {
                        rawChunks.Clear();
                        Loaded = false;
                        Globals.PerformExternalMapNotFoundError();
                        br.Close();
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
