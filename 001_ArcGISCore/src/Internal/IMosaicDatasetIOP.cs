/*
 * Declares a one-method COM interface that returns a native handle to a mosaic dataset side table
 * chosen by an int type.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("E25E523E-108D-41E7-B96C-9EDD798B847A")]
internal interface IMosaicDatasetIOP
{
    IntPtr MosaicDataset_GetSideTable(IntPtr mosaicDatasetHandle, int type);
}
