/*
 * A named mesh held as flat arrays of vertices, texture coordinates, separate vertex and
 * texture-coordinate indices, per-face counts, holes, and material start faces with names.
 */
using com.esri.lib3d.buffers;
using System;

namespace com.esri.prt
{
    internal interface IMeshWrapper
    { 
        String Name { get; }
        int FaceCount { get; }
        float[] Vertices { get; set; }
        float[] TexCoords { get; set; }
        int[] VIndices { get; set; }
        int[] TcIndices { get; set; }
        int[] Counts { get; set; }
        int[] Holes { get; }
        int[] MaterialStartFaces { get; set; }
        string[] MaterialNames { get; }
        int VertexCount { get; }
        bool HasHoles { get; }
        bool HasTextures { get; }
        int EdgeCount { get; }
        bool HasMaterials { get; }
        /// <summary>
        /// The two Set overloads take the same argument lists as the two CreateGeometry forms: flat
        /// arrays with holes, or jagged attribute arrays with materials.
        /// </summary>
        void Set(float[] vertices, int[] indices, int[] counts, int[] holes);
        void Set(float[][] vertexAttr, int[][] indices, int[][] counts, C3DMaterial[] materials);
    }
}
