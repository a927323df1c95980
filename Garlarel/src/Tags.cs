/*
 * Builds the tag list in two passes. The first pass reads fixed 16-byte index entries from the
 * object index. The second reads NUL-terminated paths, which lie one after another from the file
 * table offset in the same order as the entries. The short constructor takes every position from
 * Map, so Map's header and index must be loaded first.
 */
using System;
using System.Linq;
using System.IO;

namespace Garlarel
{
    public class Tags
    {
        public Tag[] tagsList;

        public Tags(BinaryReader br) : this(br, Map.index.offsetOfObjectIndex, Map.index.objectCount, Map.header.fileTableOffset, Map.index.secondaryMagic)
        {
        }

        public Tags(BinaryReader br, int offsetOfObjectIndex, int objectCount, int fileTableOffset, int secondaryMagic)
        {
            br.BaseStream.Position = offsetOfObjectIndex;
            tagsList = new Tag[objectCount];
            for (int i = 0; i < objectCount; i++)
            {
                tagsList[i].Type = Map.Reverse(new string(br.ReadChars(4)));
                tagsList[i].Ident = br.ReadInt32();
                // Converts the stored pointer to a file offset by subtracting secondaryMagic.
                tagsList[i].MetaOffset = br.ReadInt32() - secondaryMagic;
                tagsList[i].MetaSize = br.ReadInt32();
            }

            br.BaseStream.Position = fileTableOffset;

            for (int i = 0; i < objectCount; i++)
            {
                char b;
                // A path that starts with NUL leaves Path null.
                while ((b = br.ReadChar()) != '\0')
                    tagsList[i].Path += b;
            }
        }
    }
}
