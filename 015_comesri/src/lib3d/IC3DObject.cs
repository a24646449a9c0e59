/*
 * A basic 3D object: a bounding box plus face access by index into a buffer geometry.
 */
using com.esri.lib3d.buffers;
using com.esri.tool;
using com.esri.lib3d.trans;

namespace com.esri.lib3d
{
    internal interface IC3DObject
    {
        C3DBoundingBox BoundingBox { get; }
        int FaceCount { get; }
        C3DBufferGeometry.Face GetFace(int face);
    }
}
