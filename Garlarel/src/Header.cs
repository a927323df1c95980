/*
 * Reads a fixed-layout header from the start of the stream into fields, jumping to set byte
 * positions for each group. Integers are read in sequence from each position, and each text field
 * is read one char at a time until a NUL. The four-character values at bytes 0 and 0x7FC are
 * passed through Map.Reverse. WriteString later rewrites some of these fields at the same
 * positions and keeps the copies held here in step.
 */
using System;
using System.Linq;
using System.IO;

namespace Garlarel
{
    public class Header
    {
        public string head, origin, internalName, buildDate, scenarioName, foot;
        public int version, filesize, indexOffset, indexSize, metaStart, metaSize,
            nonRawSize, mapTypeInt, strangeFileStringsSize, strangeFileStringsOffset, stringsOffset128, stringCount, stringsSize, stringsIndex,
            stringsOffset, fileTableCount, fileTableOffset, fileTableSize, fileTableIndexOffset, checksum;
        
        public Header(BinaryReader br)
        {
            head = Map.Reverse(new string(br.ReadChars(4)));
            version = br.ReadInt32();

            filesize = br.ReadInt32();

            br.BaseStream.Position = 0x10;
            indexOffset = br.ReadInt32();
            indexSize = br.ReadInt32();
            // Meta is taken to begin right after the index, so an index at 0x1000 of size 0x200
            // gives a metaStart of 0x1200.
            metaStart = indexOffset + indexSize;
            metaSize = br.ReadInt32();
            nonRawSize = br.ReadInt32();

            // Read from 0x20, right after nonRawSize. Each ReadChar uses the reader's encoding,
            // and the loop stops at the first NUL.
            origin = "";
            char b;
            while ((b = br.ReadChar()) != '\0')
                origin += b;

            br.BaseStream.Position = 0x120;
            buildDate = "";
            while ((b = br.ReadChar()) != '\0')
                buildDate += b;

            br.BaseStream.Position = 0x140;
            mapTypeInt = br.ReadInt32();

            br.BaseStream.Position = 0x154;
            strangeFileStringsSize = br.ReadInt32();
            strangeFileStringsOffset = br.ReadInt32();

            br.BaseStream.Position = 0x160;
            stringsOffset128 = br.ReadInt32();
            stringCount = br.ReadInt32();
            stringsSize = br.ReadInt32();
            stringsIndex = br.ReadInt32();
            stringsOffset = br.ReadInt32();

            br.BaseStream.Position = 0x198;
            internalName = "";
            while ((b = br.ReadChar()) != '\0')
                internalName += b;

            br.BaseStream.Position = 0x1BC;
            scenarioName = "";
            while ((b = br.ReadChar()) != '\0')
                scenarioName += b;

            br.BaseStream.Position = 0x2C0;
            fileTableCount = br.ReadInt32();
            fileTableOffset = br.ReadInt32();
            fileTableSize = br.ReadInt32();
            fileTableIndexOffset = br.ReadInt32();
            checksum = br.ReadInt32();

            br.BaseStream.Position = 0x7FC;
            foot = Map.Reverse(new string(br.ReadChars(4)));
        }
    }
}
