using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A raster file browsed in a folder (the database module activates the raster file selection state for it).
  /// </summary>
  public class RasterItem : ItemInfo
  {
    public RasterItem(ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
