/*
 * Reads, edits and resizes a list of fixed-size menu slot records stored inside the first tag's
 * meta of a map file, along with the bitmap each slot links to. Load finds the records through a
 * count and a magic-adjusted pointer, parses them with returnMapSlot, then loads and decodes each
 * image with readMapSlotImage. The save methods write parsed fields back over the same bytes.
 * DuplicateMapSlot and DeleteMapSlot insert or remove one record, then shift tag offsets, in-meta
 * pointers, the object index and header sizes by the same byte difference. Every method reads
 * mapFilter, so it has to stay as it was at Load.
 */
using System;
using System.IO;
using System.Drawing;

namespace Menu_Menu_Menu
{
    public class MainMenu
    {
        public Map map;

        //Loading
        public bool Loaded = false, Ready = false;
        /// <summary>
        /// Slots is the record count read from the first tag's meta. Offset is the file position of
        /// the first record: the stored pointer minus secondaryMagic. A negative Offset leaves
        /// Loaded false.
        /// </summary>
        public int Offset, Slots;
        public MapSlot[] mapSlots;
        /// <summary>
        /// Bytes per record. For filter 0 it is 2896: 16 bytes of header fields, nine 64-byte names
        /// and nine 256-byte descriptions. For filter 1 it is 3172, which adds a 256-byte scenario
        /// and 24 more bytes.
        /// </summary>
        public int mapSlotSize;

        /// <summary>
        /// Should be 0 or 1. The offsets and sizes treat any nonzero value like 1, but the scenario
        /// and trailing fields are read and written only when it is exactly 1.
        /// </summary>
        public int mapFilter = 0;

        public MainMenu(Map map)
        {
            this.map = map;
        }

        public void Load()
        {
            BinaryReader br = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // Offset of the slot count inside the first tag's meta; the pointer to the records
            // follows 4 bytes later.
            int MapSlotInfo = mapFilter == 0 ? 15812 : 15820;
            mapSlotSize = mapFilter == 0 ? 2896 : 3172;

            br.BaseStream.Position = map.tags.tagsList[0].MetaOffset + MapSlotInfo;
            Slots = br.ReadInt32();
            // The stored value is an address. Subtracting secondaryMagic turns it into a file
            // offset, the same conversion used later for the bitmap data pointer.
            Offset = br.ReadInt32() - map.index.secondaryMagic;

            if (Offset >= 0)
            {
                mapSlots = new MapSlot[Slots];
                br.BaseStream.Position = Offset;
                for (int mapSlot = 0; mapSlot < Slots; mapSlot++)
                {
                    mapSlots[mapSlot] = returnMapSlot(br);
                }

                // All records are parsed before any image is loaded. readMapSlotImage moves the
                // stream elsewhere, while returnMapSlot relies on the stream sitting right after
                // the previous record.
                for (int mapSlot = 0; mapSlot < Slots; mapSlot++)
                {
                    readMapSlotImage(br, mapSlot);
                }

                Loaded = true;
            }
            else Loaded = false;

            br.Close();
        }

