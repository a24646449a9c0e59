using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// In relation to a base landmarks data source, such as a point feature class, a "summary spatial landmarks" reduces the spatial-
    /// landmarks property assignments an attribute network analyst needs to consider.
    /// Background: 
    /// - Direction-guidance sources are associated with edge feature sources of a network dataset.
    /// - Each direction-guidance source has a landmark-settings property that can be populated with one or 2 spatial-landmark objects.
    /// - A confirmation landmark object identifies a landmark feature class and settings for that feature class.
    /// - A turn landmark object identifies a landmark feature class and settings for that feature class.
    /// A spatial-landmark "property assignment" can be regarded as the triple of an edge-source name, a landmark-guidance type, and a
    /// landmark data-source name.
    /// </summary>
    public sealed class SummarySpatialLandmarksAssignment
    {
        #region properties
        /// <summary>
        /// Landmark data source name.
        /// </summary>
        public string LandmarksDataSourceName { get; set; }

        /// <summary>
        /// Y=The landmark data source is assigned for use as both confirmation landmark guidance and turn landmark guidance.
        /// N=The landmark data source is not assigned for use as both confirmation landmark guidance and turn landmark guidance.
        /// </summary>
        public bool UsesBothGuidanceTypes { get; set; }

        /// <summary>
        /// Y=The subset of the network dataset's edge feature sources is assigned for use with the landmark data source.
        /// N=The entire set of the network dataset's edge feature sources is assigned for use with the landmark data source,
        /// OR
        /// the landmark data source is not assigned for use.
        /// In the latter case, UsesAnyEdgeNetworkSources is expected to be false.
        /// </summary>
        public bool UsesSubsetOfEdgeNetworkSources { get; set; }

        /// <summary>
        /// Y=The entire set or a subset of the network dataset's edge feature sources is assigned for use with the landmark data source.
        /// Otherwise, one or more of the following may apply.
        /// - The landmark data source is not assigned for use (with any network dataset edge feature sources)
        /// - Zero network dataset edge feature sources are assigned for use with the landmark data source (indicating that it is not in use).
        /// - Zero network dataset edge feature sources currently exist.
        /// </summary>
        public bool UsesAnyEdgeNetworkSources { get; set; }
        #endregion

        #region static members
        internal static IEnumerable<SummarySpatialLandmarksAssignment> EnumerableFactory(
            MergedSpatialLandmarksAssignment[] mergedSpatialLandmarksAssignments)
        {
            // A null input yields an empty result rather than an exception. The grouping key
            // compares names as ordinary case-sensitive strings, so names differing only in case
            // produce separate summaries.
            return (mergedSpatialLandmarksAssignments ?? [])
                .GroupBy(mslAssignment => new { mslAssignment.LandmarksDataSourceName })
                .Select(group => new SummarySpatialLandmarksAssignment()
                {
                    LandmarksDataSourceName = group.Key.LandmarksDataSourceName,
                    UsesBothGuidanceTypes = group.Any(mslAssignment => mslAssignment.GuidanceType == SpatialLandmarksGuidanceType.Confirmation) &&
                        group.Any(mslAssignment => mslAssignment.GuidanceType == SpatialLandmarksGuidanceType.Turn),
                    UsesSubsetOfEdgeNetworkSources = group.Any(mslAssignment => mslAssignment.UsesSubsetOfEdgeNetworkSources),
                    UsesAnyEdgeNetworkSources = group.Any(mslAssignment => mslAssignment.UsesAnyEdgeNetworkSources)
                })
                .ToArray();
        }
        #endregion
    }
}
