using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A CAD drawing browsed in a folder (the database module activates the CAD file selection state for it).
  /// </summary>
  public class CadDatasetItem : ItemInfo
  {
    public CadDatasetItem(ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
