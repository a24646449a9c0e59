/*
 * Carries out link chart actions for the knowledge graph module: resizing symbols and labels with
 * their undo steps merged, adding a basemap, zooming views after a layout, and running expand and
 * find-paths commands inside progress dialogs that refresh the data model. The filtered find-paths
 * methods build on each other: DoFilteredFindPathAsync opens the dialog and progressor,
 * DoFilteredFindPathAsyncUsingProgressor queries the layer and turns the result into
 * FindPathsStats, an error text and an optional preview, and dialogs report empty searches.
 * Progress keys map numbers to progressors in a dictionary shared under one lock. Path results can
 * also be written to a text file for inspection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge.Analytics;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// Applies one symbol or label size step to each editable feature layer in scope. It then
        /// folds the undo operations that step created into a single composite, so one Undo reverts
        /// the whole action. The scope is the flattened layer list of the whole map when nothing is
        /// selected in the TOC or exactly one knowledge graph layer is selected; otherwise it is
        /// only the selected layers.
        /// </summary>
        private void ChangeLinkChartSymbol(SymbolActionOnLinkChart action)
        {
            // Matches every operation, so FindUndoOperations returns the whole undo list for
            // counting before and after the changes.
            bool AllOperations(Operation op)
            {
                return true;
            }

            // Symbol actions pass a scale factor and text actions pass a signed step of one. The
            // two factors are reciprocals (5/4 × 4/5 = 1). Any other action keeps the value 1.
            double value = 1;

            switch (action)
            {
                case SymbolActionOnLinkChart.IncreaseSymbolSize:
                    value = 5d / 4d;
                    break;
                case SymbolActionOnLinkChart.DecreaseSymbolSize:
                    value = 4d / 5d;
                    break;
                case SymbolActionOnLinkChart.IncreaseTextSize:
                    value = 1;
                    break;
                case SymbolActionOnLinkChart.DecreaseTextSize:
                    value = -1;
                    break;
                default:
                    break;
            }

            // Without an active view there is no TOC scope and nothing to redraw, so nothing is
            // changed.
            if (MapView.Active == null)
            {
                return;
            }

            IList<Layer> Layers = new List<Layer>();
            // The first test counts only knowledge graph layers, so a selection of one knowledge
            // graph layer plus other kinds of layer still widens the scope to the whole map.
            if (MappingInternal.ActiveTOC.SelectedLayers.OfType<KnowledgeGraphLayer>().Count() == 1 ||
                MappingInternal.ActiveTOC.SelectedLayers.Count() == 0)
            {
                foreach (Layer layer in MapView.Active.Map?.GetLayersAsFlattenedList())
                {
                    Layers.Add(layer);
                }
            }
            else
            {
                foreach (Layer layer in MappingInternal.ActiveTOC.SelectedLayers)
                {
                    Layers.Add(layer);
                }
            }

            // An empty map or selection ends here, before First() is called on the list.
            if (Utilities.IsEmpty(Layers))
            {
                return;
            }

            // The undo manager comes from the first layer's map. Its operation count before the
            // loop is the baseline used to tell which operations the resizing added.
            var undoManager = Layers.First()?.Map?.OperationManager;
            int preOperationUndoCount = undoManager?.FindUndoOperations(AllOperations)?.Count ?? 0;

            foreach (var layer in Layers)
            {
                if (layer is FeatureLayer featureLayerToChangeSymbol)
                {
                    // Layers that fail IsEditable are skipped without notice and add no undo
                    // operation.
                    if (!IsEditable(featureLayerToChangeSymbol))
                    {
                        continue;
                    }
                    switch (action)
                    {
                        case SymbolActionOnLinkChart.IncreaseSymbolSize:
                        case SymbolActionOnLinkChart.DecreaseSymbolSize:
                            ChangeLinkChartSymbolSize(featureLayerToChangeSymbol, value);
                            break;
                        case SymbolActionOnLinkChart.IncreaseTextSize:
                        case SymbolActionOnLinkChart.DecreaseTextSize:
                            ChangeLinkCharLabelSize(featureLayerToChangeSymbol, value);
                            break;
                    }
                }
            }

            IReadOnlyList<Operation> allOperations = undoManager?.FindUndoOperations(AllOperations);
            // This is the number of operations the loop pushed; for example, 7 before and 10 after
            // gives 3 to merge. With 0 or 1 new operation nothing is merged.
            int postOperationUndoCount = (allOperations?.Count ?? 0) - preOperationUndoCount;
            if (postOperationUndoCount > 1)
            {
                // Caption for the composite: the renderer text with "*" as its argument for size
                // changes, or the labeling text with empty arguments for text changes.
                var onlyLinkLayerRendererText = "";
                switch (action)
                {
                    case SymbolActionOnLinkChart.IncreaseSymbolSize:
                    case SymbolActionOnLinkChart.DecreaseSymbolSize:
                        onlyLinkLayerRendererText = String.Format(ArcGIS.Desktop.Internal.Mapping.LocalResources.OperationsRes.UpdateLayerRenderer, "*");
                        break;
                    case SymbolActionOnLinkChart.IncreaseTextSize:
                    case SymbolActionOnLinkChart.DecreaseTextSize:
                        onlyLinkLayerRendererText = String.Format(ArcGIS.Desktop.Internal.Mapping.LocalResources.OperationsRes.LabelingTextSymbol, "", "");
                        break;
                }
                var preAndPost = new List<Operation>();
                // The first postOperationUndoCount entries of the returned list are treated as the
                // new ones. Inserting each at index 0 reverses their order in preAndPost; each is
                // removed from the undo list and re-added inside one composite.
                foreach (var operation in allOperations?.Take(postOperationUndoCount))
                {
                    preAndPost.Insert(0, operation);
                    undoManager.RemoveUndoOperation(operation);
                }
                var compositeOperation = new CompositeOperation(preAndPost, onlyLinkLayerRendererText, "");
                undoManager.AddUndoOperation(compositeOperation);
            }

            // A forced redraw makes the new sizes visible at once.
            MapView.Active.Redraw(true);
        }

        /// <summary>
        /// Acts only when switching to a geographic layout, and only if the map has no basemap
        /// layers yet; then the default basemap is added. A null map or any other switch leaves the
        /// map unchanged.
        /// </summary>
        private void UpdateBasemap(Map linkChartMap, bool switchingToGeographic)
        {
            if (linkChartMap == null)
            {
                // Nothing to do.
                return;
            }

            if (!switchingToGeographic)
            {
                return;
            }

            if (!linkChartMap.GetBasemapLayers().Any())
            {
                SetLinkChartDefaultBasemapLayer(linkChartMap);
            }

            return;
        }

        /// <summary>
        /// Adjusts every view of the map after a layout. With no user-fixed nodes, all views go to
        /// the full layout extent. Otherwise each view only grows to include the nodes that moved,
        /// so a viewport that already covers them is kept as it is.
        /// </summary>
        internal void HandleZoom(Map map, LayoutExtents extents, bool requiresMapInvalidation = false)
        {
            if (map == null)
            {
                return;
            }
            IList<MapViewInternal> MapViews = MappingInternal?.GetMapViews(map);
            if (MapViews == null)
            {
                return;
            }

            // A count of zero fixed nodes from the user makes the full layout extent the target
            // for every view.
            if (extents.countFixedNodesDueToUser == 0)
            {
                var wantedEnvelope = extents.fullExtent.getEnvelope();
                foreach (MapViewInternal mapView in MapViews)
                {
                    // When the map must be invalidated, the extent is posted as XML after
                    // invalidation instead of running an immediate zoom.
                    if (requiresMapInvalidation)
                    {
                        mapView.InvalidateMap();
                        mapView.PostChangeExtent(wantedEnvelope.ToXml());
                    }
                    else
                    {
                        mapView.ExecuteZoomToGeometry(wantedEnvelope);
                    }
                }
            }
            else
            {
                foreach (MapViewInternal mapView in MapViews)
                {
                    if (mapView.Extent != null)
                    {
                        Envelope currentEnvelope = mapView.Extent;
                        // Make sure the viewport grows to hold the moved nodes.
                        var wantedEnvelope = extents.movedExtent.getEnvelope().Union(currentEnvelope);
                        // A view whose extent already holds the moved nodes is left untouched,
                        // because the union then equals the current envelope.
                        if (!currentEnvelope.IsEqual(wantedEnvelope))
                        {
                            if (requiresMapInvalidation)
                            {
                                mapView.InvalidateMap();
                                mapView.PostChangeExtent(wantedEnvelope.ToXml());
                            }
                            else
                            {
                                // The animation length depends on how much the view grows. The
                                // ratio r of the smaller area to the larger gives min(1, 1.5 − r)
                                // seconds. For example, doubling the area gives r = 0.5 and 1 s;
                                // growing from 100 to 110 gives r ≈ 0.91 and about 0.59 s; a
                                // zero-area target keeps r = 1 and 0.5 s.
                                double areaRatio = 1;
                                if (wantedEnvelope.Area != 0)
                                {
                                    areaRatio = currentEnvelope.Area / wantedEnvelope.Area;
                                }
                                if (areaRatio > 1)
                                {
                                    // Inverting keeps r in (0, 1] whichever envelope is larger, so
                                    // the duration never goes below 0.5 s.
                                    areaRatio = 1 / areaRatio;
                                }
                                double durationInSeconds = Math.Min(1, 1.5 - areaRatio);
                                mapView.ExecuteZoomToGeometry(wantedEnvelope, TimeSpan.FromSeconds(durationInSeconds));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the dialog title and messages for the expansion kind, then runs
        /// ExpandLinkChartAsyncUsingProgressor through RunCommandWithAutoRefreshDataModel. Any kind
        /// not listed gets the select-between texts. Only a WarningNoOp result produces a dialog,
        /// an information box with the no-op text.
        /// </summary>
        private async Task ExpandLinkChartAsync(List<string> relationshipTypeNames, ExpansionKind kind)
        {
            string cmdName;
            string cmdProgressMsg;
            string cmdCancelMsg;
            string cmdErrorMsg;
            string cmdNoopMsg;

            switch (kind)
            {
                case ExpansionKind.Connect:
                    cmdName = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ConnectLinkChartTitle;
                    cmdNoopMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ConnectLinkChartNoop;
                    cmdProgressMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressConnectingLinkChart;
                    cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelConnectLinkChart;
                    cmdErrorMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ErrorConnectLinkChart;
                    break;
                case ExpansionKind.Expand:
                    cmdName = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ExpandLinkChartTitle;
                    cmdNoopMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ExpandLinkChartNoop;
                    cmdProgressMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressExpandingLinkChart;
                    cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelExpandLinkChart;
                    cmdErrorMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ErrorExpandLinkChart;
                    break;
                case ExpansionKind.FindBetween:
                    cmdName = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindBetweenLinkChartTitle;
                    cmdNoopMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindBetweenLinkChartNoop;
                    cmdProgressMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressFindBetweenLinkChart;
                    cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelFindBetweenLinkChart;
                    cmdErrorMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ErrorFindBetweenLinkChart;
                    break;
                default:
                    cmdName = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.SelectBetweenLinkChartTitle;
                    cmdNoopMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.SelectBetweenLinkChartNoop;
                    cmdProgressMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressSelectBetweenLinkChart;
                    cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelSelectBetweenLinkChart;
                    cmdErrorMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ErrorSelectBetweenLinkChart;
                    break;
            }

            var expansionResult = await RunCommandWithAutoRefreshDataModel(
                cmdName,
                cmdProgressMsg,
                cmdCancelMsg,
                cmdNoopMsg,
                cps => ExpandLinkChartAsyncUsingProgressor(cps, relationshipTypeNames, kind));

            switch (expansionResult)
            {
                case ExpansionResult.WarningNoOp:
                    ShowModalInfo(cmdName, cmdNoopMsg);
                    break;
                default:
                    break;
            }
        }

        #region Progress key generation

        /// <summary>
        /// Generates a new unique progressKey and associates it with a given CancelableProgressor.
        /// </summary>
        public long CreateProgressKey(CancelableProgressor cancelableProgressor)
        {
            // The key is taken and registered under _updatersLock, so concurrent callers get
            // distinct, increasing keys and never write the dictionary at the same time. The
            // post-increment hands out the current value: if _nextUpdatersKey is 7, this caller
            // gets 7 and the next one gets 8.
            long result;
            lock (_updatersLock)
            {
                result = _nextUpdatersKey++;
                _updaters[result] = cancelableProgressor;
            }
            return result;
        }

        /// <summary>
        /// Deletes a progressKey from the internal dictionary.
        /// </summary>
        private void DeleteProgressKey(long progressKey)
        {
            // Uses the same lock as CreateProgressKey, so a removal cannot interleave with a
            // registration.
            lock (_updatersLock)
            {
                _updaters.Remove(progressKey);
            }
        }

        #endregion

        /// <summary>
        /// Outcome of a find-paths run. Success passes without a dialog, and the callers below map
        /// each warning to its own dialog.
        /// </summary>
        public enum FindPathsResult
        {
            Success,
            WarningNoOp,
            WarningSelectionTooSmall,
            WarningInputTooBig
        };

        public partial class FindPathsStats
        {
            public FindPathsStats() { }
            /// <summary>
            /// Counts come in pairs of a known value and a flag. The filtered run treats a zero
            /// pathsCountSure as "no paths" only when pathsCountCanBeFurther is false, so the flag
            /// marks that more may exist beyond the known count.
            /// </summary>
            public ulong pathsCountSure;
            public bool pathsCountCanBeFurther;
            public ulong entitiesCountSure;
            public bool entitiesCountCanBeFurther;
            public ulong edgelessEntitiesCountSure;
            public bool edgelessEntitiesCountCanBeFurther;
            /// <summary>
            /// The filtered find-paths method fills this from edgelessEntitiesCountSure.
            /// </summary>
            public ulong edgelessEntitiesEndIndex;
            public ulong relationshipsCountSure;
            public bool relationshipsCountCanBeFurther;
            public ulong relationshipsGroupsCountSure;
            public bool relationshipsGroupsCountCanBeFurther;
            public ulong relationshipsGroupsUIDsCountSure;
            public bool relationshipsGroupsUIDsCountCanBeFurther;
            /// <summary>
            /// Stays null unless the query supplies a reason for an empty result;
            /// MsgFFPNoPathExplanation turns it into text.
            /// </summary>
            public System.Nullable<FFPNoPathExplanation> noPathExplanation = default;
        }

        /// <summary>
        /// Runs the unfiltered find-paths command with its own dialog texts. Stats are set through
        /// the out parameter of DoFindPathAsyncUsingProgressor and are returned whatever the
        /// result, after any warning dialog. In test mode the input-too-big warning is not shown.
        /// </summary>
        private async Task<FindPathsStats> DoFindPathAsync(KnowledgeGraphLayer knowledgeGraphLayer)
        {
            string cmdName = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathTitle;
            string cmdNoopMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop;
            string cmdProgressMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressFindingPath;
            string cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelFindPath;
            string cmdErrorMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ErrorFindPath;

            FindPathsStats stats = null;

            var findPathsResult = await RunCommandWithAutoRefreshDataModel(
                cmdName,
                cmdProgressMsg,
                cmdCancelMsg,
                cmdNoopMsg,
                cps => DoFindPathAsyncUsingProgressor(cps, knowledgeGraphLayer, out stats));

            switch (findPathsResult)
            {
                case FindPathsResult.WarningNoOp:
                    ShowModalInfo(cmdName, cmdNoopMsg);
                    break;
                case FindPathsResult.WarningSelectionTooSmall:
                    ShowModalWarning(cmdName, ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathWarnAtLeast2EntitiesSelection);
                    break;
                case FindPathsResult.WarningInputTooBig:
                    if (!FrameworkApplication.TestMode)
                    {
                        ShowModalWarning(cmdName, ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathInputTooBig);
                    }
                    break;
                default:
                    break;
            }
            return stats;
        }

        /// <summary>
        /// Owns the progress dialog and its cancelable source for one filtered run and disposes
        /// both once the inner method completes. Passing a preview switches the progress text to
        /// adding paths and hands the preview on as a struct, which sends the inner method down its
        /// precomputed branch.
        /// </summary>
        private async Task<(FindPathsStats, string, AllPaths? preview)> DoFilteredFindPathAsync(LinkChart linkChart, KnowledgeGraphLayer knowledgeGraphLayer, string serviceURI, string linkChartMapPathForStyle,
            CIMFilteredFindPathsConfiguration ffpConfig,
            bool canUseOriginsAsTreeRoots,
            bool previewOnly,
            ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview.PreviewInfo preview = null)
        {
            string cmdProgressMsg = preview == null
                ? ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressFindingPath
                : ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressAddingPaths;
            string cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelFindPath;
            using (ProgressDialog progressDialog = new ProgressDialog(cmdProgressMsg, cmdCancelMsg, true))
            using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDialog))
            {
                PathsEntitiesAndRelationshipsInternal? previewAsStruct = preview?.ToPathsEntitiesAndRelationships();
                return await DoFilteredFindPathAsyncUsingProgressor(
                    progressDialog,
                    cps,
                    linkChart,
                    knowledgeGraphLayer,
                    serviceURI,
                    linkChartMapPathForStyle,
                    ffpConfig,
                    canUseOriginsAsTreeRoots,
                    previewOnly,
                    previewAsStruct);
            }
        }

        /// <summary>
        /// Turns query errors into one message, checked in a fixed order: filter syntax first, then
        /// a configuration that is too complex, then event time data. It returns null when none
        /// applies, which lets the caller go on to read the output. An unknown event error code
        /// falls back to the punctual-event text, and a missing type name or UID is formatted as an
        /// empty string.
        /// </summary>
        public static string ConstructErrorMessage(FindPathsErrors err)
        {
            if (!String.IsNullOrEmpty(err.propertyFilterSyntaxErrorMessage))
            {
                return err.propertyFilterSyntaxErrorMessage;
            }
            else if (!String.IsNullOrEmpty(err.configurationTooComplexErrorMessage))
            {
                return err.configurationTooComplexErrorMessage;
            }
            else if (err.hasEventDataError)
            {
                var errorType = (EventDataError)err.eventDataErrorType;
                var timeErrorMessage = errorType switch
                {
                    EventDataError.PunctualEventHasNoTime => ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.TimeEventDataErrorMessage_PunctualEventHasNoTime,
                    EventDataError.DurativeEventHasNoTime => ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.TimeEventDataErrorMessage_DurativeEventHasNoTime,
                    EventDataError.DurativeEventHasOneMissingTime => ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.TimeEventDataErrorMessage_DurativeEventHasOneMissingTime,
                    EventDataError.DurativeEventHasSwappedTimes => ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.TimeEventDataErrorMessage_DurativeEventHasSwappedTimes,
                    _ => ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.TimeEventDataErrorMessage_PunctualEventHasNoTime
                };
                return string.Format(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.FullTimeEventDataErrorMessage,
                   timeErrorMessage,
                   err.eventDataErrorInstanceNamedType ?? "",
                   err.eventDataErrorInstanceUID ?? ""
                );
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Chooses the message shown when a filtered search found no path. No explanation,
        /// NoPathError, and ReachedMaxPathLength with a MaxPathLength of 0 all fall through to the
        /// default text. A nonzero limit is put into the message; for example, a limit of 6 gives
        /// the max-length text formatted with 6.
        /// </summary>
        private string MsgFFPNoPathExplanation(FFPNoPathExplanation? p, CIMFilteredFindPathsConfiguration ffpConfig)
        {
            if (p.HasValue)
            {
                switch (p.Value)
                {
                    case FFPNoPathExplanation.NoPathError:
                        break;
                    case FFPNoPathExplanation.AllOriginsAreExcluded:
                        return ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_AllOriginsAreExcluded;
                    case FFPNoPathExplanation.AllDestinationsAreExcluded:
                        return ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_AllDestinationsAreExcluded;
                    case FFPNoPathExplanation.AllOptionalWaypointsAreExcluded:
                        return ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_AllOptionalWaypointsAreExcluded;
                    case FFPNoPathExplanation.AtLeastOneMandatoryEntityWaypointIsExcluded:
                        return ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_AtLeastOneMandatoryEntityWaypointIsExcluded;
                    case FFPNoPathExplanation.AtLeastOneMandatoryRelationshipWaypointIsExcluded:
                        return ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_AtLeastOneMandatoryRelationshipWaypointIsExcluded;
                    case FFPNoPathExplanation.ReachedMaxPathLength:
                        if (ffpConfig.MaxPathLength != 0)
                        {
                            return String.Format(
                                ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_ReachedMaxPathLength,
                                ffpConfig.MaxPathLength);
                        }
                        break;
                }
            }
            return ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathNoop_Default;
        }

        /// <summary>
        /// Runs the filtered query inside RunWithAutoRefreshDataModel and returns stats, an error
        /// text, and a preview that is set only on runs given precomputed paths. Query errors and
        /// COM failures come back as Success with errorMessage set and stats null. A null query
        /// result comes back as Success with stats null and an empty message. errorMessage becomes
        /// null when ConstructErrorMessage finds no error.
        /// </summary>
        private async Task<(FindPathsStats stats, string errorMessage, AllPaths? preview)> DoFilteredFindPathAsyncUsingProgressor(
          ProgressDialog progressDialog,
          CancelableProgressorSource cps,
          LinkChart linkChart,
          KnowledgeGraphLayer knowledgeGraphLayer,
          string serviceURI,
          string linkChartMapPathForStyle,
          CIMFilteredFindPathsConfiguration ffpConfig,
          bool canUseOriginsAsTreeRoots,
          bool previewOnly,
          PathsEntitiesAndRelationshipsInternal? precomputedEntitiesAndRelationships = default(PathsEntitiesAndRelationshipsInternal?))
        {
            string cmdName = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathTitle;
            string cmdProgressMsg = !precomputedEntitiesAndRelationships.HasValue
                ? ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressFindingPath
                : ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ProgressAddingPaths;
            string cmdCancelMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.CancelFindPath;
            string cmdErrorMsg = ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.ErrorFindPath;
            string errorMessage = string.Empty;
            FindPathsStats stats = null;
            AllPaths? preview = default(AllPaths?);

            var findPathsResult = await RunWithAutoRefreshDataModel<FindPathsResult>(progressDialog, cps, cmdName, null, async () =>
            {
                AllPaths? ffpResult = null;
                string ffpStyle = string.Empty;
                try
                {
                    // A fresh search runs while TOC updates on the active view are suspended. The
                    // precomputed branch calls the query directly, passing its extra flag and the
                    // given entities and relationships.
                    if (!precomputedEntitiesAndRelationships.HasValue)
                    {
                        await MapView.Active.ExecuteWithTOCUpdateSuspendedAsync(() =>
                        {
                            ffpResult = knowledgeGraphLayer.QueryFilteredFindPaths(ref linkChart, linkChartMapPathForStyle, ffpConfig, out ffpStyle);
                        });
                    }
                    else
                    {
                        ffpResult = knowledgeGraphLayer.QueryFilteredFindPaths(ref linkChart, linkChartMapPathForStyle, ffpConfig, out ffpStyle, true, precomputedEntitiesAndRelationships.Value);
                    }
                    if (ffpResult == null) // this can potentially happen with a syntax error in a RulesManager filter property predicate
                    {
                        return FindPathsResult.Success; // syntax error will be reported by caller of DoFilteredFindPathAsync
                    }
                    {
                        var errors = ffpResult.Value.errors;
                        errorMessage = ConstructErrorMessage(errors);
                        // Any error text ends the run here, before the output is read.
                        if (errorMessage is not null)
                        {
                            return FindPathsResult.Success;
                        }
                    }
                }
                catch (COMException e)
                {
                    // A COM failure is translated into a message and returned as Success, so no
                    // exception leaves the run.
                    errorMessage = TranslateCOMException(e).Message;
                    return FindPathsResult.Success;
                }
                {
                    // Copies the query output into a new managed stats object that the caller
                    // receives.
                    var p = ffpResult.Value.output;
                    stats = new FindPathsStats();
                    stats.pathsCountSure = p.pathsCountSure;
                    stats.pathsCountCanBeFurther = p.pathsCountCanBeFurther;
                    stats.entitiesCountSure = p.entitiesCountSure;
                    stats.entitiesCountCanBeFurther = p.entitiesCountCanBeFurther;
                    stats.edgelessEntitiesCountSure = p.edgelessEntitiesCountSure;
                    stats.edgelessEntitiesCountCanBeFurther = p.edgelessEntitiesCountCanBeFurther;
                    stats.edgelessEntitiesEndIndex = p.edgelessEntitiesCountSure;
                    stats.relationshipsCountSure = p.relationshipsCountSure;
                    stats.relationshipsCountCanBeFurther = p.relationshipsCountCanBeFurther;
                    stats.relationshipsGroupsCountSure = p.relationshipsGroupsCountSure;
                    stats.relationshipsGroupsCountCanBeFurther = p.relationshipsGroupsCountCanBeFurther;
                    stats.relationshipsGroupsUIDsCountSure = p.relationshipsGroupsUIDsCountSure;
                    stats.relationshipsGroupsUIDsCountCanBeFurther = p.relationshipsGroupsUIDsCountCanBeFurther;
                    stats.noPathExplanation = ffpResult.Value.noPathExplanation;
                }
                // The result counts as empty only when the count also cannot be larger. For
                // example, a sure count of 0 with CanBeFurther true still goes on as Success.
                if ((stats.pathsCountSure == 0u) && (!stats.pathsCountCanBeFurther))
                {
                    return FindPathsResult.WarningNoOp;
                }
                // The preview is filled only on the precomputed branch; a fresh search always
                // returns a null preview.
                if (precomputedEntitiesAndRelationships.HasValue)
                {
                    preview = ffpResult;
                }
                return FindPathsResult.Success;
            });

            // The lambda itself returns only Success or WarningNoOp. Any other result clears
            // stats, while WarningNoOp keeps them after showing the explanation.
            switch (findPathsResult)
            {
                case FindPathsResult.Success:
                    break;
                case FindPathsResult.WarningNoOp:
                    ShowModalInfo(cmdName, MsgFFPNoPathExplanation(stats?.noPathExplanation, ffpConfig));
                    break;
                case FindPathsResult.WarningSelectionTooSmall:
                    ShowModalWarning(cmdName, ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathWarnAtLeast2EntitiesSelection);
                    stats = null;
                    break;
                case FindPathsResult.WarningInputTooBig:
                    if (!FrameworkApplication.TestMode)
                    {
                        ShowModalWarning(cmdName, ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources.LinkChartRes.FindPathInputTooBig);
                    }
                    stats = null;
                    break;
                default:
                    stats = null;
                    break;
            }
            return (stats, errorMessage, preview);
        }

        /// <summary>
        /// Writes a readable dump of all paths to a new file in the application data folder, named
        /// "path" plus a new GUID and ".txt", so each call creates a separate file. The result is a
        /// set of flat arrays: pathsEndIndex holds each path's exclusive end in pathsBuffer, and
        /// each entry of pathsBuffer is a relationship group index.
        /// </summary>
        private void WritePathsToFile(AllPaths paths)
        {
            string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string filename = "path";
            Guid g = Guid.NewGuid();
            using (var writePathsToFile = new StreamWriter(Path.Combine(folder, filename + g.ToString() + ".txt")))
            {
                writePathsToFile.WriteLine($"FFP returned {paths.pathsEndIndex.Length} path(s).");
                System.UInt64 currentPathIndex = 0;
                System.UInt64 previousPathRelationshipGroupsEnd = 0;
                // Example: pathsEndIndex [1, 3] gives path 0 = pathsBuffer[0] and path 1 =
                // pathsBuffer[1..2]. previousPathRelationshipGroupsEnd carries each end forward as
                // the next start.
                foreach (var currentPathEnd in paths.pathsEndIndex)
                {
                    writePathsToFile.WriteLine($"Path {currentPathIndex}:");

                    // This is the number of relationship groups in the current path.
                    System.UInt64 currentPathLength = currentPathEnd - previousPathRelationshipGroupsEnd;
                    for (System.UInt64 i = previousPathRelationshipGroupsEnd; i < currentPathEnd; ++i)
                    {
                        // Get the relationships group UIDs.
                        System.UInt64 relationshipsGroupIndex = paths.pathsBuffer[i];
                        // A group's UIDs occupy [start, end) of relationshipsGroupsUIDsBuffer,
                        // with start taken from the previous group's end. For example, ends [2, 5]
                        // give group 0 slots 0–1 and group 1 slots 2–4.
                        System.UInt64 start = relationshipsGroupIndex > 0 ? paths.relationshipsGroupsUIDsEndIndex[relationshipsGroupIndex - 1] : 0;
                        System.UInt64 end = paths.relationshipsGroupsUIDsEndIndex[relationshipsGroupIndex];

                        // Get the group origin and destination UIDs.
                        var origin = ((object[])paths.entitiesUIDs)[paths.relationshipsGroupsFrom[relationshipsGroupIndex]];
                        var destination = ((object[])paths.entitiesUIDs)[paths.relationshipsGroupsTo[relationshipsGroupIndex]];

                        // A group with no relationships stands for a single entity without edges.
                        // It is accepted only as the sole group of its path with origin equal to
                        // destination; any other layout throws.
                        if (start == end)
                        {
                            if (currentPathLength != 1)
                            {
                                throw new System.Exception("A path with an edgeless node must have length 0");
                            }
                            else if (origin != destination)
                            {
                                throw new System.Exception("A relationship group with no relationships must have identical origin and destination");
                            }
                            writePathsToFile.WriteLine($"  Path of length zero using singleton entity {origin}.");
                            continue;
                        }

                        writePathsToFile.WriteLine($"  via relationship(s) between {origin} and {destination}:");

                        for (System.UInt64 j = start; j < end; ++j)
                        {
                            var r = ((object[])paths.relationshipsGroupsUIDsBuffer)[j];
                            // relationshipsCosts is indexed in step with the UID buffer, so cost j
                            // belongs to relationship j.
                            var cost = paths.relationshipsCosts[j];
                            writePathsToFile.WriteLine($"    {r} with cost {cost}");
                        }
                    }

                    writePathsToFile.WriteLine($"Path {currentPathIndex}");
                    previousPathRelationshipGroupsEnd = currentPathEnd;
                    currentPathIndex++;
                }
            }
        }

        #region Relationship Query Types & Counts

        /// <summary>
        /// Queues a relationship count query with QueuedTask.Run, using the given progressor. The
        /// current link chart selection is encoded and passed along with the link chart reference.
        /// COM errors are rethrown as translated exceptions, which fault the returned task.
        /// </summary>
        internal Task QueryRelationshipCountsAsync(KnowledgeGraphLayer knowledgeGraphLayer, LinkChart linkChart, CancelableProgressor cancelableProgressor)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var info = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, 5, default);
                    LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.QueryRelationshipCounts(ref linkChartRef, info);
                }
                catch (COMException comEx)
                {
                    throw TranslateCOMException(comEx);
                }
            }, cancelableProgressor, TaskCreationOptions.None);
        }
        #endregion

        /// <summary>
        /// Throws an exception if editOperation has finished with a failed status. 
        /// </summary>
        /// <param name="editOperation"></param>
        private static void ThrowIfErrored(EditOperation editOperation)
        {
            // An operation that has not finished returns without any check. A finished one throws
            // OperationCanceledException when it was cancelled, or an Exception carrying its
            // ErrorMessage when it did not succeed.
            if (!editOperation.IsDone)
            {
                return;
            }
            if (editOperation.IsCancelled)
            {
                throw new OperationCanceledException();
            }
            if (!editOperation.IsSucceeded)
            {
                throw new Exception(editOperation.ErrorMessage);
            }
        }
    }
}
