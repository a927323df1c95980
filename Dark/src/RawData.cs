/*
 * Chooses the raw data handler for the currently selected tag and defines the chunk records those
 * handlers fill. Each chunk records where its data lives and how large it is. It also records
 * where its pointer sits in the tag's meta, and it can hold an in-memory copy of the bytes.
 */
using System;
using System.IO;

namespace Dark
{
    public partial class RawData
    {
        public Map map;
        public RawDataHandler rdh;


        public RawData(Map map)
        {
            this.map = map;
        }
        public void LoadSelectedTag()
        {
            // Cleared first, so a tag type without a handler leaves rdh null; callers must check
            // for that.
            rdh = null;
            switch (map.tags.tagsList[map.tags.selectedIndex].Type)
            {
                case "matg":
                    rdh = new UnicodeData(map);
                    break;
                case "PRTM":

                    break;
                case "DECR":

                    break;
                case "jmad":

                    break;
                case "mode":
                    rdh = new ModelData(map);
                    break;
                case "bitm":
                    rdh = new BitmapData(map, map.tags.selectedIndex);
                    break;
                case "sbsp":

                    break;
                case "weat":

                    break;
                case "snd!":
                    rdh = new SoundData(map);
                    break;
                case "ugh!":

                    break;
                case "ltmp":
                    rdh = new LightMapData(map);
                    break;
                default:

                    break;
            }
        }
        /// <summary>
        /// The top two bits of the pointer select where the data lives, and the low 30 bits,
        /// written back into Pointer, are the offset. For example, 0x80001000 becomes offset 0x1000
        /// in Shared.
        /// </summary>
        public void ParseUPointer(ref uint Pointer, ref RawLocations mType)
        {
            long locCode = Pointer & 0xC0000000;
            Pointer = Pointer & 0x3FFFFFFF;
            switch (locCode)
            {
                case 0x00000000:
                    mType = RawLocations.Internal;
                    break;
                case 0x40000000:
                    mType = RawLocations.MainMenu;
                    break;
                case 0x80000000:
                    mType = RawLocations.Shared;
                    break;
                case 0xC0000000:
                    mType = RawLocations.Single_Player_Shared;
                    break;
            }
        }
    }
    /// <summary>
    /// Offset is a position in the file chosen by rawLocation, or -1 when there is no data.
    /// LightMapData leaves MS null in that case.
    /// </summary>
    public class RawDataChunk
    {
        public int Offset;
        public int Size;

        /// <summary>
        /// Position of the chunk's offset field, relative to the start of the tag's meta.
        /// </summary>
        public int PointerOffset;
        public RawLocations rawLocation;

        public MemoryStream MS;
    }
    public class BitmapRawDataChunk : RawDataChunk
    {
        public int chunkNum;
        public int innerChunkNum;
    }
    public class ModelRawDataChunk : RawDataChunk
    {
        public int chunkSize;
        public int chunkCount;
    }
    public class SoundRawDataChunk : RawDataChunk
    {
        public uint uOffset;
        public uint uSize;
    }
}
