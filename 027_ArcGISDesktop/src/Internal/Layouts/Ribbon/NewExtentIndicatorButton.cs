using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// The new extent indicator gallery's step: the map frame selected in the active layout view
  /// gets an extent indicator of the map frame picked in the gallery.
  /// </summary>
  internal static class NewExtentIndicatorButton
  {
    /// <summary>The one map frame selected in the active layout view; null where none or more are selected.</summary>
    private static MapFrame SelectedMapFrame()
    {
      var selected = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElements;
      return selected?.Length == 1 ? selected[0] as MapFrame : null;
    }

    /// <summary>Whether one map frame is selected and the layout holds another to indicate.</summary>
    internal static bool IsEnabled()
    {
      var target = SelectedMapFrame();
      return target != null && LayoutsModule.ActiveLayoutView.Layout.GetElementsAsFlattenedList().OfType<MapFrame>().Any(f => f != target);
    }

    /// <summary>
    /// Adds an extent indicator of the source frame to the selected map frame, as one update of
    /// the layout; nothing where the selected frame is the source or already indicates it.
    /// </summary>
    internal static Task CreateAsync(MapFrame source)
    {
      var target = SelectedMapFrame();
      Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
      if (source == null || target == null || layout == null || target == source || target.ContainsExtentIndicator(source))
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var definition = target.CIMMapFrame.Clone();
        var indicators = definition.ExtentIndicators?.ToList() ?? new System.Collections.Generic.List<CIMExtentIndicator>();
        indicators.Add(new CIMExtentIndicator { SourceMapFrame = source.Name });
        definition.ExtentIndicators = indicators.ToArray();
        var operation = new UpdateElementsOperation(layout, new[] { target.Name }, new CIMElement[] { definition });
        (layout as IElementContainerInternal).OperationManager.Do(operation);
      });
    }
  }
}
