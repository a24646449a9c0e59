using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A folder of a cloud storage connection (the database module deletes it through the cloud storage service).
  /// </summary>
  public class CloudStorageFolderItem : ItemInfo
  {
    public CloudStorageFolderItem(ItemInfoValue iiv) : base(iiv)
    {
    }
  }
}
