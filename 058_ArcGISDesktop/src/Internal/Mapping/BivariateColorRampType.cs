/*
 * Bivariate ramp grid sizes numbered 0 to 2, starting with TwoByTwo.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum BivariateColorRampType
  {
    TwoByTwo,
    ThreeByThree,
    FourByFour,
  }
}
