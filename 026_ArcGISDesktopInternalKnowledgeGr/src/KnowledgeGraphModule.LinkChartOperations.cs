using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using KnowledgeLinkChartLayoutAlgorithm = ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        public Task<FindPathsResult> FindPathsAsync(
            LinkChart linkChart,
            FindPathsStats stats,
            PathsEntitiesAndRelationshipsInternal? precomputedEntitiesAndRelationships,
            KnowledgeGraphLayer knowledgeGraphLayer,
            string cmdName,
            string cmdProgressMsg,
            string cmdCancelMsg = null,
            string cmdErrorMsg = null,
            CancelableProgressorSource cps = null,
            bool createdNewLinkChart = false,
            AllPaths foundPaths = default,
            long progressKey = 0,
            PathsEntitiesAndRelationshipsInternal entitiesAndRelationships = default)
        {
            bool canUseOriginsAsTreeRoots = MayAssignOriginsAsRootTreeNodes(linkChart);
            AllPaths? preview = null;

            return Utilities.QueuedTaskHandlerThrowIfErrored(() =>
                {
                    if (linkChart != null)
                    {
                        UpdateLinkChartKGLSublayers(knowledgeGraphLayer);

                        if(createdNewLinkChart && canUseOriginsAsTreeRoots)
                        {
                            try
                            {
                                linkChart.ActiveLayout.Algorithm = KnowledgeLinkChartLayoutAlgorithm.BFS;
                                var lcLayoutParameters = LinkChartLayouts.Values.FirstOrDefault(ll => ll.LayoutAlgorithm == linkChart.ActiveLayout.Algorithm);
                                if(lcLayoutParameters != null)
                                {
                                    if(!lcLayoutParameters.Parameters.IsEmpty())
                                    {
                                        var sPropertySet = PropertySet.ToPropertySet(lcLayoutParameters.Parameters);
                                        linkChart.LayoutParameters = CartoXSerializer.SerializeObject(sPropertySet);
                                    }
                                    else
                                    {
                                        linkChart.LayoutParameters = "";
                                    }
                                    ActiveLinkChartLayout = lcLayoutParameters;
                                }
                            }
                            catch(Exception ex)
                            {
                                //Swallow
                            }
                        }

                        List<MapMember> inputSelection = EnumerateEditableMapMembers(knowledgeGraphLayer)
                            .Cast<Layer>()
                            .Select(layer => (MapMember)(layer as FeatureLayer))
                            .ToList();

                        (cps?.Progressor)?.ThrowOperationCanceledExceptionIfCanceled();

                        long[] linkChartOids = null;
                        bool topologyChanged = false;
                        LayoutExtents layoutExtents = LayoutExtents.MkEmpty();
                        var operation = new EditOperation
                        {
                            Name = cmdName,
                            ProgressMessage = cmdProgressMsg,
                            CancelMessage = cmdCancelMsg,
                            ErrorMessage = cmdErrorMsg,
                            SelectModifiedFeatures = false,
                            SelectNewFeatures = false
                        };

                        //Apply results to link chart and visible graph.
                        EditingModuleInternal.AddCallback(operation, () =>
                        {
                            var linkChartRef = linkChart.ToLinkChartStruct();
                            KnowledgeLinkChartService.AddPathsToLinkChart(progressKey,
                                ref linkChartRef, entitiesAndRelationships,
                                createdNewLinkChart && canUseOriginsAsTreeRoots,
                                out linkChartOids, out layoutExtents, out topologyChanged);
                            return new Tuple<bool, string>(true, string.Empty);
                        },
                            inputSelection, null);

                        var newLCLayoutOperation = operation;

                        if(createdNewLinkChart)
                        {
                            bool success = operation.Execute();

                            ThrowIfErrored(newLCLayoutOperation);
                            if(!success)
                            {
                                throw new Exception("Unexpected Error of Edit Operation");
                            }

                            newLCLayoutOperation = operation.CreateChainedOperation();

                            // Create a Chain Operation to apply a Link Chart Layout algorithm based on the contents of the Link Chart
                            EditingModuleInternal.AddCallback(newLCLayoutOperation, () =>
                            {
                                if(canUseOriginsAsTreeRoots)
                                {
                                    linkChart.SetRootNodes(linkChartOids);
                                }
                                var linkChartRef = linkChart.ToLinkChartStruct();
                                KnowledgeLinkChartService.ApplyLayout(ref linkChartRef, [], out layoutExtents);

                                return new Tuple<bool, string>(true, string.Empty);
                            },
                                inputSelection, null);
                        }

                        newLCLayoutOperation.SetOnRedone(() => MayNotifyTopologyChanged(topologyChanged, true, linkChart));
                        newLCLayoutOperation.SetOnUndone(() => MayNotifyTopologyChanged(topologyChanged, true, linkChart));

                        bool executed = newLCLayoutOperation.Execute();

                        ThrowIfErrored(newLCLayoutOperation);
                        if(!executed)
                        {
                            throw new Exception("Unexpected Error of Edit Operation");
                        }

                        MayNotifyTopologyChanged(topologyChanged, false, linkChart);

                        if (createdNewLinkChart)
                        {
                            if (canUseOriginsAsTreeRoots)
                            {
                                SetLinkChartRootNodes(knowledgeGraphLayer, true, linkChartOids);

                                try
                                {
                                    KnowledgeLinkChartService.UpdateLinkChartLayoutCIM(linkChart.ToLinkChartStruct());
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        else
                        {
                            var linkChartRef = linkChart.ToLinkChartStruct();
                            KnowledgeLinkChartService.SelectFromOIDs(ref linkChartRef, linkChartOids);
                        }

                        HandleZoom(knowledgeGraphLayer?.Map, layoutExtents, false);
                    }

                    if (!precomputedEntitiesAndRelationships.HasValue && !stats.HasPaths())
                    {
                        return FindPathsResult.WarningNoOp;
                    }

                    if (precomputedEntitiesAndRelationships == null)
                    {
                        preview = foundPaths;
                    }

                    return FindPathsResult.Success;
                }, cancellationTokenSource: cps
            );
        }

        public async Task UpdateLinkChartLayoutAsync(
            LinkChart linkChart,
            UpdateLayoutAlgorithmOperation updateLayoutAlgoOp,
            Map map,
            KnowledgeLinkChartLayoutAlgorithm newLayout,
            KnowledgeGraphLayer knowledgeGraphLayer,
            Action zoomToAllContentCallback)
        {
            var result = updateLayoutAlgoOp.InternalRedoAsync();

            await result;

            UpdateActiveLayout(linkChart, true);

            KnowledgeLinkChartLayoutChangedEvent.Publish(new KnowledgeLinkChartLayoutChangedEventArgs(linkChart.Name,
                map != null ? map.URI : string.Empty, newLayout));

            await
                QueuedTask.Run(() =>
                {
                    var linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.UpdateChronoLayoutOverlays(ref linkChartRef);
                });

            IList<MapViewInternal> mapViews = MappingInternal?.GetMapViews(map);
            mapViews?.ForEach(mapView => mapView.ZoomToLayer(knowledgeGraphLayer));
        }

        public async Task UpdateLinkChartLayoutUndoAsync(
            LinkChart linkChart,
            UpdateLayoutAlgorithmOperation updateLayoutAlgoOp,
            Map map,
            KnowledgeLinkChartLayoutAlgorithm newLayout,
            KnowledgeGraphLayer knowledgeGraphLayer,
            Action zoomToAllContentCallback)
        {
            var result = updateLayoutAlgoOp.InternalUndoAsync();

            await result;

            UpdateActiveLayout(linkChart, true);

            KnowledgeLinkChartLayoutChangedEvent.Publish(new KnowledgeLinkChartLayoutChangedEventArgs(linkChart.Name,
                map != null ? map.URI : string.Empty, newLayout));

            await
                QueuedTask.Run(() =>
                {
                    var linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.UpdateChronoLayoutOverlays(ref linkChartRef);
                });

            IList<MapViewInternal> mapViews = MappingInternal?.GetMapViews(map);
            mapViews?.ForEach(mapView => mapView.ZoomToLayer(knowledgeGraphLayer));
        }

        public Task<Tuple<bool, string>> CollapseAllRelationshipsAsync(LinkChart linkChart)
        {
            return QueuedTask.Run(() =>
            {
                var linkChartRef = linkChart.ToLinkChartStruct();
                KnowledgeLinkChartService.CollapseAllRelationships(ref linkChartRef);
                return new Tuple<bool, string>(true, string.Empty);
            });
        }

        public Task<Tuple<bool, string>> UncollapseAllRelationshipsAsync(LinkChart linkChart)
        {
            return QueuedTask.Run(() =>
            {
                var linkChartRef = linkChart.ToLinkChartStruct();
                KnowledgeLinkChartService.UncollapseAllRelationships(ref linkChartRef);
                return new Tuple<bool, string>(true, string.Empty);
            });
        }

        public Task<Tuple<AddSelectedNodesResult, long[]>> AddSelectedNodesAsync(
            LinkChartTopologyOperation linkChartOperation,
            LinkChart linkChart,
            long[] inputSelection,
            string label,
            string displayNameProperty,
            string cmdName = null,
            CancelableProgressorSource cps = null)
        {
            long[] outputSelection = null;
            bool topologyChanged = false;
            var operation = new EditOperation
            {
                Name = cmdName,
                ProgressMessage = ""
            };
            return Utilities.QueuedTaskHandlerThrowIfErrored(() =>
            {
                EditingModuleInternal.AddCallback(operation, () =>
                {
                    if(displayNameProperty == null)
                    {
                        displayNameProperty = "";
                    }
                    var linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.ApplyTopologyOperation(
                        ref linkChartRef, linkChartOperation, inputSelection, label, displayNameProperty,
                        out outputSelection,
                        out topologyChanged);
                    return new Tuple<bool, string>(true, string.Empty);
                }, null, null);

                operation.Execute();
                ThrowIfErrored(operation);

#if DEBUG
                Trace.WriteLine($"{nameof(AddSelectedNodesAsync)}: Successfully executed the {linkChartOperation} with label \"{label}\" and display name property \"{displayNameProperty}\"");
#endif
                LayoutExtents createLayoutExtents = LayoutExtents.MkEmpty();
                var chained = operation.CreateChainedOperation();
                EditingModuleInternal.AddCallback(chained, () =>
                {
                    var linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.ApplyLayout(ref linkChartRef, [], out createLayoutExtents);
                    return new Tuple<bool, string>(true, string.Empty);
                }, null, null);

                chained.Execute();
                ThrowIfErrored(chained);

                LayoutExtents layoutExtents = LayoutExtents.MkEmpty();
                var chained2 = chained.CreateChainedOperation();
                EditingModuleInternal.AddCallback(chained2, () =>
                {
                    var linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.ApplyLayout(ref linkChartRef, outputSelection, out layoutExtents);
                    return new Tuple<bool, string>(true, string.Empty);
                }, null, null);
                chained2.SetOnRedone(() => MayNotifyTopologyChanged(topologyChanged, true, linkChart));
                chained2.SetOnUndone(() => MayNotifyTopologyChanged(topologyChanged, true, linkChart));
                chained2.Execute();
                ThrowIfErrored(chained2);

                MayNotifyTopologyChanged(topologyChanged, false, linkChart);

#if DEBUG
                Trace.WriteLine($"{nameof(AddSelectedNodesAsync)}: Successfully updated all the selected layouts");
#endif
                return new Tuple<AddSelectedNodesResult, long[]>(AddSelectedNodesResult.Success, outputSelection);
            }, cancellationTokenSource: cps);
        }
    }
}
