using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// The link charts, entity sets and relationship sets selected in the active map view's
    /// contents. With no active view every list is empty and every item null.
    /// </summary>
    internal static class LinkChartTOCHelper
    {
        private static MapTOC ActiveTOC =>
            (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.ActiveTOC;

        public static IReadOnlyList<LinkChart> GetSelectedLinkCharts() =>
            ActiveTOC?.SelectedLinkCharts.Distinct().ToList() ?? new List<LinkChart>();

        public static IReadOnlyList<LinkChartEntity> GetSelectedEntities() =>
            ActiveTOC?.SelectedLinkChartEntities.Distinct().ToList() ?? new List<LinkChartEntity>();

        public static IReadOnlyList<LinkChartRelationship> GetSelectedRelationships() =>
            ActiveTOC?.SelectedLinkChartRelationships.Distinct().ToList() ?? new List<LinkChartRelationship>();

        public static HashSet<LinkChartEntity> GetSelectedEntitiesAsHashSet() => new HashSet<LinkChartEntity>(GetSelectedEntities());

        public static HashSet<LinkChartRelationship> GetSelectedRelationshipsAsHashSet() => new HashSet<LinkChartRelationship>(GetSelectedRelationships());

        public static LinkChart MapTocMostRecentlySelectedLinkChart => ActiveTOC?.MostRecentlySelectedLinkChart;

        public static LinkChartEntity MapTocMostRecentlySelectedLinkChartEntity => ActiveTOC?.MostRecentlySelectedLinkChartEntity;

        public static LinkChartRelationship MapTocMostRecentlySelectedLinkChartRelationship => ActiveTOC?.MostRecentlySelectedLinkChartRelationship;

        /// <summary>True once the contents has a most recently selected entity set to read from.</summary>
        public static bool MapTocMostRecentlySelectedLinkChartEntityIsInitialized => MapTocMostRecentlySelectedLinkChartEntity != null;

        /// <summary>True once the contents has a most recently selected relationship set to read from.</summary>
        public static bool MapTocMostRecentlySelectedLinkChartRelationshipIsInitialized => MapTocMostRecentlySelectedLinkChartRelationship != null;
    }
}
