using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The catalog's module of building-model cloud connections (id esri_bim_module) as the mapping
  /// calls it when such an item is added to a map; the catalog part implements it.
  /// </summary>
  public interface IInternalBimConnectionModule
  {
    /// <summary>Downloads the cloud item into the project's home folder; the item of the downloaded file, null when nothing was downloaded.</summary>
    Task<ItemInfoValue?> DownloadBim360Item(ItemInfoValue iiv);
  }
}
