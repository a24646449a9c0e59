using ArcGIS.Core.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Record equality compares the two lookup dictionaries by reference, so two outputs holding
  /// equal contents in separate dictionary instances are not equal. The properties are init-only,
  /// but the dictionaries and their lists can still be changed, and every nullable member may be
  /// null.
  /// </summary>
  internal record TraceOutput(     
    /// <summary>
    /// Gets the dictionary of network sources to network elements.
    /// </summary>
    Dictionary<int, List<TracedElementHelper>>? NetworkSourceIDToElementLookupTable,
    /// <summary>
    /// Gets the dictionary of network sources to features.
    /// </summary>
    Dictionary<int, List<TracedFeatureElementHelper>>? NetworkSourceIDToFeatureElementLookupTable,
    /// <summary>
    /// Gets whether Output feature were found from a knn Trace. This value will always be false for other trace types.
    /// </summary>    
    bool KFeaturesForKnnFound,
    /// <summary>
    /// Gets the geometry aggregated from points without attributing.
    /// </summary>
    Geometry.Geometry? AggregatedPointGeometry,
    /// <summary>
    /// Gets the geometry aggregated from lines without attributing.
    /// </summary>
    Geometry.Geometry? AggregatedLineGeometry,
    /// <summary>
    /// Gets the geometry aggregated from polygons without attributing.
    /// </summary>
    Geometry.Geometry? AggregatedPolygonGeometry,
    /// <summary>
    /// Gets whether or not the downstream trace results contain paths.
    /// </summary>
    bool HasPathsResult,
    /// <summary>
    /// Gets whether or not the downstream trace results contain circuits.
    /// </summary>
    bool HasCircuitsResult);
}
