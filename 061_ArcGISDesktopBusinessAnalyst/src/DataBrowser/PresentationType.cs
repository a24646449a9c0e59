/*
 * How a value is presented; Default is 0 through CoefficientOfVariation at 6.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  public enum PresentationType
  {
    Default,
    Percent,
    Average,
    Index,
    MarginOfError,
    Reliability,
    CoefficientOfVariation
  }
}
