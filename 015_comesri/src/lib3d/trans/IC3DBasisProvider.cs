/*
 * Returns a 4x4 basis transform for a chosen coordinate system: world, object or editor.
 */
using com.esri.math;

namespace com.esri.lib3d.trans
{
    internal interface IC3DBasisProvider
    {
        internal enum CoordinateSystemMode
        {
            WORLD,
            OBJECT,
            EDITOR
        }

        Matrix4x4f GetBasisTransformation(CoordinateSystemMode mode);
    }
}
