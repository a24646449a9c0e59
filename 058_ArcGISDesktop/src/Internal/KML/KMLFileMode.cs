/*
 * Three file modes numbered 0 to 2, passed to IKMLService.OpenKMLFile.
 */
namespace ArcGIS.Desktop.Internal.KML
{
  public enum KMLFileMode
  {
    KML2D,
    KML3D,
    KMLWhatever,
  }
}
