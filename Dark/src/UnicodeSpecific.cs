using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Dark
{
    public class UnicodeSpecific
    {
        public Map map;
        public UnicodeSpecific(Map map) { this.map = map; }

        /// <summary>
        /// Replaces one string in one language. If the encoded length differs, everything after the
        /// string is moved and every affected offset, pointer and the file length are rewritten.
        /// </summary>
        public void WriteUnicode(int langIndx, int strIndx, string newText) {
            using BinaryWriter BW = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            UnicodeData uniData = map.rawData.rdh as UnicodeData;
            int offset = uniData.langs[langIndx].tableOffset + uniData.langs[langIndx].UniStrings[strIndx].Offset;
            
            BW.BaseStream.Position = offset; //Set position in filestream for writing
            MemoryStream newStringBytes = new MemoryStream(); 
            //Parse string for unicode letters and write the string bytes to a memorystream
            for (int i = 0; i < newText.Length; i++) {
                bool found = false;
                for (int ii = 0; ii < Globals.uniTranslations.Length; ii++) {
                    // Skips tokens longer than the remaining text so Substring stays in range.
                    if (Globals.uniTranslations[ii].Length > newText.Length - i) continue;
                    if (newText.Substring(i, Globals.uniTranslations[ii].Length) == Globals.uniTranslations[ii]) {
                        newStringBytes.WriteByte(0xee);
                        // A matched token becomes 0xEE followed by the low two bytes of its
                        // uniDwords value. Other characters are written as their low byte only.
                        newStringBytes.Write(BitConverter.GetBytes(Globals.uniDwords[ii]), 0, 2);
                        found = true;
                        // Skips the rest of the token, minus one for the loop's own increment.
                        i += Globals.uniTranslations[ii].Length - 1;
                        break;
                    } 
                } if (!found) newStringBytes.WriteByte((byte)newText[i]);
            }
            byte[] StringBytes = newStringBytes.ToArray(); 

            //See if the string needs to be added or removed from the chunk
            if (StringBytes.Length == uniData.langs[langIndx].UniStrings[strIndx].Length) {
                //If not, write the string straight to the file (no need to touch the rest of the maps data)
                BW.Write(StringBytes);
            } else {
                //If so, read in everything after the string to memory
                BinaryReader binRead = new BinaryReader(BW.BaseStream);

                // Starts right after the old string, using its old byte length.
                binRead.BaseStream.Position = offset + uniData.langs[langIndx].UniStrings[strIndx].Length;
                byte[] restOfStringBytes, restOfMap;

                //Read in the rest of the lang table after the string
                restOfStringBytes = binRead.ReadBytes(uniData.langs[langIndx].tableOffset + uniData.langs[langIndx].tableSize - (int)binRead.BaseStream.Position);
                //The next chunk is the index of the next lang, or the strange file strings if this is the last lang
                int nextChunkOffset = langIndx == uniData.langs.Length - 1 ? map.header.strangeFileStringsOffset : uniData.langs[langIndx + 1].indexOffset;
                
                // The old gap between the end of this table and the next chunk, i.e. the old
                // padding.
                int oldPadding = nextChunkOffset - (int)binRead.BaseStream.Position;
                binRead.BaseStream.Position = nextChunkOffset;
                //Read the rest of the map
                restOfMap = binRead.ReadBytes((int)(binRead.BaseStream.Length - binRead.BaseStream.Position));

                BW.BaseStream.Position = offset; 

                BW.Write(StringBytes); BW.Write(restOfStringBytes);
                
                long oldStreamPos = BW.BaseStream.Position; //Save the position for where the lang table ends so we can write the unicode size/index data when we set the map length
                int diff = StringBytes.Length - uniData.langs[langIndx].UniStrings[strIndx].Length; //Figure out the difference in the new and old string length

                //Now loop through the UniStrings of that Lang and update the indices of the ones after our modified one
                BW.BaseStream.Position = uniData.langs[langIndx].indexOffset + strIndx * 8 + 8;
                // Index entries are 8 bytes with the offset in the second 4 bytes. The start is
                // entry strIndx+1, and +4 skips to its offset. The in-memory offsets are updated
                // by the same +=.
                for (int i = strIndx + 1; i < uniData.langs[langIndx].stringCount; i++) {
                    BW.BaseStream.Position += 4;
                    BW.Write(uniData.langs[langIndx].UniStrings[i].Offset += diff);
                }
                uniData.langs[langIndx].tableSize += diff; //Increase the size of the chunk

                #region // Count Padding //
                //Count the bytes of padding needed to put the unicode data back in order
                int padding = 512 - uniData.langs[langIndx].tableSize % 512;
                // Goes back to the end of the rewritten table so the padding and the rest of the
                // map follow it.
                BW.BaseStream.Position = oldStreamPos;

                // A table already on a 512 boundary needs no padding. For example, tableSize 1000
                // needs 24 bytes, while 1024 needs none.
                if (padding == 512) {
                    padding = 0;
                    BW.Write(restOfMap);
                } else {
                    byte[] array = new byte[padding];
                    BW.Write(array);
                    BW.Write(restOfMap);
                }

                // diff becomes the net shift of everything after the table: string change + new
                // padding - old padding. For example, an old 1000-byte table (padding 24) that
                // grows by 10 gives 10 + 14 - 24 = 0. Growing by 30 gives 30 + 506 - 24 = 512.
                diff += padding - oldPadding;

                // Language entries are 28 bytes at 0x190 into tag 0's meta, with the table size at
                // +4. The +diff is needed because tagsList offsets are only shifted further down.
                BW.BaseStream.Position = map.tags.tagsList[0].MetaOffset + 0x190 + diff + 28 * langIndx + 4;
                BW.Write(uniData.langs[langIndx].tableSize);
                #endregion

                //Now we write the fixed size/index info for everything else and write the new file length

                if (diff != 0) { //Don't worry about unnecessary updates if the string sizes are identical
                    // Header offset 16 holds the index offset.
                    BW.BaseStream.Position = 16;
                    BW.Write(map.header.indexOffset += diff); //Index Pointer offset
                    map.header.metaStart += diff;
                    BinaryReader reader = new BinaryReader(BW.BaseStream);
                    // reader shares BW's stream, so this positions the next write at header offset
                    // 344.
                    reader.BaseStream.Position = 344;
                    BW.Write(map.header.strangeFileStringsOffset += diff); //Strange file strings pointer offset
                    
                    // Pointers in the file are unchanged while their targets moved by diff, so the
                    // magics absorb the shift.
                    map.index.primaryMagic -= diff; //Primary (tag) index magic
                    map.index.offsetOfObjectIndex += diff; //Offset of index array
                    map.index.secondaryMagic -= diff; //Secondary (meta) index magic
                    
                    int lpos = map.tags.tagsList[0].MetaOffset + 0x190 + diff; //language table offset
                    // Assumes uniData.langs has at least 8 entries. Index and table pointers sit
                    // at +8 and +12 of each 28-byte entry.
                    for (int i = langIndx + 1; i < 8; i++) {
                        BW.BaseStream.Position = lpos + 28 * i + 8; //Index pointer of this lang
                        uniData.langs[i].indexPointerOffset = BW.BaseStream.Position;
                        BW.Write(uniData.langs[i].indexOffset += diff); //Lang index
                        BW.Write(uniData.langs[i].tableOffset += diff); //Lang table
                    }
                    
                    //Create list of bitmapList and fix all of the pointers to the bitmap contents
                    List<int> bitmapList = new List<int>();
                    for (int i = 0; i < map.tags.tagsList.Length; i++) if (map.tags.tagsList[i].Type == "bitm") bitmapList.Add(i);
                    for (int i = 0; i < bitmapList.Count; i++) {
                        // tagsList offsets are not yet shifted, so +diff is added here. Each
                        // bitmap data entry is 116 bytes, with six pointers from +28. -1 ends the
                        // list.
                        reader.BaseStream.Position = map.tags.tagsList[bitmapList[i]].MetaOffset + 68 + diff;
                        int count = reader.ReadInt32(), dataOffset = reader.ReadInt32() - map.index.secondaryMagic;
                        for (int j = 0; j < count; j++) {
                            for (int ii = 0; ii < 6; ii++) {
                                int pos = dataOffset + (j * 116) + 28 + (ii * 4);
                                reader.BaseStream.Position = pos;
                                int ptr = reader.ReadInt32();
                                if (ptr == -1) {
                                    break;
                                } else {
                                    RawLocations rl = RawLocations.Internal;
                                    RawData.ParseSPointer(ref ptr, ref rl);
                                    // Only internal raw pointers move. The value written is the
                                    // ptr that ParseSPointer left, plus diff.
                                    if (rl == RawLocations.Internal) {
                                        BW.BaseStream.Position = pos;
                                        BW.Write(ptr + diff);
                                    }
                                }
                            }
                        }
                    }
                    //Modify the offset of all the tags in the tag list
                    for (int i = 0; i < map.tags.tagsList.Length; i++) { //Increase the metaOffsets of the tags by the difference in meta size
                        // sbsp and ltmp offsets were set from the scenario's bsp entries and are
                        // left unchanged here.
                        if (map.tags.tagsList[i].Type != "sbsp" && map.tags.tagsList[i].Type != "ltmp")
                            map.tags.tagsList[i].MetaOffset += diff;
                    }
                    
                    #region // Pad Map to nearest 0x200, fix Map Length //
                    //Increase the length of the map
                    BW.BaseStream.Position = map.tags.tagsList[map.tags.tagsList.Length - 1].MetaOffset + map.tags.tagsList[map.tags.tagsList.Length - 1].MetaSize;
                    padding = 512 - (int)BW.BaseStream.Position % 512;
                    // Pads to the next 512 boundary plus 1024, or 1024 if already aligned. For
                    // example, an end at 10000 gives 1264 bytes (length 11264), and an end at
                    // 10240 gives 1024 (length 11264).
                    padding += padding == 512 ? 512 : 1024;
                    int length = (int)BW.BaseStream.Position + padding;
                    while (BW.BaseStream.Position < length)
                        BW.Write((byte)0xCD);
                    BW.BaseStream.SetLength(length);
                    BW.BaseStream.Position = 8;
                    // Header offset 8 holds the file length.
                    BW.Write(length);
                    #endregion
                }
                binRead.Close();
            }
            // Stored with the " \r\n " line-break marker, as UnicodeData reads it.
            uniData.langs[langIndx].UniStrings[strIndx].uString = newText.Replace("\r\n", " \\r\\n ");
            // Length is the encoded byte count, not the character count of newText.
            uniData.langs[langIndx].UniStrings[strIndx].Length = StringBytes.Length;
        } 
    }
}