        public MapSlot returnMapSlot(BinaryReader br)
        {
            MapSlot mapslot = new MapSlot();

            // metaOffset is taken before the filter-0 skip, so it marks the true start of the
            // record. The save methods, DuplicateMapSlot and DeleteMapSlot all start from this
            // position.
            mapslot.metaOffset = br.BaseStream.Position;
            if (mapFilter == 0) br.BaseStream.Position += 4;
            mapslot.Start = br.ReadInt32();
            mapslot.bitmTag = br.ReadBytes(4);
            mapslot.TagID = br.ReadInt32();

            // Each text field is a fixed block of UTF-16 bytes cut at the first null: a 64-byte
            // block holds 32 characters and a 256-byte block holds 128. Eight array entries are
            // followed by a ninth of the same size, kept in mapName and mapDescription.
            int index = 0;
            System.Text.Encoding unicode = System.Text.Encoding.Unicode;
            mapslot.Names = new string[8];
            //Name (8)            
            for (index = 0; index < mapslot.Names.Length; index++)
                mapslot.Names[index] = (unicode.GetString(br.ReadBytes(64)).Split('\0')[0]);
            mapslot.mapName = (unicode.GetString(br.ReadBytes(64)).Split('\0')[0]);

            //Desc (8)
            mapslot.Descriptions = new string[8];            
            for (index = 0; index < mapslot.Descriptions.Length; index++)
                mapslot.Descriptions[index] = (unicode.GetString(br.ReadBytes(256)).Split('\0')[0]);

            mapslot.mapDescription = (unicode.GetString(br.ReadBytes(256)).Split('\0')[0]);

            if (mapFilter == 1)
            {
                //Scenario
                char ch;
                mapslot.Scenario = "";
                while (mapslot.Scenario.Length != 256 && (ch = br.ReadChar()) != 0x00) mapslot.Scenario += ch;
                // Scenario is read one char at a time with the reader's default UTF-8 decoding,
                // until a null or 256 characters. For ASCII text of length n this consumes n+1
                // bytes, and skipping 255-n more ends exactly 256 bytes after the field began.
                // Example: "abc" reads 4 bytes and skips 252.
                if (mapslot.Scenario.Length != 256) br.BaseStream.Position += (255 - mapslot.Scenario.Length);

                //End
                mapslot.End = br.ReadInt32();

                //Stuff
                mapslot.Locked = br.ReadInt32();
                mapslot.TeamOptions = br.ReadInt32();
                // Skipping the last 12 bytes completes the 3172-byte record (2892 bytes before the
                // scenario, 256 for the scenario, 24 after it), so the next call starts on the
                // next record.
                br.BaseStream.Position += 12;
            }
            
            return mapslot;
        }
        public void readMapSlotImage(BinaryReader br, int MapSlotIndx)
        {
            // The slot's TagID is resolved to an index in tagsList. That tag's meta holds, 72
            // bytes in, a pointer to the bitmap data block.
            int BitmapIndx = map.tags.FindTagIndexByID(mapSlots[MapSlotIndx].TagID);
            //Image
            br.BaseStream.Position = map.tags.tagsList[BitmapIndx].MetaOffset + 68 + 4;//68=start of data block; 4=dont mind about 0x4 value(it might change overtime for each tag, bitm-specific)
            int ImgOffset = br.ReadInt32() - map.index.secondaryMagic;//(bitmData-index.secondaryMagic)
            br.BaseStream.Position = ImgOffset;
            // The skips that follow are relative to wherever the BitmapInfo constructor leaves the
            // stream.
            mapSlots[MapSlotIndx].bi = new BitmapInfo(br);
            br.BaseStream.Position += 4;
            // ImgOffset is used as a file position directly, with no magic subtraction.
            mapSlots[MapSlotIndx].ImgOffset = br.ReadInt32();
            br.BaseStream.Position += 20;

            //Size
            mapSlots[MapSlotIndx].ImgSizePointer = br.BaseStream.Position;
            mapSlots[MapSlotIndx].ImgSize = br.ReadInt32();

            //Buffer
            br.BaseStream.Position = mapSlots[MapSlotIndx].ImgOffset;
            mapSlots[MapSlotIndx].ImgBuffer = br.ReadBytes(mapSlots[MapSlotIndx].ImgSize);
            // The raw bytes stay in ImgBuffer so the save methods can write them back at
            // ImgOffset. Img is decoded from that buffer using the format data in bi.
            mapSlots[MapSlotIndx].Img = map.bitm.DecodeByteArrayAndReturnBitmap(mapSlots[MapSlotIndx].ImgBuffer, mapSlots[MapSlotIndx].bi , 0, 0);
        }
        /// <summary>
        /// Writes one parsed record back over its original bytes, in the same field order
        /// returnMapSlot reads, then writes ImgBuffer at ImgOffset. Nothing is resized, so each
        /// field must fit its fixed block.
        /// </summary>
        public void SaveMapSlot(int MapSlotIndx)
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            bw.BaseStream.Position = mapSlots[MapSlotIndx].metaOffset;

