/*
 * Drives a native row cursor through its handle. Next returns a row handle, and the cursor can
 * also be flushed, list its field handles or look up a field index by name.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("A343BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRowCursorIOP
  {
    void RowCursor_Flush(IntPtr rowCursorHandle);
    IntPtr RowCursor_Next(IntPtr rowCursorHandle);
    IntPtr[] RowCursor_GetFields(IntPtr rowCursorHandle);
    int RowCursor_FindField(IntPtr rowCursorHandle, string fieldName);
  }
}
