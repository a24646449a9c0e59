/*
 * A 3D object whose vertices can be counted, added one at a time, and copied out of or overwritten
 * from flat float arrays at an offset, and which yields a basis transform for each coordinate
 * mode.
 */
using com.esri.tool;
using com.esri.lib3d.trans;
using com.esri.math;
using com.esri.lib3d.buffers;

namespace com.esri.lib3d
{
    internal interface IC3DMutableObject : IC3DIntersectableObject
    {
        void UpdateVertices(float[] vertices, int offset);
        void AddVertex(Vector3Df p);
        int VertexCount { get; }
        void CopyVertices(float[] vertices, int offset);
        Matrix4x4f GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode);
    }
}
