/*
 * Resampling hints numbered 1 to 4; zero matches no hint.
 */
namespace ArcGIS.Core.Data.Raster {
  public enum RasterResamplingHint {
    Closest = 1,
    Upsampling,
    Downsampling,
    Finest,
  }
}
