/*
 * Reads, decodes and rewrites the per-language string tables of the map. The constructor reads
 * eight 0x1C-byte language records starting 0x190 bytes into the first tag's meta. It then reads
 * each language's 8-byte index entries and its string bytes, turning special byte sequences into
 * readable text through the tables in Globals. ReReadStrings decodes the tables again from the
 * stored offsets and lengths. WriteString encodes text back to bytes; when the byte length
 * changes, it shifts later data and updates offsets, header fields, language records, bitmap
 * offsets, tag offsets and the file size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Garlarel
{
    public class Unicode
    {
        public Lang[] langs = new Lang[8];

        public Unicode(BinaryReader br) : this(br, Map.tags.tagsList[0].MetaOffset)
        {
        }

        public Unicode(BinaryReader br, int firstTagMetaOffset)
        {
            int offset = firstTagMetaOffset + 0x190;

            for (int x = 0; x < 8; x++)
            {
                // Records are 28 bytes apart; the four Int32 fields read below sit at +0, +4, +8
                // and +12.
                br.BaseStream.Position = offset + (0x1C * x);
                langs[x].language = (Language)x;
                langs[x].stringCount = br.ReadInt32();
                langs[x].tableSize = br.ReadInt32();
                // Remembers where indexOffset is stored, 8 bytes into the record, before reading
                // it.
                langs[x].indexPointerOffset = br.BaseStream.Position;
                langs[x].indexOffset = br.ReadInt32();
                langs[x].tableOffset = br.ReadInt32();

                langs[x].IDSizes = new IDSize[langs[x].stringCount];
                langs[x].UniStrings = new UniString[langs[x].stringCount];

                // Each index entry is 8 bytes: two Int16 values, then the string's Int32 offset
                // within the table.
                br.BaseStream.Position = langs[x].indexOffset;
                for (int i = 0; i < langs[x].stringCount; i++)
                {
                    langs[x].IDSizes[i] = new IDSize(br.ReadInt16(), br.ReadInt16());
                    langs[x].UniStrings[i] = new UniString(br.ReadInt32());
                }

                br.BaseStream.Position = langs[x].tableOffset;
                for (int i = 0; i < langs[x].stringCount; i++)
                {
                    // A string runs up to the next string's offset, or to tableSize for the last
                    // one, less one terminator byte. Offsets 0 and 6 with a tableSize of 10 give
                    // lengths 5 and 3.
                    langs[x].UniStrings[i].Length = (i + 1 == langs[x].stringCount) ? langs[x].tableSize - langs[x].UniStrings[i].Offset - 1 : langs[x].UniStrings[i + 1].Offset - langs[x].UniStrings[i].Offset - 1;
                    // j counts bytes consumed, so the multi-byte cases add their extra bytes to j
                    // to keep it in step with the stream.
                    for (int j = 0; j < langs[x].UniStrings[i].Length; j++)
                    {
                        byte b = br.ReadByte();
                        short dword;
                        int index;
                        switch (b)
                        {
                            // The lead byte is an apostrophe only when the next two bytes, read as
                            // a little-endian Int16, equal -0x6680, which matches the 0x80 0x99
                            // that WriteString writes after 0xE2.
                            case 0xE2:
                                dword = br.ReadInt16();
                                if (dword == -0x6680)
                                {
                                    langs[x].UniStrings[i].uString += "'";
                                    // Together with the loop's own step, this counts all three
                                    // bytes of the sequence.
                                    j += 2;
                                }
                                else
                                {
                                    langs[x].UniStrings[i].uString += (char)b;
                                    // Otherwise the two bytes are put back for the next steps to
                                    // read as ordinary bytes, and the lead byte itself becomes one
                                    // char.
                                    br.BaseStream.Position -= 2;
                                }
                                break;

                            // A 3-byte control code: its 16-bit value is looked up in
                            // Globals.uniDwords, and j += 2 plus the loop step counts all three
                            // bytes.
                            case 0xEE:
                                dword = br.ReadInt16();
                                j += 2;
                                index = Array.IndexOf(Globals.uniDwords, dword);
                                if (index == -1) // Translation doesn't exist
                                    langs[x].UniStrings[i].uString += "[?]"; // Human-Readable Constants
                                else
                                    langs[x].UniStrings[i].uString += Globals.uniTranslations[index];
                                break;

                            // The following byte is consumed without being checked, and a marker
                            // of space, backslash, r, backslash, n, space is added rather than
                            // real line-break characters.
                            case 0x0D:
                                br.BaseStream.Position += 1;
                                j++;
                                langs[x].UniStrings[i].uString += " \\r\\n ";
                                break;

                            // Any other byte becomes the char of the same value, so multi-byte
                            // UTF-8 not handled above appears as several separate chars.
                            default:
                                langs[x].UniStrings[i].uString += (char)b;
                                break;
                        }
                    }
                    // Skips the terminator byte that Length excludes.
                    br.BaseStream.Position += 1;
                }
            }
        }

        public void ReReadStrings()
        {
            // Opens the map file with sharing for read and write, so other open handles to the
            // file do not block it.
            BinaryReader br = new BinaryReader(new FileStream(Map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // Only the string bytes are read again; counts, offsets and lengths come from langs,
            // so the constructor must have run first.
            for (int x = 0; x < 8; x++)
            {
                br.BaseStream.Position = langs[x].tableOffset;
                for (int i = 0; i < langs[x].stringCount; i++)
                {
                    langs[x].UniStrings[i].uString = "";
                    for (int j = 0; j < langs[x].UniStrings[i].Length; j++)
                    {
                        // Decoding here matches the constructor case by case, so a change to one
                        // needs the same change in the other.
                        byte b = br.ReadByte();
                        short dword;
                        int index;
                        switch (b)
                        {
                            case 0xE2:
                                dword = br.ReadInt16();
                                if (dword == -0x6680)
                                {
                                    langs[x].UniStrings[i].uString += "'";
                                    j += 2;
                                }
                                else
                                {
                                    langs[x].UniStrings[i].uString += (char)b;
                                    br.BaseStream.Position -= 2;
                                }
                                break;

                            case 0xEE:
                                dword = br.ReadInt16();
                                j += 2;
                                index = Array.IndexOf(Globals.uniDwords, dword);
                                if (index == -1) // Translation doesn't exist
                                    langs[x].UniStrings[i].uString += "[?]"; // Human-Readable Constants
                                else
                                    langs[x].UniStrings[i].uString += Globals.uniTranslations[index];
                                break;

                            case 0x0D:
                                br.BaseStream.Position += 1;
                                j++;
                                langs[x].UniStrings[i].uString += " \\r\\n ";
                                break;

                            default:
                                langs[x].UniStrings[i].uString += (char)b;
                                break;
                        }
                    }
                    br.BaseStream.Position += 1;
                }
            }
            br.Close();
        }

        public void WriteString(int langIndx, int strIndx, string newText)
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(Map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // The string's absolute file position is its table start plus its offset within the
            // table.
            int off = langs[langIndx].tableOffset + langs[langIndx].UniStrings[strIndx].Offset;
            bw.BaseStream.Position = off;
            // Encodes into memory first so the new byte length can be compared with the old one
            // before anything in the file moves.
            MemoryStream ms = new MemoryStream();
            for (int i = 0; i < newText.Length; i++)
            {
                if (newText[i] == '\'')
                {
                    ms.WriteByte(0xE2); ms.WriteByte(0x80); ms.WriteByte(0x99); // UTF-8 '
                    continue;
                }

                bool translationFound = false;
                // Translations are tried in array order, and the first whose text appears at
                // position i is used.
                for (int y = 0; y < Globals.uniTranslations.Length; y++)
                {
                    if (Globals.uniTranslations[y].Length <= newText.Length - i)
                        if (newText.Substring(i, Globals.uniTranslations[y].Length) == Globals.uniTranslations[y])
                        {
                            ms.WriteByte(0xEE);
                            // Writes the code's two bytes in the machine's byte order after the
                            // 0xEE lead byte the reader expects.
                            ms.Write(BitConverter.GetBytes(Globals.uniDwords[y]), 0, 2);
                            translationFound = true;
                            // Moves i to the last char of the match; the loop's own step then
                            // moves past it.
                            i += (Globals.uniTranslations[y].Length - 1);
                            break;
                        }
                }

                // Any other char is cut to its low 8 bits, one byte per char.
                if (!translationFound) ms.WriteByte((byte)newText[i]);
            }
            byte[] sBytes = ms.ToArray();

            // With an unchanged byte length, the bytes are overwritten in place, and the
            // terminator and everything after stay where they are.
            if (sBytes.Length == langs[langIndx].UniStrings[strIndx].Length)
                bw.Write(sBytes);
            else
            {
                // The reader wraps the writer's stream, so both share one position.
                BinaryReader br = new BinaryReader(bw.BaseStream);
                br.BaseStream.Position += langs[langIndx].UniStrings[strIndx].Length;
                // Reads from the old terminator to the table's end, keeping this string's
                // terminator and all later strings.
                byte[] restOfStringBytes = br.ReadBytes((int)(langs[langIndx].tableOffset + langs[langIndx].tableSize - br.BaseStream.Position));
                // The table is followed by padding up to the next language's index or, for the
                // last language, up to strangeFileStringsOffset.
                int nextChunkOffset = (langIndx == langs.Length - 1) ? Map.header.strangeFileStringsOffset : langs[langIndx + 1].indexOffset;
                int oldPadding = nextChunkOffset - (int)br.BaseStream.Position;
                br.BaseStream.Position = nextChunkOffset;
                byte[] restOfMap = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));

                bw.BaseStream.Position = off;
                bw.Write(sBytes);
                bw.Write(restOfStringBytes);

                long padTo = bw.BaseStream.Position;


                // A string growing from 5 to 8 bytes gives a diff of 3.
                int diff = sBytes.Length - langs[langIndx].UniStrings[strIndx].Length;

                // Points at the 8-byte index entry after strIndx. Each loop step skips an entry's
                // two Int16 values and writes its offset shifted by diff, updating memory as well.
                bw.BaseStream.Position = langs[langIndx].indexOffset + (strIndx * 8) + 8;
                for (int i = strIndx + 1; i < langs[langIndx].stringCount; i++)
                {
                    bw.BaseStream.Position += 4;
                    bw.Write(langs[langIndx].UniStrings[i].Offset += diff);
                }

                langs[langIndx].tableSize += diff;
                // A tableSize of 1000 leaves 488 over 512, so 24 zero bytes follow; an exact
                // multiple gives 512, which is reset to 0.
                int padding = 512 - (langs[langIndx].tableSize % 512);
                bw.BaseStream.Position = padTo;
                if (padding == 512)
                {
                    padding = 0;
                    bw.Write(restOfMap);
                }
                else
                {
                    byte[] paddedZeroes = new byte[padding];
                    bw.Write(paddedZeroes);
                    bw.Write(restOfMap);
                }

                // diff becomes how far everything after the table moves. A table growing from 997
                // to 1000 bytes changes its padding from 27 to 24, so 3 + 24 - 27 = 0.
                diff += padding - oldPadding;
                // Writes tableSize 4 bytes into this language's 28-byte record at meta offset 400,
                // whose position is taken as shifted by diff.
                bw.BaseStream.Position = Map.tags.tagsList[0].MetaOffset + 400 + diff + (28 * langIndx) + 4;
                bw.Write(langs[langIndx].tableSize);

                if (diff != 0)
                {
                    // Byte 16 holds indexOffset, where Header reads it at 0x10.
                    bw.BaseStream.Position = 16;
                    bw.Write(Map.header.indexOffset += diff);

                    Map.header.metaStart += diff;

                    // 344 is 0x158, where Header reads strangeFileStringsOffset; the reader and
                    // writer share the position, so the write lands there.
                    br.BaseStream.Position = 344;
                    bw.Write(Map.header.strangeFileStringsOffset += diff);

                    // Stored pointers keep their values while the data moves by diff, so offset =
                    // pointer - magic stays correct only if each magic drops by diff.
                    Map.index.primaryMagic -= diff;
                    Map.index.offsetOfObjectIndex += diff;
                    Map.index.secondaryMagic -= diff;

                    int rRootStart = Map.tags.tagsList[0].MetaOffset + 400 + diff;
                    for (int x = langIndx + 1; x < 8; x++)
                    {
                        // Offset 8 in each later record holds indexOffset, followed by
                        // tableOffset; both shift by diff, and indexPointerOffset follows the
                        // field's new position.
                        bw.BaseStream.Position = rRootStart + (28 * x) + 8;
                        langs[x].indexPointerOffset = bw.BaseStream.Position;
                        bw.Write(langs[x].indexOffset += diff);
                        bw.Write(langs[x].tableOffset += diff);
                    }

                    List<int> bitmTags = new List<int>();
                    for (int i = 0; i < Map.tags.tagsList.Length; i++)
                        if (Map.tags.tagsList[i].Type == "bitm")
                            bitmTags.Add(i);

                    for (int x = 0; x < bitmTags.Count; x++)
                    {
                        // At 0x44 into each shifted bitm meta lie an entry count and a pointer,
                        // which is converted with the updated secondaryMagic.
                        br.BaseStream.Position = Map.tags.tagsList[bitmTags[x]].MetaOffset + 0x44 + diff;
                        int bitmLen = br.ReadInt32();
                        int dataOffset = br.ReadInt32() - Map.index.secondaryMagic;
                        for (int i = 0; i < bitmLen; i++)
                        {
                            // Each 0x74-byte entry holds up to six Int32 offsets from 0x1C. A
                            // value of -1 ends the list, and only offsets that Map.IsInternal
                            // accepts are shifted.
                            for (int j = 0; j < 6; j++)
                            {
                                int cur = dataOffset + (i * 0x74) + 0x1C + (j * 4);
                                br.BaseStream.Position = cur;
                                int offset = br.ReadInt32();
                                if (offset == -1) break;
                                if (Map.IsInternal(offset))
                                {
                                    bw.BaseStream.Position = cur;
                                    bw.Write(offset + diff);
                                }
                            }
                        }
                    }

                    // Shifts the in-memory meta offset of every tag except those typed sbsp or
                    // ltmp.
                    for (int i = 0; i < Map.tags.tagsList.Length; i++)
                        if (Map.tags.tagsList[i].Type != "sbsp" && Map.tags.tagsList[i].Type != "ltmp")
                            Map.tags.tagsList[i].MetaOffset += diff;

                    // Pads from the end of the last tag's meta to the next 512-byte boundary plus
                    // 1024 more. An end at 0x1010 leaves 16 over, so 496 + 1024 bytes bring the
                    // length to 0x1600; an end already on a boundary gets 1024.
                    bw.BaseStream.Position = Map.tags.tagsList[Map.tags.tagsList.Length - 1].MetaOffset + Map.tags.tagsList[Map.tags.tagsList.Length - 1].MetaSize;
                    padding = 512 - (int)(bw.BaseStream.Position % 512);
                    padding += (padding == 512) ? 512 : 1024;

                    int length = (int)bw.BaseStream.Position + padding;
                    while (bw.BaseStream.Position < length)
                        bw.Write((byte)0xCD);
                    // Setting the length after the 0xCD fill also drops any bytes beyond it.
                    bw.BaseStream.SetLength(length);

                    // Byte 8 holds the file size, where Header reads filesize.
                    bw.BaseStream.Position = 8;
                    bw.Write(length);
                }

                br.Close();
            }
            bw.Close();

            // Keeps the in-memory copy in step with the bytes just written, with the " \r\n "
            // line-break marker as the reader stores it.
            langs[langIndx].UniStrings[strIndx].uString = newText.Replace("\r\n", " \\r\\n ");
            // Length now matches the bytes just written, so later rewrites and ReReadStrings use
            // the new size.
            langs[langIndx].UniStrings[strIndx].Length = sBytes.Length;
        }
    }
}
