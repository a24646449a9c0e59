/*
 * Declares a COM interface that inserts a row buffer through a native insert cursor handle,
 * returning a 64-bit value per insert, and flushes the cursor.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("1AE77068-8303-4A2B-8A1D-A9D8639EF0CF")]
internal interface IInsertCursorIOP
{
    Int64 InsertCursor_Insert(IntPtr cursorHandle, IntPtr rowBufferHandle);

    void InsertCursor_Flush(IntPtr cursorHandle);
}
