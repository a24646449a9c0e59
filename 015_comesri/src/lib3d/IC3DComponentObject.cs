/*
 * A mutable 3D object that exposes another mutable object as its SuperObject.
 */
using com.esri.tool;
using com.esri.lib3d.trans;
using com.esri.lib3d.buffers;

namespace com.esri.lib3d
{
    internal interface IC3DComponentObject : IC3DMutableObject
    {
        IC3DMutableObject SuperObject { get; }
    }
}
