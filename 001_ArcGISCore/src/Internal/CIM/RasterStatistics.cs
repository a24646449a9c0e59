using System;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The statistics of one raster band (as a raster's statistics file and the raster function
  /// arguments hold them): minimum, maximum, mean, standard deviation, the skip factors they were
  /// computed with and the values ignored.
  /// </summary>
  [Serializable]
  public class RasterStatistics
  {
    public double Min { get; set; }

    public double Max { get; set; }

    public double Mean { get; set; }

    public double StandardDeviation { get; set; }

    public int SkipX { get; set; }

    public int SkipY { get; set; }

    public object Ignores { get; set; }
  }

  /// <summary>The histogram of one raster band (the raster module reads it with the statistics).</summary>
  [Serializable]
  public class RasterHistogram
  {
  }
}
