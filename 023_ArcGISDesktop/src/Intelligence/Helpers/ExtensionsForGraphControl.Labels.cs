using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using yWorks.Controls;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static partial class ExtensionsForGraphControl
  {
    /// <summary>
    /// When the changed map members include the link chart (its link sets' default labels saved),
    /// resets the graph's edge labels to those defaults on the control's thread and redraws;
    /// labels the user overrode stay. Other changes leave the graph as it is.
    /// </summary>
    internal static async Task UpdateLabelOnSaveAsync(this GraphControl graphControl, IGraph graph, LinkChart linkChart, MapMemberPropertiesChangedEventArgs args)
    {
      if (graphControl == null || graph == null || linkChart == null || args?.MapMembers?.Contains(linkChart) != true)
        return;

      await graphControl.Dispatcher.InvokeAsync(() =>
      {
        LinkChartService.yFilesService.UpdateEdgeLabels(graph, linkChart.Relationships.ToList(), linkChart.GetEdgeStylesLabelStylesLabelModelParameters());
        graphControl.InvalidateDisplays();
      });
    }
  }
}
