using System.IO;

namespace Garlarel.Tests
{
    /// <summary>
    /// Writes a small synthetic map: the 0x800-byte header, the tag paths, the eight language
    /// tables (index and table, each padded to 512), a strange-strings block, the tag index and
    /// the metas. The first tag (matg) holds the language records at 0x190; the second (bitm)
    /// holds one bitmap whose first two raw offsets are <see cref="BitmapRaw"/>.
    /// </summary>
    static class TestMap
    {
        const int IndexMagic = 0x1000000, MetaMagic = 0x2000000;
        public const int BitmMeta = 0x44, BitmEntry = 0x50;
        public static readonly int[] BitmapRaw = { 0x1000, unchecked((int)0x80001000) };

        /// <summary>
        /// tables[x][i] is string i of language x, one byte per char.
        /// </summary>
        public static void Write(string file, params string[][] tables)
        {
            BinaryWriter bw = new BinaryWriter(new MemoryStream());
            bw.Write(new byte[0x800]);
            int fileTableOffset = Pos(bw);
            bw.Write(Bytes("globals\\globals\0ui\\bitmap\0"));
            Pad(bw);

            int[] count = new int[8], size = new int[8], index = new int[8], table = new int[8];
            for (int x = 0; x < 8; x++)
            {
                string[] strings = x < tables.Length ? tables[x] : new string[0];
                count[x] = strings.Length;
                index[x] = Pos(bw);
                for (int i = 0; i < strings.Length; i++)
                {
                    bw.Write((short)i); bw.Write((short)0); bw.Write(size[x]);
                    size[x] += strings[i].Length + 1;
                }
                Pad(bw);
                table[x] = Pos(bw);
                foreach (string s in strings)
                    bw.Write(Bytes(s + "\0"));
                Pad(bw);
            }

            int strangeOffset = Pos(bw);
            bw.Write(Bytes("strange strings\0"));
            Pad(bw);

            int indexOffset = Pos(bw), metaStart = indexOffset + 64, bitmStart = metaStart + 0x190 + 8 * 28;
            bw.Write(IndexMagic); bw.Write(0); bw.Write(IndexMagic); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(2);
            bw.Write(Bytes("sgat"));
            bw.Write(Bytes("gtam")); bw.Write(0); bw.Write(MetaMagic); bw.Write(bitmStart - metaStart);
            bw.Write(Bytes("mtib")); bw.Write(1); bw.Write(MetaMagic + bitmStart - metaStart); bw.Write(BitmEntry + 0x74);

            bw.Write(new byte[0x190]);
            for (int x = 0; x < 8; x++)
            {
                bw.Write(count[x]); bw.Write(size[x]); bw.Write(index[x]); bw.Write(table[x]);
                bw.Write(new byte[12]);
            }

            bw.Write(new byte[BitmMeta]);
            bw.Write(1); bw.Write(MetaMagic + bitmStart + BitmEntry - metaStart);
            bw.Write(new byte[BitmEntry - BitmMeta - 8 + 0x1C]);
            bw.Write(BitmapRaw[0]); bw.Write(BitmapRaw[1]); bw.Write(-1);
            bw.Write(new byte[0x74 - 0x1C - 12]);

            // The file ends as Unicode.WriteString leaves it: 0xCD up to a 512 boundary plus 512.
            int pad = 512 - Pos(bw) % 512;
            bw.Write(Bytes(new string('\xCD', pad + (pad == 512 ? 512 : 1024))));

            bw.BaseStream.Position = 0; bw.Write(Bytes("daeh")); bw.Write(8); bw.Write((int)bw.BaseStream.Length);
            bw.BaseStream.Position = 0x10; bw.Write(indexOffset); bw.Write(64); bw.Write((int)bw.BaseStream.Length - metaStart);
            bw.BaseStream.Position = 0x154; bw.Write(16); bw.Write(strangeOffset);
            bw.BaseStream.Position = 0x2C0; bw.Write(2); bw.Write(fileTableOffset);
            bw.BaseStream.Position = 0x7FC; bw.Write(Bytes("toof"));
            File.WriteAllBytes(file, ((MemoryStream)bw.BaseStream).ToArray());
        }

        /// <summary>
        /// One byte per char, as the map's tables store them.
        /// </summary>
        public static byte[] Bytes(string s)
        {
            byte[] b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
                b[i] = (byte)s[i];
            return b;
        }

        static int Pos(BinaryWriter bw) => (int)bw.BaseStream.Position;

        static void Pad(BinaryWriter bw) => bw.Write(new byte[(512 - Pos(bw) % 512) % 512]);
    }
}
