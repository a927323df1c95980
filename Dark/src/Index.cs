/*
 * Reads the map's tag index header at header.indexOffset and derives two magic values that turn
 * stored pointers into file offsets. WriteIndex writes the stored fields back at the same
 * positions.
 */
using System;
using System.IO;

namespace Dark
{
    public class Index
    {
        public Map map;
        public int primaryMagicConstant ;
        public int primaryMagic ;
        public int objectIndexPointer ;
        public int offsetOfObjectIndex ;
        public int scnrID ;
        public int firstID ;
        public int objectCount ;
        public int secondaryMagicConstant;
        public int secondaryMagic;
        public string tags;

        public Index(Map map, BinaryReader br) {
            this.map = map;
            br.BaseStream.Position = map.header.indexOffset;
            primaryMagicConstant = br.ReadInt32();
            // A stored pointer minus primaryMagic gives a file offset. For example, with constant
            // 0x1000 and indexOffset 0x200, primaryMagic is 0xDE0, and offsetOfObjectIndex is
            // objectIndexPointer minus 0xDE0.
            primaryMagic = primaryMagicConstant - (map.header.indexOffset + 32);
            br.BaseStream.Position += 4;
            objectIndexPointer = br.ReadInt32();
            offsetOfObjectIndex = objectIndexPointer - primaryMagic;
            scnrID = br.ReadInt32(); 
            firstID = br.ReadInt32(); br.BaseStream.Position += 4;
            // The four characters are reversed through map.Reverse, and WriteIndex reverses them
            // again before writing.
            objectCount = br.ReadInt32(); tags = map.Reverse(new String(br.ReadChars(4)));
            br.BaseStream.Position = offsetOfObjectIndex + 8;
            secondaryMagicConstant = br.ReadInt32();
            // A pointer into meta minus secondaryMagic gives its file offset.
            secondaryMagic = secondaryMagicConstant - map.header.metaStart;
        }
        /// <summary>
        /// This opens the map file itself and skips the same 4-byte gaps as the reader, so those
        /// bytes are left untouched. It writes only the constants, and it reuses
        /// offsetOfObjectIndex as the constructor computed it.
        /// </summary>
        public void WriteIndex() {
            BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            bw.BaseStream.Position = map.header.indexOffset;
            bw.Write(primaryMagicConstant);
            bw.BaseStream.Position += 4;
            bw.Write(objectIndexPointer);
            bw.Write(scnrID); 
            bw.Write(firstID); bw.BaseStream.Position += 4;
            bw.Write(objectCount); bw.Write(map.Reverse(tags).ToCharArray());
            bw.BaseStream.Position = offsetOfObjectIndex + 8;
            bw.Write(secondaryMagicConstant);
            bw.Close();
        }
    }
}
