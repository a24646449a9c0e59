/*
 * Advances a native aggregation enumerator by its handle. Next returns nothing, so every value of
 * the current item arrives through out parameters: DEID, aggregation type, class ID and global ID.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("1729EAB6-CE5D-4C7B-8F64-EAE1E0CD4287")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDiagramAggregationEnumIOP
  {
    void DiagramAggregationEnum_Next(IntPtr enumHandle, out int DEID,
      out ArcGIS.Core.Data.NetworkDiagrams.NetworkDiagramAggregationType aggregationType, out int assClassID, out Guid assGlobalID);
  }
}
