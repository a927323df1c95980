using System.IO;
using System.Text;

namespace MenuMenuMenu.Tests
{
    /// <summary>
    /// Writes a synthetic menu map: header, raw bitmap data, file table, index, the tag-0 meta
    /// with the slot table at +15812 (layout 0) or +15820 (layout 1), and two bitm tags whose
    /// info points at the raw data. Slot i shows bitmap i % 2: 16x16 A8R8G8B8 green, or 16x16
    /// DXT1 whose first pixel is red and second blue.
    /// </summary>
    static class MenuMapWriter
    {
        public const int MetaStart = 4608, SlotTable = MetaStart + 16384, Magic = 0x10000000;

        public static int SlotSize(int layout) => layout == 0 ? 2896 : 3172;

        public static string Write(string folder, int layout, int slotCount = 3)
        {
            int slotSize = SlotSize(layout), scnrSize = 16384 + slotCount * slotSize + 16, bitmSize = 216;
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(Encoding.ASCII.GetBytes("daeh")); bw.Write(8);
            ms.Position = 16; bw.Write(4096); bw.Write(512);
            ms.Position = 320; bw.Write(2);
            ms.Position = 352; bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(3200); bw.Write(3200);
            ms.Position = 2044; bw.Write(Encoding.ASCII.GetBytes("toof"));

            // raw data: A8R8G8B8 at 2048, DXT1 at 3072
            for (int i = 0; i < 256; i++) bw.Write(new byte[] { 0, 128, 0, 255 });
            bw.Write((ushort)0xF800); bw.Write((ushort)0x001F); bw.Write(4);
            for (int i = 1; i < 16; i++) bw.Write(0xF800L);

            byte[] paths = Encoding.ASCII.GetBytes("ui\\mainmenu\0ui\\image0\0ui\\image1\0");
            ms.Position = 704; bw.Write(3); bw.Write(3200); bw.Write(paths.Length); bw.Write(0);
            ms.Position = 3200; bw.Write(paths);

            // index header and entries
            ms.Position = 4096;
            bw.Write(0x30000000); bw.Write(0); bw.Write(0x30000000); bw.Write(0x7FF00000); bw.Write(0x7FF00000); bw.Write(0); bw.Write(3); bw.Write(Encoding.ASCII.GetBytes("sgat"));
            int[] offsets = { MetaStart, MetaStart + scnrSize, MetaStart + scnrSize + bitmSize }, sizes = { scnrSize, bitmSize, bitmSize };
            for (int t = 0; t < 3; t++)
            {
                bw.Write(Encoding.ASCII.GetBytes(t == 0 ? "rncs" : "mtib")); bw.Write(0x7FF00000 + t); bw.Write(offsets[t] + Magic); bw.Write(sizes[t]);
            }

            // tag 0: slot table reflexive, and for layout 0 the reflexive after it at +15820
            ms.Position = MetaStart + (layout == 0 ? 15812 : 15820);
            bw.Write(slotCount); bw.Write(SlotTable + Magic);
            if (layout == 0) { bw.Write(1); bw.Write(SlotTable + slotCount * slotSize + Magic); }
            for (int i = 0; i < slotCount; i++)
            {
                ms.Position = SlotTable + i * slotSize;
                if (layout == 0) bw.Write(0x5A5A5A00 + i);
                bw.Write(i); bw.Write(Encoding.ASCII.GetBytes("mtib")); bw.Write(0x7FF00001 + i % 2);
                for (int k = 0; k < 9; k++) WriteText(bw, k < 8 ? "Name " + i + k : "Map " + i, 64);
                for (int k = 0; k < 9; k++) WriteText(bw, k < 8 ? "Description " + i + k : "About map " + i, 256);
                if (layout == 1)
                {
                    byte[] scenario = Encoding.ASCII.GetBytes("scenarios\\multi\\map" + i);
                    bw.Write(scenario); bw.Write(new byte[256 - scenario.Length]);
                    bw.Write(0x1000 + i); bw.Write(i); bw.Write(7);
                }
            }

            // bitm tags: bitmap count and pointer at +68, bitmap info at +76
            for (int t = 1; t < 3; t++)
            {
                ms.Position = offsets[t] + 68;
                bw.Write(1); bw.Write(offsets[t] + 76 + Magic);
                bw.Write(Encoding.ASCII.GetBytes("bitm")); bw.Write((ushort)16); bw.Write((ushort)16); bw.Write((ushort)1); bw.Write((ushort)0);
                bw.Write((ushort)(t == 1 ? 0x0B : 0x0E)); bw.Write(new byte[10]);
                bw.Write(0); bw.Write(t == 1 ? 2048 : 3072); bw.Write(new byte[20]); bw.Write(t == 1 ? 1024 : 128);
            }

            // pads with 0xCD the way the program ends a map after a duplicate or delete
            int end = offsets[2] + bitmSize, fill = 512 - end % 512;
            int length = end + fill + (fill == 512 ? 2560 : 3072);
            ms.Position = end;
            while (ms.Position < length) bw.Write((byte)0xCD);
            ms.Position = 8; bw.Write(length);
            ms.Position = 24; bw.Write(length - MetaStart); bw.Write(length - MetaStart);

            string path = Path.Combine(folder, "mainmenu" + layout + ".map");
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        static void WriteText(BinaryWriter bw, string text, int size)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            bw.Write(bytes); bw.Write(new byte[size - bytes.Length]);
        }
    }
}
