/*
 * Declares a COM interface whose setters receive a native geometry pointer, vertex and part
 * totals, Z/M/ID flags and per-part counts.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// With InterfaceIsIUnknown, methods take vtable slots in declaration order, so reordering or
  /// inserting members breaks native calls.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("FA86FCCB-9B13-48BB-BB03-E6C576C71C45")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFeatureGetCountsInterop
  {
    void SetGeometry(nint pGeometry);

    void SetCounts(int vertexCount, int partsCount);

    void SetAttributes(bool zAware, bool mAware, bool idAware);

    void SetPartCounts(int partCount, int[] partCounts);
  }
}
