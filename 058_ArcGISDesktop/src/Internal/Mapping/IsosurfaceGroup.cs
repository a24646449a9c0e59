/*
 * Wraps one voxel layer's isosurface group, copying its visibility, expansion state and name from
 * the CIM definition and building an Isosurface object for each child isosurface. GetPropertyValue
 * and UpdateProperty read and write those three values by property kind. Rename, SetVisible and
 * SetExpansion change them by running an UpdateIsosurfaceGroupOperation through the map's
 * operation manager on the queued task.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal class IsosurfaceGroup
  {
    /// <summary>
    /// The values are copied once, so later changes to the CIM object do not show here; each child
    /// Isosurface gets this group as its parent.
    /// </summary>
    public IsosurfaceGroup(CIMIsosurfaceGroup isosurfaceGroup, VoxelLayer voxelLayer)
    {
      VoxelLayer = voxelLayer;
      IsVisible = isosurfaceGroup.Visible;
      IsExpanded = isosurfaceGroup.Expanded;
      Name = isosurfaceGroup.Name;
      Isosurfaces = new List<Isosurface>();
      foreach (var isosurface in isosurfaceGroup.Isosurfaces)
      {
        Isosurfaces.Add(new Isosurface(isosurface, voxelLayer, this));
      }
    }

    internal List<Isosurface> Isosurfaces { get; private set; }

    internal VoxelLayer VoxelLayer { get; private set; }

    internal bool IsVisible { get; private set; }

    internal string Name { get; private set; }

    internal bool IsExpanded { get; private set; }

    /// <summary>
    /// Returns a boxed bool for Expanded and Visibility, a string for Name, and null for any other
    /// property kind.
    /// </summary>
    internal object GetPropertyValue(VoxelIsosurfaceGroupProperty prop)
    {
      switch (prop)
      {
        case VoxelIsosurfaceGroupProperty.Expanded:
          return IsExpanded;
        case VoxelIsosurfaceGroupProperty.Name:
          return Name;
        case VoxelIsosurfaceGroupProperty.Visibility:
          return IsVisible;
        default:
          return null;
      }
    }

    /// <summary>
    /// Expanded and Visibility need a bool, or the cast throws; a null value for Name throws on
    /// ToString; other property kinds are ignored.
    /// </summary>
    internal void UpdateProperty(VoxelIsosurfaceGroupProperty prop, object value)
    {
      switch (prop)
      {
        case VoxelIsosurfaceGroupProperty.Expanded:
          IsExpanded = (bool)value;
          break;
        case VoxelIsosurfaceGroupProperty.Name:
          Name = value.ToString();
          break;
        case VoxelIsosurfaceGroupProperty.Visibility:
          IsVisible = (bool)value;
          break;
        default:
          break;
      }
    }

    internal void Rename(Map map, VoxelLayer voxelLayer, string name)
    {
      // The task from QueuedTask.Run is not awaited, so Rename returns before the operation runs.
      QueuedTask.Run(() =>
      {
        var op = new UpdateIsosurfaceGroupOperation(map, voxelLayer, new IsosurfaceGroup[] { this }, VoxelIsosurfaceGroupProperty.Name, Enumerable.Repeat((object)name, 1).ToArray());
        map.OperationManager.Do(op);
      });
    }

    internal async Task SetVisible(Map map, VoxelLayer voxelLayer, IsosurfaceGroup[] isosurfaceGroups, bool value)
    {
      if (map is null || voxelLayer is null)
        return;

      await QueuedTask.Run(() =>
      {
        // The operation gets one value per group, matched by index; for three groups and true it
        // receives [true, true, true].
        var op = new UpdateIsosurfaceGroupOperation(map, voxelLayer, isosurfaceGroups, VoxelIsosurfaceGroupProperty.Visibility, Enumerable.Repeat((object)value, 
            isosurfaceGroups.Length).ToArray());
        map.OperationManager.Do(op);
      });
    }

    internal async Task SetExpansion(Map map, VoxelLayer voxelLayer, IsosurfaceGroup[] isosurfaceGroups, bool value)
    {
      // Only this instance's IsExpanded is compared, so no operation runs for any group when this
      // one already matches.
      if (map is null || voxelLayer is null || IsExpanded == value)
        return;

      await QueuedTask.Run(() =>
      {
        var op = new UpdateIsosurfaceGroupOperation(map, voxelLayer, isosurfaceGroups, VoxelIsosurfaceGroupProperty.Expanded, Enumerable.Repeat((object)value,
            isosurfaceGroups.Length).ToArray());
        map.OperationManager.Do(op);
      });
    }

    internal bool MaximumIsosurfacesReached
    {
      get
      {
        // Four or more isosurfaces return true; three return false.
        return Isosurfaces.Count > 3;
      }
    }
  }
}
