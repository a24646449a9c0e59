using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class ChartFrame
  {
    /// <summary>The map of the map frame that the chart's source belongs to.</summary>
    internal Map Map => MapFrame?.Map;

    /// <summary>
    /// Deletes the chart and table frames of a layout whose source is gone (the data element updater's clean-up),
    /// as one undoable operation of the layout.
    /// </summary>
    internal static Task DeleteChartOrTableFramesAsync(Layout layout, Element[] elements) =>
      layout == null || elements == null || elements.Length == 0 ? Task.CompletedTask : QueuedTask.Run(() => layout.DeleteElements(elements));
  }
}
