/*
 * Gathers a portal user's content by asking the user's content endpoint, or the given folder's,
 * page after page. Each page's items and the first page's folders go into one PortalUserContent.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Catalog;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Core
{
  public static class PortalUserContentExtensions
  {
    /// <summary>
    /// The content of the user (of the folder when one is given): the items, page by page, and the
    /// folders that the portal lists with them (the root's).
    /// </summary>
    public static async Task<PortalUserContent> GetUserContentAsync(this ArcGISPortal portal, string username, string folderId = "")
    {
      var content = new PortalUserContent();
      string path = "sharing/rest/content/users/" + Uri.EscapeDataString(username ?? string.Empty) +
        (string.IsNullOrEmpty(folderId) ? string.Empty : "/" + Uri.EscapeDataString(folderId));
      string baseUrl = portal.PortalUri.AbsoluteUri;
      int start = 1;
      do
      {
        string json = await PortalRequestHelper.SubmitPortalRequest(PortalRequestHelper.UrlAppend(portal, path) + "?f=json&start=" + start);
        var response = JsonConvert.DeserializeObject<OnlineResponse>(json ?? string.Empty);
        // An empty answer deserializes to null, which ends the paging and keeps what was gathered
        // so far.
        if (response == null)
          break;
        response.Validate();
        // Folders are taken from the first page only, so that later pages don't add them again.
        if (start == 1)
          foreach (var folder in response.Folders)
            content.AddFolder(folder.CreateModel(OnlineItemType.Folder, baseUrl, string.Empty, "myContent") as PortalFolder);
        foreach (var item in response.Items)
          content.AddItem(item.CreateModel(OnlineItemType.NONE, baseUrl, folderId ?? string.Empty, "myContent") as PortalItem);
        // The portal's next start index drives the loop: a NextStart of 101 asks for start=101
        // next, and one of 1 or less ends it.
        start = response.NextStart;
      } while (start > 1);
      return content;
    }
  }
}
