/*
 * A disposable handle that can render itself.
 */
using System;

namespace com.esri.lib3d.ui3d
{
    internal interface IRenderableHandle : IDisposable
    {
        void Render();
    }
}
