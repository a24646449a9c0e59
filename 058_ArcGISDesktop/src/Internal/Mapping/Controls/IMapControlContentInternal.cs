using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// Interface to allow the internal Map Control Internal Content (ContentInternal) to expose properties/methods of the content it wraps to the MapControl
  /// </summary>
  public interface IMapControlContentInternal
  {
    /// <summary>
    /// Gets or sets the spatial reference.
    /// </summary>
    /// <value>
    /// The spatial reference.
    /// </value>
    SpatialReference SpatialReference { get; set; }

    /// <summary>
    /// Gets or sets the extent.
    /// </summary>
    /// <value>
    /// The extent.
    /// </value>
    Envelope Extent { get; set; }
  }
}
