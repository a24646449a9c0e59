/*
 * Line graphic kinds; only the locations connector line exists, at 0.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  public enum LineGraphicType
  {
    LocationsConnectorLine
  }
}
