using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Core.Portal
{
  /// <summary>The content of a portal user: the folders of the user's content.</summary>
  public class PortalUserContent
  {
    public IEnumerable<PortalFolder> PortalFolders { get; internal set; } = new List<PortalFolder>();
  }
}

namespace ArcGIS.Desktop.Internal.Core
{
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.Core.Portal;

  public static class PortalUserContentExtensions
  {
    /// <summary>
    /// The folders of the signed-on user's content (of the folder when one is given), as the
    /// portal's browse service lists them.
    /// </summary>
    public static Task<PortalUserContent> GetUserContentAsync(this ArcGISPortal portal, string username, string folderId = "")
    {
      return Task.Run(() =>
      {
        var service = GeoDatabaseModule.AGOBrowseService;
        string json = string.IsNullOrEmpty(folderId) ? service.GetContentUsers() : service.GetContentUsersFolder(folderId, 1, 100);
        var response = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<OnlineResponse>(json);
        response?.Validate();
        string portalUrl = service.GetContentItemSourceUri();
        return new PortalUserContent
        {
          PortalFolders = (response?.Folders ?? new List<OnlineItemDeserializeObject>())
            .Select(folder => folder.CreateModel(OnlineItemType.Folder, portalUrl, string.Empty, "myContent")).OfType<PortalFolder>().ToList()
        };
      });
    }
  }
}
