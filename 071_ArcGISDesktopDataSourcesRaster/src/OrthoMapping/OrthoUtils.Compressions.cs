using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// The compressions an output format takes, by key with their display names: every format takes
    /// none and LZ77; CRF and MRF take LERC; JPEG is lossy and lossy elevation is of no use, so
    /// only imagery (not isDEM) in TIFF, CRF or MRF takes it.
    /// </summary>
    public static IReadOnlyDictionary<string, string> GetApplicableCompressions(string format, bool isDEM)
    {
      var result = new Dictionary<string, string>
      {
        { "NONE", RasterResources.None },
        { "LZ77", RasterResources.CompressionLZ77 }
      };
      bool isCloudFormat = format == "CRF" || format == "MRF";
      if (isCloudFormat)
        result.Add("LERC", RasterResources.CompressionLERC);
      if (!isDEM && (isCloudFormat || format == "TIFF"))
        result.Add("JPEG", RasterResources.CompressionJPEG);
      return result;
    }
  }
}
