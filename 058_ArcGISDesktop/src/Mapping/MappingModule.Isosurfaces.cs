using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The voxel layer of the current project at the path, or null.</summary>
    private static VoxelLayer GetProjectVoxelLayer(int repositoryID, string layerPath) =>
      repositoryID == InternalProjectExtensions.GetID(Project.Current) ? Internal.GetLayer(layerPath) as VoxelLayer : null;

    /// <summary>The engine changed properties of isosurfaces: the kept ones take the values, then the change is told.</summary>
    private static void OnVoxelIsosurfacePropertiesChanged(int repositoryID, string layerPath, string[] variableNames, int[] itemIndices, VoxelIsosurfaceProperty[] properties, object[] values)
    {
      VoxelLayer layer = GetProjectVoxelLayer(repositoryID, layerPath);
      if (layer == null)
        return;
      for (int i = 0; i < properties.Length; ++i)
        layer.FindIsosurface(variableNames[i], itemIndices[i])?.UpdateProperty(properties[i], values[i]);
      var args = new VoxelIsosurfacePropertyChangedEventArgs(layer, variableNames, itemIndices, properties, values);
      Utilities.RunOnUIThread(() => VoxelIsosurfacePropertyChangedEvent.PublishAsync(args));
    }

    /// <summary>The engine added or redefined an isosurface: the layer loads its isosurfaces again and the new one is told.</summary>
    private static void OnVoxelIsosurfaceCreated(int repositoryID, string layerPath, IIsosurfaceInterop isosurfaceInterop, bool publish)
    {
      VoxelLayer layer = GetProjectVoxelLayer(repositoryID, layerPath);
      if (layer == null)
        return;
      layer.ResetIsosurfaceGroups();
      if (!publish || isosurfaceInterop == null)
        return;
      // The newest isosurface of that name in the variable's group is the one added.
      Isosurface isosurface = layer.IsosurfaceGroups.FirstOrDefault(group => group.Name == isosurfaceInterop.GetVariable())?
        .Isosurfaces.LastOrDefault(item => item.Name == isosurfaceInterop.GetName());
      if (isosurface == null)
        return;
      var args = new VoxelIsosurfaceCreatedEventArgs(isosurface);
      Utilities.RunOnUIThread(() => VoxelIsosurfaceCreatedEvent.PublishAsync(args));
    }

    /// <summary>The engine removed isosurfaces: the layer loads its isosurfaces again and the removed ones are told.</summary>
    private static void OnVoxelIsosurfacesRemoved(int repositoryID, string layerPath, string[] variableNames, int[] itemIndices)
    {
      VoxelLayer layer = GetProjectVoxelLayer(repositoryID, layerPath);
      if (layer == null)
        return;
      Isosurface[] removed = variableNames.Select((variable, i) => layer.FindIsosurface(variable, itemIndices[i])).Where(item => item != null).ToArray();
      layer.ResetIsosurfaceGroups();
      var args = new VoxelIsosurfaceRemovedEventArgs(removed);
      Utilities.RunOnUIThread(() => VoxelIsosurfaceRemovedEvent.PublishAsync(args));
    }
  }
}
