/*
 * Clears a feature layer's feature reduction when the chosen aggregation type is None, and puts
 * the previous reduction back on undo. Do, redo and undo all run on the queued worker thread
 * through one helper that reads, edits and writes back the layer definition.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets how a feature layer aggregates its features; with None the layer's feature reduction
  /// (clusters or bins) is taken away. Undoing puts back the reduction it had.
  /// </summary>
  internal class UpdateAggregationTypeOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly FeatureLayer _layer;
    private readonly FeatureLayerAggregationType _aggregationType;
    private CIMFeatureReduction _oldFeatureReduction;

    public UpdateAggregationTypeOperation(Map map, FeatureLayer layer, FeatureLayerAggregationType aggregationType)
    {
      _map = map;
      _layer = layer;
      _aggregationType = aggregationType;
    }

    public override string Name => LocalResources.OperationsRes.CategoryMapping;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    private void SetFeatureReduction(bool undo)
    {
      // Definitions that are not CIMGeoFeatureLayerBase are skipped in both directions, so nothing
      // is saved or written for them.
      if (_layer.GetDefinition() is not CIMGeoFeatureLayerBase definition)
        return;
      if (undo)
        definition.FeatureReduction = _oldFeatureReduction;
      else
      {
        // Saved on every do, redo included, so undo returns the reduction present just before the
        // latest do.
        _oldFeatureReduction = definition.FeatureReduction;
        // Only None changes the definition; any other type writes it back with its reduction as it
        // was.
        if (_aggregationType == FeatureLayerAggregationType.None)
          definition.FeatureReduction = null;
      }
      _layer.SetDefinition(definition);
    }

    protected override Task DoAsync() => QueuedTask.Run(() => SetFeatureReduction(false));

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() => QueuedTask.Run(() => SetFeatureReduction(true));
  }
}
