using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// Sets one property of isosurfaces of a voxel layer, value i to isosurface i, through the
  /// engine's voxel service. Undoing puts back the values they had before.
  /// </summary>
  internal class UpdateIsosurfaceOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly Map _map;
    private readonly VoxelLayer _voxelLayer;
    private readonly Isosurface[] _isosurfaces;
    private readonly VoxelIsosurfaceProperty _property;
    private readonly object[] _values;
    private readonly object[] _oldValues;
    private readonly string _name;

    public UpdateIsosurfaceOperation(Map map, VoxelLayer voxelLayer, Isosurface[] isosurfaces, VoxelIsosurfaceProperty property, object[] values, string name = null)
    {
      _map = map;
      _voxelLayer = voxelLayer;
      _isosurfaces = isosurfaces;
      _property = property;
      _values = values;
      _oldValues = isosurfaces.Select(isosurface => isosurface.GetPropertyValue(property)).ToArray();
      _name = name;
    }

    public override string Name => string.IsNullOrEmpty(_name) ? LocalResources.OperationsRes.CategoryMapping : _name;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    private void Apply(object[] values)
    {
      // The kept isosurfaces take the values at once; the engine's notice of the change then
      // tells the ribbon and the contents.
      for (int i = 0; i < _isosurfaces.Length; ++i)
        _isosurfaces[i].UpdateProperty(_property, values[i]);

      MappingModule.Current.VoxelLayerService.UpdateVoxelIsosurface(
        InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current),
        _map.URI,
        _voxelLayer.URI,
        _isosurfaces.Select(isosurface => isosurface.Variable).ToArray(),
        _isosurfaces.Select(isosurface => isosurface.ItemIndex).ToArray(),
        _property,
        values);
    }

    protected override Task DoAsync() => QueuedTask.Run(() => Apply(_values));

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync() => QueuedTask.Run(() => Apply(_oldValues));
  }
}
