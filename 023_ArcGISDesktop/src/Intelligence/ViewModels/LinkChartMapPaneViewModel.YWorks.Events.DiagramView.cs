/*
 * Handlers on the link chart map pane view model that react to link chart change events: removed
 * relationships, removed link charts, changed entity properties and changed relationship
 * properties. Every handler with a body first checks that the event names this pane's LinkChartUri
 * and returns early otherwise. The entity handler groups changes by entity ID, gathers node data
 * off the UI thread, applies the new values to each node view model, and then recomputes node
 * sizes and links on the map. Graph reads and style updates run through RunOnUIThread, while node
 * property updates run inside QueuedTask.Run.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using yWorks.Algorithms;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Labels;
using yWorks.Graph.Styles;
using yWorks.Model;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    #region YWorks Events

    internal partial class LinkChartMapPaneViewModel
    {
        #region LinkChartDiagramView Handlers

        /// <summary>
        /// Runs as an async void handler. Relationships are removed only when the event actually
        /// lists relationships and lists this pane's link chart.
        /// </summary>
        private async void OnLinkChartRelationshipsRemovedEvent(LinkChartRelationshipsRemovedEventArgs args)
        {
            if (args.Relationships == null || !args.Relationships.Any())
                return;

            if (args.LinkCharts == null || !args.LinkCharts.ContainsUri(LinkChartUri))
                return;

            // Several relationship objects can share an ID, so IDs are deduplicated before edges
            // are looked up.
            var relationshipIds = args.Relationships.Select(x => x.ID).Distinct().ToList();

            // The layer-to-backing-field-name mapping is rebuilt from LinkChartMapping before any
            // edge is removed.
            LinkChartService.yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(LinkChartMapping);
            // HookEventsForYWorks is called with false before the removal and with true after it,
            // so whatever it toggles is off only while edges are being removed.
            HookEventsForYWorks(false);
            RemoveEdgesByRelationshipId(LinkChartUri, relationshipIds);
            HookEventsForYWorks(true);
            // After the edges are gone, the relationship state and the default graph are
            // refreshed, and only then is the diagram reloaded.
            UpdateLinkChartRelationshipState();
            await UpdateIntelDefaultGraph();
            // While the pane is paused, the diagram is not reloaded. Otherwise it is reloaded
            // without awaiting, with the view reset and fitted to the content.
            if (!IsPaused)
            {
                ProHelper.NonAwaitCall(LoadDiagramData(resetGraphView: true, fitViewToContent: true));
            }
        }

        private void OnLinkChartsRemovedEvent(LinkChartEventArgs args)
        {
            if (!args.LinkCharts.Any())
                return;

            // The pane closes itself when its own link chart is among those removed. Events that
            // concern other link charts are ignored.
            if (args.LinkCharts.ContainsUri(LinkChartUri))
            {
                //meaning that the link chart has been deleted, close the pane
                Close();
            }
        }

        /// <summary>
        /// Entities and Properties are parallel lists. The change at index i pairs Entities[i] with
        /// Properties[i], and the same entity can appear at several indexes when several of its
        /// properties change.
        /// </summary>
        internal async void OnLinkChartEntityPropertiesChangedEvent(LinkChartEntityPropertiesChangedEventArgs args)
        {
            if (args?.LinkCharts == null)
                return;

            if (!args.LinkCharts.ContainsUri(LinkChartUri)) 
                return;

            // If the two lists differ in length, they cannot be paired index by index, so the
            // whole event is dropped.
            if (!args.Entities.Count.Equals(args.Properties.Count))
                return;

            // Maps each entity ID to the properties that changed and their new values. The lists
            // below record, per entity ID, which follow-up work is needed, and an ID can appear in
            // one list more than once.
            var entityIdToPropertyChange = new Dictionary<string, Dictionary<LinkChartEntityProperty, object>>();
            var layersAndFieldNames = new List<(string UriLayer, string FieldName)>();
            var entityPreferredSizeCacheToClear = new List<string>();
            var entityNodePreferredSizeToUpdate = new List<(INode Node, LinkChartNodeViewModel NodeVM)>();
            var entityLinksOnMapUpdate = new List<string>();
            var clearSymbolCache = new List<string>();
            var returnLabelNamesServices2Update = new List<string>();
            var labelColorsToUpdate = new List<string>();
            // Caches preview images keyed by (source map URI, symbol index), so nodes that share a
            // symbol trigger only one image fetch.
            var symbolImageSources = new Dictionary<(string, long), ImageSourceCacheItem>();

            for (int i = 0; i < args.Properties.Count; i++)
            {
                var entity = args.Entities[i];
                var entityId = entity.ID;
                var property = args.Properties[i];

                // Every entity in the event gets an entry, even if its property matches no case
                // below and its inner dictionary stays empty.
                if (!entityIdToPropertyChange.ContainsKey(entityId))
                    entityIdToPropertyChange.Add(entityId, new Dictionary<LinkChartEntityProperty, object>());

                if (!entityIdToPropertyChange.TryGetValue(entityId, out var propertyChanges))
                {
                    ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, "Failed to get property changed dictionary for current link chart entity id.", false);
                    continue;
                }

                // When one entity reports the same property twice, the first value is kept and
                // each repeat is logged as a warning and skipped.
                if (propertyChanges.ContainsKey(property))
                {
                    ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Warning, "Property already exists for current link chart entity id.", false);
                    continue;
                }

                switch (property)
                {
                    case LinkChartEntityProperty.Id:
                        propertyChanges.Add(property, entity.ID);
                        break;
                    case LinkChartEntityProperty.Name:
                        propertyChanges.Add(property, entity.Name);
                        break;
                    case LinkChartEntityProperty.KeyFields:
                        propertyChanges.Add(property, entity.KeyFieldNames);
                        break;
                    // Here the field name is stored, but each node later receives its own label
                    // text in its place. The layer/field pair is kept so the backing field names
                    // can be checked.
                    case LinkChartEntityProperty.LabelFieldName:
                        propertyChanges.Add(property, entity.LabelFieldName);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        layersAndFieldNames.Add((entity.LayerURI, entity.LabelFieldName));
                        returnLabelNamesServices2Update.Add(entityId);
                        break;
                    // A change to the non-spatial flag only affects how links are shown on the
                    // map, so it queues no size or symbol work.
                    case LinkChartEntityProperty.NonSpatial:
                        propertyChanges.Add(property, entity.NonSpatial);
                        entityLinksOnMapUpdate.Add(entityId);
                        break;
                    case LinkChartEntityProperty.DrawingInfo_CollapseDuplicates:
                        propertyChanges.Add(property, entity.DrawingInfo.CollapseDuplicates);
                        break;
                    case LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor:
                        propertyChanges.Add(property, entity.DrawingInfo.OverrideOverviewSymbolColor);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        clearSymbolCache.Add(entityId);
                        returnLabelNamesServices2Update.Add(entityId);
                        break;
                    case LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor:
                        propertyChanges.Add(property, entity.DrawingInfo.OverviewSymbolColor);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        clearSymbolCache.Add(entityId);
                        returnLabelNamesServices2Update.Add(entityId);
                        break;
                    case LinkChartEntityProperty.DrawingInfo_NodeSymbology:
                        propertyChanges.Add(property, entity.DrawingInfo.NodeSymbology);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        clearSymbolCache.Add(entityId);
                        returnLabelNamesServices2Update.Add(entityId);
                        break;
                    case LinkChartEntityProperty.DrawingInfo_OverrideSymbol:
                        propertyChanges.Add(property, entity.DrawingInfo.OverrideSymbol);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        clearSymbolCache.Add(entityId);
                        returnLabelNamesServices2Update.Add(entityId);
                        break;
                    case LinkChartEntityProperty.DrawingInfo_ShowNodeFrames:
                        propertyChanges.Add(property, entity.DrawingInfo.ShowNodeFrames);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        break;
                    case LinkChartEntityProperty.LabelingInfo_ShowLabels:
                        propertyChanges.Add(property, entity.LabelingInfo.ShowLabels);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        break;
                    case LinkChartEntityProperty.LabelingInfo_FontFamilyName:
                        propertyChanges.Add(property, entity.LabelingInfo.FontFamilyName);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        break;
                    case LinkChartEntityProperty.LabelingInfo_FontStyleName:
                        propertyChanges.Add(property, entity.LabelingInfo.FontStyleName);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        break;
                    case LinkChartEntityProperty.LabelingInfo_FontType:
                        propertyChanges.Add(property, entity.LabelingInfo.FontType);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        break;
                    case LinkChartEntityProperty.LabelingInfo_FontSize:
                        propertyChanges.Add(property, entity.LabelingInfo.FontSize);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        break;
                    // Font and background color changes only queue a label color update; they do
                    // not clear preferred sizes, unlike the font family, style, type and size
                    // cases.
                    case LinkChartEntityProperty.LabelingInfo_FontColor:
                        propertyChanges.Add(property, entity.LabelingInfo.FontColor);
                        labelColorsToUpdate.Add(entityId);
                        break;
                    case LinkChartEntityProperty.LabelingInfo_BackgroundColor:
                        propertyChanges.Add(property, entity.LabelingInfo.BackgroundColor);
                        labelColorsToUpdate.Add(entityId);
                        break;
                    // No value is passed when the symbology cache is invalidated (a renderer
                    // change); nodes pick up the new renderer through the rebuilt symbols.
                    case LinkChartEntityProperty.InvalidateSymbologyCache:
                        propertyChanges.Add(property, null);
                        entityPreferredSizeCacheToClear.Add(entityId);
                        clearSymbolCache.Add(entityId);
                        returnLabelNamesServices2Update.Add(entityId);
                        break;
                }
            }

            // If no follow-up list has entries, the handler returns before any node view model is
            // touched. This happens, for example, when only Id, Name, KeyFields or
            // CollapseDuplicates changed.
            if (!labelColorsToUpdate.Any() && !returnLabelNamesServices2Update.Any() && !clearSymbolCache.Any() && !entityPreferredSizeCacheToClear.Any() && !entityLinksOnMapUpdate.Any())
                return;

            // A new label field may not be in the backing field collection yet, so it is checked
            // before node labels are read.
            if (layersAndFieldNames.Any())
                CheckAndRebuildBackingFieldCollection(LinkChartUri, layersAndFieldNames);

            // Temp node data, which holds label and symbol indexes, is fetched only when some
            // entity needs its labels or symbols rebuilt.
            bool needTempNodesToProcessUpdate = returnLabelNamesServices2Update.Any();
            var allTempNodes = new Dictionary<string, (NodeDataEntityDetails, List<TempNodeDetails>)>();
            if (needTempNodesToProcessUpdate)
            {
                var entityIds = args.Entities
                    .Where(x => entityIdToPropertyChange.ContainsKey(x.ID))
                    .DistinctBy(e => e.ID)
                    .Select(e => e.ID)
                    .ToArray();
                allTempNodes = await GetTempNodesForLinkChartAsync(entityIds);
            }

            // The matching nodes are snapshotted on the UI thread. A node matches when its view
            // model's NodeSetUri equals one of the changed entity IDs.
            var nodesToUpdate = ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
            {
                return FullGraph.Nodes
                    .Where(p => p.Tag is LinkChartNodeViewModel nodeVM && entityIdToPropertyChange.ContainsKey(nodeVM.NodeSetUri))
                    .ToList();
            });

            await QueuedTask.Run(async () =>
            {
                // For each entity, its temp nodes are turned into a lookup keyed by (OID, Key) the
                // first time one of its nodes is processed. That lookup is then reused for the
                // entity's other nodes.
                var dictLinkChartEntity2LookUpLongTempNodes = new Dictionary<string, (NodeDataEntityDetails Details, ILookup<(long, string), TempNodeDetails> TempNodes)>();
                for (int i = 0; i < nodesToUpdate.Count; i++)
                {
                    var node = nodesToUpdate[i];
                    if (!(node.Tag is LinkChartNodeViewModel nodeViewModel))
                        continue;

                    entityIdToPropertyChange.TryGetValue(nodeViewModel.NodeSetUri, out var currentPropertyChanges);
                    if (currentPropertyChanges == null)
                        continue;

                    // A node's size is recomputed when its entity's symbol cache or preferred size
                    // cache is being cleared.
                    bool shouldWeBuildNewNodeSizes = clearSymbolCache.Contains(nodeViewModel.NodeSetUri) || entityPreferredSizeCacheToClear.Contains(nodeViewModel.NodeSetUri);
                    (string, long) symbolKey = default;
                    string nodeLabel = null;

                    if (needTempNodesToProcessUpdate && shouldWeBuildNewNodeSizes)
                    {
                        if (!dictLinkChartEntity2LookUpLongTempNodes.TryGetValue(nodeViewModel.NodeSetUri, out var entityTempNodes))
                        {
                            allTempNodes.TryGetValue(nodeViewModel.NodeSetUri, out var tempNodes);
                            entityTempNodes = (tempNodes.Item1, tempNodes.Item2.ToLookup(x => (x.OID, x.Key)));
                            dictLinkChartEntity2LookUpLongTempNodes.Add(nodeViewModel.NodeSetUri, entityTempNodes);
                        }

                        var entityDetails = entityTempNodes.Details;
                        var tempNode = entityTempNodes.TempNodes[(nodeViewModel.Oid, nodeViewModel.Key)].FirstOrDefault();
                        // A negative FullNameIndex means the node has no label name, so the label
                        // becomes null.
                        nodeLabel = tempNode.FullNameIndex >= 0L ? entityDetails.LabelNames[tempNode.FullNameIndex] : null;
                        // Nodes with the same source map and symbol index share a key. For
                        // example, 50 nodes of one entity with symbol index 3 cause a single
                        // GetPreviewImagesFromNativeObject call.
                        symbolKey = (entityDetails.EntitySourceMapUri, tempNode.SymbolIndex);
                        if (!symbolImageSources.ContainsKey(symbolKey))
                        {
                            var imageSourceItem = await LinkChartService.yFilesService.GetPreviewImagesFromNativeObject(tempNode, entityDetails);
                            symbolImageSources.Add(symbolKey, imageSourceItem);
                        }
                    }

                    var nodePropertyChanges = new Dictionary<LinkChartEntityProperty, object>();
                    foreach (var change in currentPropertyChanges)
                    {
                        // For a label field change, the node gets its own label text resolved from
                        // the temp node rather than the field name stored for the entity.
                        if (change.Key == LinkChartEntityProperty.LabelFieldName)
                            nodePropertyChanges.Add(change.Key, nodeLabel);
                        else
                            nodePropertyChanges.Add(change.Key, change.Value);
                    }

                    // When the temp node block was skipped, symbolKey keeps its default value, so
                    // default is passed unless an image is cached under that key.
                    nodeViewModel.SetProperties(nodePropertyChanges, symbolImageSources.TryGetValue(symbolKey, out var imageSource) ? imageSource : default);
                    if (shouldWeBuildNewNodeSizes)
                        entityNodePreferredSizeToUpdate.Add((node, nodeViewModel));
                }
            });

            // The cached preferred sizes are cleared after the node properties are set and before
            // sizes are recomputed, so the recomputation does not reuse stale sizes.
            if (entityPreferredSizeCacheToClear.Any())
                ClearDisplayLabelNodePreferredSizeCache(LinkChartUri, entityPreferredSizeCacheToClear);

            // Recomputing sizes and updating links on the map are both skipped in test mode.
            if (entityNodePreferredSizeToUpdate.Any() && !FrameworkApplication.TestMode)
                await UpdateNodePreferredSizeAndApply(LinkChartUri, entityNodePreferredSizeToUpdate, _cancelableProgressorSource);

            if (entityLinksOnMapUpdate.Any() && !FrameworkApplication.TestMode)
                await UpdateShowLinksOnMapAsync();
        }

        /// <summary>
        /// Returns true only when the rebuild was triggered. It returns false when the module, its
        /// mapping or this link chart's entry is missing.
        /// </summary>
        internal bool CheckAndRebuildBackingFieldCollection(string linkChartUri, List<(string, string)> layersAndFieldNames)
        {
            if (LinkChartModule.Instance?.LinkChart2LayerUri2BackingFieldNames == null)
                return false;

            if (!LinkChartModule.Instance.LinkChart2LayerUri2BackingFieldNames.TryGetValue(linkChartUri, out var layerUri2BackingFieldNames))
                return false;

            bool needsRebuild = false;
            // Layers that are not in the mapping are ignored. Blank field names never trigger a
            // rebuild.
            for (int i = 0; i < layersAndFieldNames.Count; i++)
            {
                var (layerUri, fieldName) = layersAndFieldNames[i];
                if (layerUri2BackingFieldNames.ContainsKey(layerUri))
                {
                    var backingFieldNames = layerUri2BackingFieldNames[layerUri];
                    // The first field not found among its layer's backing field names ends the
                    // scan. For example, pairs (A,"Name") and (A,"City") against backing names
                    // {"Name"} stop at "City" and trigger one rebuild.
                    if (!string.IsNullOrWhiteSpace(fieldName) && !backingFieldNames.Contains(fieldName))
                    {
                        needsRebuild = true;
                        break;
                    }
                }
            }

            if (needsRebuild)
                LinkChartService.yFilesService.HandleRebuildOfLinkChartLayerUri2BackingFieldNames(LinkChartMapping);

            return needsRebuild;
        }

        /// <summary>
        /// Properties and Relationships are paired by index. Each change is sorted into a label
        /// style bucket, a label text bucket or an edge style bucket, and changes of any other kind
        /// are ignored.
        /// </summary>
        internal void OnLinkChartRelationshipPropertiesChangedEvent(LinkChartRelationshipPropertiesChangedEventArgs args)
        {
            if (args?.LinkCharts == null || !args.LinkCharts.ContainsUri(LinkChartUri))
                return;

            var relationshipsWithLabelStyleUpdates = new List<string>();
            var relationshipsWithLabelingTextUpdates = new List<string>();
            var relationshipsWithStyleUpdates = new List<string>();

            for (int i = 0; i < args.Properties.Count; i++)
            {
                var relationshipId = args.Relationships[i].ID;
                switch (args.Properties[i])
                {
                    case LinkChartRelationshipProperty.LabelingInfo_ShowLabels:
                    case LinkChartRelationshipProperty.LabelingInfo_FontColor:
                    case LinkChartRelationshipProperty.LabelingInfo_BackgroundColor:
                    case LinkChartRelationshipProperty.LabelingInfo_FontFamilyName:
                    case LinkChartRelationshipProperty.LabelingInfo_FontStyleName:
                    case LinkChartRelationshipProperty.LabelingInfo_FontType:
                    case LinkChartRelationshipProperty.LabelingInfo_FontSize:
                    case LinkChartRelationshipProperty.LabelingInfo_LabelPlacement:
                        relationshipsWithLabelStyleUpdates.Add(relationshipId);
                        break;
                    case LinkChartRelationshipProperty.LabelingInfo_DefaultLabel:
                        relationshipsWithLabelingTextUpdates.Add(relationshipId);
                        break;
                    case LinkChartRelationshipProperty.DrawingInfo_LinkColor:
                    case LinkChartRelationshipProperty.DrawingInfo_LinkWidth:
                    case LinkChartRelationshipProperty.DrawingInfo_ShowDirection:
                    case LinkChartRelationshipProperty.DrawingInfo_LinkDashStyle:
                        relationshipsWithStyleUpdates.Add(relationshipId);
                        break;
                }
            }

            // The style set is rebuilt first, and only then are the new styles applied to the
            // edges of the combined, deduplicated relationship IDs on the UI thread.
            if (relationshipsWithStyleUpdates.Count > 0 || relationshipsWithLabelStyleUpdates.Count > 0)
            {
                RebuildGraphEdgeAndLabelStyles();
                var joined = relationshipsWithStyleUpdates.Concat(relationshipsWithLabelStyleUpdates).Distinct().ToList();
                ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
                {
                    LinkChartService.yFilesService.UpdateEdgeAndEdgeLabelStyles(FullGraph, CurrentLinkChartEdgeStyles, false, joined);
                    // While the draw-link tool is active, its edge style is set again for the
                    // current link set so that newly drawn links pick up the rebuilt styles.
                    if (DrawLinkToolEnabled)
                    {
                        SetEdgeStyleWithLinkSetUri(LinkChartUri, CurrentLinkSetUri);
                    }
                });
            }

            if (relationshipsWithLabelingTextUpdates.Count > 0)
            {
                // Distinct here compares relationship objects, not IDs.
                var relationshipsToUpdate = args.Relationships
                    .Where(x => relationshipsWithLabelingTextUpdates.Contains(x.ID))
                    .Distinct()
                    .ToList();
                ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
                {
                    LinkChartService.yFilesService.UpdateEdgeLabels(FullGraph, relationshipsToUpdate, CurrentLinkChartEdgeStyles);
                });
            }

            // The relationship state is refreshed for every event that concerns this link chart,
            // even when no property matched a bucket.
            UpdateLinkChartRelationshipState();
            // Links on the map are refreshed, without awaiting, only for drawing style changes;
            // label changes do not trigger it.
            if (relationshipsWithStyleUpdates.Count > 0)
            {
                ProHelper.NonAwaitCall(UpdateShowLinksOnMapAsync());
            }
        }

        private void OnLinkChartFilterGroupsAddedEvent(LinkChartFilterGroupsAddedEventArgs args)
        {
        }

        private void OnLinkChartFilterGroupsRemovedEvent(LinkChartFilterGroupsRemovedEventArgs args)
        {
        }

        private void OnLinkChartFilterGroupPropertiesChangedEvent(LinkChartFilterGroupPropertiesChangedEventArgs args)
        {
        }

        private void OnLinkChartFilterPropertiesChangedEvent(LinkChartFilterPropertiesChangedEventArgs args)
        {
        }

        private void OnLinkChartFiltersAddedEvent(LinkChartFiltersAddedEventArgs args)
        {
        }

        private void OnLinkChartFiltersRemovedEvent(LinkChartFiltersRemovedEventArgs args)
        {
        }

        #endregion
    }

    #endregion
}
