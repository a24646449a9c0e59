using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The portal's content calls the workspaces make: the signed-in user's items (read, add, update,
  /// delete, in a folder or the user's root) and an item's resources, on the portal given or else the
  /// active one. The core's HTTP client adds the portal's token; the answers are read as JSON objects.
  /// </summary>
  internal static partial class PortalUtils
  {
    private static ArcGISPortal GetPortal(string portalURL) =>
      string.IsNullOrEmpty(portalURL) || !Uri.TryCreate(portalURL, UriKind.Absolute, out var uri)
        ? ArcGISPortalManager.Current.GetActivePortal()
        : ArcGISPortalManager.Current.GetPortal(uri);

    // {portal}/sharing/rest/content/...
    private static string GetContentURL(ArcGISPortal portal, string path) =>
      portal?.PortalUri == null ? null : $"{portal.PortalUri.GetLeftPart(UriPartial.Path).TrimEnd('/')}/sharing/rest/content/{path}";

    // {portal}/sharing/rest/content/users/{user}[/{folder}]; null when nobody is signed on.
    private static string GetUserContentURL(ArcGISPortal portal, string folderId)
    {
      string user = portal?.GetSignOnUsername();
      if (string.IsNullOrEmpty(user))
        return null;
      string folder = string.IsNullOrEmpty(folderId) ? string.Empty : "/" + Uri.EscapeDataString(folderId);
      return GetContentURL(portal, $"users/{Uri.EscapeDataString(user)}{folder}");
    }

    private static string GetUserItemURL(string itemId, string folderId, string portalURL, string operation = null)
    {
      if (string.IsNullOrEmpty(itemId))
        return null;
      string url = GetUserContentURL(GetPortal(portalURL), folderId);
      if (url == null)
        return null;
      url += "/items/" + Uri.EscapeDataString(itemId);
      return string.IsNullOrEmpty(operation) ? url : url + "/" + operation;
    }

    // The answer's text, or null when there is no address or the request fails.
    private static Task<string> GetAsync(string url) => Task.Run(async () =>
    {
      if (url == null)
        return null;
      var response = new EsriHttpClient().Get(url + (url.Contains('?') ? "&" : "?") + "f=json");
      return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
    });

    private static Task<IDictionary<string, object>> PostAsync(string url, IDictionary<string, string> values) => Task.Run(async () =>
    {
      if (url == null)
        return null;
      var form = (values ?? new Dictionary<string, string>()).Where(kv => kv.Key != "f").ToList();
      form.Add(new KeyValuePair<string, string>("f", "json"));
      var response = new EsriHttpClient().Post(url, new FormUrlEncodedContent(form));
      return response.IsSuccessStatusCode ? (await response.Content.ReadAsStringAsync()).ToJSONObject() : null;
    });

    private static bool Succeeded(IDictionary<string, object> answer) =>
      answer != null && answer.TryGetMemberValue("success", out bool success) && success;

    /// <summary>The portal's record of itself (portals/self) or of its signed-in user (community/self); null when it can't be read.</summary>
    public static async Task<IDictionary<string, object>> GetPortalSelfAsync(string portalURL, string resource)
    {
      var portal = GetPortal(portalURL);
      string url = portal?.PortalUri == null ? null : $"{portal.PortalUri.GetLeftPart(UriPartial.Path).TrimEnd('/')}/sharing/rest/{resource}";
      return (await GetAsync(url))?.ToJSONObject();
    }

    /// <summary>The user's item as the portal gives it ({"item": ..., "sharing": ...}, or {"error": ...}); null when it can't be asked.</summary>
    public static async Task<IDictionary<string, object>> GetPortalUserItemInfoAsync(string itemId, string folderId, string portalURL) =>
      (await GetAsync(GetUserItemURL(itemId, folderId, portalURL)))?.ToJSONObject();

    /// <summary>Deletes the user's item; whether the portal did.</summary>
    public static async Task<bool> DeletePortalUserItemAsync(string itemId, string folderId, string portalURL) =>
      Succeeded(await PostAsync(GetUserItemURL(itemId, folderId, portalURL, "delete"), null));

    /// <summary>Sets the item's properties (title, tags, text ...); whether the portal did.</summary>
    public static async Task<bool> UpdatePortalUserItemPropsAsync(string itemId, IDictionary<string, string> properties, string folderId, string portalURL) =>
      Succeeded(await PostAsync(GetUserItemURL(itemId, folderId, portalURL, "update"), properties));

    /// <summary>Adds an item of the properties to the user's folder: its id and folder, or null when the portal didn't.</summary>
    public static async Task<Tuple<string, string>> AddPortalUserItemAsync(IDictionary<string, string> properties, string folderId, string portalURL = "")
    {
      string url = GetUserContentURL(GetPortal(portalURL), folderId);
      var answer = await PostAsync(url == null ? null : url + "/addItem", properties);
      if (!Succeeded(answer) || !answer.TryGetMemberValue("id", out string id))
        return null;
      answer.TryGetMemberValue("folder", out string folder);
      return Tuple.Create(id, folder ?? folderId ?? string.Empty);
    }

    /// <summary>The item of the active portal; null when it can't be read.</summary>
    public static async Task<IDictionary<string, object>> GetPortalItemAsync(string itemId)
    {
      if (string.IsNullOrEmpty(itemId))
        return null;
      var item = (await GetAsync(GetContentURL(GetPortal(null), "items/" + Uri.EscapeDataString(itemId))))?.ToJSONObject();
      return item == null || item.ContainsKey("error") ? null : item;
    }

    /// <summary>The item's resources (each with its "resource" path); null when they can't be read.</summary>
    public static async Task<IDictionary<string, object>[]> GetPortalItemResourcesAsync(string itemId)
    {
      if (string.IsNullOrEmpty(itemId))
        return null;
      var answer = (await GetAsync(GetContentURL(GetPortal(null), $"items/{Uri.EscapeDataString(itemId)}/resources")))?.ToJSONObject();
      return answer != null && answer.TryGetMemberArray("resources", out IDictionary<string, object>[] resources) ? resources : null;
    }

    /// <summary>The text of one of the item's resources; null when it can't be read.</summary>
    public static Task<string> GetPortalItemResourceAsync(string itemId, string resourcePath) =>
      string.IsNullOrEmpty(itemId) || string.IsNullOrEmpty(resourcePath)
        ? Task.FromResult<string>(null)
        : GetAsync(GetContentURL(GetPortal(null), $"items/{Uri.EscapeDataString(itemId)}/resources/{resourcePath}"));
  }
}
