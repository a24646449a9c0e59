/*
 * Changes one property of a link chart filter as an undoable step. The value in place when the
 * operation is created is kept for undo, and every write goes through the link chart's internal
 * UpdateFilter.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets a property of a link chart filter through the link chart, keeping the value it had so
  /// that undo sets it back. Placed on the map's operation stack unless the caller asks otherwise.
  /// </summary>
  internal sealed class UpdateLinkChartFilterOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly LinkChart _linkChart;
    private readonly LinkChartFilter _filter;
    private readonly LinkChartFilterProperty _property;
    private readonly object _value;
    private readonly object _oldValue;

    private UpdateLinkChartFilterOperation(LinkChart linkChart, LinkChartFilter filter, LinkChartFilterProperty property, object value)
    {
      _linkChart = linkChart;
      _filter = filter;
      _property = property;
      _value = value;
      // Taken before any write, so it is the filter's value prior to this change.
      _oldValue = filter.GetProperty(property);
    }

    public override string Name => LocalResources.OperationsRes.UpdateLinkChartFilterProperty;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    protected override Task DoAsync() => QueuedTask.Run(() => Set(_value));

    protected override Task UndoAsync() => QueuedTask.Run(() => Set(_oldValue));

    /// <summary>
    /// Do, undo and the factories' direct path all end here; only the value passed in differs.
    /// </summary>
    private void Set(object value) => ((IInternalLinkChart)_linkChart).UpdateFilter(_filter, _property, value);

    internal static void CreateAndApplyOperation(LinkChart linkChart, LinkChartFilter filter, LinkChartFilterProperty property, object value, bool placeOnOperationStack)
    {
      var operation = new UpdateLinkChartFilterOperation(linkChart, filter, property, value);
      // The map's operation manager is used only when placeOnOperationStack is true and the link
      // chart belongs to a map. Otherwise the value is written directly on the calling thread and
      // the operation object is dropped, leaving no undo entry.
      if (placeOnOperationStack && linkChart.Map != null)
        linkChart.Map.OperationManager.Do(operation);
      else
        operation.Set(value);
    }

    internal static Task CreateAndApplyOperationAsync(LinkChart linkChart, LinkChartFilter filter, LinkChartFilterProperty property, object value, bool placeOnOperationStack)
    {
      var operation = new UpdateLinkChartFilterOperation(linkChart, filter, property, value);
      if (placeOnOperationStack && linkChart.Map != null)
        return linkChart.Map.OperationManager.DoAsync(operation);
      return QueuedTask.Run(() => operation.Set(value));
    }
  }
}
