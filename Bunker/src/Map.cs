using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.IO;
namespace Bunker
{
    class ModelRender
    {
        Microsoft.DirectX.Direct3D.Material m1; //test Direct material for preffered material solution
        public Camera cam;
        public ParsedModel pm;

        public void LoadModel(int mapnum)
		{
			// mapnum must index a map already in Map.mp, and Map.dev must exist before the buffers
			// and render states are set.
			pm = new ParsedModel(ref Map.mp[mapnum].meta,mapnum);
			ParsedModel.DisplayedInfo.LoadDirectXTexturesAndBuffers(ref pm);
			cam = new Camera();
			cam.speed = 0.01f;
			cam.x = 0.4296876f;
            cam.y = -0.1776272f;
            cam.z = 0.1536518f;
            cam.radianv = 6.03884f;
			cam.radianh = 2.687805f;
			// Position is built from x, y and z before ComputePosition is called.
			cam.Position = new Microsoft.DirectX.Vector3(cam.x,cam.y,cam.z);
			cam.ComputePosition();
			m1 = new Microsoft.DirectX.Direct3D.Material();
			m1.Diffuse = Color.White;
			m1.Ambient = Color.White;
            m1.Specular = Color.White;
			// Lighting is on, so the white diffuse, ambient and specular values in m1 shape how
			// the meshes are shaded.
			Map.dev.RenderState.Lighting = true;
			SetUpCameraForModel();
		}
		public void SetUpCameraForModel() 
		{
            Map.dev.Transform.World = Microsoft.DirectX.Matrix.Identity;
			Map.dev.Transform.View = Matrix.LookAtRH(cam.Position, cam.LookAt, cam.UpVector);
			// The field of view is pi/4 radians (45 degrees) with a square aspect ratio of 1;
			// geometry nearer than 0.1 or farther than 10000 is clipped.
			Map.dev.Transform.Projection = Matrix.PerspectiveFovRH(.7853982f,1,.1f,10000.0f);			
		}
		public void UpdateModelMatrices() 
		{
			// Only the view is rebuilt when the camera moves; world and projection keep the values
			// set in SetUpCameraForModel.
			Map.dev.Transform.View = Matrix.LookAtRH(cam.Position, cam.LookAt, cam.UpVector);
		}
		public void Draw()
		{
			// A zero translation equals the identity, so meshes draw at the origin.
			Map.dev.Transform.World = Matrix.Translation(0, 0, 0);
			Map.dev.Material = m1;
			ParsedModel.DisplayedInfo.DrawMeshes(pm,true);
		}

    }
    /// <summary>
    /// This is the class that stores maps and the information for them. There is no need to ever declare this class.
    /// </summary>
    public sealed class Map
    {
        /// <summary>
        /// This is the main underlying Direct3D Device used by this program. There is no need to ever declare this.
        /// </summary>
        public static Device dev = null;
        /// <summary>
        /// This is the universal map array. It contains every map that has been loaded by the program. There is no need to ever declare this.
        /// </summary>
        public static MapInfo[] mp = new MapInfo[0];
        /// <summary>
        /// This is the map count. Also known as Map.mp.Length;
        /// </summary>
        public static int mapCount = 0;//so we don't need to reference Array.Length to show number of maps
        /// <summary>
        /// This is the basic add map function. You feed it the path to the map along with the toollabel and progressbar and it will load and init all the fields necesary in the static mp class.
        /// </summary>
        /// <param name="path">A string of the physicaly path on disk to the map.</param>
        /// <param name="tsl">The <code>ToolStripLabel</code> to be used for reporting the loading progress of the map.</param>
        /// <param name="pb">The <code>ToolStripProgressBar</code> to be used for reporting a count of the loading progress of the map.</param>
        public static bool AddMap(string path, ToolStripLabel tsl, ToolStripProgressBar pb)
        {
            BinaryReader br = null;
            try
            {
                // Paths are compared as exact strings, so two different spellings of the same file
                // both load.
                foreach (MapInfo a in mp)//prevent loading the same map twice
                {
                    if (a.mapLoc == path) return false;
                }
                MapInfo tmp = new MapInfo();
                tmp.mapLoc = path;
                // FileShare.ReadWrite lets other handles open the same file for reading and
                // writing while this reader is open.
                br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                // Six stages, one per step of the bar: header, index, tags, strings, BSP, text.
                pb.Maximum = 6;
                tsl.Text = "Loading Map Header...";
                // The load runs on the UI thread; DoEvents lets the label and progress bar repaint
                // between stages.
                Application.DoEvents();
                tmp.header = new Header(br);
                pb.Value = 1;
                tsl.Text = "Loading Index...";
                Application.DoEvents();
                // Each stage reads offsets produced by the stages before it, so this order must
                // hold: the index needs header offsets, tags need index and header values, and the
                // BSP container needs the tag table.
                tmp.index = new Index(br, tmp.header.indexOffset, tmp.header.metaStart);
                pb.Value = 2;
                tsl.Text = "Loading Tags...";
                Application.DoEvents();
                tmp.tags = new Tags(br, tmp.index.offsetOfObjectIndex, tmp.index.objectCount, tmp.header.fileTableOffset, tmp.index.secondaryMagic);
                pb.Value = 3;
                tsl.Text = "Loading Strings...";
                Application.DoEvents();
                tmp.strings = new Strings(br, tmp.header.stringCount, tmp.header.stringsIndex, tmp.header.stringsOffset);
                pb.Value = 4;
                tsl.Text = "Loading BSP Container...";
                Application.DoEvents();
                tmp.bsp = new Sbsp(br, tmp.tags.tagsList, tmp.index.scnrID, tmp.index.secondaryMagic);
                // Without a scenario Sbsp leaves the list null; empty, the lookups give -1.
                if (tmp.bsp.sbspInfoList == null) tmp.bsp.sbspInfoList = new SbspInfo[0];
                pb.Value = 5;
                tsl.Text = "Loading Unicode...";
                Application.DoEvents();
                // The string data starts at the meta offset of the first tag, so a map with no
                // tags throws here and AddMap returns false.
                tmp.unicode = new Unicode(br, tmp.tags.tagsList[0].MetaOffset);
                pb.Value = 6;
                Application.DoEvents();
                br.Close();
                tmp.dxr = MapInfo.DXRender.Triangle;
                // Resets the bar so it is empty for the next load.
                pb.Value = 0;
                if (mp.Length > mapCount)//if the array is big enough to hold the new map
                {//use it
                    mp[mapCount] = tmp;
                }
                else
                {
                    // The array grows by one slot per map, so its length tracks mapCount.
                    Array.Resize(ref mp, mapCount + 1);
                    mp[mapCount] = tmp;
                }
                mapCount++;
                return true;
            }
            catch (Exception)
            {
                if (br != null) br.Close();
                pb.Value = 0;
                tsl.Text = "";
                return false;
            }
        }
        /// <summary>
        /// MapInfo is the base structure that stores all of the "sub" structures such as header,index etc. It also specifies what part of the Bunker toolset to render in the main pane. For a full list of render types see the DXRender structure.
        /// </summary>
        public struct MapInfo
        {
            public string mapLoc;
            public Header header;
            public Index index;
            public Tags tags;
            public Strings strings;
            public Sbsp bsp;
            public Meta meta;
            public Unicode unicode;
            public BSPRender bsprend;
            public DXRender dxr;

            public enum DXRender
            {
                /// <summary>
                /// DX render does nothing.
                /// </summary>
                None = 0,
                /// <summary>
                /// DX render renders a test triangle
                /// </summary>
                Triangle = 1,
                /// <summary>
                /// DX render renders a model that is specified in a sbsp via directx
                /// </summary>
                Model = 2,
                /// <summary>
                /// DX render renders a model that is specified in a sbsp, NOT used.
                /// </summary>
                PRTM = 3,
                /// <summary>
                /// DX render renders the actual structure BSP it is supposed to as specified by the sbsp
                /// </summary>
                BSP = 4,
            }
            
            /// <summary>
            /// This function takes a map location as defined in the RawLocations enum and returns the path. If the type is internal it returns the physical path of the map.
            /// </summary>
            /// <param name="type">The type of path you want this fucntion to return.</param>
            /// <returns>The map path as requested.</returns>
            public string GetMapFromType(RawLocations type)
            {
                switch (type)
                {
                    // Internal maps resolve to this map's own file path; every other type is
                    // looked up in the preferences.
                    case RawLocations.Internal:
                        return this.mapLoc;
                    default:
                        return Pref.GetMapFromType(type);
                }
            }
        }
    }
}
