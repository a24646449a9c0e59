using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>
    /// Downloads the data of the item itemID of the signed-in portal to folder\fileName and returns
    /// that path; null when no portal is signed in or the download fails.
    /// </summary>
    public static async Task<string> DownloadGenericPortalItem(string folder, string fileName, string itemID, Progressor progressor = null)
    {
      string[] portal = null;
      try { portal = await QueuedTask.Run(() => SignOn.SignOnNativeService?.GetURITokenBasemapQueryID(false)); }
      catch { }
      if (portal is not { Length: 2 } || string.IsNullOrEmpty(portal[0]))
        return null;

      var url = portal[0] + "sharing/rest/content/items/" + Uri.EscapeDataString(itemID) + "/data?token=" + Uri.EscapeDataString(portal[1] ?? string.Empty);
      var path = Path.Combine(folder, fileName);
      if (progressor != null)
        progressor.Message = fileName;
      try
      {
        Directory.CreateDirectory(folder);
        using var client = new HttpClient();
        using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
        if (!response.IsSuccessStatusCode)
          return null;
        await using (var file = File.Create(path))
          await response.Content.CopyToAsync(file);
        return path;
      }
      catch (Exception e) when (e is HttpRequestException or IOException or UnauthorizedAccessException or TaskCanceledException)
      {
        return null;
      }
    }
  }
}
