using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Represents a Trace path found between the start and stop locations of a path trace.
  /// </summary>
  public class TracePath
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TracePath"/> class.
    /// </summary>
    /// <param name="pathHelper">The helper that supplies the geometry of the path.</param>
    /// <param name="startLocation">The start location of the path.</param>
    /// <param name="stopLocation">The stop location of the path.</param>
    /// <param name="pathConnectivities">The connectivity along the path.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TracePath(ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper pathHelper, Element startLocation, Element stopLocation, IReadOnlyList<PathConnectivity> pathConnectivities)
    {
      // Only the geometry is taken from the helper; the helper itself is not kept, so nothing else
      // on it is reachable from this path afterwards.
      Geometry = pathHelper.Geometry;
      StartLocation = startLocation;
      StopLocation = stopLocation;
      // The list is stored as given, not copied, so later changes made through the caller's
      // reference would show through this property.
      PathConnectivities = pathConnectivities;
    }

    /// <summary>
    /// Gets the start location of the path found.
    /// </summary>
    public Element StartLocation { get; }

    /// <summary>
    /// Gets the stop location of the path found.
    /// </summary>
    public Element StopLocation { get; }

    /// <summary>
    /// Gets the connectivity information between the edges and junctions along the trace path found.
    /// </summary>
    public IReadOnlyList<PathConnectivity> PathConnectivities { get; }

    /// <summary>
    /// Gets the geometric representation of the trace path found.
    /// </summary>
    public ArcGIS.Core.Geometry.Geometry Geometry { get; }
  }
}
