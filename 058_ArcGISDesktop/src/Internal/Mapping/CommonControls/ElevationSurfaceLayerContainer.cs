using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Container for ElevationSurfaceLayerItemViewModels.
  /// </summary>
  public class ElevationSurfaceLayerContainer : ILayerTreeViewItem
  {
    /// <summary>
    /// Elevation Surface
    /// </summary>
    public List<ElevationSurfaceLayerVM> ElevationSurfaces { get; } = new List<ElevationSurfaceLayerVM>();

    /// <summary>
    /// The TreeView folder containing elevationsurfacelayers.
    /// </summary>
    /// <param name="name">Name of the folder</param>
    /// <param name="elevationSurfaces">The elevation surface layers that should be in the folder</param>
    /// <param name="elevationSurfaceFilter">Filter for what elevation surface layers should be added.</param>
    public ElevationSurfaceLayerContainer(string name, IList<ElevationSurfaceLayer> elevationSurfaces, System.Func<ElevationSurfaceLayer, bool> elevationSurfaceFilter = null)
    {
      // Name is fixed at construction. IsSelected and IsExpanded raise no change notifications
      // here, unlike LayerContainer.
      Name = name;
      if (elevationSurfaces != null)
      {
        foreach (var layer in elevationSurfaces)
        {
          // A null filter keeps every elevation surface, and a null list leaves the container
          // empty.
          if (elevationSurfaceFilter == null || elevationSurfaceFilter(layer))
            this.ElevationSurfaces.Add(new ElevationSurfaceLayerVM(layer));
        }
      }
    }

    /// <summary>
    /// Node label
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// AutomationId used to identify the layer tree view item in UI automated tests.
    /// </summary>
    public string AutomationId => ILayerTreeViewItemHelpers.GetAutomationIdFromName(Name);

    /// <summary>
    /// Expand or collapse an item in the treelist
    /// </summary>
    public bool IsExpanded { get; set; } = true;

    /// <summary>
    /// Whether this item is selected at present
    /// </summary>
    public bool IsSelected { get; set; }
  }
}
