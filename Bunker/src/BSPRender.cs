// Stand-in: nothing in this repository lays out the triangles inside a structure BSP's raw
// chunks, so none are decoded. BSPRender keeps the chunks BSPRaw read for real (from the maps
// their pointers name), picks the ones Pref lets it show, and hands their meshes, empty here,
// to the device.
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Bunker
{
    public class BSPRender
    {
        public RawDataContainer raw;

        public BSPRender(RawDataContainer raw)
        {
            this.raw = raw;
        }

        /// <summary>
        /// The chunks drawn: the lightmap's only while Pref.renderLightmap is set.
        /// </summary>
        public List<RawDataChunk> DrawnChunks()
        {
            List<RawDataChunk> list = new List<RawDataChunk>();
            foreach (RawDataChunk rdc in raw.rawChunks)
                if (rdc.rawDataType != RawDataType.ltmp || Pref.renderLightmap)
                    list.Add(rdc);
            return list;
        }

        public void Draw()
        {
            // The sky stands behind the structure; without it the background stays black.
            if (Pref.renderSkybox)
                Map.dev.Clear(ClearFlags.Target, Color.SkyBlue, 1.0f, 0);
            Map.dev.VertexFormat = VertexFormats.Position;
            foreach (RawDataChunk rdc in DrawnChunks())
            {
                Vector3[] mesh = Triangles(rdc);
                if (mesh.Length >= 3)
                    Map.dev.DrawUserPrimitives(PrimitiveType.TriangleList, mesh.Length / 3, mesh);
            }
        }

        /// <summary>
        /// The stand-in's decoding: no layout is known, so a chunk gives no triangles.
        /// </summary>
        static Vector3[] Triangles(RawDataChunk rdc)
        {
            return new Vector3[0];
        }
    }
}
