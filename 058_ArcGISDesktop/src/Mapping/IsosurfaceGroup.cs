/*
 * Wraps one CIM isosurface group of a voxel layer. The constructor copies its visibility,
 * expansion state and name, and builds one Isosurface per CIM surface, each linked back to this
 * group. GetPropertyValue and UpdateProperty read and write those three values, keyed by the
 * VoxelIsosurfaceGroupProperty enum. Rename, SetVisible and SetExpansion do not assign the values
 * directly. They queue an UpdateIsosurfaceGroupOperation on the map's operation manager, so the
 * change goes through the undoable operation path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Mapping.Events;
using System.Threading.Tasks;
namespace ArcGIS.Desktop.Mapping
{
  internal class IsosurfaceGroup
  {
    #region Public Calls

    public IsosurfaceGroup(CIMIsosurfaceGroup isosurfaceGroup, VoxelLayer voxelLayer)
    {
      IsVisible = isosurfaceGroup.Visible;
      IsExpanded = isosurfaceGroup.Expanded;
      Name = isosurfaceGroup.Name;
      Isosurfaces = new List<Isosurface>();
      foreach (var surface in isosurfaceGroup.Isosurfaces)
      {
        (Isosurfaces as List<Isosurface>).Add(new Isosurface(surface, voxelLayer, this));
      }
    }
    #endregion Public Calls
    #region Internal Properties

    internal List<Isosurface> Isosurfaces { get; private set; }
    internal VoxelLayer VoxelLayer { get; private set; }
    internal bool IsVisible { get; private set; }

    internal string Name { get; private set; }
    internal bool IsExpanded { get; private set; }

    /// <summary>
    /// Returns the value boxed as object; any property other than the three handled ones yields
    /// null.
    /// </summary>
    internal object GetPropertyValue(Internal.DesktopService.VoxelIsosurfaceGroupProperty prop)
    {
      switch (prop)
      {
        case Internal.DesktopService.VoxelIsosurfaceGroupProperty.Expanded:
          return IsExpanded;
        case Internal.DesktopService.VoxelIsosurfaceGroupProperty.Name:
          return Name;
        case Internal.DesktopService.VoxelIsosurfaceGroupProperty.Visibility:
          return IsVisible;
        default:
          break;
      }
      return null;
    }
    /// <summary>
    /// For Expanded and Visibility the value must be a boxed bool, or the cast throws. For Name it
    /// must be non-null for ToString. Other properties are ignored.
    /// </summary>
    internal void UpdateProperty(Internal.DesktopService.VoxelIsosurfaceGroupProperty prop, object value)
    {
      switch (prop)
      {
        case Internal.DesktopService.VoxelIsosurfaceGroupProperty.Expanded:
          IsExpanded = (bool)value;
          break;
        case Internal.DesktopService.VoxelIsosurfaceGroupProperty.Name:
          Name = value.ToString();
          break;
        case Internal.DesktopService.VoxelIsosurfaceGroupProperty.Visibility:
          IsVisible = (bool)value;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Builds the operation on the queued worker thread and returns without waiting for it. The
    /// value array holds the single new name for this one group.
    /// </summary>
    internal void Rename(Map map, VoxelLayer voxelLayer, string name)
    {
      QueuedTask.Run(() =>
      {
        var op = new UpdateIsosurfaceGroupOperation(map, voxelLayer, new IsosurfaceGroup[] { this }, Internal.DesktopService.VoxelIsosurfaceGroupProperty.Name, Enumerable.Repeat<object>(name, 1).ToArray(), "");
        map.OperationManager.Do(op);
      });
    }

    /// <summary>
    /// Applies one visibility value to every passed group. The values array is repeated to match,
    /// so three groups give three copies of the value. It does nothing when map or voxelLayer is
    /// null.
    /// </summary>
    internal async Task SetVisible(Map map, VoxelLayer voxelLayer, IsosurfaceGroup[] isosurfaceGroups, bool value)
    {
      if (map == null || voxelLayer == null)
        return;
      await QueuedTask.Run(() =>
      {
        var op = new UpdateIsosurfaceGroupOperation(map, voxelLayer, isosurfaceGroups, Internal.DesktopService.VoxelIsosurfaceGroupProperty.Visibility, Enumerable.Repeat<object>(value, isosurfaceGroups.Length).ToArray(), "");
        map.OperationManager.Do(op);
      });
    }

    /// <summary>
    /// Same pattern as SetVisible, but it updates the Expanded property for each passed group.
    /// </summary>
    internal async Task SetExpansion(Map map, VoxelLayer voxelLayer, IsosurfaceGroup[] isosurfaceGroups, bool value)
    {
      if (map == null || voxelLayer == null)
        return;
      await QueuedTask.Run(() =>
      {
        var op = new UpdateIsosurfaceGroupOperation(map, voxelLayer, isosurfaceGroups, Internal.DesktopService.VoxelIsosurfaceGroupProperty.Expanded, Enumerable.Repeat<object>(value, isosurfaceGroups.Length).ToArray(), "");
        map.OperationManager.Do(op);
      });
    }


    /// <summary>
    /// Becomes true once the group holds four or more isosurfaces; three gives false and four gives
    /// true.
    /// </summary>
    internal bool MaximumIsosurfacesReached
    {
      get
      {
        return Isosurfaces.Count > 3;
      }
    }
    #endregion Internal Properties
  }
}
