/*
 * Drives the Bunker editor through MainForm on maps that TestMap writes into a fresh temporary
 * folder. The tests cover opening maps, selecting tags so their raw chunks are read from this map
 * and the shared map, exporting and importing DDS bitmaps, rendering, camera moves and saved
 * preferences. Map.mp, Map.mapCount and the Pref fields are static and shared by every test, so
 * the constructor resets them before each test, and parallel runs are switched off for the
 * assembly. Each test gets a new MainForm built after that reset, and Dispose closes the form and
 * deletes the folder with everything written into it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dark;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bunker.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor and Dispose run around every
    /// test and each one starts with no maps loaded.
    /// </summary>
    public class BunkerTests : IDisposable
    {
        /// <summary>
        /// A new folder for each instance; every map, shared map and DDS file a test writes goes
        /// here and is removed with it in Dispose.
        /// </summary>
        readonly string dir = TestMap.NewFolder();
        readonly MainForm form;
        readonly string map1, shared;

        public BunkerTests()
        {
            // Empties the static map list so slot numbers start at zero again; every test expects
            // its first opened map at Map.mp[0].
            Map.mp = new Map.MapInfo[0];
            Map.mapCount = 0;
            // Lightmap drawing starts on because the BSP render test expects all five chunks,
            // lightmap included, until it turns this preference off.
            Pref.renderLightmap = true;
            map1 = TestMap.Write(dir, "test.map");
            // The shared map that chunks marked Shared are read from; Pref.MPSharedLoc only takes
            // its path once the form exists.
            shared = TestMap.WriteShared(dir);
            form = new MainForm();
            // after the form, which loads any saved preferences over it
            Pref.MPSharedLoc = shared;
        }

        public void Dispose()
        {
            form.Dispose();
            // The recursive delete removes the maps and any exported DDS files together.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A tag's index is its position in TestMap.Paths, and SelectTag and the map tree's child
        /// nodes are addressed by that index; an absent path gives -1.
        /// </summary>
        int TagOf(string path) { return Array.IndexOf(TestMap.Paths, path); }

        /// <summary>
        /// MemoryStream.ToArray returns the whole stream whatever its Position, so a chunk that has
        /// already been read compares in full.
        /// </summary>
        byte[] Chunk(RawDataChunk rdc) { return rdc.MS.ToArray(); }

        [Fact]
        public void MapsLoadWithProgressAndTheSamePathIsRefused()
        {
            string map2 = TestMap.Write(dir, "second.map");
            // Two paths in one call load in order into slots 0 and 1.
            form.OpenMaps(new[] { map1, map2 });
            Assert.Equal(2, Map.mapCount);
            Assert.Equal(new[] { map1, map2 }, Map.mp.Select(m => m.mapLoc));
            // Once loading is done the bar is back at 0, while the Maximum the loads set stays at
            // 6.
            Assert.Equal(0, form.progressBar.Value);
            Assert.Equal(6, form.progressBar.Maximum);
            Assert.Equal(2, form.mapsTree.Nodes.Count);
            // The second map's node has one child for each tag type in TestMap.Types.
            Assert.Equal(TestMap.Types.Length, form.mapsTree.Nodes[1].Nodes.Count);

            Map.MapInfo mi = Map.mp[0];
            Assert.Equal(new[] { "hello", "world" }, mi.strings.stringsList);
            Assert.Single(mi.bsp.sbspInfoList);
            // The BSP container points the sbsp and ltmp tags at their metas in the BSP block.
            Assert.Equal(TestMap.Sbsp, mi.tags.tagsList[2].MetaOffset);
            Assert.Equal(TestMap.Ltmp, mi.tags.tagsList[3].MetaOffset);
            // A freshly opened map is in Triangle render mode; selecting a model or BSP tag
            // changes it later.
            Assert.Equal(Map.MapInfo.DXRender.Triangle, mi.dxr);

            // A path that is already loaded is refused: the count and the array keep their size
            // and the status label says why.
            form.OpenMaps(new[] { map1 });
            Assert.Equal(2, Map.mapCount);
            Assert.Equal(2, Map.mp.Length);
            Assert.StartsWith("Not loaded", form.statusLabel.Text);
        }

        [Fact]
        public void AMapThatCannotBeReadIsNotAdded()
        {
            string bad = Path.Combine(dir, "empty.map");
            // Sixteen zero bytes cannot be read as a map, so AddMap returns false, no slot is
            // taken and the bar stays at 0.
            File.WriteAllBytes(bad, new byte[16]);
            Assert.False(Map.AddMap(bad, form.statusLabel, form.progressBar));
            Assert.Equal(0, Map.mapCount);
            Assert.Equal(0, form.progressBar.Value);
        }

        [Fact]
        public void AMapGoesIntoTheFirstSpareSlot()
        {
            // Two empty slots rather than an empty array: AddMap must fill slot 0 instead of
            // appending after the nulls.
            Map.mp = new Map.MapInfo[2];
            Assert.True(Map.AddMap(map1, form.statusLabel, form.progressBar));
            Assert.Equal(map1, Map.mp[0].mapLoc);
        }

        [Fact]
        public void SelectingAnSbspReadsItsChunksFromThisAndTheExternalMapAfterAsking()
        {
            form.OpenMaps(new[] { map1 });
            // No shared map known: the dialog asks for it, and OK stores the path.
            Pref.MPSharedLoc = null;
            // SelectTag blocks while the modal external-map dialog is open, so a WinForms timer,
            // ticking on the same message loop, finds the dialog, enters the shared path and
            // presses OK.
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                SelectExternalMap dlg = Application.OpenForms.OfType<SelectExternalMap>().FirstOrDefault();
                // Early ticks can come before the dialog opens; the timer keeps polling and stops
                // once it has answered, so OK is pressed only once.
                if (dlg == null) return;
                t.Stop();
                dlg.pathBox.Text = shared;
                dlg.ok_Click(null, EventArgs.Empty);
            };
            t.Start();
            form.SelectTag(0, TagOf("scenarios\\test_bsp"));
            t.Dispose();
            Assert.Equal(shared, Pref.MPSharedLoc);

            var chunks = Map.mp[0].meta.raw.rawChunks;
            // The chunks come in the order the BSP container names them.
            Assert.Equal(new[] { RawDataType.bsp1, RawDataType.bsp2, RawDataType.ltmp, RawDataType.bsp3, RawDataType.bsp4 }, chunks.Select(c => c.rawDataType).ToArray());
            // bsp1 and bsp4 are read from this map, bsp2 and the lightmap from the shared map,
            // with lengths of 32, 16, 16 and 8 bytes.
            Assert.Equal(RawLocations.Internal, chunks[0].rawLocation);
            Assert.Equal(TestMap.Pattern(TestMap.Bsp1Raw, 32), Chunk(chunks[0]));
            Assert.Equal(RawLocations.Shared, chunks[1].rawLocation);
            Assert.Equal(TestMap.Pattern(TestMap.Bsp2Shared, 16), Chunk(chunks[1]));
            Assert.Equal(TestMap.Pattern(TestMap.LtmpShared, 16), Chunk(chunks[2]));
            Assert.Equal(TestMap.Pattern(TestMap.Bsp4Raw, 8), Chunk(chunks[4]));
            Assert.Equal(5, form.chunksList.Items.Count);
            // With the default preference, selecting a tag switches to the tags tab.
            Assert.Same(form.tagsTab, form.tabs.SelectedTab);
        }

        [Fact]
        public void SelectingLtmpAndBitmReadsTheirChunks()
        {
            form.OpenMaps(new[] { map1 });
            // Turned off for one selection to show that the maps tab stays in front, then turned
            // back on so later selections switch tabs again.
            Pref.activateTagsTabOnSelection = false;
            form.SelectTag(0, TagOf("scenarios\\test_lightmap"));
            Pref.activateTagsTabOnSelection = true;
            Assert.Same(form.mapsTab, form.tabs.SelectedTab);
            // The lightmap that a BSP names gets its one chunk from the shared map, with no error
            // in the status label.
            Assert.DoesNotContain("Could not", form.statusLabel.Text);
            RawDataChunk ltmp = Map.mp[0].meta.raw.rawChunks.Single();
            Assert.Equal(TestMap.Pattern(TestMap.LtmpShared, 16), Chunk(ltmp));

            // A lightmap that no BSP names has no chunks.
            form.SelectTag(0, TagOf("scenarios\\orphan_lightmap"));
            Assert.Empty(Map.mp[0].meta.raw.rawChunks);
            Assert.DoesNotContain("Could not", form.statusLabel.Text);

            form.SelectTag(0, TagOf("ui\\logo"));
            RawDataChunk bitm = Map.mp[0].meta.raw.rawChunks.Single();
            Assert.Equal(TestMap.Pattern(TestMap.BitmapRaw, 128), Chunk(bitm));
            // The parsed header gives width 8 and A8R8G8B8; with height 4 that is 8 × 4 × 4 = 128
            // bytes of pixels.
            Assert.Equal(8, form.parsedBitmap.Properties[0].width);
            Assert.Equal(ParsedBitmap.BitmapType.BITM_FORMAT_A8R8G8B8, form.parsedBitmap.Properties[0].formatname);
        }

        [Fact]
        public void ABitmapExportedToDdsAndImportedBackLeavesTheMapAsItWas()
        {
            form.OpenMaps(new[] { map1 });
            form.SelectTag(0, TagOf("ui\\logo"));
            // The map bytes before the round trip, compared against the file after the import.
            byte[] before = File.ReadAllBytes(map1);
            string dds = Path.Combine(dir, "logo.dds");
            form.ExportDDS(dds, 0);

            byte[] file = File.ReadAllBytes(dds);
            // 128 bytes of header ("DDS " plus the 124-byte header structure), then the 128 pixel
            // bytes.
            Assert.Equal(128 + 128, file.Length);
            Assert.Equal("DDS ", System.Text.Encoding.ASCII.GetString(file, 0, 4));
            // DDS header fields: height 4 at offset 12, width 8 at offset 16.
            Assert.Equal(4, BitConverter.ToInt32(file, 12));
            Assert.Equal(8, BitConverter.ToInt32(file, 16));
            // The pixels are deswizzled: row order, not the map's swizzled order.
            byte[] pixels = file.Skip(128).ToArray();
            Assert.NotEqual(TestMap.Pattern(TestMap.BitmapRaw, 128), pixels);
            // The same multiset of bytes in a different order: deswizzling only moves pixels, it
            // never changes them.
            Assert.Equal(TestMap.Pattern(TestMap.BitmapRaw, 128).OrderBy(b => b), pixels.OrderBy(b => b));

            // Import swizzles the pixels back, so the map file ends up identical, byte for byte.
            form.ImportDDS(dds, 0);
            Assert.Equal(before, File.ReadAllBytes(map1));
        }

        [Fact]
        public void ExportedDdsNamesTheBitmapsPixelFormat()
        {
            // Format code; then the DDS pixel format's flags, FourCC and R, G, B, alpha masks.
            var formats = new[] {
                new { code = 0x10, flags = 0x04, fourCC = "DXT5", masks = new[] { 0, 0, 0, 0 } },
                new { code = 0x09, flags = 0x41, fourCC = "0000", masks = new[] { 0x0F00, 0x00F0, 0x000F, 0xF000 } },
                new { code = 0x0A, flags = 0x40, fourCC = "0000", masks = new[] { 0xFF0000, 0xFF00, 0xFF, 0 } } };
            // Each format gets its own copy of the map, opened as map i, so SelectTag(i, ...)
            // picks that copy.
            for (int i = 0; i < formats.Length; i++)
            {
                string map = TestMap.Write(dir, i + ".map"), dds = Path.Combine(dir, i + ".dds");
                byte[] b = File.ReadAllBytes(map);
                // Overwrites the bitmap's 16-bit format code at TestMap.Bitm + 0x8C in the file
                // before it is opened.
                BitConverter.GetBytes((ushort)formats[i].code).CopyTo(b, TestMap.Bitm + 0x8C);
                File.WriteAllBytes(map, b);
                form.OpenMaps(new[] { map });
                form.SelectTag(i, TagOf("ui\\logo"));
                form.ExportDDS(dds, 0);
                byte[] file = File.ReadAllBytes(dds);
                // In the DDS pixel format, the flags are at offset 80, the FourCC at 84 and the R,
                // G, B and alpha masks from 92, four bytes each.
                Assert.Equal(formats[i].flags, BitConverter.ToInt32(file, 80));
                Assert.Equal(formats[i].fourCC, System.Text.Encoding.ASCII.GetString(file, 84, 4));
                Assert.Equal(formats[i].masks, Enumerable.Range(0, 4).Select(k => BitConverter.ToInt32(file, 92 + k * 4)));
            }
        }

        [Fact]
        public void ADdsShorterThanItsHeaderIsNotImported()
        {
            form.OpenMaps(new[] { map1 });
            form.SelectTag(0, TagOf("ui\\logo"));
            byte[] before = File.ReadAllBytes(map1);
            string dds = Path.Combine(dir, "short.dds");
            // Twenty bytes is shorter than the 128-byte DDS header, so the import stops with a
            // status message and writes nothing to the map.
            File.WriteAllBytes(dds, new byte[20]);
            form.ImportDDS(dds, 0);
            Assert.StartsWith("Could not import", form.statusLabel.Text);
            Assert.Equal(before, File.ReadAllBytes(map1));
        }

        [Fact]
        public void AfterAMapNodeIsClickedExportAsksForABitmapTag()
        {
            string second = TestMap.Write(dir, "second.map");
            form.OpenMaps(new[] { map1, second });
            // The form must be shown for a change of SelectedNode to raise the tree's selection
            // events.
            form.Show();
            // Clicking a bitmap tag of the first map parses a bitmap; selecting the second map's
            // node afterwards must still make the export refuse.
            form.mapsTree.SelectedNode = form.mapsTree.Nodes[0].Nodes[TagOf("ui\\logo")];
            Assert.NotNull(form.parsedBitmap);
            form.mapsTree.SelectedNode = form.mapsTree.Nodes[1];
            // A file dialog that still opens is cancelled, so the test fails rather than waits.
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                // Closes any other open form, so a save dialog that opens is cancelled instead of
                // blocking the test.
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                if (dlg != null) dlg.Close();
            };
            t.Start();
            ((ToolStripMenuItem)form.MainMenuStrip.Items[1]).DropDownItems[0].PerformClick();
            t.Dispose();
            Assert.Equal("Select a bitmap tag first.", form.statusLabel.Text);
            Assert.Empty(Directory.GetFiles(dir, "*.dds"));
        }

        [Fact]
        public void ImportIntoTheSecondBitmapWritesOnlyItsHeaderAndPixels()
        {
            // A 4x4 second bitmap: its header follows the first one's, its pixels lie at 0x3080.
            byte[] before = File.ReadAllBytes(map1);
            // Headers are 116 bytes: the count at +68 becomes 2, the first header is copied right
            // after itself, and the copy gets 4 in its 16-bit field at +4, 0x3080 as its pixel
            // offset at +28 and 64 (4 × 4 × 4) as its size at +52.
            int header = TestMap.Bitm + 0x80 + 116;
            BitConverter.GetBytes(2).CopyTo(before, TestMap.Bitm + 68);
            Buffer.BlockCopy(before, TestMap.Bitm + 0x80, before, header, 116);
            BitConverter.GetBytes((ushort)4).CopyTo(before, header + 4);
            BitConverter.GetBytes(0x3080).CopyTo(before, header + 28);
            BitConverter.GetBytes(64).CopyTo(before, header + 52);
            File.WriteAllBytes(map1, before);
            form.OpenMaps(new[] { map1 });
            form.SelectTag(0, TagOf("ui\\logo"));
            string dds = Path.Combine(dir, "second.dds");
            form.ExportDDS(dds, 1);
            byte[] file = File.ReadAllBytes(dds);
            // Inverts every pixel byte after the 128-byte header, so any byte the import writes
            // shows as changed.
            for (int i = 128; i < file.Length; i++) file[i] ^= 0xFF;
            File.WriteAllBytes(dds, file);

            form.ImportDDS(dds, 1);
            byte[] after = File.ReadAllBytes(map1);
            // Only bytes 0x3080 to 0x30BF, the second bitmap's 64 pixels, may differ, and each
            // must be the inverse of the original; the first bitmap and every other byte stay the
            // same.
            for (int i = 0; i < before.Length; i++)
                Assert.Equal(i >= 0x3080 && i < 0x30C0 ? (byte)~before[i] : before[i], after[i]);
        }

        [Fact]
        public void ModelAndBspViewsDrawOnTheStandIn()
        {
            form.OpenMaps(new[] { map1 });
            // A model tag switches to Model mode, turns on device lighting and reads its single
            // chunk from the shared map.
            form.SelectTag(0, TagOf("objects\\crate"));
            Assert.Equal(Map.MapInfo.DXRender.Model, Map.mp[0].dxr);
            Assert.Equal(TestMap.Pattern(TestMap.ModeShared, 64), Chunk(Map.mp[0].meta.raw.rawChunks.Single()));
            Assert.True(Map.dev.RenderState.Lighting);
            // Draws one frame in each mode; any exception from the renderer fails the test.
            form.RenderFrame();

            form.SelectTag(0, TagOf("scenarios\\test_bsp"));
            Assert.Equal(Map.MapInfo.DXRender.BSP, Map.mp[0].dxr);
            form.RenderFrame();
            BSPRender bsp = Map.mp[0].bsprend;
            // With renderLightmap on, all five BSP chunks are drawn; turning it off drops the ltmp
            // chunk and leaves four.
            Assert.Equal(5, bsp.DrawnChunks().Count);
            Pref.renderLightmap = false;
            Assert.DoesNotContain(bsp.DrawnChunks(), c => c.rawDataType == RawDataType.ltmp);
            Assert.Equal(4, bsp.DrawnChunks().Count);
        }

        [Fact]
        public void TheCameraMovesBySpeedAlongItsView()
        {
            // A separate ModelRender that loads map 0's selected model, so its camera is not the
            // form's.
            ModelRender mr = new ModelRender();
            form.OpenMaps(new[] { map1 });
            form.SelectTag(0, TagOf("objects\\crate"));
            mr.LoadModel(0);
            Camera cam = mr.cam;
            Microsoft.DirectX.Vector3 p = cam.Position, look = cam.LookAt;
            // Move(10) shifts the position by a distance of 0.1 along the view direction, checked
            // to four decimals.
            cam.Move(10);
            float dx = cam.Position.X - p.X, dy = cam.Position.Y - p.Y, dz = cam.Position.Z - p.Z;
            Assert.Equal(0.1f, (float)Math.Sqrt(dx * dx + dy * dy + dz * dz), 4);
            // The X offset from the position to the look-at point is unchanged, so the target
            // moves along with the camera.
            Assert.Equal(look.X - p.X, cam.LookAt.X - cam.Position.X, 4);
        }

        [Fact]
        public void PreferencesAndExternalMapPathsSurviveARestart()
        {
            // The preferences go to a fixed folder under Program Files on the start drive. What was there
            // before is put back afterwards, and the folders the save creates are removed, deepest first.
            string files = Path.GetPathRoot(Application.StartupPath) + "Program Files";
            // Every folder under Program Files plus the folder itself, or none if it is absent;
            // taken before and after the save to find the folders the save created.
            Func<string[]> dirs = () => Directory.Exists(files) ? Directory.GetDirectories(files, "*", SearchOption.AllDirectories).Concat(new[] { files }).ToArray() : new string[0];
            string[] before = dirs();
            // Keeps the bytes of each Preferences.cfg that already exists so it can be written
            // back.
            var old = before.Select(d => Path.Combine(d, "Preferences.cfg")).Where(File.Exists).ToDictionary(f => f, File.ReadAllBytes);
            try
            {
                Pref.mainmenuLoc = "mm.map"; Pref.MPSharedLoc = "sh.map"; Pref.SPSharedLoc = "sp.map";
                Pref.activateTagsTabOnSelection = false; Pref.renderLightmap = true; Pref.renderSkybox = false;
                Pref.SavePreferences();
                // Every value is cleared or changed before loading so each asserted value must
                // come from the file; renderLightmap is set false so the loaded true can be seen.
                Pref.mainmenuLoc = Pref.MPSharedLoc = Pref.SPSharedLoc = null;
                Pref.activateTagsTabOnSelection = Pref.renderLightmap = Pref.renderSkybox = true;
                Pref.renderLightmap = false;
                Pref.LoadPreferences();
                Assert.Equal(new[] { "mm.map", "sh.map", "sp.map" }, new[] { Pref.mainmenuLoc, Pref.MPSharedLoc, Pref.SPSharedLoc });
                Assert.Equal(new[] { false, true, false }, new[] { Pref.activateTagsTabOnSelection, Pref.renderLightmap, Pref.renderSkybox });
            }
            finally
            {
                Pref.activateTagsTabOnSelection = Pref.renderLightmap = Pref.renderSkybox = true;
                foreach (string f in dirs().Select(d => Path.Combine(d, "Preferences.cfg")).Where(File.Exists))
                    if (old.ContainsKey(f)) File.WriteAllBytes(f, old[f]); else File.Delete(f);
                // Only folders the save created, longest path first so children go before their
                // parents, and only if they are empty.
                foreach (string d in dirs().Except(before).OrderByDescending(d => d.Length))
                    if (Directory.GetFileSystemEntries(d).Length == 0) Directory.Delete(d);
            }
        }
    }
}
