/*
 * Loads the raw data blocks of the selected ltmp tag. It finds each sbsp entry whose lightmap
 * refers to that tag and reads the entry's block table from the map file. Each block is then
 * copied into memory, either from the map itself or from an external file.
 */
using System.IO;
using System.Windows.Forms;

namespace Dark
{
    public class LightMapData : RawDataHandler
    {
        /// <summary>
        /// Index of the last matching sbsp entry. It stays -1 if none matches; in that case no
        /// chunks are added and Loaded is still set true.
        /// </summary>
        public int bspIndx = -1;
        public LightMapData(Map map)
        {
            BinaryReader br = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            for (int i = 0; i < map.sbsp.sbspInfoList.Length; i++)
            {
                if (map.sbsp.sbspInfoList[i].lightmap.Ident == map.tags.tagsList[map.tags.selectedIndex].Ident)
                {
                    bspIndx = i;
                    // Reads a pointer stored in the tag's meta and turns it into a file position
                    // by subtracting that entry's Magic. The block count and table pointer sit 64
                    // bytes past that position.
                    br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + 0x80 + 4;
                    br.BaseStream.Position = br.ReadInt32() - map.sbsp.sbspInfoList[i].Magic + 64;
                    int dataCount = br.ReadInt32(), dataOffset = br.ReadInt32() - map.sbsp.sbspInfoList[i].Magic;

                    // Table entries are 56 bytes apart, with offset and size at byte 12; for j = 2
                    // the pair is read at dataOffset + 124. PointerOffset stores that spot
                    // relative to the tag's meta start.
                    for (int j = 0; j < dataCount; j++)
                    {
                        RawDataChunk rdc = new RawDataChunk();
                        rdc.PointerOffset = dataOffset + j*56 + 12 - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;
                        br.BaseStream.Position = dataOffset + j*56 + 12;
                        rdc.Offset = br.ReadInt32();
                        rdc.Size = br.ReadInt32();
                        // An offset of -1 still adds the chunk to the list, but with no data.
                        if (rdc.Offset != -1)
                        {
                            RawData.ParseSPointer(ref rdc.Offset, ref rdc.rawLocation);

                            if (rdc.rawLocation == RawLocations.Internal)
                            {
                                br.BaseStream.Position = rdc.Offset;
                                rdc.MS = new MemoryStream(br.ReadBytes(rdc.Size));
                            }
                            else
                            {
                                FileStream fs = Globals.returnStreamFromType(rdc.rawLocation);
                                // A missing external file stops the whole load: chunks are
                                // cleared, Loaded is set false and the user is shown a message.
                                if (fs == null) { br.Close(); rawChunks.Clear(); Loaded = false; Globals.PerformExternalMapNotFoundError(); return; }
                                BinaryReader br2 = new BinaryReader(fs);
                                br2.BaseStream.Position = rdc.Offset;
                                rdc.MS = new MemoryStream(br2.ReadBytes(rdc.Size));
                                br2.Close();
                            }
                        }
                        rawChunks.Add(rdc);
                    }
                }
            }
            br.Close();
            Loaded = true;
        }
    }
}
