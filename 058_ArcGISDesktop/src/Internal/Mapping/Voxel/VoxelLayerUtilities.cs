using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel
{
  internal static class VoxelLayerUtilities
  {
    /// <summary>
    /// The isosurfaces sorted by their voxel layers, in the order they come: the ribbon makes one
    /// update a layer from it. Each list holds at least one isosurface.
    /// </summary>
    internal static Dictionary<VoxelLayer, List<Isosurface>> GetSelectedIsosurfacesByLayer(Isosurface[] isosurfaces)
    {
      var byLayer = new Dictionary<VoxelLayer, List<Isosurface>>();
      foreach (var isosurface in isosurfaces)
      {
        if (isosurface?.VoxelLayer == null)
          continue;
        if (!byLayer.TryGetValue(isosurface.VoxelLayer, out var list))
          byLayer.Add(isosurface.VoxelLayer, list = new List<Isosurface>());
        list.Add(isosurface);
      }
      return byLayer;
    }
  }
}
