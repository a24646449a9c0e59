using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The workspace path helpers in the extension form the module calls them.</summary>
  internal static class OrthoWksPathExtensions
  {
    internal static bool IsOMWksPath(this string wksPath) => OrthoUtils.IsOMWksPath(wksPath);

    internal static bool IsRMWksPath(this string wksPath) => OrthoUtils.IsRMWksPath(wksPath);

    internal static Item GetWksProjectItem(this string path, bool mapPath = true) => OrthoUtils.GetWksProjectItem(path, mapPath);

    internal static void OpenView(this Item item) => (item as ArcGIS.Desktop.Internal.Core.IItemInternal)?.OpenView();

    /// <summary>A portal item's JSON (its id, ownerFolder and portal among its values) updates the item; its answer, or null where that fails.</summary>
    internal static async Task<IDictionary<string, object>> UpdatePortalUserItemAsync(this IDictionary<string, object> item)
    {
      if (item == null || !item.TryGetValue("id", out var id))
        return null;
      item.TryGetValue("ownerFolder", out var folder);
      item.TryGetValue("portal", out var portal);
      var skip = new HashSet<string> { "id", "ownerFolder", "portal" };
      var props = item.Where(kv => !skip.Contains(kv.Key) && kv.Value != null).ToDictionary(kv => kv.Key, kv => kv.Value.ToString());
      return await PortalUtils.UpdatePortalUserItemPropsAsync(id?.ToString(), props, folder?.ToString() ?? string.Empty, portal?.ToString() ?? string.Empty) ? item : null;
    }

    extension(OnlineItemInternal item)
    {
      /// <summary>The portal the item lives on (its base address; the active portal where it has none).</summary>
      internal Uri PortalUri =>
        Uri.TryCreate(item.BaseUrlInternal, UriKind.Absolute, out var uri) ? uri : ArcGISPortalManager.Current.GetActivePortal()?.PortalUri;
    }
  }

  /// <summary>The application's views as the ortho mapping helpers ask about them.</summary>
  internal static class DesktopService
  {
    /// <summary>An open globe scene view (null: none), where geometries take no surface Zs.</summary>
    internal static MapView GlobeSceneView =>
      FrameworkApplication.Panes.OfType<IMapPane>().Select(p => p.MapView).FirstOrDefault(v => v?.ViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal);
  }
}
