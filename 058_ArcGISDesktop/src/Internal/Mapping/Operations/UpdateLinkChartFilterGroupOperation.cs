/*
 * Changes one property of a link chart filter group with undo support. The private constructor
 * saves the group's current value, and do and undo pass a value to the link chart's internal
 * UpdateFilterGroup on the queued worker thread. Two static factories choose between the map's
 * operation manager and a one-off write.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets a property of a link chart filter group through the link chart, keeping the value it had so
  /// that undo sets it back. Placed on the map's operation stack unless the caller asks otherwise.
  /// </summary>
  internal sealed class UpdateLinkChartFilterGroupOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly LinkChart _linkChart;
    private readonly LinkChartFilterGroup _filterGroup;
    private readonly LinkChartFilterGroupProperty _property;
    private readonly object _value;
    private readonly object _oldValue;

    private UpdateLinkChartFilterGroupOperation(LinkChart linkChart, LinkChartFilterGroup filterGroup, LinkChartFilterGroupProperty property, object value)
    {
      _linkChart = linkChart;
      _filterGroup = filterGroup;
      _property = property;
      _value = value;
      // Read at construction, so undo restores the value from just before this operation was
      // built.
      _oldValue = filterGroup.GetProperty(property);
    }

    public override string Name => LocalResources.OperationsRes.UpdateLinkChartFilterGroupProperty;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    protected override Task DoAsync() => QueuedTask.Run(() => Set(_value));

    protected override Task UndoAsync() => QueuedTask.Run(() => Set(_oldValue));

    private void Set(object value) => ((IInternalLinkChart)_linkChart).UpdateFilterGroup(_filterGroup, _property, value);

    internal static void CreateAndApplyOperation(LinkChart linkChart, LinkChartFilterGroup filterGroup, LinkChartFilterGroupProperty property, object value, bool placeOnOperationStack)
    {
      var operation = new UpdateLinkChartFilterGroupOperation(linkChart, filterGroup, property, value);
      // If the caller opts out, or the link chart has no map, the operation is never registered:
      // Set runs at once on the calling thread and nothing can undo it.
      if (placeOnOperationStack && linkChart.Map != null)
        linkChart.Map.OperationManager.Do(operation);
      else
        operation.Set(value);
    }

    internal static Task CreateAndApplyOperationAsync(LinkChart linkChart, LinkChartFilterGroup filterGroup, LinkChartFilterGroupProperty property, object value, bool placeOnOperationStack)
    {
      var operation = new UpdateLinkChartFilterGroupOperation(linkChart, filterGroup, property, value);
      if (placeOnOperationStack && linkChart.Map != null)
        return linkChart.Map.OperationManager.DoAsync(operation);
      // Same choice as above, but the one-off write is queued on the worker thread and its task
      // returned.
      return QueuedTask.Run(() => operation.Set(value));
    }
  }
}
