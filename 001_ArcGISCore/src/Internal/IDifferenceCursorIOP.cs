using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("A345BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDifferenceCursorIOP
  {
    /// <summary>
    /// DifferenceCursor.
    /// </summary>
    IntPtr DifferenceCursor_Next(IntPtr differenceCursorHandle, out long objectID);
  }
}
