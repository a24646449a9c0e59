/*
 * Chooses which color ramps to keep: all of them, only bivariate ones, or only non-bivariate ones.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum BivariateColorRampFilter
  {
    NoFilter = 0,
    OnlyKeepBivariateRamps = 1,
    OnlyKeepNonBivariateRamps = 2
  }
}
