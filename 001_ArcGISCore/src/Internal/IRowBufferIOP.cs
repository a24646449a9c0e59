/*
 * Reads and writes the field values, geometry and timestamp offsets of a native row buffer, and
 * lists its field handles. In this file nint is the same type as IntPtr.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("A340BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRowBufferIOP
  {
    object RowBuffer_GetValue(nint rowBufferHandle, int index);
    void RowBuffer_PutValue(nint rowBufferHandle, int index, object value);
    /// <summary>
    /// Unlike PutGeometry, the getter takes no field index.
    /// </summary>
    nint RowBuffer_GetGeometry(nint rowBufferHandle);
    void RowBuffer_PutGeometry(nint rowBufferHandle, int index, nint geometryHandle);
    string RowBuffer_GetTimestampOffset(nint rowBufferHandle, int index);
    void RowBuffer_PutTimestampOffset(nint rowBufferHandle, int index, string timestampOffset);
    nint[] RowBuffer_GetFields(nint rowBufferHandle);
  }
}
