using System.Threading.Tasks;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The feature query and sketch clearing that the workflow's map tools and edit checks call.</summary>
  public sealed partial class MapView
  {
    /// <summary>
    /// The features of the view's visible layers that a geometry (in map coordinates) intersects,
    /// or with <paramref name="whollyWithin"/> contains; null without an internal view. On the worker thread.
    /// </summary>
    public SelectionSet GetFeatures(Geometry geometry, bool visualIntersect = true, bool whollyWithin = false) =>
      MapViewInternal?.GetFeatures(geometry, visualIntersect, whollyWithin);

    /// <summary>
    /// Selects in the map the features that a geometry intersects (or contains, with <paramref name="whollyWithin"/>),
    /// combined with the selection as the method says; returns them (null without an internal view). On the worker thread.
    /// </summary>
    public SelectionSet SelectFeatures(Geometry geometry, SelectionCombinationMethod method = SelectionCombinationMethod.New,
      bool visualIntersect = true, bool whollyWithin = false)
    {
      var features = GetFeatures(geometry, visualIntersect, whollyWithin);
      if (features != null)
        Map?.SetSelection(features, method);
      return features;
    }

    /// <summary>Throws the current edit sketch away.</summary>
    public Task ClearSketchAsync()
    {
      MapViewInternal?.ClearEditSketch();
      return Task.CompletedTask;
    }
  }
}
