/*
 * Gives each test its own temporary folder and points the static Globals paths there.
 * TestMap.Write builds a map with string tables for one or two languages. Open loads the map
 * through Form1.OpenMap as the program does and keeps only the form's Unicode object. The tests
 * read the static Map header, path and tags that the latest open left behind, so assertions follow
 * the most recent Open. The cases cover decoding, unknown codes, writes that grow or shrink the
 * table, writes in place, and re-reading the file after an outside change.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Garlarel.Tests
{
    /// <summary>
    /// Opens synthetic maps through Form1 as the program does, then decodes, writes and re-reads
    /// the string tables.
    /// </summary>
    public class UnicodeTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps test runs apart, and Dispose deletes the folder
        /// recursively.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "garlarel-" + Guid.NewGuid().ToString("N"));
        readonly string map;

        public UnicodeTests()
        {
            Directory.CreateDirectory(dir);
            map = Path.Combine(dir, "test.map");
            // The settings stay out of the real root.
            Globals.folder = dir + Path.DirectorySeparatorChar;
            // These statics are not restored, so they keep whatever the latest test set.
            Globals.sav = Path.Combine(dir, "Settings.cfg");
        }

        public void Dispose() => Directory.Delete(dir, true);

        static Unicode Open(string path)
        {
            using (Form1 form = new Form1())
            {
                form.OpenMap(path);
                // The Unicode object is returned after the form is disposed. A test that needs the
                // form alive keeps it in its own using block.
                return form.unicode;
            }
        }

        static string[] Texts(Lang l) => l.UniStrings.Select(u => u.uString).ToArray();

        [Fact]
        public void DecodesEachLanguagesStrings()
        {
            // EE 91 88 is the first code of Globals.uniDwords; E2 not followed by 80 99 stays E2.
            TestMap.Write(map,
                new[] { "Hello", "World!", "Don\u00E2\u0080\u0099t", "Press \u00EE\u0091\u0088 now", "Line\r\nTwo", "\u00E2x" },
                new[] { "Konnichiwa" });

            Lang[] langs = Open(map).langs;

            Assert.Equal(new[] { "Hello", "World!", "Don't", "Press (X) now", "Line \\r\\n Two", "\u00E2x" }, Texts(langs[0]));
            // These are byte lengths in the file. "Don't" is 3 + 3 + 1 = 7, "Press (X) now" is 6 +
            // 3 + 4 = 13, "Line\r\nTwo" is 4 + 2 + 3 = 9, and the lone E2 plus x is 2.
            Assert.Equal(new[] { 5, 6, 7, 13, 9, 2 }, langs[0].UniStrings.Select(u => u.Length));
            Assert.Equal(Language.Japanese, langs[1].language);
            Assert.Equal(new[] { "Konnichiwa" }, Texts(langs[1]));
            // Languages the map does not fill still get an entry, with an empty string list.
            Assert.Empty(langs[7].UniStrings);
        }

        [Fact]
        public void UnknownTagCodeDecodesAsMarkerAndKeepsItsThreeBytes()
        {
            TestMap.Write(map, new[] { "a\u00EE\u0000\u0000b", "next" });

            // The unknown code becomes "[?]" and its three bytes are consumed, so "b" and the next
            // string decode normally.
            Assert.Equal(new[] { "a[?]b", "next" }, Texts(Open(map).langs[0]));
        }

        [Fact]
        public void LongerThenShorterStringMovesTheRestOfTheFileAndBack()
        {
            TestMap.Write(map, new[] { "Hello", "World!" }, new[] { "Konnichiwa", "Sayonara" });
            Unicode unicode = Open(map);
            int indexOffset = Map.header.indexOffset, length = (int)new FileInfo(map).Length;
            string longer = new string('x', 600);

            // The table outgrows its 512 bytes, so everything after it moves by 512.
            unicode.WriteString(0, 0, longer);
            unicode = Open(map);
            Lang[] langs = unicode.langs;
            Assert.Equal(new[] { longer, "World!" }, Texts(langs[0]));
            // The second string starts right after the first one's 600 bytes and its terminator:
            // 601.
            Assert.Equal(601, langs[0].UniStrings[1].Offset);
            Assert.Equal(new[] { "Konnichiwa", "Sayonara" }, Texts(langs[1]));
            Assert.Equal(indexOffset + 512, Map.header.indexOffset);
            Assert.Equal(length + 512, Map.header.filesize);
            Assert.Equal(Map.header.filesize, new FileInfo(map).Length);
            // Only the first raw offset lies past the table, so only that one shifts by 512.
            Assert.Equal(new[] { TestMap.BitmapRaw[0] + 512, TestMap.BitmapRaw[1] }, BitmapRaw());

            // A line break from the editor is written as 0D 0A and decodes as the marker.
            unicode.WriteString(0, 0, "Hi\r\nyou");
            // The in-memory list is updated at once, before any reopen.
            Assert.Equal("Hi \\r\\n you", unicode.langs[0].UniStrings[0].uString);
            langs = Open(map).langs;
            Assert.Equal(new[] { "Hi \\r\\n you", "World!" }, Texts(langs[0]));
            // "Hi\r\nyou" is 7 bytes plus a terminator, so the next string starts at 8.
            Assert.Equal(8, langs[0].UniStrings[1].Offset);
            Assert.Equal(new[] { "Konnichiwa", "Sayonara" }, Texts(langs[1]));
            // Shrinking back under 512 bytes restores the original index offset, file length and
            // raw offsets.
            Assert.Equal(indexOffset, Map.header.indexOffset);
            Assert.Equal(length, new FileInfo(map).Length);
            Assert.Equal(TestMap.BitmapRaw, BitmapRaw());
        }

        [Fact]
        public void SameLengthStringIsWrittenInPlace()
        {
            TestMap.Write(map, new[] { "Hello", "World!" });
            byte[] before = File.ReadAllBytes(map);
            Unicode unicode = Open(map);

            unicode.WriteString(0, 0, "Jello");

            // The only changed byte is the first character at the table start, which shows the
            // write happened in place.
            before[unicode.langs[0].tableOffset] = (byte)'J';
            Assert.Equal(before, File.ReadAllBytes(map));
            Assert.Equal(new[] { "Jello", "World!" }, Texts(Open(map).langs[0]));
        }

        [Fact]
        public void ReReadStringsDecodesTheFileAgain()
        {
            TestMap.Write(map, new[] { "Hello", "World!" });
            using (Form1 form = new Form1())
            {
                form.OpenMap(map);
                using (FileStream fs = new FileStream(map, FileMode.Open))
                {
                    fs.Position = form.unicode.langs[0].tableOffset;
                    // "Jelly\0Word!!" is 12 bytes, the same as "Hello\0World!", so the table
                    // layout stays the same.
                    fs.Write(TestMap.Bytes("Jelly\0Word!!"), 0, 12);
                }

                form.unicode.ReReadStrings();

                Assert.Equal(new[] { "Jelly", "Word!!" }, Texts(form.unicode.langs[0]));
            }
        }

        /// <summary>
        /// The first two raw offsets of the bitm tag's bitmap, read from the file.
        /// </summary>
        static int[] BitmapRaw()
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(Map.path)))
            {
                // Depends on Map.path and Map.tags from the latest Open, and reads tag 1's meta.
                br.BaseStream.Position = Map.tags.tagsList[1].MetaOffset + TestMap.BitmEntry + 0x1C;
                return new[] { br.ReadInt32(), br.ReadInt32() };
            }
        }
    }
}
