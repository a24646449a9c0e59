using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets one property (name, visibility, expansion) of isosurface groups of a voxel layer, value i
  /// to group i. The engine's voxel service keeps no group state, so the groups the layer keeps
  /// take the values. Undoing puts back the values they had before.
  /// </summary>
  internal class UpdateIsosurfaceGroupOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly VoxelLayer _voxelLayer;
    private readonly IsosurfaceGroup[] _isosurfaceGroups;
    private readonly VoxelIsosurfaceGroupProperty _property;
    private readonly object[] _values;
    private readonly object[] _oldValues;

    public UpdateIsosurfaceGroupOperation(Map map, VoxelLayer voxelLayer, IsosurfaceGroup[] isosurfaceGroups, VoxelIsosurfaceGroupProperty property, object[] values)
    {
      _map = map;
      _voxelLayer = voxelLayer;
      _isosurfaceGroups = isosurfaceGroups;
      _property = property;
      _values = values;
      _oldValues = isosurfaceGroups.Select(group => group.GetPropertyValue(property)).ToArray();
    }

    public override string Name => LocalResources.OperationsRes.CategoryMapping;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    private Task Apply(object[] values)
    {
      for (int i = 0; i < _isosurfaceGroups.Length; ++i)
        _isosurfaceGroups[i].UpdateProperty(_property, values[i]);
      return Task.CompletedTask;
    }

    protected override Task DoAsync() => Apply(_values);

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() => Apply(_oldValues);
  }
}
