using System.Collections.Generic;
using System.IO;

namespace Bunker
{
    public enum RawDataType
    {
        bsp1,
        bsp2,
        bsp3,
        bsp4,
        ltmp,
        bitm,
        mode,
    }

    public enum RawDataContainerType
    {
        BSP,
        LightMap,
        Bitmap,
        Model,
    }

    /// <summary>
    /// One raw block a tag points at: its offset within the map named by rawLocation, its size,
    /// where its pointer sits relative to the tag's meta, and its bytes once read.
    /// </summary>
    public class RawDataChunk
    {
        public RawDataType rawDataType;
        public int pointerMetaOffset;
        public int offset;
        public RawLocations rawLocation;
        public int size;
        public MemoryStream MS;
    }

    /// <summary>
    /// The raw chunks of one tag, read by the container for its kind.
    /// </summary>
    public class RawDataContainer
    {
        public RawDataContainerType containerType;
        public List<RawDataChunk> rawChunks = new List<RawDataChunk>();

        public virtual void Read(int tagnumber, bool dontreadraw, int mapnum)
        {
        }

        /// <summary>
        /// Reads the offset and size at pointerOffset (a file offset in the map) and, unless
        /// dontreadraw, the chunk from the map its pointer names. An offset of -1 ends a list.
        /// </summary>
        protected bool ReadChunk(BinaryReader br, RawDataType type, int pointerOffset, int sizeDistance, int metaOffset, bool dontreadraw, int mapnum)
        {
            RawDataChunk rdc = new RawDataChunk();
            rdc.rawDataType = type;
            rdc.pointerMetaOffset = pointerOffset - metaOffset;
            br.BaseStream.Position = pointerOffset;
            rdc.offset = br.ReadInt32();
            if (rdc.offset == -1) return false;
            br.BaseStream.Position = pointerOffset + sizeDistance;
            rdc.size = br.ReadInt32();
            RawData.ParseSPointer(ref rdc.offset, ref rdc.rawLocation);
            if (!dontreadraw)
            {
                BinaryReader br2 = new BinaryReader(new FileStream(Map.mp[mapnum].GetMapFromType(rdc.rawLocation), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                br2.BaseStream.Position = rdc.offset;
                rdc.MS = new MemoryStream(br2.ReadBytes(rdc.size));
                br2.Close();
            }
            rawChunks.Add(rdc);
            return true;
        }
    }

    /// <summary>
    /// A bitmap tag's chunks: at meta +68 the bitmaps (116-byte entries); each names up to six
    /// chunks from +28, their sizes 24 bytes after. The first is the bitmap itself, so chunk n
    /// belongs to bitmap n (ParsedBitmap.Properties[n]).
    /// </summary>
    public class BitmapRaw : RawDataContainer
    {
        public BitmapRaw()
        {
            containerType = RawDataContainerType.Bitmap;
        }
        public override void Read(int tagnumber, bool dontreadraw, int mapnum)
        {
            BinaryReader br = new BinaryReader(new FileStream(Map.mp[mapnum].mapLoc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            int meta = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
            br.BaseStream.Position = meta + 68;
            int count = br.ReadInt32();
            int start = br.ReadInt32() - Map.mp[mapnum].index.secondaryMagic;
            for (int i = 0; i < count; i++)
                ReadChunk(br, RawDataType.bitm, start + (i * 116) + 28, 24, meta, dontreadraw, mapnum);
            br.Close();
        }
    }

    /// <summary>
    /// A model tag's chunks: at meta +36 entries of 92 bytes with the offset and size 56 bytes in,
    /// at meta +116 entries of 88 bytes with them 52 bytes in.
    /// </summary>
    public class ModelRaw : RawDataContainer
    {
        public ModelRaw()
        {
            containerType = RawDataContainerType.Model;
        }
        public override void Read(int tagnumber, bool dontreadraw, int mapnum)
        {
            BinaryReader br = new BinaryReader(new FileStream(Map.mp[mapnum].mapLoc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            int meta = Map.mp[mapnum].tags.tagsList[tagnumber].MetaOffset;
            int[] table = { 36, 92, 56, 116, 88, 52 };
            for (int t = 0; t < table.Length; t += 3)
            {
                br.BaseStream.Position = meta + table[t];
                int count = br.ReadInt32();
                int start = br.ReadInt32() - Map.mp[mapnum].index.secondaryMagic;
                for (int i = 0; i < count; i++)
                    ReadChunk(br, RawDataType.mode, start + (i * table[t + 1]) + table[t + 2], 4, meta, dontreadraw, mapnum);
            }
            br.Close();
        }
    }

    /// <summary>
    /// The selected tag: its meta's file offset and its raw chunks.
    /// </summary>
    public class Meta
    {
        public int offset;
        public RawDataContainer raw;
    }
}
