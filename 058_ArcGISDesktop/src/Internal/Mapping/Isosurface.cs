using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// An isosurface of a voxel layer: a surface of one value of a variable, held in the isosurface
  /// group of that variable. Its state is copied from the CIM definition once; the engine's change
  /// notices and the update operation keep it current through UpdateProperty.
  /// </summary>
  internal class Isosurface
  {
    public Isosurface(CIMIsosurface isosurface, VoxelLayer voxelLayer, IsosurfaceGroup isosurfaceGroup)
    {
      VoxelLayer = voxelLayer;
      IsosurfaceGroup = isosurfaceGroup;
      Name = isosurface.Name;
      Variable = isosurface.Variable ?? isosurfaceGroup?.Name;
      VariableValue = isosurface.Value;
      Color = isosurface.Color;
      IsVisible = isosurface.Visible;
      IsCustomColor = isosurface.IsCustomColor;
      IsPinned = isosurface.Pinned;
      IsSliceable = isosurface.Sliceable;
    }

    internal VoxelLayer VoxelLayer { get; private set; }

    internal IsosurfaceGroup IsosurfaceGroup { get; private set; }

    /// <summary>The place of the isosurface in its group, by which the engine addresses it; -1 without a group.</summary>
    internal int ItemIndex => IsosurfaceGroup?.Isosurfaces.IndexOf(this) ?? -1;

    internal string Name { get; private set; }

    internal string Variable { get; private set; }

    internal double VariableValue { get; private set; }

    internal ArcGIS.Core.CIM.CIMColor Color { get; private set; }

    internal bool IsVisible { get; private set; }

    internal bool IsCustomColor { get; private set; }

    internal bool IsPinned { get; private set; }

    internal bool IsSliceable { get; private set; }

    internal object GetPropertyValue(VoxelIsosurfaceProperty prop)
    {
      switch (prop)
      {
        case VoxelIsosurfaceProperty.Visibility:
          return IsVisible;
        case VoxelIsosurfaceProperty.Name:
          return Name;
        case VoxelIsosurfaceProperty.Color:
          return Color;
        case VoxelIsosurfaceProperty.Value:
          return VariableValue;
        case VoxelIsosurfaceProperty.IsCustomColor:
          return IsCustomColor;
        case VoxelIsosurfaceProperty.IsPinned:
          return IsPinned;
        case VoxelIsosurfaceProperty.Sliceable:
          return IsSliceable;
        default:
          return null;
      }
    }

    internal void UpdateProperty(VoxelIsosurfaceProperty prop, object value)
    {
      switch (prop)
      {
        case VoxelIsosurfaceProperty.Visibility:
          IsVisible = (bool)value;
          break;
        case VoxelIsosurfaceProperty.Name:
          Name = value?.ToString();
          break;
        case VoxelIsosurfaceProperty.Color:
          Color = value as ArcGIS.Core.CIM.CIMColor;
          break;
        case VoxelIsosurfaceProperty.Value:
          VariableValue = (double)value;
          break;
        case VoxelIsosurfaceProperty.IsCustomColor:
          IsCustomColor = (bool)value;
          break;
        case VoxelIsosurfaceProperty.IsPinned:
          IsPinned = (bool)value;
          break;
        case VoxelIsosurfaceProperty.Sliceable:
          IsSliceable = (bool)value;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Pins or unpins the isosurface through an operation on its map's operation manager, so the
    /// change can be undone. Without a layer or map nothing happens.
    /// </summary>
    internal Task SetPinned(bool value)
    {
      var map = VoxelLayer?.Map;
      if (map is null || IsPinned == value)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        var op = new UpdateIsosurfaceOperation(map, VoxelLayer, new[] { this }, VoxelIsosurfaceProperty.IsPinned, Enumerable.Repeat((object)value, 1).ToArray());
        map.OperationManager.Do(op);
      });
    }

    public override string ToString() => Name;
  }
}
