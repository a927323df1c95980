/*
 * Reads the raw data chunks of one bitmap tag from the map file into rawChunks, each tagged with
 * its bitmap number and slot number. The constructor finds the bitmap entries through the tag's
 * meta. For each slot it reads an offset and a size, and then copies those bytes either from the
 * map itself or from the external stream Globals returns for the chunk's location. Loaded is true
 * only when every slot was read.
 */
using System.Windows.Forms;
using System.IO;

namespace Dark
{
    public class BitmapData : RawDataHandler
    {
        public BitmapData(Map map, int TagIndx)
            : base()
        {
            using BinaryReader br = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

            // The bitmap count and a pointer to the bitmap entries sit at a fixed place in the
            // tag's meta. Subtracting secondaryMagic turns the stored pointer into a file offset.
            br.BaseStream.Position = map.tags.tagsList[TagIndx].MetaOffset + 68;

            int bitmapCount = br.ReadInt32();
            int BitmapInfoOffset = br.ReadInt32() - map.index.secondaryMagic;

            for (int i = 0; i < bitmapCount; i++)
            {
                // Each bitmap has up to six slots. An offset of -1 ends the slots for that bitmap,
                // and the loop moves on to the next bitmap.
                for (int z = 0; z < 6; z++)
                {
                    BitmapRawDataChunk rdc = new BitmapRawDataChunk();
                    rdc.chunkNum = i;
                    rdc.innerChunkNum = z;
                    // Entries are 116 bytes apart, and slot pointers are 4 bytes apart starting at
                    // byte 28. For example, BitmapInfoOffset 2000, i 1 and z 2 give 2000 + 116 +
                    // 28 + 8 = 2152.
                    rdc.PointerOffset = BitmapInfoOffset + (i * 116) + 28 + (z * 4);
                    br.BaseStream.Position = rdc.PointerOffset;
                    rdc.Offset = br.ReadInt32();

                    if (rdc.Offset == -1)
                        break;

                    // After the offset is read the stream is 4 bytes past PointerOffset, so
                    // skipping 20 more reads the size at PointerOffset + 24. In the example that
                    // is 2176.
                    br.BaseStream.Position += 20;
                    rdc.Size = br.ReadInt32();

                    // ParseSPointer rewrites Offset and rawLocation in place. Offset is only
                    // usable as a stream position after this call.
                    RawData.ParseSPointer(ref rdc.Offset, ref rdc.rawLocation);

                    if (rdc.rawLocation == RawLocations.Internal)
                    {
                        br.BaseStream.Position = rdc.Offset;
                        rdc.MS = new MemoryStream(br.ReadBytes(rdc.Size));
                    }
                    else
                    {
                        FileStream _rawTarget = Globals.returnStreamFromType(rdc.rawLocation);

                        // When the external file for this location can't be supplied, every chunk
                        // gathered so far is dropped and Loaded is set to false, so callers see no
                        // partial data.
                        if (_rawTarget == null)
                        {
                            rawChunks.Clear();
                            Loaded = false;
                            Globals.PerformExternalMapNotFoundError();
                            return;
                        }

                        BinaryReader rawReader = new BinaryReader(_rawTarget);
                        rawReader.BaseStream.Position = rdc.Offset;
                        rdc.MS = new MemoryStream(rawReader.ReadBytes(rdc.Size));
                        rawReader.Close();
                    }

                    rawChunks.Add(rdc);
                }
            }

            Loaded = true;
        }
    }
}
