/*
 * Declares a COM interface that reads a knowledge graph row by a 64-bit count and int index. Each
 * value is returned with a GraphVarTypeStatus.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("161fe74e-614e-4ae8-bc14-1d5ad7d8bd84")]
internal interface IKnowledgeGraphRowIOP
{
    UInt64 KnowledgeGraphRow_GetCount(IntPtr rowHandle);

    object KnowledgeGraphRow_GetValue(IntPtr rowHandle, int index, out GraphVarTypeStatus value_type);
}
