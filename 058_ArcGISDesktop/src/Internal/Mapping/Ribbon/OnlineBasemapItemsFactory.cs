using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>Gets the items of the basemap gallery: the active portal's basemaps and the thumbnails of project basemaps.</summary>
  internal static class OnlineBasemapItemsFactory
  {
    /// <summary>The basemaps of the active portal's basemap group, as the engine queries them; null when it gives none.</summary>
    public static async Task<List<IOnlineItemInterop>> QueryItems()
    {
      IOnlineItemInterop[] items = await MappingModule.QueryBasemapsFromPortalAsync(Progressor.None);
      return items?.ToList();
    }

    /// <summary>The thumbnail file of a project basemap item, null when it has none on disk.</summary>
    public static Task<string> GetLocalBasemapThumbnailFromProjectItem(MapProjectItem item)
    {
      string path = item == null ? null : ((IItemInternal)item).ItemInfoValue.thumbnailPath;
      return Task.FromResult(!string.IsNullOrEmpty(path) && File.Exists(path) ? path : null);
    }
  }
}
