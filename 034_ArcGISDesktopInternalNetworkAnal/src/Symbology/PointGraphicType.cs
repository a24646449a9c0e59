/*
 * Point graphic kinds by location status, numbered implicitly from 0 to 4.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  public enum PointGraphicType
  {
    Located,
    LocatedOnNotClosest,
    Indeterminate,
    NotLocated,
    LocatedAtOrigin
  }
}
