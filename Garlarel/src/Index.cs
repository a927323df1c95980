/*
 * Reads a map's index header at a given offset and converts its stored pointers to file offsets by
 * subtracting derived magic values.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Garlarel
{
    public class Index
    {
        public int primaryMagicConstant;
        public int primaryMagic;
        public int objectIndexPointer;
        public int offsetOfObjectIndex;
        public int scnrID;
        public int firstID;
        public int objectCount;
        public int secondaryMagicConstant;
        public int secondaryMagic;
        public string tags;

        /// <summary>
        /// Map.header must already be loaded, since its index offset and meta start are passed on.
        /// </summary>
        public Index(BinaryReader br) : this(br, Map.header.indexOffset, Map.header.metaStart)
        {
        }

        public Index(BinaryReader br, int indexOffset, int metaStart)
        {
            br.BaseStream.Position = indexOffset;
            primaryMagicConstant = br.ReadInt32();
            // Magic is the stored value minus (indexOffset + 32), e.g. 1000 at offset 200 gives
            // 768.
            primaryMagic = primaryMagicConstant - (indexOffset + 32);
            br.BaseStream.Position += 4;
            objectIndexPointer = br.ReadInt32();
            // With that magic of 768, a pointer of 900 lands at file offset 132.
            offsetOfObjectIndex = objectIndexPointer - primaryMagic;
            scnrID = br.ReadInt32();
            firstID = br.ReadInt32();
            br.BaseStream.Position += 4;
            objectCount = br.ReadInt32();
            tags = Map.Reverse(new string(br.ReadChars(4)));
            br.BaseStream.Position = offsetOfObjectIndex + 8;
            secondaryMagicConstant = br.ReadInt32();
            secondaryMagic = secondaryMagicConstant - metaStart;
        }
    }
}
