/*
 * Holds the model data types used for rendering. There is a bounding box read from a map stream,
 * name lookups over LOD pieces and permutations, a frame node linked to others by index, and a
 * vertex layout that goes with its Direct3D flexible vertex format.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace Dark
{
    public struct ModelBoundingBox
    {
        public float MinX;
        public float MaxX;
        public float MinY;
        public float MaxY;
        public float MinZ;
        public float MaxZ;
        public float MinU;
        public float MaxU;
        public float MinV;
        public float MaxV;
        /// <summary>
        /// Reads an Int32 pointer at the stream's current position and subtracts secMagic to get
        /// the file offset; with pointer 0x1000 and secMagic 0x800 it seeks to 0x800. It then reads
        /// ten floats as min/max pairs for X, Y, Z, U and V, which leaves the stream 40 bytes past
        /// that offset.
        /// </summary>
        public ModelBoundingBox(System.IO.BinaryReader br, int secMagic) {
            br.BaseStream.Position = br.ReadInt32() - secMagic;
            MinX = br.ReadSingle();
            MaxX = br.ReadSingle();
            MinY = br.ReadSingle();
            MaxY = br.ReadSingle();
            MinZ = br.ReadSingle();
            MaxZ = br.ReadSingle();
            MinU = br.ReadSingle();
            MaxU = br.ReadSingle();
            MinV = br.ReadSingle();
            MaxV = br.ReadSingle();
        }
    }

    public struct LODInfo
    {
        public LODPieceInfo[] lodPieceInfos;
        
        public List<string> PermutationStrings;
        
        /// <summary>
        /// If the piece matches but the permutation does not, the piece's first permutation is
        /// returned. If no piece matches, a default LODPermutationInfo is returned.
        /// </summary>
        public LODPermutationInfo FindPermutationInfo(string PieceName, string PermName)
        {
            for (int i = 0; i < lodPieceInfos.Length; i++)
            {
                if (lodPieceInfos[i].Name == PieceName)
                {
                    for (int j = 0; j < lodPieceInfos[i].Permutation.Length; j++)
                        if (lodPieceInfos[i].Permutation[j].Name == PermName)
                            return lodPieceInfos[i].Permutation[j];
                    return lodPieceInfos[i].Permutation[0];
                }
            }
            return new LODPermutationInfo();
        }
    }
    public struct HlmtInfo
    {
        public int TagIndx;
        public HlmtPermutationInfo[] Permutations;
        public string PermutationString;

        /// <summary>
        /// A miss also returns 0, so callers cannot tell a missing name from a match at the first
        /// permutation.
        /// </summary>
        public int FindPermutation(string PermName)
        {
            for (int i = 0; i < Permutations.Length; i++)
            {
                if (Permutations[i].Name == PermName) return i;
            }
            return 0;
        }
    }
    public class FrameInfo
    {
        public string Name;
        public Matrix matrix; 
        /// <summary>
        /// -1 means there is no link. Child holds only the first child, and any further children
        /// are reached through each child's Sibling chain.
        /// </summary>
        public int Parent = -1;
        public int Child = -1; //first child pointer
        public int Sibling = -1;
        public Matrix skinweightmatrix;
        public float x;
        public float y;
        public float z;
        public float i;
        public float j;
        public float k;
        public float w;
        public float DistanceFromParent;
    }
    public struct HaloVertex
    {
        public Vector3 Position;
        public Vector3 Normal;
        public int diffuse;
        public int specular;
        public float Tu0, Tv0; // Texture coordinates for the vertex e.g. 0.0f to 1.0f in uv coordinates for one vertex as floats.

        /// <summary>
        /// These flags must match the field order above: position, normal, diffuse, specular, then
        /// one set of texture coordinates.
        /// </summary>
        public static readonly VertexFormats FVF = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Specular | VertexFormats.Diffuse | VertexFormats.Texture1;
    }
}
