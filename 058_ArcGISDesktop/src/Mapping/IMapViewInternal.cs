using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for interacting with a MapView.
  /// </summary>
  public interface IMapViewInternal
  {

    /// <summary>
    /// An integer ID that is used to uniquely identify a certain mapview during geoprocessing and 3DLayer rendering.
    /// </summary>
    int ViewerID { get; }

    /// <summary>
    /// Adds a set of elements to the selection on a graphics layer.
    /// </summary>
    /// <param name="graphicsLayer">The graphics layer</param>
    /// <param name="geometry">New elements will be selected that are contained within (includes the edges).</param>
    /// <param name="method">the selection method</param>
    /// <param name="isWhollyWithin">whether Wholly within</param>
    void SelectElements(GraphicsLayer graphicsLayer, ArcGIS.Core.Geometry.Geometry geometry,
      SelectionCombinationMethod method, bool isWhollyWithin);

  }
}
