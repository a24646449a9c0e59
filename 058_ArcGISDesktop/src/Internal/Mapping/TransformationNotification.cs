/*
 * Transformation notice kinds; NoNotifications, value 0, is the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum TransformationNotification
  {
    NoNotifications = 0,
    TransformNotAvailable = 1,
    TransformAdded = 2
  }
}
