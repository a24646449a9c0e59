/*
 * List item styles numbered 0 to 3, returned by IKMLContainer.GetListItemType.
 */
namespace ArcGIS.Desktop.Internal.KML
{
  internal enum KMLListItemType
  {
    Check,
    RadioFolder,
    CheckOffOnly,
    CheckHideChildren,
  }
}
