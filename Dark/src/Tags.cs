/*
 * Keeps the tag index of an open map in memory and edits it in the map file. The constructor reads
 * the 16-byte index entries and then the null-terminated paths from the file table; the lookups
 * and the tree and string builders only read tagsList. WriteSelectedTag writes the selected entry
 * back and, when its path changes length, moves what follows and patches header fields, offsets
 * and pointers. AddTag inserts a copy of a tag before the last one, shifting the file table, its
 * index, the object index and the meta, and rewrites pointers that move with them. Both writers
 * open map.path themselves and keep tagsList and map.header in step with the file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace Dark
{
    public class Tags
    {
        public Map map;
        public Tag[] tagsList;
        /// <summary>
        /// -1 means no selection; WriteSelectedTag and DuplicateSelectedTag need it set to a valid
        /// tagsList index first.
        /// </summary>
        public int selectedIndex = -1;
        public SortTagsBy sortTagsBy = SortTagsBy.TagType;
        /// <summary>
        /// Distinct tag types found in the index, sorted; LoadTagsIntoTreenodes makes one group
        /// node per entry.
        /// </summary>
        public List<string> tagTypes = new List<string>();

        public Tags(Map map, BinaryReader br)
        {
            this.map = map;
            // Each index entry is 16 bytes: four type characters passed through map.Reverse, the
            // ident, the raw meta offset and the meta size. Subtracting secondaryMagic turns the
            // raw offset into the file position kept in MetaOffset.
            br.BaseStream.Position = map.index.offsetOfObjectIndex;
            tagsList = new Tag[map.index.objectCount];
            tagTypes.Clear();
            for (int x = 0; x < map.index.objectCount; x++)
            {
                string type = map.Reverse(new string(br.ReadChars(4)));
                if (!tagTypes.Contains(type))
                    tagTypes.Add(type);
                tagsList[x].Type = type;
                tagsList[x].Ident = br.ReadInt32();
                tagsList[x].RawMetaOffset = br.ReadInt32();
                tagsList[x].MetaOffset = tagsList[x].RawMetaOffset - map.index.secondaryMagic;
                tagsList[x].MetaSize = br.ReadInt32();
            }

            tagTypes.Sort();

            // Paths are read back to back from the file table in index order, so the Nth path
            // belongs to the Nth entry. PathOffset keeps each path's file position and PathLength
            // its length without the terminator, which WriteSelectedTag uses to tell whether a
            // path can be rewritten in place.
            br.BaseStream.Position = map.header.fileTableOffset;

            for (int x = 0; x < map.index.objectCount; x++)
            {
                tagsList[x].PathOffset = (int)br.BaseStream.Position;
                char c;
                while ((c = br.ReadChar()) != '\0') { tagsList[x].Path += c; }
                tagsList[x].PathLength = tagsList[x].Path.Length;
            }
        }

        /// <summary>
        /// Linear scan returning the first match, or -1 when no tag has this ident.
        /// </summary>
        public int FindTagIndexByID(int ID)
        {
            for (int i = 0; i < tagsList.Length; i++)
                if (tagsList[i].Ident == ID)
                    return i;
            return -1;
        }

        /// <summary>
        /// Exact, case-sensitive match on both type and path, or -1; AddTag uses this to find a
        /// path not yet taken.
        /// </summary>
        public int FindTagIndexByTypeAndPath(string type, string path)
        {
            for (int i = 0; i < tagsList.Length; i++)
                if (tagsList[i].Type == type && tagsList[i].Path == path)
                    return i;
            return -1;
        }

        /// <summary>
        /// An empty tagType builds the whole tree in the sortTagsBy layout; any other value yields
        /// one plain node holding only the paths of that type.
        /// </summary>
        public TreeNode[] LoadTagsIntoTreenodes(string tagType)
        {
            if (tagType == string.Empty)
            {
                switch (sortTagsBy)
                {
                    case SortTagsBy.TagType:
                        // One group node per sorted type, each holding that type's paths in index
                        // order.
                        TreeNode[] Final = new TreeNode[tagTypes.Count];
                        for (int x = 0; x < tagTypes.Count; x++)
                        {
                            Final[x] = new TreeNode(tagTypes[x], (int)TreeViewIconProviderIndices.CLOSED_TAG_GROUP, (int)TreeViewIconProviderIndices.CLOSED_TAG_GROUP);
                            for (int y = 0; y < tagsList.Length; y++)
                                if (tagsList[y].Type == tagTypes[x])
                                    Final[x].Nodes.Add(string.Empty, tagsList[y].Path, (int)TreeViewIconProviderIndices.CLOSED_TAG, (int)TreeViewIconProviderIndices.CLOSED_TAG);
                        }
                        return Final;
                    case SortTagsBy.FolderHierarchy:
                        List<TreeNode> tempFinal = new List<TreeNode>();
                        for (int x = 0; x < tagsList.Length; x++) // LOOP THROUGH ALL THE TAGS AND CREATE NEW TREENODES FOR THEIR NAMES
                        {
                            // Paths split on backslashes: the last part becomes a leaf named
                            // part.type, the earlier parts folders. For a\b\c of type bitm, folder
                            // a gets folder b, which gets leaf c.bitm.
                            string[] name = tagsList[x].Path.Split('\\');
                            if (name.Length == 1)
                                tempFinal.Add(new TreeNode(name[0] + "." + tagsList[x].Type, (int)TreeViewIconProviderIndices.CLOSED_TAG, (int)TreeViewIconProviderIndices.CLOSED_TAG));
                            else
                            {
                                TreeNode parent = null;
                                // The first segment reuses a top-level node with the same text, or
                                // a new folder node is appended.
                                foreach (TreeNode t in tempFinal)
                                    if (t.Text == name[0])
                                    {
                                        parent = t;
                                        break;
                                    }
                                if (parent == null)
                                {
                                    parent = new TreeNode(name[0], (int)TreeViewIconProviderIndices.CLOSED_TAG_GROUP, (int)TreeViewIconProviderIndices.CLOSED_TAG_GROUP);
                                    tempFinal.Add(parent);
                                }

                                for (int i = 1; i < name.Length - 1; i++) // creates the parent folder hierarchy
                                {
                                    bool found = false;
                                    foreach (TreeNode t in parent.Nodes)
                                        if (t.Text == name[i])
                                        {
                                            parent = t;
                                            found = true;
                                            break;
                                        }
                                    if (!found)
                                        parent = parent.Nodes.Add(string.Empty, name[i], (int)TreeViewIconProviderIndices.CLOSED_TAG_GROUP, (int)TreeViewIconProviderIndices.CLOSED_TAG_GROUP);
                                }
                                parent.Nodes.Add(string.Empty, name[name.Length - 1] + "." + tagsList[x].Type, (int)TreeViewIconProviderIndices.CLOSED_TAG, (int)TreeViewIconProviderIndices.CLOSED_TAG);
                            }
                        }
                        return tempFinal.ToArray();
                    // Any other sortTagsBy value yields null.
                    default:
                        return null;
                }
            }
            else
            {
                TreeNode[] final = new TreeNode[1];
                final[0] = new TreeNode(tagType);
                for (int x = 0; x < tagsList.Length; x++)
                    if (tagsList[x].Type == tagType)
                        final[0].Nodes.Add(tagsList[x].Path);
                return final;
            }
        }

        public string[] LoadTagsFromTypeIntoStrings(string type)
        {
            // An empty type lists every path in index order; otherwise only that type's paths,
            // still in index order.
            if (type == string.Empty)
            {
                string[] a = new string[tagsList.Length];
                for (int x = 0; x < tagsList.Length; x++)
                    a[x] = tagsList[x].Path;
                return a;
            }

            List<string> ResultList = new List<string>();
            for (int x = 0; x < tagsList.Length; x++)
            {
                if (tagsList[x].Type == type)
                    ResultList.Add(tagsList[x].Path);
            }

            return ResultList.ToArray();
        }

        public void WriteSelectedTag()
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // The selected tag's 16-byte entry is rewritten first, with its type passed back
            // through map.Reverse.
            bw.BaseStream.Position = map.index.offsetOfObjectIndex + (selectedIndex * 16);
            bw.Write(map.Reverse(tagsList[selectedIndex].Type).ToCharArray());
            bw.Write(tagsList[selectedIndex].Ident);
            bw.Write(tagsList[selectedIndex].RawMetaOffset);
            bw.Write(tagsList[selectedIndex].MetaSize);

            // A path of unchanged length is overwritten in place, and its old terminator stays
            // after it.
            if (tagsList[selectedIndex].Path.Length == tagsList[selectedIndex].PathLength)
            {
                bw.BaseStream.Position = tagsList[selectedIndex].PathOffset;
                bw.Write(tagsList[selectedIndex].Path.ToCharArray());
            }
            else // Rebuild the Map
            {
                // br shares bw's stream, so reads and writes below move one position. fileTable
                // gets the rest of the file table from the old path's terminator on, and
                // oldPadding the null gap between the table's end and its index.
                BinaryReader br = new BinaryReader(bw.BaseStream);
                br.BaseStream.Position = tagsList[selectedIndex].PathOffset + tagsList[selectedIndex].PathLength;
                byte[] fileTable = br.ReadBytes(map.header.fileTableOffset + map.header.fileTableSize - (int)br.BaseStream.Position);
                int oldPadding = map.header.fileTableIndexOffset - (int)br.BaseStream.Position;
                br.BaseStream.Position = map.header.fileTableIndexOffset;
                // indexTable holds everything from the table index to the end of the file; it is
                // written back after the new padding.
                byte[] indexTable = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
                bw.BaseStream.Position = tagsList[selectedIndex].PathOffset;
                bw.Write(tagsList[selectedIndex].Path.ToCharArray());
                bw.Write(fileTable);
                // fileDiff starts as the change in path length and, once padding is redone,
                // becomes the shift of everything after the file table.
                int fileDiff = tagsList[selectedIndex].Path.Length - tagsList[selectedIndex].PathLength;
                tagsList[selectedIndex].PathLength = tagsList[selectedIndex].Path.Length;

                bw.BaseStream.Position = 0x2C8;
                bw.Write(map.header.fileTableSize += fileDiff); // file table size
                // The table is padded up to the next multiple of 512 bytes; a remainder of 0 gives
                // 512, which means no padding. Example: size 1030 leaves 6, so 506 nulls follow.
                int padding = (512 - (map.header.fileTableSize % 512));
                bw.BaseStream.Position = map.header.fileTableOffset + map.header.fileTableSize;
                if (padding == 512)
                {
                    map.header.fileTableIndexOffset = (int)bw.BaseStream.Position;
                    padding = 0;
                    bw.Write(indexTable);
                }
                else
                {
                    byte[] nulls = new byte[padding];
                    bw.Write(nulls); // nulls
                    map.header.fileTableIndexOffset = (int)bw.BaseStream.Position;
                    bw.Write(indexTable);
                }

                // Worked case: old size 1000 with 24 bytes of padding and a path longer by 30
                // gives size 1030, padding 506 and fileDiff = 30 + 506 - 24 = 512.
                fileDiff += padding - oldPadding;
                bw.BaseStream.Position = 0x2CC;
                bw.Write(map.header.fileTableIndexOffset);

                if (selectedIndex != tagsList.Length - 1) // shift the path offsets of the following tags
                {
                    // Offsets are rebuilt from the selected tag's own entry, each next one being
                    // the previous plus the path length and its terminator. The moved paths'
                    // file positions in memory follow, for later in-place writes.
                    br.BaseStream.Position = map.header.fileTableIndexOffset + (selectedIndex * 4);
                    // After this read the shared stream sits on the next entry, so each Write
                    // lands on the following entries in order.
                    int pathOffset = br.ReadInt32();
                    for (int x = selectedIndex; x < tagsList.Length - 1; x++)
                    {
                        pathOffset += tagsList[x].PathLength + 1;
                        bw.Write(pathOffset);
                        tagsList[x + 1].PathOffset = map.header.fileTableOffset + pathOffset;
                    }
                }

                if (fileDiff != 0)
                {
                    // Header offset 0x10 holds the index offset; metaStart is only updated in
                    // memory.
                    bw.BaseStream.Position = 0x10;
                    bw.Write(map.header.indexOffset += fileDiff);
                    map.header.metaStart += fileDiff;

                    // The position is set through br, but as the stream is shared the write goes
                    // to 0x158.
                    br.BaseStream.Position = 0x158; // DEPENDENCY CHANGE
                    bw.Write(map.header.strangeFileStringsOffset += fileDiff);

                    // Lowering these in-memory magics by fileDiff makes the unchanged raw offsets,
                    // minus them, resolve fileDiff bytes further on; the raw meta offsets in the
                    // index entries are not rewritten.
                    map.index.primaryMagic -= fileDiff;
                    map.index.offsetOfObjectIndex += fileDiff;
                    map.index.secondaryMagic -= fileDiff;

                    // MetaOffset values are not shifted yet, so fileDiff is added by hand. Eight
                    // 28-byte records at 400 bytes into the first tag's meta each have two offsets
                    // at +8, both moved by fileDiff; all are read before any is written.
                    int locOfResourceData = tagsList[0].MetaOffset + 400 + fileDiff;
                    Lang[] langInfo = new Lang[8];
                    for (int x = 0; x < 8; x++)
                    {
                        br.BaseStream.Position = locOfResourceData + (28 * x) + 8;
                        langInfo[x].indexPointerOffset = br.BaseStream.Position;
                        langInfo[x].indexOffset = br.ReadInt32() + fileDiff;
                        langInfo[x].tableOffset = br.ReadInt32() + fileDiff;
                    }
                    for (int x = 0; x < 8; x++)
                    {
                        bw.BaseStream.Position = langInfo[x].indexPointerOffset;
                        bw.Write(langInfo[x].indexOffset);
                        bw.Write(langInfo[x].tableOffset);
                    }

                    List<int> bitmTagIndex = new List<int>();
                    for (int x = 0; x < tagsList.Length; x++)
                    {
                        if (tagsList[x].Type == "bitm")
                            bitmTagIndex.Add(x);
                    }

                    // Each bitm tag has a count and a raw pointer at +68 of its meta; each
                    // 116-byte element holds up to six pointers from +28, ended early by -1. Only
                    // those ParseSPointer reports as Internal are moved, using the value it leaves
                    // in pointerData.
                    for (int x = 0; x < bitmTagIndex.Count; x++)
                    {
                        br.BaseStream.Position = tagsList[bitmTagIndex[x]].MetaOffset + 68 + fileDiff;
                        int reflexiveCount = br.ReadInt32();
                        int reflexiveOffset = br.ReadInt32() - map.index.secondaryMagic;
                        for (int y = 0; y < reflexiveCount; y++)
                        {
                            for (int z = 0; z < 6; z++)
                            {
                                int locOfPointerData = reflexiveOffset + (y * 116) + 28 + (z * 4);
                                br.BaseStream.Position = locOfPointerData;
                                int pointerData = br.ReadInt32();
                                if (pointerData == -1)
                                {
                                    break;
                                }
                                RawLocations rawLocation = RawLocations.Internal;
                                RawData.ParseSPointer(ref pointerData, ref rawLocation);
                                if (rawLocation == RawLocations.Internal)
                                {
                                    bw.BaseStream.Position = locOfPointerData;
                                    bw.Write(pointerData + fileDiff);
                                }
                            }
                        }
                    }

                    // sbsp and ltmp keep their in-memory meta offsets; every other tag's moves by
                    // fileDiff.
                    for (int x = 0; x < tagsList.Length; x++)
                    {
                        if (tagsList[x].Type != "sbsp" && tagsList[x].Type != "ltmp")
                            tagsList[x].MetaOffset += fileDiff;
                    }

                    // The file is cut after the last tag's meta and padded with 0xCD past the next
                    // 512-byte boundary: an end at 1100 gets 1460 bytes, ending at 2560; an end at
                    // 1024 gets 1024, ending at 2048. The length is stored as filesize at offset
                    // 8.
                    bw.BaseStream.Position = tagsList[tagsList.Length - 1].MetaOffset + tagsList[tagsList.Length - 1].MetaSize;
                    padding = 512 - ((int)bw.BaseStream.Position % 512);
                    padding += padding == 512 ? 512 : 1024;
                    int resultant = (int)bw.BaseStream.Position + padding;
                    while (bw.BaseStream.Position < resultant) // pads the end of the file
                        bw.Write((byte)205);
                    bw.BaseStream.SetLength(resultant);
                    bw.BaseStream.Position = 8;
                    bw.Write(map.header.filesize = resultant);
                }

                br.Close();
            }

            bw.Close();
        }

        /// <summary>
        /// Copies the selected tag within this map; selectedIndex must name a tag.
        /// </summary>
        public Tag DuplicateSelectedTag()
        {
            return AddTag(map.tags.tagsList[map.tags.selectedIndex], null);
        }

        /// <summary>
        /// Adds a tag of oldTag's type and path as DuplicateSelectedTag does. Its meta is read at
        /// oldTag.MetaOffset of this map, or is oldMeta (a tag of another map) with its pointers
        /// set as if it lay at oldTag.MetaOffset.
        /// </summary>
        public Tag AddTag(Tag oldTag, byte[] oldMeta)
        {
            FileStream fs = new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            BinaryReader br = new BinaryReader(fs);
            BinaryWriter bw = new BinaryWriter(fs);

            // The last tag is moved after the copy.
            int lastIndex = tagsList.Length - 1;
            Tag newTag = new Tag();

            // With no oldMeta, the source meta is read from this file before anything moves.
            br.BaseStream.Position = oldTag.MetaOffset;
            if (oldMeta == null) oldMeta = br.ReadBytes(oldTag.MetaSize);
            newTag.MetaSize = oldTag.MetaSize;

            // distToStrings, read at +408 of the first tag's meta, is used below as the file
            // position where the data after the table index resumes.
            br.BaseStream.Position = tagsList[0].MetaOffset + 408;
            int distToStrings = br.ReadInt32();

            // tail keeps everything from the table index to the end of the file; later copies take
            // slices of it, with tempStart and tempEnd relative to tailStart.
            br.BaseStream.Position = map.header.fileTableIndexOffset;
            int tailStart = (int)br.BaseStream.Position;
            byte[] tail = br.ReadBytes((int)br.BaseStream.Length - tailStart);

            // offset starts as the null padding between the last path's terminator and the table
            // index.
            int offset = map.header.fileTableIndexOffset - (tagsList[lastIndex].PathOffset + tagsList[lastIndex].PathLength + 1);
            bw.BaseStream.Position = tagsList[lastIndex].PathOffset;

            newTag.Type = oldTag.Type;
            newTag.Path = oldTag.Path;
            // The copy gets a path not yet used for its type by appending 2, 3 and so on: a\b
            // becomes a\b2, or a\b3 if that exists too.
            int plus = 2;
            while (FindTagIndexByTypeAndPath(newTag.Type, newTag.Path) != -1)
                newTag.Path = oldTag.Path + plus++.ToString();
            newTag.PathLength = newTag.Path.Length;
            // The new path takes the last tag's path position, and the last path is rewritten
            // right after it; secondaryOffset is the moved path's offset within the table.
            newTag.PathOffset = (int)bw.BaseStream.Position;
            bw.Write(newTag.Path.ToCharArray());
            bw.Write('\0');
            int secondaryOffset = (int)bw.BaseStream.Position - map.header.fileTableOffset;

            tagsList[lastIndex].PathOffset = (int)bw.BaseStream.Position;
            bw.Write(tagsList[lastIndex].Path.ToCharArray());
            bw.Write('\0');

            // fileAmount tracks how far data after the file table moves: the added path and
            // terminator, plus the new padding, minus the old.
            int fileAmount = newTag.PathLength + 1;
            map.header.fileTableSize += fileAmount;
            map.header.fileTableCount++;

            int tempNum = 512 - (map.header.fileTableSize % 512);

            if (tempNum == 512)
                tempNum = 0;
            else
            {
                byte[] nulls = new byte[tempNum];
                bw.Write(nulls);
            }
            fileAmount += tempNum;
            fileAmount -= offset;

            map.header.fileTableIndexOffset = (int)bw.BaseStream.Position;

            // The old table index has one 4-byte offset per tag. Its entries keep their values, so
            // entry lastIndex now names the new path, and secondaryOffset is appended for the
            // moved last path.
            int tempStart = 0, tempEnd = tagsList.Length * 4;
            bw.Write(tail, tempStart, tempEnd);
            // offset is now the gap from the old index's end to distToStrings, which the new
            // padding replaces.
            offset = distToStrings - (tailStart + tempEnd);

            bw.Write(secondaryOffset);

            fileAmount += 4;

            // The grown index, tempEnd + 4 bytes, is padded to a multiple of 512.
            tempNum = 512 - ((tempEnd + 4) % 512);

            if (tempNum == 512)
                tempNum = 0;
            else
            {
                byte[] nulls = new byte[tempNum];
                bw.Write(nulls);
            }
            fileAmount += (tempNum - offset);

            // fileDiff keeps the shift of everything after the table index as it stands here,
            // before index entry and meta changes.
            int fileDiff = fileAmount;

            // The tail blocks are copied in file order; after each one, the position becomes the
            // new strangeFileStringsOffset, indexOffset and offsetOfObjectIndex in turn.
            tempStart += tempEnd + offset;
            tempEnd = map.header.strangeFileStringsOffset - (tailStart + tempStart);

            bw.Write(tail, tempStart, tempEnd);
            map.header.strangeFileStringsOffset = (int)bw.BaseStream.Position;

            tempStart += tempEnd;
            tempEnd = map.header.indexOffset - (tailStart + tempStart);

            bw.Write(tail, tempStart, tempEnd);
            map.header.indexOffset = (int)bw.BaseStream.Position;

            tempStart += tempEnd;
            tempEnd = map.index.offsetOfObjectIndex - (tailStart + tempStart);

            bw.Write(tail, tempStart, tempEnd);
            map.index.offsetOfObjectIndex = (int)bw.BaseStream.Position;

            tempStart += tempEnd;
            // Copies every object index entry but the last; the new entry goes before it.
            tempEnd = (map.tags.tagsList.Length - 1) * 16;

            bw.Write(tail, tempStart, tempEnd);

            // The new entry takes the last tag's ident and meta position, since its meta is placed
            // where the last tag's meta was.
            bw.Write(map.Reverse(newTag.Type).ToCharArray());
            bw.Write(newTag.Ident = tagsList[lastIndex].Ident);
            bw.Write(newTag.RawMetaOffset = tagsList[lastIndex].RawMetaOffset);
            newTag.MetaOffset = tagsList[lastIndex].MetaOffset;
            bw.Write(newTag.MetaSize);
            fileAmount += 16;

            // The last tag's entry follows with its ident plus 65537 (0x10001) and its meta
            // offsets pushed past the new meta.
            bw.Write(map.Reverse(tagsList[lastIndex].Type).ToCharArray());
            bw.Write(tagsList[lastIndex].Ident + 65537);
            bw.Write(tagsList[lastIndex].RawMetaOffset += newTag.MetaSize);
            tagsList[lastIndex].MetaOffset += newTag.MetaSize;
            bw.Write(tagsList[lastIndex].MetaSize);

            // When the grown object index still ends within indexSize of indexOffset, fileAmount
            // drops the entry's 16 bytes, and the tail copy skips 32 bytes: the old last entry and
            // 16 more.
            int resultant = (int)bw.BaseStream.Position - map.header.indexOffset;
            if (resultant <= map.header.indexSize)
            {
                fileAmount -= 16;
                tempStart += tempEnd + (16 + 16);
            }

            map.header.metaStart += fileAmount;

            // Data up to the old last meta is written, then the copied meta, then the last tag's
            // meta; the file is then padded with 0xCD as in WriteSelectedTag.
            tempEnd = newTag.MetaOffset - (tailStart + tempStart);
            bw.Write(tail, tempStart, tempEnd);
            bw.Write(oldMeta);

            tempStart += tempEnd;
            tempEnd = tagsList[lastIndex].MetaSize;
            bw.Write(tail, tempStart, tempEnd);

            tempNum = 512 - (int)bw.BaseStream.Position % 512;
            tempNum += tempNum == 512 ? 512 : 1024;
            resultant = (int)bw.BaseStream.Position + tempNum;
            while (bw.BaseStream.Position < resultant) // pads the end of the file
                bw.Write((byte)205);
            bw.BaseStream.SetLength(resultant);
            bw.BaseStream.Position = 8;
            bw.Write(map.header.filesize = resultant);

            bw.BaseStream.Position = 16;
            bw.Write(map.header.indexOffset);
            bw.Write(map.header.indexSize);

            // sizeDiff makes metaStart + metaSize equal the new file length: for 10000 bytes with
            // metaStart 4000 and metaSize 5500, sizeDiff is 500 and metaSize becomes 6000;
            // nonRawSize moves by the same amount.
            int sizeDiff = resultant - map.header.metaStart - map.header.metaSize;
            bw.Write(map.header.metaSize += sizeDiff); // META SIZE
            bw.Write(map.header.nonRawSize += sizeDiff); // NON RAW SIZE

            // 0x2C0 holds the table count; after four skipped bytes come the size at 0x2C8 and the
            // index offset at 0x2CC, the fields WriteSelectedTag also patches.
            bw.BaseStream.Position = 0x2C0;
            bw.Write(map.header.fileTableCount);
            bw.BaseStream.Position += 4;
            bw.Write(map.header.fileTableSize);
            bw.Write(map.header.fileTableIndexOffset);

            bw.BaseStream.Position = map.header.indexOffset + 24;
            bw.Write(map.index.objectCount += 1);

            // In-memory MetaOffset values are not shifted yet, so the file position adds
            // fileAmount. Words whose value minus secondaryMagic falls in the last tag's old meta
            // range move by the new meta's size. A match also skips the next four bytes, keeping x
            // in step with the stream.
            br.BaseStream.Position = tagsList[lastIndex].MetaOffset + fileAmount + 4;
            for (int x = 4; x < tagsList[lastIndex].MetaSize; x += 4)
            {
                int tempBuff = br.ReadInt32();
                int tempTrim = tempBuff - map.index.secondaryMagic;
                if (tempTrim >= newTag.MetaOffset && tempTrim <= newTag.MetaOffset + tagsList[lastIndex].MetaSize)
                {
                    bw.BaseStream.Position -= 4;
                    bw.Write(tempBuff + newTag.MetaSize);
                    bw.BaseStream.Position += 4;
                    x += 4;
                }
            }

            // Pointers in the copy that pointed into the source meta move by the distance from
            // source to copy, so they point into the copy.
            br.BaseStream.Position = newTag.MetaOffset + fileAmount + 4;
            tempNum = newTag.MetaOffset - oldTag.MetaOffset;
            for (int x = 4; x < newTag.MetaSize; x += 4)
            {
                int tempBuff = br.ReadInt32();
                int tempTrim = tempBuff - map.index.secondaryMagic;
                if (tempTrim >= oldTag.MetaOffset && tempTrim <= oldTag.MetaOffset + newTag.MetaSize)
                {
                    bw.BaseStream.Position -= 4;
                    bw.Write(tempBuff + tempNum);
                    bw.BaseStream.Position += 4;
                    x += 4;
                }
            }

            // When the data after the table index moved, each pointer into its own tag's meta
            // (sbsp and ltmp excepted) and into the copy moves by fileDiff.
            if (fileDiff != 0)
            {
                // RE-ADDRESS META PTRS
                for (int x = 0; x < this.map.tags.tagsList.Length; x++)
                {
                    if (this.map.tags.tagsList[x].Type == "sbsp" || this.map.tags.tagsList[x].Type == "ltmp")
                        continue;

                    br.BaseStream.Position = this.map.tags.tagsList[x].MetaOffset + fileAmount + 4;
                    for (int y = 4; y < this.map.tags.tagsList[x].MetaSize; y += 4)
                    {
                        int tempBuff = br.ReadInt32();
                        int tempTrim = tempBuff - this.map.index.secondaryMagic;
                        if (tempTrim >= this.map.tags.tagsList[x].MetaOffset && tempTrim <= this.map.tags.tagsList[x].MetaOffset + this.map.tags.tagsList[x].MetaSize)
                        {
                            bw.BaseStream.Position -= 4;
                            bw.Write(tempBuff + fileDiff);
                            bw.BaseStream.Position += 4;
                            y += 4;
                        }
                    }
                }
                br.BaseStream.Position = newTag.MetaOffset + fileAmount + 4;
                for (int y = 4; y < newTag.MetaSize; y += 4)
                {
                    int tempBuff = br.ReadInt32();
                    int tempTrim = tempBuff - this.map.index.secondaryMagic;
                    if (tempTrim >= newTag.MetaOffset && tempTrim <= newTag.MetaOffset + newTag.MetaSize)
                    {
                        bw.BaseStream.Position -= 4;
                        bw.Write(tempBuff + fileDiff);
                        bw.BaseStream.Position += 4;
                        y += 4;
                    }
                }
            }

            // In-memory meta offsets follow the data, except for sbsp and ltmp.
            if (fileAmount != 0)
            {
                for (int x = 0; x < tagsList.Length; x++)
                {
                    if (tagsList[x].Type == "sbsp" || tagsList[x].Type == "ltmp")
                        continue;

                    tagsList[x].MetaOffset += fileAmount;
                }
                newTag.MetaOffset += fileAmount;
            }
            if (fileDiff != 0)
            {
                // The same eight records as in WriteSelectedTag; MetaOffset is already shifted
                // here, so nothing is added to the position.
                int locOfResourceData = tagsList[0].MetaOffset + 400;
                Lang[] langInfo = new Lang[8];
                for (int x = 0; x < 8; x++) // FIRST LANGE BIT
                {
                    br.BaseStream.Position = locOfResourceData + (28 * x) + 8;
                    langInfo[x].indexPointerOffset = br.BaseStream.Position;
                    langInfo[x].indexOffset = br.ReadInt32() + fileDiff;
                    langInfo[x].tableOffset = br.ReadInt32() + fileDiff;
                }
                for (int x = 0; x < 8; x++) // SECOND LANGE BIT
                {
                    bw.BaseStream.Position = langInfo[x].indexPointerOffset;
                    bw.Write(langInfo[x].indexOffset);
                    bw.Write(langInfo[x].tableOffset);
                }

                // The copy above already set strangeFileStringsOffset to its new position.
                bw.BaseStream.Position = 0x158; // DEPENDENCY CHANGE
                bw.Write(map.header.strangeFileStringsOffset);

                List<int> bitmTags = new List<int>();
                for (int x = 0; x < tagsList.Length; x++)
                {
                    if (tagsList[x].Type == "bitm")
                        bitmTags.Add(x);
                }

                for (int x = 0; x < bitmTags.Count; x++)
                {
                    br.BaseStream.Position = tagsList[bitmTags[x]].MetaOffset + 68;
                    int reflexiveCount = br.ReadInt32();
                    int reflexiveOffset = br.ReadInt32() - map.index.secondaryMagic;
                    for (int y = 0; y < reflexiveCount; y++)
                    {
                        for (int z = 0; z < 6; z++)
                        {
                            int locOfPointerData = reflexiveOffset + (y * 116) + 28 + (z * 4);
                            br.BaseStream.Position = locOfPointerData;
                            int pointerData = br.ReadInt32();
                            if (pointerData == -1)
                            {
                                break;
                            }
                            RawLocations rawLocation = RawLocations.Internal;
                            RawData.ParseSPointer(ref pointerData, ref rawLocation);
                            if (rawLocation == RawLocations.Internal)
                            {
                                bw.BaseStream.Position = locOfPointerData;
                                bw.Write(pointerData + fileDiff);
                            }
                        }
                    }
                }

                // Starts at the raw meta offset field of entry 0 and steps 16 bytes per entry: 4
                // written plus 12 skipped, or 16 skipped for sbsp and ltmp.
                bw.BaseStream.Position = map.index.offsetOfObjectIndex + 8;
                for (int x = 0; x < tagsList.Length - 1; x++)
                { // Change the rest of the tags' raw meta offsets
                    if (map.tags.tagsList[x].Type == "sbsp" || map.tags.tagsList[x].Type == "ltmp")
                    {
                        bw.BaseStream.Position += 0x10;
                        continue;
                    }
                    else
                        bw.Write(map.tags.tagsList[x].RawMetaOffset += fileDiff);

                    bw.BaseStream.Position += 12;
                }

                bw.Write(newTag.RawMetaOffset += fileDiff);
                // and the moved last tag's entry after it
                bw.BaseStream.Position += 12;
                bw.Write(tagsList[lastIndex].RawMetaOffset += fileDiff);
            }

            // The moved last tag gets its ident plus 65537. This is stored at +756 of the first
            // tag's meta, and every word in the last tag's own meta equal to the old ident is
            // replaced.
            int newIdent = tagsList[lastIndex].Ident + 65537;
            bw.BaseStream.Position = tagsList[0].MetaOffset + 756;
            bw.Write(newIdent);

            br.BaseStream.Position = tagsList[lastIndex].MetaOffset;
            for (int x = 0; x < tagsList[lastIndex].MetaSize; x += 4)
            {
                if (br.ReadInt32() == tagsList[lastIndex].Ident)
                {
                    bw.BaseStream.Position -= 4;
                    bw.Write(newIdent);
                }
            }

            tagsList[lastIndex].Ident = newIdent;

            bw.Close();
            br.Close();

            // The array mirrors the file: the copy takes lastIndex and the old last tag moves to
            // the new end.
            Array.Resize(ref tagsList, tagsList.Length + 1);
            tagsList[tagsList.Length - 1] = tagsList[lastIndex];
            tagsList[lastIndex] = newTag;

            return newTag;
        }
    }
}
