/*
 * Supplies a vertex count and copies the vertices into the caller's float array at an offset.
 */
namespace com.esri.lib3d
{
    internal interface IC3DVertexProvider
    {
        int VertexCount { get; }
        void CopyVertices(float[] renderVertices, int offset);
    }
}
