/*
 * Advances a native diagram flag enumerator by its handle. Next returns a native handle, with the
 * flag type and ID as outs.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("D20235B6-FDA2-4BA7-86B3-F10F820DCBEA")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramFlagEnumIOP
  {
    IntPtr DiagramFlagEnum_Next(IntPtr enumHandle, out ArcGIS.Core.Data.NetworkDiagrams.NetworkDiagramFlagType flagType, out int ID);
  }
}
