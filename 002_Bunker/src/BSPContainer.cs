using System.IO;

namespace Bunker
{
    /// <summary>
    /// The structure BSPs the scenario lists. Each BSP's meta lies in its own block with its own
    /// magic, so the sbsp and ltmp entries of the tag list are pointed at those blocks here.
    /// </summary>
    public class BSPContainer
    {
        public struct SBSPInfo
        {
            public int offset;
            public int size;
            /// <summary>
            /// Subtracted from a pointer inside this BSP's block to give a file offset.
            /// </summary>
            public int magic;
            public int ident;
            /// <summary>
            /// The ident of this BSP's lightmap tag; -1 when it has none.
            /// </summary>
            public int lightmapident;
        }

        public SBSPInfo[] sbsp = new SBSPInfo[0];

        public BSPContainer(BinaryReader br, int secondaryMagic, ref Tag[] tagsList)
        {
            int scnr = FindTag(tagsList, "scnr");
            if (scnr == -1) return;
            // The BSP reflexive sits 528 bytes into the scenario's meta; its entries are 68 bytes.
            br.BaseStream.Position = tagsList[scnr].MetaOffset + 528;
            int count = br.ReadInt32();
            int start = br.ReadInt32() - secondaryMagic;
            sbsp = new SBSPInfo[count];
            for (int i = 0; i < count; i++)
            {
                br.BaseStream.Position = start + (i * 68);
                sbsp[i].offset = br.ReadInt32() & 0x3FFFFFFF;
                sbsp[i].size = br.ReadInt32();
                sbsp[i].magic = br.ReadInt32() - sbsp[i].offset;
                br.BaseStream.Position += 8;
                sbsp[i].ident = br.ReadInt32();
                br.BaseStream.Position += 4;
                sbsp[i].lightmapident = br.ReadInt32();

                int tag = FindTagByID(tagsList, sbsp[i].ident);
                if (tag != -1)
                {
                    tagsList[tag].MetaOffset = sbsp[i].offset;
                    tagsList[tag].MetaSize = sbsp[i].size;
                }
                int ltmp = FindTagByID(tagsList, sbsp[i].lightmapident);
                if (ltmp == -1) continue;
                // The lightmap's meta is named by the pointer 8 bytes into the BSP; 0 means none.
                br.BaseStream.Position = sbsp[i].offset + 8;
                int lightmap = br.ReadInt32();
                if (lightmap == 0) continue;
                tagsList[ltmp].MetaOffset = lightmap - sbsp[i].magic;
                tagsList[ltmp].MetaSize = sbsp[i].offset + sbsp[i].size - tagsList[ltmp].MetaOffset;
            }
        }

        static int FindTag(Tag[] tagsList, string tagClass)
        {
            for (int i = 0; i < tagsList.Length; i++)
                if (tagsList[i].Type == tagClass) return i;
            return -1;
        }

        static int FindTagByID(Tag[] tagsList, int id)
        {
            for (int i = 0; i < tagsList.Length; i++)
                if (tagsList[i].Ident == id) return i;
            return -1;
        }

        public int FindBSPNumberByBSPID(int id)
        {
            for (int i = 0; i < sbsp.Length; i++)
                if (sbsp[i].ident == id) return i;
            return -1;
        }

        public int FindBSPNumberByLightMapID(int id)
        {
            for (int i = 0; i < sbsp.Length; i++)
                if (sbsp[i].lightmapident == id) return i;
            return -1;
        }

        /// <summary>
        /// Splits a raw pointer: the top two bits name the map holding the data (00 this map,
        /// 01 mainmenu, 10 shared, 11 single player shared), the other 30 bits are its offset.
        /// </summary>
        public static void ParsePointer(ref int offset, ref RawLocations location)
        {
            switch ((uint)offset >> 30)
            {
                case 0: location = RawLocations.Internal; break;
                case 1: location = RawLocations.MainMenu; break;
                case 2: location = RawLocations.Shared; break;
                case 3: location = RawLocations.Single_Player_Shared; break;
            }
            offset &= 0x3FFFFFFF;
        }
    }
}
