/*
 * Feature kinds numbered 0 (Document) to 7 (Tour), with Unknown set explicitly to -1.
 */
namespace ArcGIS.Desktop.Internal.KML
{
  public enum KMLFeatureType
  {
    Document,
    Folder,
    NetworkLink,
    Placemark,
    PhotoOverlay,
    GroundOverlay,
    ScreenOverlay,
    Tour,
    Unknown = -1,
  }
}
