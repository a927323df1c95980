/*
 * Reads the scenario tag's list of 68-byte structure entries. For each one it records the
 * structure's offset, size, pointer magic and lightmap, and it overwrites the MetaOffset and
 * MetaSize of those tags in tagsList. For each lightmap that is present, it loads the 1024-byte
 * palettes and the visual and scenery chunk index tables. The Find methods then map a tag ident to
 * a position in sbspInfoList.
 */
using System.Collections.Generic;
using System.IO;

namespace Dark {
    public class LightMap {
        public int Ident;
        public int TagIndex;
        public int Offset;
        public int Size;
        public int PalettesOffset;
        public List<PaletteColor[]> Palettes = new List<PaletteColor[]>();
        public int[] VisualChunk_LightMap_Index;
        public int[] VisualChunk_Bitmap_Index;
        public int[] SceneryChunk_LightMap_Index;
        public int[] SceneryChunk_Bitmap_Index;

        /// <summary>
        /// Writes each palette back in list order, 256 colors of r, g, b, a bytes each, starting at
        /// PalettesOffset. This overwrites the same span that the Sbsp constructor read, without
        /// changing the file's length.
        /// </summary>
        public void WritePalettes(string path) {
            BinaryWriter BW = new BinaryWriter(new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            BW.BaseStream.Position = PalettesOffset;
            foreach (PaletteColor[] pal in Palettes) {
                for (int i = 0; i < 256; i++) {
                    BW.Write((byte)pal[i].r);
                    BW.Write((byte)pal[i].g);
                    BW.Write((byte)pal[i].b);
                    BW.Write((byte)pal[i].a);
                }
            }
            BW.Close();
        }
    }
    public class SbspInfo {
        public int Ident;
        /// <summary>
        /// This is the entry's position relative to the scenario meta start, not a file offset.
        /// </summary>
        public int PointerOffset;
        public int Offset;
        public int Size;
        public int TagIndex;
        /// <summary>
        /// A pointer stored inside this structure block minus Magic gives its file offset.
        /// </summary>
        public int Magic;
        public LightMap lightmap = new LightMap();
    }
    
    /// <summary>
    /// The reading part of Sbsp needs no Map, so Bunker links this file; the Map part is in
    /// Sbsp.Map.cs.
    /// </summary>
    public partial class Sbsp {
        /// <summary>
        /// This stays null when scnrID matches no tag, because the constructor returns early.
        /// </summary>
        public SbspInfo[] sbspInfoList;

