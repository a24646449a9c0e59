using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A layer file browsed in a folder (the weighted overlay control takes it as an input raster).
  /// </summary>
  public class LayerItem : ItemInfo
  {
    public LayerItem(ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
