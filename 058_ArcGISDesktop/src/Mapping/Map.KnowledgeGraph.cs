using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Opens a view of the map in a new map pane, in the map's default viewing mode.</summary>
    internal Task OpenViewAsync() => FrameworkApplication.Panes.CreateMapPaneAsync(this, DefaultViewingMode);

    /// <summary>The map's basemap layers (its background and top reference layers), at every depth.</summary>
    public IReadOnlyList<Layer> GetBasemapLayers() =>
      GetLayersAsFlattenedList().Where(layer => layer.MapLayerType is MapLayerType.BasemapBackground or MapLayerType.BasemapTopReference).ToList();
  }
}
