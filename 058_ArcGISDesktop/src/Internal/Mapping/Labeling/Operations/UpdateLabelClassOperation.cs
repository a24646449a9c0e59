using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Operations
{
  /// <summary>
  /// Undoable change of label class properties, sent to the labeling service as one batch of parallel arrays:
  /// index i sets property i of label class i to value i; undoing sends the values the classes had.
  /// </summary>
  internal class UpdateLabelClassOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly string[] _layerPaths;
    private readonly string[] _classNames;
    private readonly LabelClassProperty[] _properties;
    private readonly object[] _doValues;
    private readonly object[] _undoValues;

    private UpdateLabelClassOperation(Map map, LabelClass[] labelClasses, LabelClassProperty[] properties, object[] values, object[] oldValues)
    {
      _map = map;
      _layerPaths = labelClasses.Select(lc => lc.FeatureLayer.URI).ToArray();
      _classNames = labelClasses.Select(lc => lc.Name).ToArray();
      _properties = properties;
      _doValues = values;
      _undoValues = oldValues;
    }

    public override string Name => OperationsRes.CategoryMapping;

    public override string Category => OperationsRes.CategoryMapping;

    /// <summary>Reads the label classes' present values (to undo to) and applies the new ones as an operation of their map.</summary>
    internal static async Task CreateAndApplyOperationAsync(LabelClass[] labelClasses, LabelClassProperty[] properties, object[] values)
    {
      var map = labelClasses.FirstOrDefault()?.FeatureLayer?.Map;
      if (map == null)
        return;
      var oldValues = await QueuedTask.Run(() => labelClasses.Select((lc, i) => CurrentValue(lc, properties[i])).ToArray());
      await map.OperationManager.DoAsync(new UpdateLabelClassOperation(map, labelClasses, properties, values, oldValues));
    }

    /// <summary>The value of the property of the label class's CIM definition that has the property's name.</summary>
    private static object CurrentValue(LabelClass labelClass, LabelClassProperty property)
    {
      var definition = (labelClass.FeatureLayer.GetDefinition() as CIMGeoFeatureLayerBase)?.LabelClasses?.FirstOrDefault(lc => lc.Name == labelClass.Name);
      return definition == null ? null : typeof(CIMLabelClass).GetProperty(property.ToString())?.GetValue(definition);
    }

    private Task Update(object[] values) =>
      QueuedTask.Run(() => ServiceManager.Find<ILabelingService>()?.UpdateLabelClassProperties(Project.Current.GetID(), _map.URI, _layerPaths, _classNames, _properties, values));

    protected override Task DoAsync() => Update(_doValues);

    protected override Task RedoAsync() => Update(_doValues);

    protected override Task UndoAsync() => Update(_undoValues);
  }
}
