using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The value of a raster field of a row: the raster that the row holds, read from or written to
  /// the field as it is.
  /// </summary>
  public sealed class RasterValue : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RasterValue(IntPtr rasterHandle)
    {
      if (rasterHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(rasterHandle));
      Attach(rasterHandle);
    }

    /// <summary>Placeholder class id: it stands for the absent engine's id of a raster value.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => PlaceholderGuid.For("ArcGIS.Core.Data.RasterValue");
  }
}
