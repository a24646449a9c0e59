using System;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    private const string ItemsSegment = "/items/";
    private const string ItemRestPath = "sharing/rest/content/items/";
    private const string ItemPagePath = "home/item.html?id=";

    /// <summary>
    /// The item id of a portal project's URL: the text after the last "/items/" of its item URL,
    /// or the id of its item page ("...home/item.html?id=ID"); else the URL as given.
    /// </summary>
    public static string GetPortalProjectName(string portalItemUrl)
    {
      if (string.IsNullOrEmpty(portalItemUrl))
        return portalItemUrl;
      int page = portalItemUrl.IndexOf(ItemPagePath, StringComparison.OrdinalIgnoreCase);
      if (page >= 0)
        return TrimItemId(portalItemUrl.Substring(page + ItemPagePath.Length));
      int items = portalItemUrl.LastIndexOf(ItemsSegment, StringComparison.OrdinalIgnoreCase);
      if (items >= 0)
        return TrimItemId(portalItemUrl.Substring(items + ItemsSegment.Length));
      return portalItemUrl;
    }

    /// <summary>
    /// The item URL ("PORTAL/sharing/rest/content/items/ID") of a portal project given by its item
    /// URL or its item page; null when the address is neither.
    /// </summary>
    public static string ComputePortalProjectItemUrl(string projectUri)
    {
      if (!TrySplitPortalItemUrl(projectUri, out string portal, out string id))
        return null;
      return portal + ItemRestPath + id;
    }

    /// <summary>The item page ("PORTAL/home/item.html?id=ID") of a portal project's item URL; null when it is none.</summary>
    public static string ComputePortalProjectBrowsableUrl(string portalItemUrl)
    {
      if (!TrySplitPortalItemUrl(portalItemUrl, out string portal, out string id))
        return null;
      return portal + ItemPagePath + id;
    }

    /// <summary>The portal's address (ending in "/") and the item id of an item URL or item page.</summary>
    private static bool TrySplitPortalItemUrl(string url, out string portal, out string id)
    {
      portal = id = null;
      if (string.IsNullOrEmpty(url))
        return false;
      int at = url.IndexOf(ItemPagePath, StringComparison.OrdinalIgnoreCase);
      int length = ItemPagePath.Length;
      if (at < 0)
      {
        at = url.IndexOf(ItemRestPath, StringComparison.OrdinalIgnoreCase);
        length = ItemRestPath.Length;
      }
      if (at <= 0)
        return false;
      portal = url.Substring(0, at);
      id = TrimItemId(url.Substring(at + length));
      return !string.IsNullOrEmpty(id);
    }

    /// <summary>The id up to the next "/", "?", "&amp;" or "#".</summary>
    private static string TrimItemId(string rest)
    {
      int end = rest.IndexOfAny(new[] { '/', '?', '&', '#' });
      return end >= 0 ? rest.Substring(0, end) : rest;
    }

    /// <summary>
    /// Where portal projects are downloaded when the user sets no place: the administrator's local
    /// cache location, else PortalProjects in the user's local application data.
    /// </summary>
    public static string GetDefaultProjectOfflineLocationDownloadPath()
    {
      var adminLocation = ArcGIS.Desktop.Internal.Framework.ProjectSettings.PortalProject.LocalCacheLocation?.GetValue();
      if (!string.IsNullOrEmpty(adminLocation))
        return System.Environment.ExpandEnvironmentVariables(adminLocation);
      return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
        "Esri", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "PortalProjects");
    }
  }
}
