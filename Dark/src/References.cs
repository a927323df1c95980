/*
 * Finds the references inside one tag's meta in the map file and lets the user rewrite them.
 * ManualScan guesses pointers, tag references and string IDs by testing every 4-byte word. EntScan
 * reads them at the places given by the node layout in map.entReader. Both scans clear and refill
 * rList, iList and sList, and they set Scanned only at the end. LoadRefsIntoListviewItems turns
 * the list that Filter picks into rows. SwapIdent and SwapString write new values at the stored
 * offsets plus the selected tag's MetaOffset, so their writes line up only when the scanned tag is
 * the selected one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace Dark
{
    public class References
    {
        public Map map;

        /// <summary>
        /// Set to false when a scan starts and to true when it finishes.
        /// </summary>
        public bool Scanned = false;

        /// <summary>
        /// Picks which list LoadRefsIntoListviewItems shows. Only Reflexive, ID and StringID have
        /// cases there; any other value gives an empty array.
        /// </summary>
        public NodeType Filter = NodeType.Reflexive;
        /// <summary>
        /// Pointers found, each with its offset relative to the meta, its chunk count, and the file
        /// offset it points at.
        /// </summary>
        public List<Reflex> rList = new List<Reflex>();
        /// <summary>
        /// Tag references, holding both dependencies (a type code plus an ident) and lone idents.
        /// RefType tells the two apart for SwapIdent.
        /// </summary>
        public List<Ident> iList = new List<Ident>();
        public List<StringID> sList = new List<StringID>();

        public References(Map map)
        {
            this.map = map;
        }

        /// <summary>
        /// Tests the meta of the tag at index word by word, every 4 bytes from its start. Each word
        /// is tried first as a pointer, then as a tag reference, then as a string ID, and the first
        /// test that matches wins.
        /// </summary>
        public void ManualScan(int index, int bspIndex)
        {
            Scanned = false;
            int Offset = map.tags.tagsList[index].MetaOffset;
            int Size = map.tags.tagsList[index].MetaSize;
            rList.Clear();
            iList.Clear();
            sList.Clear();
            // bspIndex -1 uses the map's secondaryMagic. Any other value uses the magic of that
            // sbsp entry, so pointers in bsp data translate to file offsets.
            Int32 curMagic = bspIndex == -1 ? map.index.secondaryMagic : map.sbsp.sbspInfoList[bspIndex].Magic;

            BinaryReader br = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // Progress runs up to Size - 4, which is the last i the loop reaches when Size is a
            // multiple of 4.
            map.StartProgress(Size - 4);

            for (Int32 i = 0; i < Size; i += 4)
            {
                bool alreadyFound = false;

                br.BaseStream.Position = Offset + i;

                //reflexive finder
                Int32 dep = br.ReadInt32() - curMagic;

                // A word counts as a pointer when, after the magic is removed, it lands inside
                // this tag's meta. For example, with Offset 1000, Size 200 and a word at i 16
                // holding magic + 1080, dep is 1080, so a pointer is recorded with Offset 16 and
                // Translation 1080.
                if (dep >= Offset && dep <= Offset + Size)
                {
                    Reflex r = new Reflex();
                    r.Offset = br.BaseStream.Position - Offset - 4;
                    // The chunk count is the word just before the pointer. A zero or negative
                    // count is kept as 1, so the block is still listed.
                    br.BaseStream.Position = (Offset + i) - 4;
                    r.ChunkCount = br.ReadInt32();
                    if (r.ChunkCount <= 0)
                        r.ChunkCount = 1;
                    r.Translation = dep;
                    rList.Add(r);

                    alreadyFound = true;
                }

                //ident finder
                if (!alreadyFound)
                {
                    // Reads eight bytes: four characters, reversed by map.Reverse into a type
                    // code, then the ident that follows them.
                    br.BaseStream.Position = Offset + i;
                    string tempType = string.Empty;
                    for (int o = 0; o < 4; o++)
                        tempType += Convert.ToChar(br.ReadByte());
                    tempType = map.Reverse(tempType);
                    Int32 tempIdent = br.ReadInt32();

                    // Tags are tested in order and the first match ends the search. A type and
                    // ident pair is a dependency; an ident that matches without its type is
                    // recorded as a lone ID.
                    for (int k = 0; k < map.tags.tagsList.Length; k++)
                    {
                        // A dependency is a type code followed by a matching ident, or by -1 for
                        // an empty reference. Offset points at the type code, relative to the
                        // meta as in EntScan, since SwapIdent adds MetaOffset.
                        if (tempType == map.tags.tagsList[k].Type && (tempIdent == -1 || tempIdent == map.tags.tagsList[k].Ident))
                        {
                            Ident d = new Ident();
                            d.Offset = i;
                            d.Type = tempType;
                            d.ID = tempIdent;
                            d.Path = (tempIdent == -1) ? "Nulled Out" : map.tags.tagsList[k].Path;
                            d.RefType = RefTypes.Dependency;
                            iList.Add(d);
                            
                            // Together with the loop's own step of 4, this moves past both words,
                            // 8 bytes in all, so the ident isn't tested again on its own.
                            i += 4;
                            alreadyFound = true;

                            break;
                        }
                        else if (tempIdent == map.tags.tagsList[k].Ident)
                        {
                            // An ident that matches a tag with no type code before it. Offset
                            // points at the ident itself, as EntScan keeps it.
                            Ident d = new Ident();
                            d.Offset = i + 4;
                            d.ID = tempIdent;
                            d.Type = map.tags.tagsList[k].Type;
                            d.Path = map.tags.tagsList[k].Path;
                            d.RefType = RefTypes.LoneID;
                            iList.Add(d);

                            i += 4;
                            alreadyFound = true;

                            break;
                        }
                    }

                    //string finder
                    if (!alreadyFound)
                    {
                        // Reads the word as a 16-bit index, a byte that must be zero, and a length
                        // byte. It is taken as a string ID only if the index is from 1 to
                        // stringCount - 1 and the length byte equals that string's length.
                        br.BaseStream.Position = Offset + i;

                        Int16 TempIndex = br.ReadInt16();
                        byte alwaysNull = br.ReadByte();
                        byte TempLength = br.ReadByte();

                        if ((alwaysNull == 0) && (TempIndex > 0) && (TempIndex < map.header.stringCount) && (TempLength == map.strings.stringsList[TempIndex].Length))
                        {
                            StringID s = new StringID();
                            s.Offset = i;
                            s.Name = map.strings.stringsList[TempIndex];
                            sList.Add(s);
                        }
                    }
                }

                //update progress
                map.UpdateProgress("Reading " + map.tags.tagsList[index].Path + "...", i);
            }

            // Scanned turns true only after the reader is closed and every word has been tested.
            br.Close();
            Scanned = true;

            map.EndProgress();
        }

        /// <summary>
        /// Layout-driven scan: reads each node from the entReader at its stated place. Nested nodes
        /// are read in the blocks found for their parent, so a parent must come before its
        /// children in Nodes.
        /// </summary>
        public void EntScan()
        {
            Scanned = false;
            rList.Clear();
            iList.Clear();
            sList.Clear();

            using BinaryReader br = new BinaryReader(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            // Progress counts nodes, not bytes, so it advances once per layout node.
            map.StartProgress(map.entReader.Nodes.Count);
            // The blocks each struct was found at: one for a top-level struct, one per chunk of its
            // parent's blocks for a nested one, leaving out those at a negative file offset. A
            // child is read in every chunk of every block of its parent.
            Dictionary<StructNode, List<Reflex>> blocks = new Dictionary<StructNode, List<Reflex>>();

            // Nodes are handled strictly in list order. If a child's parent struct hasn't been
            // handled yet, the blocks lookup throws KeyNotFoundException.
            for (int i = 0; i < map.entReader.Nodes.Count; i++)
            {
                switch (map.entReader.Nodes[i].NodeType)
                {
                    case NodeType.Reflexive:
                        StructNode structNode = map.entReader.Nodes[i] as StructNode;
                        // An entry is made even for a struct with no usable blocks, so its
                        // children find an empty list and read nothing.
                        blocks[structNode] = new List<Reflex>();

                        if (structNode.Parent == null)
                        {
                            Reflex r = new Reflex();
                            r.Description = structNode.Name;
                            r.Offset = structNode.Offset;

                            // Top-level nodes are read from the selected tag's meta, at MetaOffset
                            // plus the node's own offset.
                            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + r.Offset;
                            // The node's chunkCount and translation are overwritten on each read.
                            // For a nested struct they end up holding the values from the last
                            // block read.
                            r.ChunkCount = structNode.chunkCount = br.ReadInt32();
                            structNode.translation = br.ReadInt32();
                            // Subtracting the magic turns the stored pointer into a file offset.
                            // sbsp and ltmp tags use the magic of their bsp, as the cloner does.
                            r.Translation = structNode.translation -= StructNode.Magic(map, map.tags.tagsList[map.tags.selectedIndex]);

                            // A negative file offset disables the struct. It is still listed in
                            // rList, but its children get no blocks to read from.
                            structNode.Enabled = structNode.translation >= 0;
                            rList.Add(r);
                            if (structNode.Enabled) blocks[structNode].Add(r);
                        }
                        else
                        {
                            // Each chunk of each parent block gives one entry. So a struct under a
                            // parent with two blocks of three chunks yields six entries.
                            foreach (Reflex p in blocks[structNode.Parent]) for (int o = 0; o < p.ChunkCount; o++)
                            {
                                Reflex r = new Reflex();
                                r.Description = structNode.Name + " [" + o + "]";

                                // Chunks lie Parent.Size bytes apart from the parent block's file
                                // offset. For example, translation 5000, parent size 24, node
                                // offset 8 and chunk 2 give 5000 + 48 + 8 = 5056. This is stored
                                // as 5056 minus MetaOffset, so that the swap methods can add it
                                // back.
                                br.BaseStream.Position = p.Translation + (o * structNode.Parent.Size) + structNode.Offset;
                                r.Offset = br.BaseStream.Position - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;

                                r.ChunkCount = structNode.chunkCount = br.ReadInt32();
                                structNode.translation = br.ReadInt32();
                                r.Translation = structNode.translation -= StructNode.Magic(map, map.tags.tagsList[map.tags.selectedIndex]);

                                rList.Add(r);
                                // Only blocks with a non-negative file offset are kept for this
                                // struct's children, but every block still goes into rList.
                                if (r.Translation >= 0) blocks[structNode].Add(r);
                            }
                        }

                        break;
                    case NodeType.Tag:
                        TagNode tagNode = map.entReader.Nodes[i] as TagNode;

                        if (tagNode.Parent == null)
                        {
                            Ident d = new Ident();
                            d.Description = tagNode.Name;

                            d.Offset = tagNode.Offset;
                            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + d.Offset;
                            // A tag reference is a reversed four-character type followed by an
                            // ident. When FindTagIndexByID returns -1 for the ident, the reference
                            // is shown as Nulled Out.
                            d.Type = map.Reverse(new string(br.ReadChars(4)));
                            d.ID = br.ReadInt32();
                            int TempIndex = map.tags.FindTagIndexByID(d.ID);
                            d.Path = (TempIndex == -1) ? "Nulled Out" : map.tags.tagsList[TempIndex].Path;
                            d.RefType = RefTypes.Dependency;
                            iList.Add(d);
                        }
                        else
                        {
                            foreach (Reflex p in blocks[tagNode.Parent]) for (int o = 0; o < p.ChunkCount; o++)
                            {
                                Ident d = new Ident();
                                d.Description = tagNode.Name + " [" + o + "]";

                                br.BaseStream.Position = p.Translation + (o * tagNode.Parent.Size) + tagNode.Offset;
                                // The offset is kept at the type code, the same place ManualScan
                                // keeps a dependency's offset, so SwapIdent rewrites both type and
                                // ident from there.
                                d.Offset = br.BaseStream.Position - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;

                                d.Type = map.Reverse(new string(br.ReadChars(4)));
                                d.ID = br.ReadInt32();
                                int TempIndex = map.tags.FindTagIndexByID(d.ID);
                                d.Path = (TempIndex == -1) ? "Nulled Out" : map.tags.tagsList[TempIndex].Path;
                                d.RefType = RefTypes.Dependency;
                                iList.Add(d);

                            }
                        }

                        break;
                    case NodeType.ID:
                        IDNode idNode = map.entReader.Nodes[i] as IDNode;

                        if (idNode.Parent == null)
                        {
                            Ident d = new Ident();
                            d.Description = idNode.Name;

                            // An ID node holds only the ident, so its type comes from the tag the
                            // ident belongs to. The type is empty when no tag is found.
                            d.Offset = idNode.Offset;
                            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + d.Offset;
                            d.ID = br.ReadInt32();
                            int TempIndex = map.tags.FindTagIndexByID(d.ID);
                            d.Type = (TempIndex == -1) ? "" : map.tags.tagsList[TempIndex].Type;
                            d.Path = (TempIndex == -1) ? "Nulled Out" : map.tags.tagsList[TempIndex].Path;
                            d.RefType = RefTypes.LoneID;
                            iList.Add(d);
                        }
                        else
                        {
                            foreach (Reflex p in blocks[idNode.Parent]) for (int o = 0; o < p.ChunkCount; o++)
                            {
                                Ident d = new Ident();
                                d.Description = idNode.Name + " [" + o + "]";

                                br.BaseStream.Position = p.Translation + (o * idNode.Parent.Size) + idNode.Offset;
                                d.Offset = br.BaseStream.Position - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;

                                d.ID = br.ReadInt32();
                                int TempIndex = map.tags.FindTagIndexByID(d.ID);
                                d.Type = (TempIndex == -1) ? "" : map.tags.tagsList[TempIndex].Type;
                                d.Path = (TempIndex == -1) ? "Nulled Out" : map.tags.tagsList[TempIndex].Path;
                                d.RefType = RefTypes.LoneID;
                                iList.Add(d);
                                
                            }
                        }

                        break;
                    case NodeType.StringID:
                        StringIDNode stringIDNode = map.entReader.Nodes[i] as StringIDNode;

                        if (stringIDNode.Parent == null)
                        {
                            StringID s = new StringID();
                            s.Description = stringIDNode.Name;

                            s.Offset = stringIDNode.Offset;
                            br.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + s.Offset;
                            // Only the 16-bit index is read. An index that falls outside
                            // stringsList is dropped rather than listed, so sList can hold fewer
                            // entries than there are string nodes.
                            s.Index = br.ReadInt16();
                            if (s.Index >= 0 && s.Index < map.strings.stringsList.Length)
                            {
                                s.Name = map.strings.stringsList[s.Index];
                                sList.Add(s);
                            }
                        }
                        else
                        {
                            foreach (Reflex p in blocks[stringIDNode.Parent]) for (int o = 0; o < p.ChunkCount; o++)
                            {
                                StringID s = new StringID();
                                s.Description = stringIDNode.Name + " [" + o + "]";

                                // Same addressing as nested structs: the parent block's file
                                // offset, plus the chunk number times Parent.Size, plus the node's
                                // offset.
                                br.BaseStream.Position = p.Translation + (o * stringIDNode.Parent.Size) + stringIDNode.Offset;
                                s.Offset = br.BaseStream.Position - map.tags.tagsList[map.tags.selectedIndex].MetaOffset;

                                s.Index = br.ReadInt16();
                                if (s.Index >= 0 && s.Index < map.strings.stringsList.Length)
                                {
                                    s.Name = map.strings.stringsList[s.Index];
                                    sList.Add(s);
                                }
                            }
                        }

                        break;
                }

                map.UpdateProgress("Reading " + map.tags.tagsList[map.tags.selectedIndex].Path + "...", i);
            }

            Scanned = true;

            map.EndProgress();
        }

        /// <summary>
        /// Builds one row per entry of the list that Filter names. Pointers show offset, file
        /// offset and chunk count. Tag references show offset, type and path. String IDs show
        /// offset and name.
        /// </summary>
        public ListViewItem[] LoadRefsIntoListviewItems()
        {
            List<ListViewItem> lvis = new List<ListViewItem>();

            switch (Filter)
            {
                case NodeType.Reflexive:
                    for (int i = 0; i < rList.Count; i++)
                        lvis.Add(MakeItem(rList[i].Description, rList[i].Offset.ToString(), rList[i].Translation.ToString(), rList[i].ChunkCount.ToString()));

                    break;
                case NodeType.ID:
                    for (int i = 0; i < iList.Count; i++)
                    {
                        string tempType = iList[i].Type;

                        // A nulled reference whose stored type isn't one of the map's tag types
                        // shows a blank type instead of the raw characters that were read.
                        if (iList[i].Path == "Nulled Out" && !map.tags.tagTypes.Contains(tempType))
                            tempType = "";

                        lvis.Add(MakeItem(iList[i].Description, iList[i].Offset.ToString(), tempType, iList[i].Path));
                    }

                    break;
                case NodeType.StringID:
                    for (int i = 0; i < sList.Count; i++)
                        lvis.Add(MakeItem(sList[i].Description, sList[i].Offset.ToString(), sList[i].Name, null));

                    break;
            }

            return lvis.ToArray();
        }

        /// <summary>
        /// The first text becomes the row label and the others become subitems. The fourth is added
        /// unless it equals string.Empty.
        /// </summary>
        public ListViewItem MakeItem(string txt1, string txt2, string txt3, string txt4)
        {
            ListViewItem lvi = new ListViewItem();
            lvi.Text = txt1;
            lvi.SubItems.Add(txt2);
            lvi.SubItems.Add(txt3);
            if (txt4 != string.Empty)
                lvi.SubItems.Add(txt4);
            return lvi;
        }
            //swaps the dependency info at the reference index
        public void SwapIdent(int index, string newTagType, string newTagPath)
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            char[] tempType;

            // A dependency's stored offset points at its type code, so both the type and the ident
            // are written from there.
            if (iList[index].RefType == RefTypes.Dependency)
            {
                bw.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + iList[index].Offset;
                // The type is reversed the same way the scans reverse what they read, so it is
                // written in the order the file stores.
                tempType = map.Reverse(newTagType).ToCharArray();

                if (newTagPath == "Nulled Out")
                {
                    bw.Write(tempType);
                    bw.Write(-1);
                }
                else
                {
                    // The new ident comes from the first tag whose type and path both match. If no
                    // tag matches, nothing is written and the file is left as it was.
                    for (int i = 0; i < map.tags.tagsList.Length; i++)
                    {
                        if (map.tags.tagsList[i].Type == newTagType && map.tags.tagsList[i].Path == newTagPath)
                        {
                            bw.Write(tempType);
                            bw.Write(map.tags.tagsList[i].Ident);
                            break;
                        }
                    }
                }
            }
            else if (iList[index].RefType == RefTypes.LoneID)
            {
                // EntScan keeps a lone ID's offset at the ident itself.
                bw.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + iList[index].Offset;

                if (newTagPath == "Nulled Out")
                {
                    // A lone ID set to "Nulled Out" gets -1, as a dependency's ident does.
                    bw.Write(-1);
                }
                else
                {
                    // Same lookup as for dependencies, but only the ident is written, since a lone
                    // ID has no type code in front of it.
                    for (int i = 0; i < map.tags.tagsList.Length; i++)
                    {
                        if (map.tags.tagsList[i].Type == newTagType && map.tags.tagsList[i].Path == newTagPath)
                        {
                            bw.Write(map.tags.tagsList[i].Ident);
                            break;
                        }
                    }
                }
            }
            
            bw.Close();
        }
            //swaps the string info at the reference index
        public void SwapString(int index, string newString, int newStringIndex)
        {
            BinaryWriter bw = new BinaryWriter(new FileStream(map.path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));

            // Writes the four-byte layout that ManualScan's string finder checks for: the 16-bit
            // index, a zero byte, and the string's length. The byte cast keeps only the low 8 bits
            // of a length over 255.
            bw.BaseStream.Position = map.tags.tagsList[map.tags.selectedIndex].MetaOffset + map.refs.sList[index].Offset;
            bw.Write((Int16)newStringIndex);
            bw.Write((byte)0);
            bw.Write((byte)map.strings.stringsList[newStringIndex].Length);

            bw.Close();
        }
    }
}
