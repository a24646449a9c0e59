/*
 * Operates on a native selection through its handle: counting, searching with a filter, selecting,
 * reading, adding or removing members by object ID or by global ID strings, and combining it with
 * another selection by a set operation.
 */
using ArcGIS.Core.Data;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("D3168DEB-B19A-4280-943A-4A31B429F634")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISelectionIOP
  {
    Int64 Selection_GetCount(IntPtr selectionHandle);
    /// <summary>
    /// Search, Select and Combine each return a native handle as their result.
    /// </summary>
    IntPtr Selection_Search(IntPtr selectionHandle, IntPtr filterHandle, bool useRecyclingCursor);
    IntPtr Selection_Select(IntPtr selectionHandle, IntPtr filterHandle, SelectionType selectionType, SelectionOption selectionOption);
    Int64[] Selection_GetObjectIDs(IntPtr selectionHandle);
    string[] Selection_GetGlobalIDs(IntPtr selectionHandle);
    void Selection_AddObjectIDs(IntPtr selectionHandle, Int64[] arrayOfObjectIDs);
    void Selection_AddGlobalIDs(IntPtr selectionHandle, string[] arrayOfGuidStrings);
    void Selection_RemoveObjectIDs(IntPtr selectionHandle, Int64[] arrayOfObjectIDs);
    void Selection_RemoveGlobalIDs(IntPtr selectionHandle, string[] arrayOfGuidStrings);
    IntPtr Selection_Combine(IntPtr selectionHandle, IntPtr otherSelectionHandle, SetOperation setOperation);
  }
}
