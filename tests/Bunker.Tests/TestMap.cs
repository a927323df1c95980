using System;
using System.IO;
using System.Text;

namespace Bunker.Tests
{
    /// <summary>
    /// Writes a small synthetic map to a temporary folder: header, index, tags (matg, scnr, sbsp,
    /// ltmp, bitm, mode and a lightmap no BSP names), paths, strings, metas and raw chunks, and a
    /// shared.map holding the chunks whose pointers name it.
    /// </summary>
    static class TestMap
    {
        public const int SecondaryMagic = 0x10000000, BspMagic = 0x20000000, Shared = unchecked((int)0x80000000);
        public const int Matg = 0x900, Scnr = 0xD00, Bitm = 0x1000, Mode = 0x1200, Sbsp = 0x2000, Ltmp = 0x2600, Orphan = 0x1300;
        public const int BitmapRaw = 0x3000, Bsp1Raw = 0x3100, Bsp3Raw = 0x3200, Bsp4Raw = 0x3300;
        public const int ModeShared = 0x100, Bsp2Shared = 0x140, LtmpShared = 0x180;
        public static readonly string[] Types = { "matg", "scnr", "sbsp", "ltmp", "bitm", "mode", "ltmp" };
        public static readonly string[] Paths = { "globals\\globals", "scenarios\\test", "scenarios\\test_bsp", "scenarios\\test_lightmap", "ui\\logo", "objects\\crate", "scenarios\\orphan_lightmap" };

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bunker-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The bytes of raw chunk data at file offset o: a pattern that differs per offset.
        /// </summary>
        public static byte[] Pattern(int o, int size)
        {
            byte[] b = new byte[size];
            for (int i = 0; i < size; i++) b[i] = (byte)(o / 16 + i * 7);
            return b;
        }

        static int Ident(int i) { return unchecked((int)0xE1740000) + (i * 0x10001); }

        public static string WriteShared(string dir)
        {
            string path = Path.Combine(dir, "shared.map");
            byte[] map = new byte[0x200];
            Put(map, ModeShared, Pattern(ModeShared, 64));
            Put(map, Bsp2Shared, Pattern(Bsp2Shared, 16));
            Put(map, LtmpShared, Pattern(LtmpShared, 16));
            File.WriteAllBytes(path, map);
            return path;
        }

        public static string Write(string dir, string name)
        {
            byte[] m = new byte[0x3700];
            MemoryStream ms = new MemoryStream(m);
            BinaryWriter bw = new BinaryWriter(ms);
            Action<int, int> at = (pos, v) => { ms.Position = pos; bw.Write(v); };
            Put(m, 0, Encoding.ASCII.GetBytes("daeh"));
            at(0x10, 0x800); at(0x14, 0x100);
            at(0x164, 2); at(0x16C, 0x3600); at(0x170, 0x3610);
            at(0x2C4, 0x3400);
            Put(m, 0x7FC, Encoding.ASCII.GetBytes("toof"));

            // Index: primary magic 0x1000, tag entries right after the 32-byte header.
            at(0x800, 0x1000 + 0x820); at(0x808, 0x1000 + 0x820); at(0x80C, Ident(1)); at(0x818, Types.Length);
            Put(m, 0x81C, Encoding.ASCII.GetBytes("sgat"));
            int[] metas = { Matg, Scnr, 0, 0, Bitm, Mode, Orphan };
            for (int i = 0; i < Types.Length; i++)
            {
                char[] t = Types[i].ToCharArray();
                Array.Reverse(t);
                Put(m, 0x820 + i * 16, Encoding.ASCII.GetBytes(t));
                at(0x824 + i * 16, Ident(i));
                at(0x828 + i * 16, metas[i] == 0 ? 0 : metas[i] + SecondaryMagic);
                at(0x82C + i * 16, 0x100);
            }

            // Scenario: one BSP entry (68 bytes) naming the sbsp block and the lightmap.
            at(Scnr + 528, 1); at(Scnr + 532, Scnr + 0x240 + SecondaryMagic);
            at(Scnr + 0x240, Sbsp); at(Scnr + 0x244, 0x800); at(Scnr + 0x248, Sbsp + BspMagic);
            at(Scnr + 0x254, Ident(2)); at(Scnr + 0x25C, Ident(3));

            // The BSP block and the lightmap meta inside it, pointers with the BSP's magic.
            at(Sbsp + 8, Ltmp + BspMagic);
            Reflexive(at, Sbsp + 172, 0x2260); at(0x2260 + 40, Bsp1Raw); at(0x2260 + 44, 32);
            Reflexive(at, Sbsp + 328, 0x2310); at(0x2310 + 40, Shared | Bsp2Shared); at(0x2310 + 44, 16);
            Reflexive(at, Sbsp + 580, 0x23E0); Reflexive(at, 0x23E0 + 16, 0x2400); at(0x2400, Bsp3Raw); at(0x2404, 8);
            Reflexive(at, Sbsp + 548, 0x2440); at(0x2440 + 16, Bsp4Raw); at(0x2440 + 20, 8);
            Reflexive(at, Ltmp + 128, 0x2700); Reflexive(at, 0x2700 + 64, 0x2780);
            at(0x2780 + 12, Shared | LtmpShared); at(0x2780 + 16, 16);

            // One 8x4 A8R8G8B8 bitmap (swizzled), its pixels in this map.
            at(Bitm + 68, 1); at(Bitm + 72, Bitm + 0x80 + SecondaryMagic);
            Put(m, Bitm + 0x80, Encoding.ASCII.GetBytes("mtib"));
            ms.Position = Bitm + 0x84;
            bw.Write((ushort)8); bw.Write((ushort)4); bw.Write((ushort)1); bw.Write((ushort)0); bw.Write((ushort)0x0B); bw.Write((ushort)8);
            at(Bitm + 0x80 + 28, BitmapRaw);
            for (int z = 1; z < 6; z++) at(Bitm + 0x80 + 28 + z * 4, -1);
            at(Bitm + 0x80 + 52, 128);

            // A model with one chunk in shared.map, and an empty second table.
            at(Mode + 36, 1); at(Mode + 40, Mode + 0x80 + SecondaryMagic);
            at(Mode + 0x80 + 56, Shared | ModeShared); at(Mode + 0x80 + 60, 64);
            at(Mode + 120, SecondaryMagic);

            Put(m, BitmapRaw, Pattern(BitmapRaw, 128));
            Put(m, Bsp1Raw, Pattern(Bsp1Raw, 32));
            Put(m, Bsp3Raw, Pattern(Bsp3Raw, 8));
            Put(m, Bsp4Raw, Pattern(Bsp4Raw, 8));
            Put(m, 0x3400, Encoding.ASCII.GetBytes(string.Join("\0", Paths) + "\0"));
            at(0x3600, 0); at(0x3604, 6);
            Put(m, 0x3610, Encoding.ASCII.GetBytes("hello\0world\0"));

            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, m);
            return path;
        }

        static void Reflexive(Action<int, int> at, int pos, int target)
        {
            at(pos, 1);
            at(pos + 4, target + BspMagic);
        }

        static void Put(byte[] m, int pos, byte[] b)
        {
            Buffer.BlockCopy(b, 0, m, pos, b.Length);
        }
    }
}
