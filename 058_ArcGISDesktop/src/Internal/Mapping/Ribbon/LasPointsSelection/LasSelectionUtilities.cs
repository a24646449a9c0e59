using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon.LasPointsSelection
{
  /// <summary>What the LAS point selection tools ask of the map: the sketch in the map's terms and the active LAS layer.</summary>
  internal static class LasSelectionUtilities
  {
    /// <summary>
    /// The sketch in the spatial reference of the view's map, where the selection runs (as it is
    /// when the map has none or already has the sketch's). Call on the worker thread.
    /// </summary>
    internal static Geometry AdjustGeometry(Geometry geometry, MapViewInternal mapView)
    {
      var spatialReference = mapView?.Map?.SpatialReference;
      if (geometry == null || spatialReference == null || geometry.SpatialReference == null ||
          SpatialReference.AreEqual(geometry.SpatialReference, spatialReference))
        return geometry;
      return GeometryEngine.Instance.Project(geometry, spatialReference);
    }

    /// <summary>
    /// Enabling makes the tool's layer the one LAS layer of the map whose points are selected
    /// (the map's other LAS layers are made unselectable); disabling makes every LAS layer of the
    /// map selectable again.
    /// </summary>
    internal static Task EnableActiveLASLayer(Map map, Layer layer, bool enable)
    {
      if (map == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        foreach (var lasLayer in map.GetLayersAsFlattenedList().OfType<IInternalLasDatasetLayer>())
          lasLayer.SetSelectable(!enable || lasLayer == layer);
      });
    }

    /// <summary>Makes a LAS layer's points selectable (or not); other layers are left as they are.</summary>
    internal static Task EnableActiveLASLayer(Layer layer, bool enable = true)
    {
      if (!(layer is IInternalLasDatasetLayer lasLayer))
        return Task.CompletedTask;
      return QueuedTask.Run(() => lasLayer.SetSelectable(enable));
    }
  }
}
