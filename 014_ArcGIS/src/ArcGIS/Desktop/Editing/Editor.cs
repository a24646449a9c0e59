using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The editor's state that the editing commands share: the topology (a topology or parcel layer
  /// of the active map) that the topology and parcel commands validate and build.
  /// </summary>
  internal sealed partial class Editor
  {
    /// <summary>The chosen topology or parcel layer; null when none is chosen.</summary>
    internal Layer SelectedTopologyLayer { get; set; }

    /// <summary>How new vertices get their heights.</summary>
    internal CurrentZ CurrentZ { get; } = new CurrentZ();

    /// <summary>
    /// Brings the chosen topology up to date with the active map: a layer that is no longer in it
    /// is let go, and with none chosen the map's first topology or parcel layer is taken.
    /// </summary>
    internal void UpdateTopologyState()
    {
      var map = EditingModule.TheMap;
      var layers = map?.GetLayersAsFlattenedList().Where(layer => layer is ITopologyLayerContainer).ToList();
      if (layers == null || !layers.Contains(SelectedTopologyLayer))
        SelectedTopologyLayer = layers?.FirstOrDefault();
    }
  }
}
