using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A video file browsed in a folder (the database module activates the video file selection state for it).
  /// </summary>
  public class VideoFileItem : ItemInfo
  {
    public VideoFileItem(ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
