using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
    /// <summary>The map members that a timeline is made from: the ones selected in the contents and their row counts.</summary>
    internal static class ExtensionsForTimelineMapMembers
    {
        /// <summary>The layers and then the standalone tables selected in the view's contents.</summary>
        internal static List<MapMember> GetSelectedLayersAndStandaloneTablesAsMapMembers(this MapView mapView) =>
            mapView.GetSelectedLayers().Cast<MapMember>().Concat(mapView.GetSelectedStandaloneTables()).ToList();

        /// <summary>True when exactly one map member is given and it is time enabled.</summary>
        internal static async Task<bool> IsSingleMapMemberSelectedAndTimeEnabledAsync(this IList<MapMember> mapMembers) =>
            mapMembers.Count == 1 && await mapMembers[0].IsTimeEnabledAsync();

        /// <summary>
        /// The number of rows of a layer's or standalone table's table; 0 for other members. With honorDefinitionQuery
        /// only the rows that the member's definition query lets through are counted.
        /// </summary>
        internal static Task<long> GetRowCountAsync(this MapMember mapMember, bool honorDefinitionQuery = false) =>
            QueuedTask.Run(() => GetRowCount(mapMember, honorDefinitionQuery));

        /// <summary>The rows of all the map members found by these paths, added up.</summary>
        internal static Task<long> GetRowCountForMapMemberURIsAsync(this IEnumerable<string> mapMemberURIs) =>
            QueuedTask.Run(() => mapMemberURIs.Select(uri => Modules.InternalMappingModule?.GetMapMember(uri)).Sum(member => GetRowCount(member, false)));

        /// <summary>The map members found by these paths, in their order; a path that finds none is left out.</summary>
        internal static Task<IReadOnlyList<MapMember>> GetMapMembersForURIsAsync(this IEnumerable<string> mapMemberURIs) =>
            QueuedTask.Run(() => (IReadOnlyList<MapMember>)mapMemberURIs.Select(uri => Modules.InternalMappingModule?.GetMapMember(uri)).Where(member => member != null).ToList());

        private static long GetRowCount(MapMember mapMember, bool honorDefinitionQuery)
        {
            if (mapMember is not IDisplayTable displayTable)
                return 0;
            using var table = displayTable.GetTable();
            var definitionQuery = !honorDefinitionQuery ? null : mapMember switch
            {
                BasicFeatureLayer layer => layer.DefinitionQuery,
                StandaloneTable standaloneTable => standaloneTable.DefinitionQuery,
                _ => null
            };
            if (string.IsNullOrWhiteSpace(definitionQuery))
                return table?.GetCount() ?? 0;
            return table?.GetCount(new ArcGIS.Core.Data.QueryFilter { WhereClause = definitionQuery }) ?? 0;
        }
    }
}
