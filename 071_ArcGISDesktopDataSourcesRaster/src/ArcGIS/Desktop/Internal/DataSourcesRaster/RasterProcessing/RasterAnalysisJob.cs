using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
  /// <summary>The state of a raster analysis job on the portal, as the raster function service reports it in JSON.</summary>
  internal sealed class RasterAnalysisJobStateInfo
  {
    public string JobID { get; set; }

    public esriOnlineRasterAnalysisJobStatus Status { get; set; }

    public IList<RasterAnalysisJobMessage> Messages { get; set; }
  }

  /// <summary>
  /// Reads the output web item of a raster analysis job: its URI is the portal folder and the item
  /// name ("folder/name", or the name alone for the user's root folder), its tags a list.
  /// </summary>
  internal static class RasterAnalysisJob
  {
    /// <summary>False when the output has no item name.</summary>
    public static bool GetWebFolderAndItemName(dynamic outputWebItemInfo, out string folderName, out string itemName)
    {
      folderName = string.Empty;
      itemName = string.Empty;
      string uri = outputWebItemInfo?.URI as string;
      if (string.IsNullOrWhiteSpace(uri))
        return false;

      uri = uri.Trim().Trim('/');
      int separator = uri.LastIndexOf('/');
      if (separator >= 0)
      {
        folderName = uri.Substring(0, separator);
        itemName = uri.Substring(separator + 1);
      }
      else
        itemName = uri;
      return !string.IsNullOrWhiteSpace(itemName);
    }

    /// <summary>The output's tags joined by commas, empty tags left out.</summary>
    public static string GetTags(dynamic outputWebItemInfo)
    {
      if (outputWebItemInfo?.Tags is not IEnumerable<string> tags)
        return string.Empty;
      return string.Join(",", tags.Where(tag => !string.IsNullOrWhiteSpace(tag)).Select(tag => tag.Trim()));
    }
  }
}
