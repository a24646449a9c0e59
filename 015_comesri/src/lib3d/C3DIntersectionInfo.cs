/*
 * Holds one hit: position, normal, object and distance. Reset clears them and puts distance back
 * to float.MaxValue, so any real hit is nearer.
 */
extern alias comlib;

namespace com.esri.lib3d
{
    internal sealed class C3DIntersectionInfo
    {
        internal void Reset()
        {
            pos = null;
            normal = null;
            obj = null;
            distance = float.MaxValue;
        }
        internal comlib::com.esri.math.Vector3Df pos;
        internal comlib::com.esri.math.Vector3Df normal;
        internal IC3DObject obj;
        internal float distance = float.MaxValue;
    }
}
