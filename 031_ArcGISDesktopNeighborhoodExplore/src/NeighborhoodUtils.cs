/*
 * Keeps two tables keyed by SpatialConceptualizationEnumeration: one gives the label shown for a
 * neighborhood method, the other the keyword string it is identified by. Both list the same eight
 * members. A member missing from either table makes an indexer lookup throw KeyNotFoundException,
 * while TryGetValue returns false.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>The neighborhood methods' shown names and the ids they go by (the keywords of the spatial weights tools).</summary>
    internal static class NeighborhoodUtils
    {
        /// <summary>
        /// Labels are fixed English literals, not read from the resource strings. For example,
        /// ConceptualizationToString[knn] gives "K Nearest Neighbors".
        /// </summary>
        public static readonly Dictionary<SpatialConceptualizationEnumeration, string> ConceptualizationToString =
            new Dictionary<SpatialConceptualizationEnumeration, string>
            {
                { SpatialConceptualizationEnumeration.fixed_distance, "Fixed Distance" },
                { SpatialConceptualizationEnumeration.inverse_distance, "Inverse Distance" },
                { SpatialConceptualizationEnumeration.knn, "K Nearest Neighbors" },
                { SpatialConceptualizationEnumeration.contiguity_edges_only, "Contiguity Edges Only" },
                { SpatialConceptualizationEnumeration.contiguity_edges_corner, "Contiguity Edges Corners" },
                { SpatialConceptualizationEnumeration.delaunay_triangulation, "Delaunay Triangulation" },
                { SpatialConceptualizationEnumeration.swm, "Spatial Weights Matrix File" },
                { SpatialConceptualizationEnumeration.manual, "Manual" },
            };

        /// <summary>
        /// The ids do not always follow the member names: swm gives "GET_SPATIAL_WEIGHTS_FROM_FILE"
        /// and contiguity_edges_corner gives "CONTIGUITY_EDGES_CORNERS". Upper-casing a member name
        /// therefore cannot stand in for this table.
        /// </summary>
        public static readonly Dictionary<SpatialConceptualizationEnumeration, string> ConceptualizationInternalID =
            new Dictionary<SpatialConceptualizationEnumeration, string>
            {
                { SpatialConceptualizationEnumeration.fixed_distance, "FIXED_DISTANCE" },
                { SpatialConceptualizationEnumeration.inverse_distance, "INVERSE_DISTANCE" },
                { SpatialConceptualizationEnumeration.knn, "K_NEAREST_NEIGHBORS" },
                { SpatialConceptualizationEnumeration.contiguity_edges_only, "CONTIGUITY_EDGES_ONLY" },
                { SpatialConceptualizationEnumeration.contiguity_edges_corner, "CONTIGUITY_EDGES_CORNERS" },
                { SpatialConceptualizationEnumeration.delaunay_triangulation, "DELAUNAY_TRIANGULATION" },
                { SpatialConceptualizationEnumeration.swm, "GET_SPATIAL_WEIGHTS_FROM_FILE" },
                { SpatialConceptualizationEnumeration.manual, "MANUAL" },
            };
    }
}
