/*
 * Extension methods on link charts that resolve their entities and relationships to map members or
 * to the URIs naming them, search a set of link charts by URI, look up an entity or relationship
 * by ID, and build per-relationship edge and label styles for graph drawing. Entity and
 * relationship methods come in pairs: one collects URI strings, the other passes each URI to the
 * chart's map and keeps only the members it resolves. The combined methods put entity results
 * before relationship results. A null chart or null collection gives an empty result, except in
 * the two ID lookups, which need a non-null chart and collections.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using LinkChart = ArcGIS.Desktop.Internal.Mapping.LinkChart;
using ArcGIS.Desktop.Intelligence.yFiles.Helpers;
using yWorks.Geometry;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
    internal static class ExtensionsForLinkChart
    {
        /// <summary>
        /// An entry is dropped when the entity is null, the chart has no map, or the map cannot
        /// resolve the layer URI. The result can therefore be shorter than Entities, and its
        /// indexes need not line up with it. Entities that share a layer add the same member once
        /// each.
        /// </summary>
        internal static List<MapMember> GetEntityMapMembers(this LinkChart linkChart)
        {
            var results = new List<MapMember>();
            if (linkChart?.Entities == null)
                return results;

            for (int i = 0; i < linkChart.Entities.Count; i++)
            {
                LinkChartEntity linkChartEntity = linkChart.Entities[i];
                MapMember mapMemberFromEntity = linkChart.Map?.GetLayerOrStandaloneTable(linkChartEntity?.LayerURI);
                if (mapMemberFromEntity != null)
                {
                    results.Add(mapMemberFromEntity);
                }
            }

            return results;
        }

        /// <summary>
        /// URIs are not checked against the map, so the list can name layers the map no longer
        /// holds. Blank or whitespace URIs are skipped and duplicates are kept, in entity order.
        /// </summary>
        internal static List<string> GetEntityMapMemberUris(this LinkChart linkChart)
        {
            var results = new List<string>();
            if (linkChart?.Entities == null)
                return results;

            for (int i = 0; i < linkChart.Entities.Count; i++)
            {
                string uri = linkChart.Entities[i]?.LayerURI;
                if (!string.IsNullOrWhiteSpace(uri))
                    results.Add(uri);
            }
            return results;
        }

        /// <summary>
        /// Mirrors the entity version but resolves each relationship's MapMemberURI, with the same
        /// dropping rules.
        /// </summary>
        internal static List<MapMember> GetRelationshipMapMembers(this LinkChart linkChart)
        {
            var results = new List<MapMember>();
            if (linkChart?.Relationships == null)
                return results;

            for (int i = 0; i < linkChart.Relationships.Count; i++)
            {
                LinkChartRelationship linkChartRelationship = linkChart.Relationships[i];
                MapMember mapMemberFromRelationship = linkChart.Map?.GetLayerOrStandaloneTable(linkChartRelationship?.MapMemberURI);
                if (mapMemberFromRelationship != null)
                {
                    results.Add(mapMemberFromRelationship);
                }
            }

            return results;
        }

        /// <summary>
        /// Like the entity URI list, blank URIs are skipped and duplicates are kept.
        /// </summary>
        internal static List<string> GetRelationshipMapMemberUris(this LinkChart linkChart)
        {
            var results = new List<string>();
            if (linkChart?.Relationships == null)
                return results;

            for (int i = 0; i < linkChart.Relationships.Count; i++)
            {
                string uri = linkChart.Relationships[i]?.MapMemberURI;
                if (!string.IsNullOrWhiteSpace(uri))
                    results.Add(uri);
            }
            return results;
        }

        /// <summary>
        /// There is no de-duplication, so a layer used by both an entity and a relationship appears
        /// twice, with the entity copy first.
        /// </summary>
        internal static List<MapMember> GetAllMapMembers(this LinkChart linkChart)
        {
            var results = new List<MapMember>();
            results.AddRange(GetEntityMapMembers(linkChart));
            results.AddRange(GetRelationshipMapMembers(linkChart));
            return results;
        }

        internal static List<string> GetAllMapMemberUris(this LinkChart linkChart)
        {
            var results = new List<string>();
            results.AddRange(GetEntityMapMemberUris(linkChart));
            results.AddRange(GetRelationshipMapMemberUris(linkChart));
            return results;
        }

        /// <summary>
        /// Returns at the first chart whose URI matches ignoring case; for example, "Chart1"
        /// matches "chart1". Charts with a blank URI are skipped.
        /// </summary>
        internal static bool ContainsUri(this IEnumerable<LinkChart> linkCharts, string uriToFind)
        {
            if (linkCharts == null)
                return false;
            if (string.IsNullOrWhiteSpace(uriToFind))
                return false;

            foreach (LinkChart linkChart in linkCharts)
            {
                if (string.IsNullOrWhiteSpace(linkChart.URI)) continue;
                if (string.Equals(linkChart.URI, uriToFind, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The result is keyed by relationship ID and holds a regular, hover and selected edge
        /// style plus a label style and label placement parameter for each relationship.
        /// </summary>
        internal static Dictionary<string, (IEdgeStyle Regular, IEdgeStyle Hover, IEdgeStyle Selected, ILabelStyle Label, yWorks.Graph.LabelModels.ILabelModelParameter ParamLabel) >GetEdgeStylesLabelStylesLabelModelParameters(this LinkChart linkChart)
        {
            var results = new Dictionary<string, (IEdgeStyle Regular, IEdgeStyle Hover, IEdgeStyle Selected, ILabelStyle Label, yWorks.Graph.LabelModels.ILabelModelParameter ParamLabel)>();

            // This property pattern returns an empty dictionary for a null chart, a null
            // Relationships list or an empty one.
            if (linkChart?.Relationships is not { Count: > 0 })
                return results;

            for (int i = 0; i < linkChart.Relationships.Count; i++)
            {
                LinkChartRelationship relationship = linkChart.Relationships[i];

                // The three edge styles come from the same drawing info and differ only in the
                // colour override: null keeps the drawing info's own colour, hover uses
                // SelectionEnvironment.DefaultColor, and selected uses royal blue.
                IEdgeStyle edgeStyleRegular = GraphStyler.EdgeStyler.GetEdgeStyleFromLinkChartLinkDrawingInfo(relationship.DrawingInfo, null);
                IEdgeStyle edgeStyleHover = GraphStyler.EdgeStyler.GetEdgeStyleFromLinkChartLinkDrawingInfo(relationship.DrawingInfo, SelectionEnvironment.DefaultColor);
                IEdgeStyle edgeStyleSelected = GraphStyler.EdgeStyler.GetEdgeStyleFromLinkChartLinkDrawingInfo(relationship.DrawingInfo, ColorFactory.Instance.CreateColor(System.Drawing.Color.RoyalBlue));
                ILabelStyle labelStyle = GraphStyler.LabelStyler.GetLabelStyleFromLinkChartLinkLabelingInfo(relationship.LabelingInfo);
                yWorks.Graph.LabelModels.ILabelModelParameter labelModelParameter = GraphStyler.LabelStyler.LabelPlacement.GetLabelModelParameterFromLinkChartLinkLabelingInfo(relationship.LabelingInfo);

                // The tuple takes its element names (Regular, Hover and so on) from the declared
                // dictionary type, so callers read it by those names.
                var tup = (edgeStyleRegular, edgeStyleHover, edgeStyleSelected, labelStyle, labelModelParameter);
                // Dictionary.Add throws if two relationships share an ID or an ID is null, so IDs
                // must be unique and non-null.
                results.Add(relationship.ID, tup);
            }
            return results;
        }

        /// <summary>
        /// Compares entityId against each entity's ID ignoring case and returns the first match.
        /// Null entities are skipped, and null is returned when nothing matches.
        /// </summary>
        internal static LinkChartEntity GetEntityFromUri (this LinkChart linkChart, string entityId)
        {
            for (int i = 0; i < linkChart.Entities.Count; i++)
            {
                LinkChartEntity entity = linkChart.Entities[i];
                if (entity == null)
                    continue;
                if (string.Equals(entity.ID, entityId, StringComparison.OrdinalIgnoreCase))
                    return entity;
            }
            return null;
        }

        /// <summary>
        /// Works like the entity lookup: a case-insensitive ID match, the first hit wins, null
        /// entries are skipped, and null is returned when nothing matches.
        /// </summary>
        internal static LinkChartRelationship GetRelationshipFromUri(this LinkChart linkChart, string relationshipId)
        {
            for (int i = 0; i < linkChart.Relationships.Count; i++)
            {
                LinkChartRelationship relationship = linkChart.Relationships[i];
                if (relationship == null)
                    continue;
                if (string.Equals(relationship.ID, relationshipId, StringComparison.OrdinalIgnoreCase))
                    return relationship;
            }
            return null;
        }
    }
}
