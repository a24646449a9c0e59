using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence
{
    internal partial class ICAPToolsModule
    {
        /// <summary>
        /// Adds a node set of the map member's features to the link chart, its nodes keyed by the fields; the new set's id,
        /// or null when no link chart has the URI. The entity definition holds no duplicate collapsing, so collapseDuplicates
        /// is not kept.
        /// </summary>
        internal async Task<string> CreateLinkChartEntityAsync(string linkChartUri, string entityMapMemberUri, string name, string[] keyFields, string labelField = "", bool collapseDuplicates = true, bool isNonSpatial = false)
        {
            if (FindLinkChartInternal(linkChartUri) is not IInternalLinkChart linkChart)
                return null;
            var entity = new CIMLinkChartEntity { ID = Guid.NewGuid().ToString(), Name = name, LayerURI = entityMapMemberUri, KeyFieldNames = keyFields, LabelFieldName = labelField, NonSpatial = isNonSpatial };
            await linkChart.InsertEntityAsync(entity);
            return entity.ID;
        }

        /// <summary>
        /// Adds a link set between two node sets to the link chart, matched by the key type (the entities' own fields, or a
        /// relationship table's key fields); the new set's id, or null when no link chart has the URI.
        /// </summary>
        internal async Task<string> CreateLinkChartRelationshipAsync(string linkChartUri, LinkChartRelationshipKeyType keyType, string name, string sourceEntityId, string sourceBackingFieldName, string targetEntityId, string targetBackingFieldName, string mapMemberURI, string sourceEntityKeyFieldName, string targetEntityKeyFieldName, string defaultLabel = "")
        {
            if (FindLinkChartInternal(linkChartUri) is not IInternalLinkChart linkChart)
                return null;
            var relationship = new CIMLinkChartRelationship
            {
                ID = Guid.NewGuid().ToString(),
                Name = name,
                KeyType = keyType,
                SourceEntityId = sourceEntityId,
                SourceEntityBackingField = sourceBackingFieldName,
                TargetEntityId = targetEntityId,
                TargetEntityBackingField = targetBackingFieldName,
                MapMemberURI = mapMemberURI,
                SourceEntityKeyField = sourceEntityKeyFieldName,
                TargetEntityKeyField = targetEntityKeyFieldName,
                LabelingInfo = new CIMLinkChartLinkLabelingInfo { DefaultLabel = defaultLabel }
            };
            await linkChart.InsertRelationshipAsync(relationship);
            return relationship.ID;
        }
    }
}