        public Sbsp(BinaryReader br, Tag[] tagsList, int scnrID, int secondaryMagic) {
            int scnrIndex = FindTagIndexByID(tagsList, scnrID);
            if (scnrIndex == -1) return;
            int metaOffset = tagsList[scnrIndex].MetaOffset;

            // At offset 528 in the scenario meta are the entry count and a pointer, which becomes
            // a file offset after subtracting secondaryMagic.
            br.BaseStream.Position = metaOffset + 528;
            int sbspCount = br.ReadInt32();
            int sbspOffset = br.ReadInt32() - secondaryMagic;
            sbspInfoList = new SbspInfo[sbspCount];
            for (int i = 0; i < sbspCount; i++) {
                sbspInfoList[i] = new SbspInfo();
                // For example, with sbspOffset at metaOffset + 600, the entry at i = 1 gets 668.
                sbspInfoList[i].PointerOffset = sbspOffset + (i * 68) - metaOffset;

                br.BaseStream.Position = sbspOffset + (i * 68);
                // Masking with 0x3FFFFFFF keeps the low 30 bits, so 0x40001000 becomes 0x1000.
                sbspInfoList[i].Offset = br.ReadInt32() & 0x3FFFFFFF;
                sbspInfoList[i].Size = br.ReadInt32(); 
                // The entry's third field minus the block's own file offset gives the magic used
                // for every later pointer in this block.
                sbspInfoList[i].Magic = br.ReadInt32() - sbspInfoList[i].Offset;
                // The entry layout is offset at 0, size at 4, that field at 8, an 8-byte skip, the
                // structure ident at 20, a 4-byte skip, and the lightmap ident at 28.
                br.BaseStream.Position += 8;
                sbspInfoList[i].Ident = br.ReadInt32();
                sbspInfoList[i].TagIndex = FindTagIndexByID(tagsList, sbspInfoList[i].Ident);
                tagsList[sbspInfoList[i].TagIndex].MetaOffset = sbspInfoList[i].Offset;
                tagsList[sbspInfoList[i].TagIndex].MetaSize = sbspInfoList[i].Size;

                br.BaseStream.Position += 4;
                sbspInfoList[i].lightmap.Ident = br.ReadInt32();
                sbspInfoList[i].lightmap.TagIndex = FindTagIndexByID(tagsList, sbspInfoList[i].lightmap.Ident);
                // Without a lightmap tag, Palettes stays empty and the chunk index arrays stay
                // null.
                if (sbspInfoList[i].lightmap.TagIndex == -1) {//Lightmap doesn't exist
                    continue;
                }

                br.BaseStream.Position = sbspInfoList[i].Offset + 8;
                sbspInfoList[i].lightmap.Offset = br.ReadInt32();
                if (sbspInfoList[i].lightmap.Offset == 0) continue; //Lightmap doesn't exist in the map, or is an empty tag
                sbspInfoList[i].lightmap.Offset -= sbspInfoList[i].Magic;
                // The lightmap is taken to run to the end of the structure block. For example,
                // with Offset 0x1000, Size 0x500 and a lightmap at 0x1300, the size is 0x200.
                sbspInfoList[i].lightmap.Size = sbspInfoList[i].Offset + sbspInfoList[i].Size - sbspInfoList[i].lightmap.Offset;
                tagsList[sbspInfoList[i].lightmap.TagIndex].MetaOffset = sbspInfoList[i].lightmap.Offset;
                tagsList[sbspInfoList[i].lightmap.TagIndex].MetaSize = sbspInfoList[i].lightmap.Size;

                br.BaseStream.Position = sbspInfoList[i].lightmap.Offset + 128;
                int count = br.ReadInt32();
                int blockOffset = br.ReadInt32() - sbspInfoList[i].Magic;
                // This reads the count and pointer of the palette table, 8 bytes into the first
                // element of the block found at lightmap + 128.
                br.BaseStream.Position = blockOffset + 8;
                count = br.ReadInt32();
                int offset = br.ReadInt32() - sbspInfoList[i].Magic;
                // Palettes lie back to back, 256 colors × 4 bytes = 1024 bytes each, which is the
                // layout WritePalettes relies on.
                sbspInfoList[i].lightmap.PalettesOffset = offset;
                for (int l = 0; l < count; l++) {
                    br.BaseStream.Position = offset + (l * 1024);
                    PaletteColor[] pal = new PaletteColor[256];
                    for (int j = 0; j < 256; j++) {
                        pal[j] = new PaletteColor();
                        pal[j].r = br.ReadByte();
                        pal[j].g = br.ReadByte();
                        pal[j].b = br.ReadByte();
                        pal[j].a = br.ReadByte();
                    }
                    sbspInfoList[i].lightmap.Palettes.Add(pal);
                }

                // Each visual chunk entry is two Int16 values, a bitmap index then a lightmap
                // index, at 4 bytes per entry. When the count is 0, these arrays stay null.
                br.BaseStream.Position = blockOffset + 40;
                count = br.ReadInt32();
                offset = br.ReadInt32() - sbspInfoList[i].Magic;
                if (count != 0) {
                    sbspInfoList[i].lightmap.VisualChunk_Bitmap_Index = new int[count];
                    sbspInfoList[i].lightmap.VisualChunk_LightMap_Index = new int[count];
                    br.BaseStream.Position = offset;
                    for (int j = 0; j < count; j++) {
                        sbspInfoList[i].lightmap.VisualChunk_Bitmap_Index[j] = br.ReadInt16();
                        sbspInfoList[i].lightmap.VisualChunk_LightMap_Index[j] = br.ReadInt16();
                    }
                }

                // Unlike the visual table, the scenery arrays are always allocated, with length 0
                // when the count is 0.
                br.BaseStream.Position = blockOffset + 72;
                count = br.ReadInt32();
                offset = br.ReadInt32() - sbspInfoList[i].Magic;
                sbspInfoList[i].lightmap.SceneryChunk_Bitmap_Index = new int[count];
                sbspInfoList[i].lightmap.SceneryChunk_LightMap_Index = new int[count];
                if (count > 0) {
                    br.BaseStream.Position = offset;
                    for (int j = 0; j < count; j++) {
                        sbspInfoList[i].lightmap.SceneryChunk_Bitmap_Index[j] = br.ReadInt16();
                        sbspInfoList[i].lightmap.SceneryChunk_LightMap_Index[j] = br.ReadInt16();
                    }
                }
            }
        }
        /// <summary>
        /// This is a linear search that returns the first tag with a matching Ident, or -1 if none
        /// matches.
        /// </summary>
        static int FindTagIndexByID(Tag[] tagsList, int ID) {
            for (int i = 0; i < tagsList.Length; i++) {
                if (tagsList[i].Ident == ID) return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the position in sbspInfoList, not in tagsList, or -1 if nothing matches.
        /// </summary>
        public int FindIndexByTagID(int ID) {
            for (int i = 0; i < sbspInfoList.Length; i++) {
                if (sbspInfoList[i].Ident == ID) return i;
            }
            return -1;
        }
        /// <summary>
        /// This matches the lightmap's ident, so it finds the structure that owns a given lightmap
        /// tag.
        /// </summary>
        public int FindIndexByLightmapTagID(int ID) {
            for (int i = 0; i < sbspInfoList.Length; i++) {
                if (sbspInfoList[i].lightmap.Ident == ID) return i;
            }
            return -1;
        }
    }
}
