#nullable disable
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Member order is the vtable order; keep it unchanged.
  /// </summary>
  [ComImport]
  [Guid("980CDFF2-F387-453F-A5A1-476E921C1E8C")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUpdateCursorIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUpdateCursorIOP
  {
    /// <summary>
    /// Both the cursor and the row are native handles, so their lifetimes stay governed by
    /// IUnknownIOP reference counting.
    /// </summary>
    void UpdateCursor_Update(IntPtr cursorHandle, IntPtr rowHandle);
  }
}
