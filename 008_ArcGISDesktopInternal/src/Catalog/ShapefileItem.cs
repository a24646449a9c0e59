using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A shapefile browsed in a folder (the database module activates the shapefile selection state for it).
  /// </summary>
  public class ShapefileItem : ItemInfo
  {
    public ShapefileItem(ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