            // Leaves the first 4 bytes of a filter-0 record as they are, mirroring the skip in
            // returnMapSlot.
            if (mapFilter == 0) bw.BaseStream.Position += 4;
            bw.Write(mapSlots[MapSlotIndx].Start);
            bw.Write(mapSlots[MapSlotIndx].bitmTag);
            bw.Write(mapSlots[MapSlotIndx].TagID);
            System.Text.Encoding unicode = System.Text.Encoding.Unicode;
            byte[] fieldBytes;
            byte[] fieldPadding;
            //Name (8)
            for (int i = 0; i < mapSlots[MapSlotIndx].Names.Length; i++)
            {
                fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].Names[i]);
                bw.Write(fieldBytes);
                // Pads to the 64-byte block. A name longer than 32 UTF-16 units makes the length
                // negative, and the array creation throws after the earlier fields are already
                // written.
                fieldPadding = new byte[64 - fieldBytes.Length];
                bw.Write(fieldPadding);
            }
            fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].mapName);
            bw.Write(fieldBytes);
            fieldPadding = new byte[64 - fieldBytes.Length];
            bw.Write(fieldPadding);

            //Desc (8)
            for (int i = 0; i < mapSlots[MapSlotIndx].Descriptions.Length; i++)
            {
                fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].Descriptions[i]);
                bw.Write(fieldBytes);
                // Same rule with 256-byte blocks, so a description may be at most 128 UTF-16
                // units.
                fieldPadding = new byte[256 - fieldBytes.Length];
                bw.Write(fieldPadding);
            }
            fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].mapDescription);
            bw.Write(fieldBytes);
            fieldPadding = new byte[256 - fieldBytes.Length];
            bw.Write(fieldPadding);

            if (mapFilter == 1)
            {
                //Scenario
                bw.Write(mapSlots[MapSlotIndx].Scenario.ToCharArray());
                // The scenario is written with the writer's default UTF-8 encoding but padded by
                // character count, so it fills exactly 256 bytes only when every character is one
                // byte. End, Locked and TeamOptions follow it, and the record's last 12 bytes are
                // left untouched.
                fieldPadding = new byte[256 - mapSlots[MapSlotIndx].Scenario.Length];
                bw.Write(fieldPadding);

                //End
                bw.Write(mapSlots[MapSlotIndx].End);

                //Stuff
                bw.Write(mapSlots[MapSlotIndx].Locked);
                bw.Write(mapSlots[MapSlotIndx].TeamOptions);
            }

            bw.BaseStream.Position = mapSlots[MapSlotIndx].ImgOffset;
            // As loaded, ImgBuffer holds ImgSize bytes, so this overwrites the image in place
            // without changing its size.
            bw.Write(mapSlots[MapSlotIndx].ImgBuffer);
            bw.Close();
        }
        /// <summary>
        /// Performs the same per-record writes as SaveMapSlot for every slot, through one stream
        /// that is closed once at the end.
        /// </summary>
        public void SaveAllChanges()
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            for (int MapSlotIndx = 0; MapSlotIndx < mapSlots.Length; MapSlotIndx++)
            {
                bw.BaseStream.Position = mapSlots[MapSlotIndx].metaOffset;

                if (mapFilter == 0) bw.BaseStream.Position += 4;
                bw.Write(mapSlots[MapSlotIndx].Start);
                bw.Write(mapSlots[MapSlotIndx].bitmTag);
                bw.Write(mapSlots[MapSlotIndx].TagID);
                System.Text.Encoding unicode = System.Text.Encoding.Unicode;
                byte[] fieldBytes;
                byte[] fieldPadding;
                //Name (8)
                for (int i = 0; i < mapSlots[MapSlotIndx].Names.Length; i++)
                {
                    fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].Names[i]);
                    bw.Write(fieldBytes);
                    fieldPadding = new byte[64 - fieldBytes.Length];
                    bw.Write(fieldPadding);
                }
                fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].mapName);
                bw.Write(fieldBytes);
                fieldPadding = new byte[64 - fieldBytes.Length];
                bw.Write(fieldPadding);

                //Desc (8)
                for (int i = 0; i < mapSlots[MapSlotIndx].Descriptions.Length; i++)
                {
                    fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].Descriptions[i]);
                    bw.Write(fieldBytes);
                    fieldPadding = new byte[256 - fieldBytes.Length];
                    bw.Write(fieldPadding);
                }
                fieldBytes = unicode.GetBytes(mapSlots[MapSlotIndx].mapDescription);
                bw.Write(fieldBytes);
                fieldPadding = new byte[256 - fieldBytes.Length];
                bw.Write(fieldPadding);

                if (mapFilter == 1)
                {
                    //Scenario
                    bw.Write(mapSlots[MapSlotIndx].Scenario.ToCharArray());
                    fieldPadding = new byte[256 - mapSlots[MapSlotIndx].Scenario.Length];
                    bw.Write(fieldPadding);

                    //End
                    bw.Write(mapSlots[MapSlotIndx].End);

                    //Stuff
                    bw.Write(mapSlots[MapSlotIndx].Locked);
                    bw.Write(mapSlots[MapSlotIndx].TeamOptions);
                }


                bw.BaseStream.Position = mapSlots[MapSlotIndx].ImgOffset;
                bw.Write(mapSlots[MapSlotIndx].ImgBuffer);
            }
            bw.Close();
        }

        /// <summary>
        /// Inserts a copy of one record directly after the last record, pushing the rest of the
        /// file forward. It then repairs the count, pointers, the object index and header sizes.
        /// The mapSlots array itself is not changed here.
        /// </summary>
        public void DuplicateMapSlot(int MapSlotIndx)
        {
            FileStream fs = new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryReader br = new BinaryReader(fs);
            // The reader and writer share one FileStream, so moving either one's position moves
            // both; several steps below depend on this.
            BinaryWriter bw = new BinaryWriter(fs);
            br.BaseStream.Position = mapSlots[MapSlotIndx].metaOffset;
            byte[] buffer = br.ReadBytes(mapSlotSize);
            br.BaseStream.Position = mapSlots[mapSlots.Length - 1].metaOffset + mapSlotSize;
            // Everything after the last record is buffered so it can be rewritten after the copy.
            // Example: with three 2896-byte records at 5000, 7896 and 10792, the tail starts at
            // 13688. The copy is written there and the tail follows at 16584.
            byte[] buffer2 = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
            bw.BaseStream.Position = mapSlots[mapSlots.Length - 1].metaOffset + mapSlotSize;
            bw.Write(buffer);
            bw.Write(buffer2);

            int MapSlotInfo = mapFilter == 0 ? 15812 : 15820;
            bw.BaseStream.Position = map.tags.tagsList[0].MetaOffset + MapSlotInfo;
            // Writes the incremented count, leaving the stream 4 bytes past the count field.
            bw.Write(++Slots);

            // The byte shift applied to everything after the insertion point. It equals
            // mapSlotSize unless fewer bytes were left in the file.
            int difference = buffer.Length;

            if (mapFilter == 0)
            {
                // For filter 0, the word at tag 0 meta + 15824 is shifted as well. Reading it
                // leaves the shared stream 4 bytes past it, so stepping back 4 puts the write on
                // that same word.
                br.BaseStream.Position = map.tags.tagsList[0].MetaOffset + 15820+4;
                int mapslotref = br.ReadInt32() + difference;
                bw.BaseStream.Position -= 4;
                bw.Write(mapslotref);
            }

            //Tags reference Update
            for (int i = 1; i < map.index.objectCount; i++)
                if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp")
                {
                    // Each tag's meta is read at its new position (old MetaOffset plus
                    // difference), but pointers are compared against the old MetaOffset. That is
                    // why tagsList is updated only after this loop.
                    br.BaseStream.Position = map.tags.tagsList[i].MetaOffset + difference + 4;
                    // Scans the meta in 4-byte words from byte 4. A word that, minus
                    // secondaryMagic, points inside this same tag's old meta range (end inclusive)
                    // is rewritten with difference added.
                    for (int j = 4; j < map.tags.tagsList[i].MetaSize; j += 4)
                    {
                        int tagRef = br.ReadInt32();
                        int offset = tagRef - map.index.secondaryMagic;
                        if (offset >= map.tags.tagsList[i].MetaOffset && offset <= map.tags.tagsList[i].MetaOffset + map.tags.tagsList[i].MetaSize)
                        {
                            bw.BaseStream.Position -= 4;
                            bw.Write(tagRef + difference);
                            // After a rewrite, both the stream and j step 4 further, so the word
                            // following a rewritten one is not examined.
                            bw.BaseStream.Position += 4;
                            j += 4;
                        }
                    }
                }

            // Mirrors the shift in memory for every non-sbsp, non-ltmp tag after the first. Those
            // two types keep their offsets throughout this method.
            for (int i = 1; i < map.tags.tagsList.Length; i++)
                if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp") map.tags.tagsList[i].MetaOffset += difference;

            //Indexes Tags Metasize Update
            bw.BaseStream.Position = map.index.offsetOfObjectIndex + 12;
            // Index entries are 16 bytes, with the raw meta offset at byte 8 and the meta size at
            // byte 12. Tag 0 holds the slot array, so its size grows by difference. After this
            // write and the skip of 8, the writer sits at byte 8 of entry 1.
            bw.Write(map.tags.tagsList[0].MetaSize += difference);
            bw.BaseStream.Position += 8;

            for (int i = 1; i < map.index.objectCount; i++)
                if (map.tags.tagsList[i].Type == "sbsp" || map.tags.tagsList[i].Type == "ltmp") bw.BaseStream.Position += 16;
                else
                {
                    // RawMetaOffset is shifted both in the file and in memory. Moving 4 + 12 bytes
                    // keeps the writer on byte 8 of the next entry, matching the full 16 skipped
                    // for sbsp and ltmp entries.
                    bw.Write(map.tags.tagsList[i].RawMetaOffset += difference);
                    bw.BaseStream.Position += 12;
                }
            //Ends
            int padding;
            // The new meta end is measured from the last tag in tagsList, using the offsets
            // already shifted above.
            bw.BaseStream.Position = map.tags.tagsList[map.tags.tagsList.Length - 1].MetaOffset + map.tags.tagsList[map.tags.tagsList.Length - 1].MetaSize;

            padding = 512 - (int)bw.BaseStream.Position % 512;
            // metaEnd is the position rounded up to a multiple of 512, plus 3072. Example: at
            // 10000, 10000 % 512 = 272, so padding = 240 + 3072 = 3312 and metaEnd = 13312. At an
            // aligned 10240, padding = 512 + 2560 = 3072, again giving 13312.
            padding += padding == 512 ? 2560 : 3072;
            int metaEnd = (int)bw.BaseStream.Position + padding;
            while (bw.BaseStream.Position < metaEnd)
                bw.Write((byte)0xCD);
            // The gap is filled with 0xCD, and the file is cut or extended to metaEnd, so any
            // bytes beyond that point are dropped.
            bw.BaseStream.SetLength(metaEnd);
            bw.BaseStream.Position = 8;
            // File size goes at offset 8; moving the shared stream through br puts the metaSize
            // and nonRawSize writes at 24 and 28.
            bw.Write(metaEnd);//update file size
            br.BaseStream.Position = 12 + 12;
            // metaGrowth is the new meta end minus the old one from the header. The header's
            // metaSize and nonRawSize both grow by it, in the file and in memory.
            int metaGrowth = metaEnd - map.header.metaStart - map.header.metaSize;

            bw.Write(map.header.metaSize += metaGrowth);//update meta size
            bw.Write(map.header.nonRawSize += metaGrowth);//update non Raw size


            br.Close();
            bw.Close();
        }
        /// <summary>
        /// Removes one record by copying everything after it back over it, then runs the same
        /// repairs as DuplicateMapSlot with difference = -mapSlotSize. The file only becomes
        /// shorter at the final SetLength.
        /// </summary>
        public void DeleteMapSlot(int MapSlotIndx)
        {
            FileStream fs = new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryReader br = new BinaryReader(fs);
            BinaryWriter bw = new BinaryWriter(fs);

            int difference = -mapSlotSize;

            br.BaseStream.Position = mapSlots[MapSlotIndx].metaOffset + mapSlotSize;
            // Example: deleting a 2896-byte record at 5000 reads from 7896 to the end of the file
            // and writes it back at 5000. The old last 2896 bytes remain until the length is reset
            // to metaEnd.
            byte[] buffer = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));

            bw.BaseStream.Position = mapSlots[MapSlotIndx].metaOffset;
            bw.Write(buffer);

            int MapSlotInfo = mapFilter == 0 ? 15812 : 15820;
            bw.BaseStream.Position = map.tags.tagsList[0].MetaOffset + MapSlotInfo;
            // Slots is decremented, but mapSlots keeps its old length.
            bw.Write(--Slots);

            if (mapFilter == 0)
            {
                br.BaseStream.Position = map.tags.tagsList[0].MetaOffset + 15820+4;
                int mapslotref = br.ReadInt32() + difference;
                bw.BaseStream.Position -= 4;
                bw.Write(mapslotref);
            }

            //Tags reference Update
            for (int i = 1; i < map.index.objectCount; i++)
                if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp")
                {
                    // Tags after the removed record have already moved back, so they are read at
                    // MetaOffset + difference, while pointer ranges are still checked against the
                    // old MetaOffset.
                    br.BaseStream.Position = map.tags.tagsList[i].MetaOffset + difference + 4;
                    for (int j = 4; j < map.tags.tagsList[i].MetaSize; j += 4)
                    {
                        int tagRef = br.ReadInt32();
                        int offset = tagRef - map.index.secondaryMagic;
                        if (offset >= map.tags.tagsList[i].MetaOffset && offset <= map.tags.tagsList[i].MetaOffset + map.tags.tagsList[i].MetaSize)
                        {
                            bw.BaseStream.Position -= 4;
                            bw.Write(tagRef + difference);
                            bw.BaseStream.Position += 4;
                            j += 4;
                        }
                    }
                }

            for (int i = 1; i < map.tags.tagsList.Length; i++)
                if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp") map.tags.tagsList[i].MetaOffset += difference;

            //Indexes Tags Metasize Update
            bw.BaseStream.Position = map.index.offsetOfObjectIndex + 12;
            bw.Write(map.tags.tagsList[0].MetaSize += difference);
            bw.BaseStream.Position += 8;

            for (int i = 1; i < map.index.objectCount; i++)
                if (map.tags.tagsList[i].Type == "sbsp" || map.tags.tagsList[i].Type == "ltmp") bw.BaseStream.Position += 16;
                else
                {
                    bw.Write(map.tags.tagsList[i].RawMetaOffset += difference);
                    bw.BaseStream.Position += 12;
                }
            //Ends
            int padding;
            bw.BaseStream.Position = map.tags.tagsList[map.tags.tagsList.Length - 1].MetaOffset + map.tags.tagsList[map.tags.tagsList.Length - 1].MetaSize;

            padding = 512 - (int)bw.BaseStream.Position % 512;
            padding += padding == 512 ? 2560 : 3072;
            int metaEnd = (int)bw.BaseStream.Position + padding;
            while (bw.BaseStream.Position < metaEnd)
                bw.Write((byte)0xCD);
            bw.BaseStream.SetLength(metaEnd);
            bw.BaseStream.Position = 8;
            bw.Write(metaEnd);//update file size
            br.BaseStream.Position = 12 + 12;
            // When the meta shrinks, metaGrowth is negative and both header sizes decrease.
            int metaGrowth = metaEnd - map.header.metaStart - map.header.metaSize;

            bw.Write(map.header.metaSize += metaGrowth);//update meta size
            bw.Write(map.header.nonRawSize += metaGrowth);//update non Raw size


            br.Close();
            bw.Close();
        }
    }
}
