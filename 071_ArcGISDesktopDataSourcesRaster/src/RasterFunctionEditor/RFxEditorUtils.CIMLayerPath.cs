using System;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>True when the input names a map layer by its CIM path ("CIMPATH=...") rather than data.</summary>
    public static bool IsCIMLayerPath(string path) =>
      !string.IsNullOrEmpty(path) && path.StartsWith("CIMPATH=", StringComparison.OrdinalIgnoreCase);
  }
}
