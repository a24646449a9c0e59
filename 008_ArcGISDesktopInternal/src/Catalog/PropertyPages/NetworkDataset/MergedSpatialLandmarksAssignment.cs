using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// In relation to a combination of a landmark data source and a guidance mode, a "merged spatial landmarks assignment"
    /// reduces the network dataset's edge feature sources to a set of unique edge feature sources.
    /// Background: 
    /// - Direction-guidance sources are associated with edge feature sources of a network dataset.
    /// - Each direction-guidance source has a landmark-settings property that can be populated with one or 2 spatial-landmark objects.
    /// - A confirmation landmark object identifies a landmark feature class and settings for that feature class.
    /// - A turn landmark object identifies a landmark feature class and settings for that feature class.
    /// A spatial-landmark "property assignment" can be regarded as the triple of an edge-source name, a landmark-guidance type, and a
    /// landmark data-source name.
    /// </summary>
    public sealed class MergedSpatialLandmarksAssignment
    {
        #region properties
        /// <summary>
        /// Landmark data source name.
        /// </summary>
        public string LandmarksDataSourceName { get; set; }

        /// <summary>
        /// Landmark guidance source.
        /// </summary>
        public SpatialLandmarksGuidanceType GuidanceType { get; set; }

        /// <summary>
        /// Edge network source names that the landmark data source and guidance mode are assigned for use with the network dataset's.
        /// </summary>
        public string[] EdgeNetworkSourceNames { get; set; }

        /// <summary>
        /// Y=The subset of the network dataset's edge feature sources are referenced by EdgeNetworkSourceNames.
        /// N=The entire set of the network dataset's edge feature sources are referenced by EdgeNetworkSourceNames,
        /// OR
        /// no network dataset edge feature sources are referenced by EdgeNetworkSourceNames.
        /// </summary>
        public bool UsesSubsetOfEdgeNetworkSources { get; set; }

        /// <summary>
        /// Y=The detected list of edge network source names in the network dataset is not empty and
        /// at least 1 network dataset edge feature source is referenced by EdgeNetworkSourceNames,
        /// whereupon UsesAllEdgeNetworkSources is possible.
        /// N=The detected list of edge network source names in the network dataset is empty or
        /// zero network dataset edge feature sources are referenced by EdgeNetworkSourceNames.
        /// </summary>
        public bool UsesAnyEdgeNetworkSources
        {
            get
            {
                // The merged factory filters out empty name arrays, so merged entries it returns
                // always report true here.
                return EdgeNetworkSourceNames.Any();
            }
        }

        /// <summary>
        /// Y=The entire set of the network dataset's edge feature sources is assigned for use with the landmark data source.
        /// N=The subset of the entire set of the network dataset's edge feature sources is assigned for use with the landmark data source.
        /// </summary>
        public bool UsesAllEdgeNetworkSources
        {
            get
            {
                // For example, with 3 candidate edge sources, 3 names gives true and 2 names gives
                // false because the subset flag is set.
                return UsesAnyEdgeNetworkSources && !UsesSubsetOfEdgeNetworkSources;
            }
        }
        #endregion

        #region static members
        internal static IEnumerable<MergedSpatialLandmarksAssignment> EnumerableFactory(
            DataSchemaSourceInfoPackage[] edgeNetworkSourceDataSchemaSourceInfoPackageArray, SpatialLandmarksPropertyAssignmentSet[] slpAssignmentSets)
        {
            List<string> candidateEdgeNetworkSourceNames = [];
            foreach (DataSchemaSourceInfoPackage ds in edgeNetworkSourceDataSchemaSourceInfoPackageArray)
            {
                // The exact type comparison admits only EdgeFeatureSource itself and excludes any
                // derived type. Inactive sources and sources with blank names are skipped, so they
                // never count toward the total below.
                if (ds.NetworkSourceModel?.GetType() == typeof(ArcGIS.Core.Internal.CIM.EdgeFeatureSource) && ds.IsActive &&
                    ds.NetworkSourceModel?.Name is string s && !string.IsNullOrWhiteSpace(s))
                {
                    candidateEdgeNetworkSourceNames.Add(s);
                }
            }
            // This is the denominator for the subset test. It counts list entries, so a repeated
            // name would be counted twice.
            int candidateEdgeSourcesCount = candidateEdgeNetworkSourceNames.Count;

            // Assignments are grouped per guidance type and landmark source. Edge names are
            // de-duplicated and then restricted to the candidate list, so names of inactive or
            // non-edge sources are dropped.
            MergedSpatialLandmarksAssignment[] mslAssignments = slpAssignmentSets
                .GroupBy(slpAssignmentSet => new { slpAssignmentSet.GuidanceType, slpAssignmentSet.LandmarksDataSourceName })
                .Select(group => new MergedSpatialLandmarksAssignment()
                {
                    GuidanceType = group.Key.GuidanceType,
                    LandmarksDataSourceName = group.Key.LandmarksDataSourceName,
                    EdgeNetworkSourceNames = group.Select(a => a.EdgeNetworkSourceName).Distinct()
                        .Where(n => candidateEdgeNetworkSourceNames.Contains(n))
                        .ToArray()
                })
                .ToArray();
            // This drops groups left with no candidate edge sources, so every returned entry uses
            // at least one edge source.
            mslAssignments = mslAssignments.Where(mslAssignment => mslAssignment.EdgeNetworkSourceNames.Any()).ToArray();
            foreach (var mslAssignment in mslAssignments)
            {
                // For example, with 2 of 3 candidates this is true and with 3 of 3 it is false. It
                // is set after the filter because it depends on the final name count.
                mslAssignment.UsesSubsetOfEdgeNetworkSources = mslAssignment.EdgeNetworkSourceNames.Length < candidateEdgeSourcesCount;
            }
            return mslAssignments;
        }
        #endregion
    }
}
