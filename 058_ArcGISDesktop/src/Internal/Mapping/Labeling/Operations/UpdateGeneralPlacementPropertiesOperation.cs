using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Operations
{
  /// <summary>
  /// Gives a map new general placement properties, under the name given; undoing puts back the ones it had.
  /// It is done on the engine's thread.
  /// </summary>
  internal class UpdateGeneralPlacementPropertiesOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly CIMGeneralPlacementProperties _newProperties;
    private readonly string _name;
    private CIMGeneralPlacementProperties _oldProperties;

    public UpdateGeneralPlacementPropertiesOperation(Map map, CIMGeneralPlacementProperties generalPlacementProperties, string name)
    {
      _map = map;
      _newProperties = generalPlacementProperties;
      _name = name;
    }

    public override string Name => _name;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    protected override bool Do()
    {
      _oldProperties = _map.GetGeneralPlacementProperties();
      _map.SetGeneralPlacementProperties(_newProperties);
      return true;
    }

    protected override Task RedoAsync() => QueuedTask.Run(() => _map.SetGeneralPlacementProperties(_newProperties));

    protected override Task UndoAsync() => QueuedTask.Run(() => _map.SetGeneralPlacementProperties(_oldProperties));
  }
}
