/*
 * Declares a one-method COM interface that deletes a historical version, identified by name, from
 * the versioned workspace whose native handle is passed in.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("6DB19C81-03CE-4EC9-B9E3-F4456C0AE1AF")]
internal interface IHistoricalVersionIOP
{

    void HistoricalVersion_Delete(System.IntPtr versionedWorkspaceHandle, string name);
}
