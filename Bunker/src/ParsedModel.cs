// Stand-in: nothing in this repository lays out the vertices and triangles inside a model's raw
// chunks, so no triangles are decoded from them. ParsedModel keeps the chunks the model tag names
// (read for real by ModelRaw, from the maps their pointers name); each chunk gets an empty mesh,
// and drawing hands those meshes to the device.
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Bunker
{
    class ParsedModel
    {
        public RawDataContainer raw;
        /// <summary>
        /// One triangle list per raw chunk; empty, as nothing decodes the chunks.
        /// </summary>
        public Vector3[][] meshes = new Vector3[0][];

        public ParsedModel(ref Meta meta, int mapnum)
        {
            raw = meta.raw;
        }

        public static class DisplayedInfo
        {
            public static void LoadDirectXTexturesAndBuffers(ref ParsedModel pm)
            {
                pm.meshes = new Vector3[pm.raw.rawChunks.Count][];
                for (int i = 0; i < pm.meshes.Length; i++)
                    pm.meshes[i] = new Vector3[0];
                Map.dev.VertexFormat = VertexFormats.Position;
            }

            /// <summary>
            /// Hands every mesh that holds a triangle to the device; textured is unused, as no
            /// textures are decoded either.
            /// </summary>
            public static void DrawMeshes(ParsedModel pm, bool textured)
            {
                foreach (Vector3[] mesh in pm.meshes)
                    if (mesh.Length >= 3)
                        Map.dev.DrawUserPrimitives(PrimitiveType.TriangleList, mesh.Length / 3, mesh);
            }
        }
    }
}
