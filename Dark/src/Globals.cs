/*
 * Holds application-wide static state: settings kept in a text file, fixed lookup tables, the
 * Direct3D device, temporary sound cache files, and a list of tree nodes mirrored into every open
 * map window. Load must run before any setting is read, because it fills both the tables and the
 * settings. Save writes the same settings in the same line order and deletes the cache files
 * handed out by returnSoundCachePath. SetUpDevice creates the device and hooks OnResetDevice so
 * render states are applied again after a reset. returnStreamFromType opens the external files
 * whose paths the settings hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using System.Drawing;

namespace Dark
{
    public sealed class Globals
    {
        /// <summary>
        /// 31 slots, filled by Load.
        /// </summary>
        public static string[] mapHashes = new string[31];
        /// <summary>
        /// Settings live under the root of the drive the program runs from, not beside the program.
        /// </summary>
        public static string drive = Path.GetPathRoot(Application.StartupPath);
        public static string folder = drive + "Program Files\\Torvalio\\Profane\\";
        public static string sav = folder + "Settings.cfg";

        
        /// <summary>
        /// Paths to the three external files, stored in this order; returnStreamFromType chooses
        /// among them.
        /// </summary>
        public static string mainMenuLoc;
        public static string sharedLoc;
        public static string singlePlayerSharedLoc;

        
        /// <summary>
        /// A single shared device. SetUpDevice replaces it, and devLoaded records whether the last
        /// attempt succeeded.
        /// </summary>
        public static Device dev = null; 
        /// <summary>
        /// Every cache file handed out this session; Save deletes them all.
        /// </summary>
        public static List<string> SoundCachePaths = new List<string>();
        public static bool devLoaded = false;
        public static ThreeD DevWindow;

        /// <summary>
        /// 23 display switches, saved one per line. DisplayMeta in EntReader reads index 0 for
        /// struct members and index 4 for nodes whose Visible is false.
        /// </summary>
        public static bool[] MetaEditorShownItems = new bool[23];

        public static Color ReflexiveStartingColor;

        public static int rShift, gShift, bShift;

        /// <summary>
        /// Two parallel 24-entry tables that Load fills at matching indexes.
        /// </summary>
        public static short[] uniDwords = new short[24];
        public static string[] uniTranslations = new string[24];

        /// <summary>
        /// Master copy of the mirrored nodes; each MapForm's tv4 holds clones of them at the same
        /// indexes.
        /// </summary>
        public static List<TreeNode> clonerMemoryNodes = new List<TreeNode>();

        public static void Load()
        {
            mapHashes[00] = "82A549E558DBF7CAE0E3808A72CBDF80";
            mapHashes[01] = "473CF8566814A9E0E9A42B7E973101A";
            mapHashes[02] = "B6A293BF3ABE555EF069904D202040";
            mapHashes[03] = "CC24C49BE47656D7B0C592CA9EE9380";
            mapHashes[04] = "1488B88F9862AE3D9FA1700802398A9"; 
            mapHashes[05] = "6039385CD45EAAEFCA49FCB6156688C1"; 
            mapHashes[06] = "C513A7EA24C7ADBF5722C71145155B58"; 
            mapHashes[07] = "3D7CC457895531F5363D581596CE1C7F"; 
            mapHashes[08] = "D7F57B42F552E7A3E7C229A6D7B6C290"; 
            mapHashes[09] = "9394AC858676C6E16313E07B06676E1"; 
            mapHashes[10] = "F862158BA893F0BF865267FB90CC5DF"; 
            mapHashes[11] = "1F1D6A29443CFE1A6BD6ED4BE8B24F3B"; 
            mapHashes[12] = "66AA9C5CB9483348A412ECA29870654B"; 
            mapHashes[13] = "B5D55BE3AB4F5D989CDD6E02BCEC7AE"; 
            mapHashes[14] = "2854325521FAE51BBBDE94464711E6C";
            mapHashes[15] = "8139778B53791BA3988D989BF8C";
            mapHashes[17] = "B4A8B96A4EFA31F5D171443EE3D885B"; 
            mapHashes[18] = "2758D6CEA0A214A0F1DDAF7732AEDBE"; 
            mapHashes[19] = "281D7967CA7229E7AAE2F469ACB45E3"; 
            mapHashes[20] = "E095792228762572F9861D17D27C"; 
            mapHashes[21] = "F1C894685825F7ED9FF50A4EEFE468"; 
            mapHashes[22] = "80F0498DC74470FC07B35ABDE5CE75"; 
            mapHashes[23] = "B9CA53634E22709064F24B3D9D505A"; 
            mapHashes[24] = "46FA3C9920EB32A7B22D6DC61C24317C";
            mapHashes[25] = "689067B0DF3ADBC7A8C34E7F0CEF136"; 
            mapHashes[26] = "F2FF5949AB39878BE9277348332A74F"; 
            mapHashes[27] = "A360BF5A2BB41D6B477B167E49B8325F"; 
            mapHashes[28] = "53E0A730E4DD7393B0B6D7DE663FE83"; 
            mapHashes[29] = "ACE4A0C4887C5388E4B581FE91F64429"; 
            mapHashes[30] = "F3D0376F35FE47C4B47223D97208E";

            // The file is read strictly line by line: three paths, 23 booleans, an ARGB integer
            // and three integers, exactly as Save writes them. A missing or malformed line makes
            // Parse throw. The using declaration closes the reader at the end of this block.
            if (File.Exists(sav))
            {
                using StreamReader read = File.OpenText(sav);
                mainMenuLoc = read.ReadLine();
                sharedLoc = read.ReadLine();
                singlePlayerSharedLoc = read.ReadLine();
                for (int x = 0; x < MetaEditorShownItems.Length; x++)
                    MetaEditorShownItems[x] = bool.Parse(read.ReadLine());
                ReflexiveStartingColor = Color.FromArgb(int.Parse(read.ReadLine()));
                rShift = int.Parse(read.ReadLine());
                gShift = int.Parse(read.ReadLine());
                bShift = int.Parse(read.ReadLine());
            }
            else
            {
                // Defaults used when no settings file exists: every switch is on except 4, 5 and
                // 6, and the color and shifts get fixed values.
                for (int x = 0; x < MetaEditorShownItems.Length; x++)
                    MetaEditorShownItems[x] = true;

                MetaEditorShownItems[4] = MetaEditorShownItems[6] = MetaEditorShownItems[5] = false;
                ReflexiveStartingColor = Color.FromArgb(-7951188);
                rShift = 56;
                gShift = 39;
                bShift = 9;
            }

            // Filled on every Load, whether or not settings were found.
            uniDwords[00] = -30575;
            uniDwords[01] = -30319;
            uniDwords[02] = -30063;
            uniDwords[03] = -24700;
            uniDwords[04] = -24956;
            uniDwords[05] = -21884;
            uniDwords[06] = -25212;
            uniDwords[07] = -27260;
            uniDwords[08] = -23164;
            uniDwords[09] = -23420;
            uniDwords[10] = -27516;
            uniDwords[11] = -26748;
            uniDwords[12] = -28028;
            uniDwords[13] = -25724;
            uniDwords[14] = -25980;
            uniDwords[15] = -24444;
            uniDwords[16] = -24188;
            uniDwords[17] = -23932;
            uniDwords[18] = -23676;
            uniDwords[19] = -22908;
            uniDwords[20] = -22396;
            uniDwords[21] = -27772;
            uniDwords[22] = -25468;
            uniDwords[23] = -27004;
            uniTranslations[00] = "[X]";
            uniTranslations[01] = "[Y]";
            uniTranslations[02] = "[B]";
            uniTranslations[03] = "[ES]";
            uniTranslations[04] = "[PR]";
            uniTranslations[05] = "[BPR]";
            uniTranslations[06] = "[PP]";
            uniTranslations[07] = "[CC]";
            uniTranslations[08] = "[D]";
            uniTranslations[09] = "[BeamR]";
            uniTranslations[10] = "[BS]";
            uniTranslations[11] = "[FRC]";
            uniTranslations[12] = "[BR]";
            uniTranslations[13] = "[N]";
            uniTranslations[14] = "[M]";
            uniTranslations[15] = "[RL]";
            uniTranslations[16] = "[S]";
            uniTranslations[17] = "[SMG]";
            uniTranslations[18] = "[SR]";
            uniTranslations[19] = "[SB]";
            uniTranslations[20] = "[SGL]";
            uniTranslations[21] = "[BOMB]";
            uniTranslations[22] = "[ODD]";
            uniTranslations[23] = "[FLAG]";
        }
        /// <summary>
        /// Overwrites the settings file in the line order Load expects, then deletes every cache
        /// file recorded this session.
        /// </summary>
        public static void Save()
        {
            // Creates the folder on first save, since writing the file needs it to exist.
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            StreamWriter write = File.CreateText(sav);
            write.WriteLine(mainMenuLoc);
            write.WriteLine(sharedLoc);
            write.WriteLine(singlePlayerSharedLoc);
            for (int x = 0; x < MetaEditorShownItems.Length; x++) write.WriteLine(MetaEditorShownItems[x]);
            // The color is stored as its ARGB integer so Load can rebuild it with Color.FromArgb.
            write.WriteLine(ReflexiveStartingColor.ToArgb().ToString());
            write.WriteLine(rShift);
            write.WriteLine(gShift);
            write.WriteLine(bShift);
            write.Close();


            // File.Delete raises no error for a missing file, so a path that was handed out but
            // never written causes no error here.
            for (int i = 0; i < SoundCachePaths.Count; i++)
            {
                File.Delete(SoundCachePaths[i]);
            }
        }
        /// <summary>
        /// Maps a location to its configured path and opens that file for reading and writing with
        /// full sharing; the caller owns the stream and must close it. Internal, or any location
        /// not listed, leaves the path unset. A path that is not an existing file gives null, which
        /// callers treat as a missing external map.
        /// </summary>
        public static FileStream returnStreamFromType(RawLocations loc)
        {
            string path = "";
            switch (loc)
            {
                case RawLocations.MainMenu:
                    path = mainMenuLoc;
                    break;
                case RawLocations.Shared:
                    path = sharedLoc;
                    break;
                case RawLocations.Single_Player_Shared:
                    path = singlePlayerSharedLoc;
                    break;
            }

            if (File.Exists(path))
                return new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            else
                return null;
        }
        /// <summary>
        /// Shown by loaders when returnStreamFromType yields null.
        /// </summary>
        public static void PerformExternalMapNotFoundError()
        {
            MessageBox.Show("Loading Aborted. External Map Needed", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public static bool SetUpDevice(ThreeD window)
        {
            try
            {
                // Any earlier device is released first, so calling this again rebuilds the device
                // for the given window.
                if (dev != null) dev.Dispose();
                int adapterOrdinal = Manager.Adapters.Default.Adapter;
                Caps deviceCaps = Manager.GetDeviceCaps(adapterOrdinal, DeviceType.Hardware);
                CreateFlags dwCreateFlags;
                // Uses hardware vertex processing when the adapter supports it. A pure device is
                // requested only together with hardware processing.
                if (deviceCaps.DeviceCaps.SupportsHardwareTransformAndLight)
                    dwCreateFlags = CreateFlags.HardwareVertexProcessing;
                else
                    dwCreateFlags = CreateFlags.SoftwareVertexProcessing;
                if (deviceCaps.DeviceCaps.SupportsPureDevice && dwCreateFlags == CreateFlags.HardwareVertexProcessing)
                    dwCreateFlags |= CreateFlags.PureDevice;
                // Windowed, with discarded back buffers and a 24-bit depth, 8-bit stencil buffer
                // created automatically.
                PresentParameters p = new PresentParameters();
                p.Windowed = true;
                p.SwapEffect = SwapEffect.Discard;
                p.EnableAutoDepthStencil = true;
                p.AutoDepthStencilFormat = DepthFormat.D24S8;
                dev = new Device(adapterOrdinal, DeviceType.Hardware, window, dwCreateFlags, p);
                // The handler sets the device states again after each reset. Calling it directly
                // now gives the new device those same states.
                dev.DeviceReset += new EventHandler(OnResetDevice);
                OnResetDevice(dev, null);
                return devLoaded = true;
            }
            catch (DirectXException)
            {
                return devLoaded = false;
            }
        }
        /// <summary>
        /// Sets culling, lighting and depth testing, then enables optional features only where the
        /// device caps allow them. The alpha blend factors are set only if both are supported.
        /// Linear minify, magnify and mip filtering are each enabled on samplers 0 to 3 only if
        /// that particular capability is present.
        /// </summary>
        public static void OnResetDevice(System.Object sender, EventArgs e)
        {
            dev.RenderState.CullMode = Cull.Clockwise;
            dev.RenderState.Lighting = true;
            dev.RenderState.ZBufferEnable = true;
            dev.RenderState.ZBufferWriteEnable = true;
            if (dev.DeviceCaps.SourceBlendCaps.SupportsInverseSourceAlpha && dev.DeviceCaps.SourceBlendCaps.SupportsSourceAlpha)
            {
                    dev.RenderState.SourceBlend = Blend.SourceAlpha;
                    dev.RenderState.DestinationBlend = Blend.InvSourceAlpha;
            }
            if (dev.DeviceCaps.TextureFilterCaps.SupportsMinifyLinear)
            {
                dev.SamplerState[0].MinFilter = TextureFilter.Linear;
                dev.SamplerState[1].MinFilter = TextureFilter.Linear;
                dev.SamplerState[2].MinFilter = TextureFilter.Linear;
                dev.SamplerState[3].MinFilter = TextureFilter.Linear;
            }
            if (dev.DeviceCaps.TextureFilterCaps.SupportsMagnifyLinear)
            {
                dev.SamplerState[0].MagFilter = TextureFilter.Linear;
                dev.SamplerState[1].MagFilter = TextureFilter.Linear;
                dev.SamplerState[2].MagFilter = TextureFilter.Linear;
                dev.SamplerState[3].MagFilter = TextureFilter.Linear;
            }
            if (dev.DeviceCaps.TextureFilterCaps.SupportsMipMapLinear)
            {
                dev.SamplerState[0].MipFilter = TextureFilter.Linear;
                dev.SamplerState[1].MipFilter = TextureFilter.Linear;
                dev.SamplerState[2].MipFilter = TextureFilter.Linear;
                dev.SamplerState[3].MipFilter = TextureFilter.Linear;
            }
            // Uniform grey ambient light, 175 on each channel.
            dev.RenderState.Ambient = Color.FromArgb(175, 175, 175);

        }
        /// <summary>
        /// Each call yields the next numbered name, for example SoundCache2.sc when two paths are
        /// already recorded, and records it so that Save deletes it.
        /// </summary>
        public static string returnSoundCachePath()
        {
            // The folder may not exist yet on a fresh machine: only Save creates it otherwise.
            Directory.CreateDirectory(folder);
            string s = folder + "SoundCache" + SoundCachePaths.Count.ToString() + ".sc";
            SoundCachePaths.Add(s);
            return s;

        }
        /// <summary>
        /// Adds the node to the master list, and a separate clone to every MDI child's tv4, so each
        /// tree owns its own copy. The foreach casts each child to MapForm.
        /// </summary>
        public static void AddClonerMemoryNode(TreeNode node, Form1 form1)
        {
            clonerMemoryNodes.Add(node);
            foreach (MapForm frm in form1.MdiChildren)
                frm.tv4.Nodes.Add((TreeNode)node.Clone());
        }
        /// <summary>
        /// Removes by index from the master list and from every tree, which relies on all of them
        /// holding the same nodes in the same order.
        /// </summary>
        public static void RemoveClonerMemoryNode(int indx, Form1 form1)
        {
            clonerMemoryNodes.RemoveAt(indx);
            foreach (MapForm frm in form1.MdiChildren)
                frm.tv4.Nodes.RemoveAt(indx);
        }
    }
}
