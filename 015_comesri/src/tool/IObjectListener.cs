/*
 * Callbacks for allocating, disposing, and enabling or disabling objects of type T.
 */
using com.esri.lib3d;

namespace com.esri.tool
{
    internal interface IObjectListener<T>
    {
        void Alloc(T n);

        void Dispose(T n);

        void SetEnabled(T n, bool state);
    }
}
