/*
 * A named geometry held as jagged arrays of vertex attributes, indices and face data plus
 * materials. It can be updated, refreshed and triangulated with optional normals and UVs.
 */
using com.esri.tool;
using com.esri.math;

namespace com.esri.lib3d.buffers
{
    internal interface IC3DGeometryContainer
    {
        /// <summary>
        /// Vertex and index slots share numbering: slot 0 is positions, and slots 1 and 2 are the
        /// two UV sets in both groups.
        /// </summary>
        internal const int VTX_ATTR_VTX = 0;

        internal const int VTX_ATTR_UV0 = 1;

        internal const int VTX_ATTR_UV1 = 2;

        internal const int IDX_ATTR_VTX = 0;

        internal const int IDX_ATTR_UV0 = 1;
        
        internal const int IDX_ATTR_UV1 = 2;

        /// <summary>
        /// Face slots run 0 to 2 for counts, M2F and holes.
        /// </summary>
        internal const int FCS_ATTR_CNT = 0;

        internal const int FCS_ATTR_M2F = 1;

        internal const int FCS_ATTR_HOLES = 2;

        float[][] VertexAttr { get; }

        int[][] Indices { get; }

        int[][] Faces { get; }

        C3DMaterial[] Materials { get; }

        string Name { get; }
        void Update();
        void Refresh();

        bool HasTextures { get; }

        bool HasHoles { get; }

        float[][] GetTriangles(bool normals, bool uvs);
    }
}
