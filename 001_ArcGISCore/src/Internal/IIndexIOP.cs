/*
 * Declares a COM interface that reads an index's name, uniqueness, sort order, full-text flag and
 * fields from a native index handle; the fields come back as an array of native handles.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("73780008-BAB2-426D-98AF-5778BAFB3919")]
internal interface IIndexIOP
{

    string Index_GetName(IntPtr indexHandle);
    bool Index_IsUnique(IntPtr indexHandle);
    bool Index_IsAscending(IntPtr indexHandle);
    IntPtr[] Index_GetFields(IntPtr indexHandle);
    int Index_FindField(IntPtr indexHandle, string fieldName);
    bool Index_IsFullText(IntPtr indexHandle);
}
