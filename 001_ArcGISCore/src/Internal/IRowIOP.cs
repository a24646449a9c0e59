/*
 * Gives managed rows access to a native row through its handle: object ID, current and original
 * values with optional type conversion, store and delete, the owning table, fields, global ID,
 * raster values and timestamp offsets. Values cross as object, which default COM marshaling
 * carries as a VARIANT.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("1112BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRowIOP
  {
    Int64 Row_GetObjectID(IntPtr rowHandle);
    bool Row_HasValueChanged(IntPtr rowHandle, int index);
    object Row_GetOriginalValue(IntPtr rowHandle, int index);
    object Row_GetConvertedOriginalValue(IntPtr rowHandle, int index, ArcGIS.Core.Data.FieldType convertedToType);
    void Row_Store(IntPtr rowHandle);
    void Row_Delete(IntPtr rowHandle);
    object Row_GetValue(IntPtr rowHandle, int index);
    object Row_GetConvertedValue(IntPtr rowHandle, int index, ArcGIS.Core.Data.FieldType convertedToType);
    void Row_PutValue(IntPtr rowHandle, int index, object value);
    IntPtr Row_GetTable(IntPtr rowHandle, out bool isFeatureClass, 
      out Guid extensionCLSID, out bool isRouteEventSource);
    IntPtr[] Row_GetFields(IntPtr rowHandle);
    /// <summary>
    /// Takes a field handle, not a row handle, and fills the caller's FieldInfo in place; [In, Out]
    /// ref makes the marshaler copy the struct both ways.
    /// </summary>
    void Row_GetFieldInfo(IntPtr fieldHandle, [In, Out] ref FieldInfo outputFieldInfo);
    int Row_FindField(IntPtr rowHandle, string fieldName);
    bool Row_IsDerivedFromRow(IntPtr rowHandle, out bool isFeature,
      out Guid extensionCLSID);
    object Row_GetGlobalID(IntPtr rowHandle);

    IntPtr Row_GetRasterValue( IntPtr rowHandle, int index);
    void Row_PutRasterValue(IntPtr rowHandle, int index, IntPtr rasterValueHandle);
    void Row_PutTimestampOffset(IntPtr rowHandle, int index, string timestampOffset);

  }
}
