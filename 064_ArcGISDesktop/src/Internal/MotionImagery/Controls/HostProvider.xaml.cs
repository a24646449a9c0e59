/*
 * Declares building a native window under a parent handle and destroying a window by its handle.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
  public interface IHostProvider
  {
    HandleRef BuildWindowCore(HandleRef hParentWND);

    void DestroyWindowCore(HandleRef hWND);
  }
}
