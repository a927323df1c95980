/*
 * Reads the bitmap headers of a bitm tag from the map file. The constructor finds the header block
 * through the count and pointer stored in the tag's meta, then reads one BitmapInfo per entry into
 * Properties. BitmapInfo can also write its 24 bytes back in the same order.
 */
using System.IO;

namespace Bunker
{
    /// <summary>
    /// The bitmap headers of a bitm tag: at meta +68 a reflexive of 116-byte entries, each
    /// starting with the 24-byte header read by BitmapInfo.
    /// </summary>
    public class ParsedBitmap
    {
        /// <summary>
        /// The format codes as the header stores them.
        /// </summary>
        public enum BitmapType : ushort
        {
            BITM_FORMAT_R5G6B5 = 0x06,
            BITM_FORMAT_A1R5G5B5 = 0x08,
            BITM_FORMAT_A4R4G4B4 = 0x09,
            BITM_FORMAT_X8R8G8B8 = 0x0A,
            BITM_FORMAT_A8R8G8B8 = 0x0B,
            BITM_FORMAT_DXT1 = 0x0E,
            BITM_FORMAT_DXT2AND3 = 0x0F,
            BITM_FORMAT_DXT4AND5 = 0x10,
            BITM_FORMAT_P8 = 0x11,
        }

        /// <summary>
        /// Reads 4 id bytes and ten 16-bit fields, 24 bytes in all, in file order; Write emits them
        /// in the same order, so a read followed by a write round-trips.
        /// </summary>
        public struct BitmapInfo
        {
            public byte[] tagType;
            public int width;
            public int height;
            public ushort depth;
            public ushort type;
            public BitmapType formatname;
            public ushort flags;
            public ushort regPointX;
            public ushort regPointY;
            public int mipMapCount;
            public ushort pixelOffset;

            public BitmapInfo(BinaryReader br)
            {
                tagType = br.ReadBytes(4);
                width = br.ReadUInt16();
                height = br.ReadUInt16();
                depth = br.ReadUInt16();
                type = br.ReadUInt16();
                formatname = (BitmapType)br.ReadUInt16();
                flags = br.ReadUInt16();
                regPointX = br.ReadUInt16();
                regPointY = br.ReadUInt16();
                mipMapCount = br.ReadUInt16();
                pixelOffset = br.ReadUInt16();
            }

            public void Write(ref BinaryWriter bw)
            {
                bw.Write(tagType);
                // width, height and mipMapCount are held as int but came from 16-bit fields, so
                // these casts write back the values that were read.
                bw.Write((ushort)width);
                bw.Write((ushort)height);
                bw.Write(depth);
                bw.Write(type);
                bw.Write((ushort)formatname);
                bw.Write(flags);
                bw.Write(regPointX);
                bw.Write(regPointY);
                bw.Write((ushort)mipMapCount);
                bw.Write(pixelOffset);
            }
        }

        public BitmapInfo[] Properties;
        /// <summary>
        /// Where the first bitmap header lies, relative to the tag's meta.
        /// </summary>
        public int headersize;

        public ParsedBitmap(Meta m, int mapnum)
        {
            // FileShare.ReadWrite lets this read succeed while the map file is also open for
            // writing.
            BinaryReader br = new BinaryReader(new FileStream(Map.mp[mapnum].mapLoc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            br.BaseStream.Position = m.offset + 68;
            int count = br.ReadInt32();
            // The stored pointer minus the map's secondaryMagic gives a file offset, and
            // subtracting m.offset makes it relative to the meta: a pointer of 5000 with
            // secondaryMagic 1000 and meta at 3000 gives 1000.
            headersize = br.ReadInt32() - Map.mp[mapnum].index.secondaryMagic - m.offset;
            // A count of 0 leaves Properties empty and reads no entries.
            Properties = new BitmapInfo[count];
            for (int i = 0; i < count; i++)
            {
                // Entry i lies 116 bytes after entry i - 1; with the numbers above, entry 2 is
                // read at 3000 + 1000 + 232 = 4232.
                br.BaseStream.Position = m.offset + headersize + (i * 116);
                Properties[i] = new BitmapInfo(br);
            }
            br.Close();
        }
    }
}
