/*
 * Declares a COM interface over a native knowledge graph cursor handle. It finds keys by name and
 * lists all keys. Each MoveNext call returns an IntPtr. Errors are reported as a flag and as a
 * 64-bit code with a message.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Internal;

#region KnowledgeGraphCursorIOP

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("25f15527-5f2a-438a-84e1-8c56ea3ee2fd")]
internal interface IKnowledgeGraphCursorIOP
{
    int KnowledgeGraphCursor_FindKey(IntPtr cursorHandle, string keyName);

    string[] KnowledgeGraphCursor_GetKeys(IntPtr cursorHandle);

    IntPtr KnowledgeGraphCursor_MoveNext(IntPtr cursorHandle);

    bool KnowledgeGraphCursor_GetHasError(IntPtr cursorHandle);

    Int64 KnowledgeGraphCursor_GetError(IntPtr cursorHandle, out String errorMessage);
}
#endregion KnowledgeGraphCursorIOP
