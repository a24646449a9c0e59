using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing
{
  // The cache's levels, scales and size as the page shows them, read from the cache's draft (CacheManifest).
  internal partial class WebLayerViewModel
  {
    // The manifest's estimates are scaled down by this ratio before they are shown or checked; no file tells a
    // ratio other than one, so the estimate stands as the manifest gives it.
    private const double _roughEstimateRatio = 1.0;

    /// <summary>The tiling scheme's first and last levels (0 without a draft).</summary>
    public int FloorCacheLevel => CacheManifest?.GetMinScaleLevel() ?? 0;
    public int CeilingCacheLevel => CacheManifest?.GetMaxScaleLevel() ?? 0;

    /// <summary>The scales of the selected first and last levels, as the page shows them (1:scale).</summary>
    public string MinScale => FormatScale(MinScaleLevel);
    public string MaxScale => FormatScale(MaxScaleLevel);

    private string FormatScale(int scaleLevel)
    {
      FacadeManifest manifest = CacheManifest;
      if (manifest == null || scaleLevel < 0)
        return string.Empty;
      return string.Format("1:{0:N0}", manifest.GetScale(scaleLevel));
    }

    /// <summary>The estimated size of the selected levels' cache with its unit.</summary>
    public string CacheSize
    {
      get
      {
        FacadeManifest manifest = CacheManifest;
        if (manifest == null)
          return string.Empty;

        double cacheSize = 0;
        enumCacheExtentDimension dimension = enumCacheExtentDimension.dimensionUnknown;
        manifest.GetEstimatedCacheSize(false, ref cacheSize, ref dimension);
        cacheSize /= _roughEstimateRatio;
        switch (dimension)
        {
          case enumCacheExtentDimension.dimensionKiloByte:
            return string.Format("{0:0.00} {1}", cacheSize, Resources.SizeKByte);
          case enumCacheExtentDimension.dimensionMegaByte:
            return string.Format("{0:0.00} {1}", cacheSize, Resources.SizeMByte);
          case enumCacheExtentDimension.dimensionGigaByte:
            return string.Format("{0:0.00} {1}", cacheSize, Resources.SizeGByte);
          case enumCacheExtentDimension.dimensionTerraByte:
            return string.Format("{0:0.00} {1}", cacheSize, Resources.SizeTByte);
          default:
            return string.Empty;
        }
      }
    }
  }
}
