using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Inside this namespace PortalItem names the part's import item, so the portal manager's search for workflow items
  /// (PortalQueryResultSet&lt;PortalItem&gt;, reading Title and ID) finds its items as these: the portal item's title and id.
  /// </summary>
  public partial class PortalItem
  {
    [JsonIgnore]
    public string Title { get; internal set; }

    [JsonIgnore]
    public string ID { get; internal set; }
  }

  internal static class PortalItemSearchExtensions
  {
    internal static async Task<PortalQueryResultSet<PortalItem>> SearchForContentAsync(this ArcGISPortal portal, PortalQueryParameters queryParameters)
    {
      var found = await ArcGISPortalExtensions.SearchForContentAsync(portal, queryParameters);
      return new PortalQueryResultSet<PortalItem>
      {
        QueryParameters = found.QueryParameters,
        NextQueryParameters = found.NextQueryParameters,
        TotalResultsCount = found.TotalResultsCount,
        Results = found.Results.Select(item => new PortalItem { Title = item.Title, ID = item.ID }).ToList()
      };
    }
  }
}
