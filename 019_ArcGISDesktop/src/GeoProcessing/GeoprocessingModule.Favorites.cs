using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing
{
  public sealed partial class GeoprocessingModule
  {
    /// <summary>
    /// The tools run in the project, from its history: the most recently run first, each tool once;
    /// empty without a history.
    /// </summary>
    internal static Task<List<ToolInfo>> GetToolStatsList()
    {
      var hsc = GetHistoryContainer(false);
      if (hsc == null)
        return Task.FromResult(new List<ToolInfo>());
      return Task.FromResult(hsc.Select(it => it.HistoryData?.ToolInfo).Reverse()
                .Where(it => it != null && it.IsValid)
                .GroupBy(it => it.ItemID).Select(g => g.First())
                .ToList());
    }
  }
}
