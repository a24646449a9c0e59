/*
 * A mutable 3D object made of sub-objects, which are reached by count and index.
 */
using com.esri.lib3d.trans;
using com.esri.tool;
using com.esri.lib3d.buffers;

namespace com.esri.lib3d
{
    internal interface IC3DCompositeObject : IC3DMutableObject
    {
        int SubObjectCount { get; }
        IC3DMutableObject GetSubObject(int index);
    }
}
