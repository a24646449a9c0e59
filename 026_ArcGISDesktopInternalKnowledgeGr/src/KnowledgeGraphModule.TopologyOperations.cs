/*
 * Runs topology edits and layout changes on the link chart behind a knowledge graph layer:
 * selecting connected items, collapsing and uncollapsing entities or relationships, removing,
 * trimming, and switching layout algorithms. The async entry points show a cancelable progress
 * dialog and move the work onto QueuedTask. The inner methods must run on the MCT; they choose the
 * sublayers an edit may touch and register EditOperation callbacks that call
 * KnowledgeLinkChartService with a LinkChartRef built fresh from the link chart. The synchronous
 * topology method reports its outcome through two shared fields, which the async caller reads
 * right after the call. Undo and redo handlers run the same topology operation again, or rerun the
 * layout change with the layouts in the matching order.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : ArcGIS.Desktop.Framework.Contracts.Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// Cleared at the start of the core ApplyTopologyOperation and set true only after the
        /// whole run, including the cancellation and error checks, finishes without an exception.
        /// The async overload reads it to decide whether to show the no-op message.
        /// </summary>
        private bool m_lastTopologyOpSucceeded;
        /// <summary>
        /// Holds whether the service reported a topology change. It stays false when the run fails
        /// or when no sublayer qualifies for editing.
        /// </summary>
        private bool m_lastTopologyOpChanged;
        /// <summary>
        /// Selects the items connected to the current link chart selection. It returns quietly when
        /// the link chart is missing or invalid. Cancellation is checked before and after the
        /// service call, and any exception, including cancellation, is reported through
        /// HandleCommandError under the select-connected title.
        /// </summary>
        async Task SelectConnectedInLinkChartAsync(KnowledgeGraphLayer knowledgeGraphLayer, CancelableProgressor cancelableProgressor)
        {
            LinkChart linkChart = GetLinkChart(knowledgeGraphLayer);
            if (!(linkChart?.IsValid() ?? false))
                return;

            try
            {
                await QueuedTask.Run(() =>
                {
                    // Encodes the selection with mask 15, the same mask that the topology and
                    // layout paths use.
                    var memberOIDs = GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, mask: 15);
                    cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
                    // A new LinkChartRef is built for each service call because the service takes
                    // it by ref.
                    LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.SelectConnected(ref linkChartRef, memberOIDs, 1);
                    cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
                }, cancelableProgressor);
            }
            catch (Exception ex)
            {
                HandleCommandError(ex, LocalResources.LinkChartRes.SelectingConnectedLinkChart, "SelectConnected");
            }
        }

        /// <summary>
        /// Async entry point. It picks the no-op message for the operation, runs the operation on
        /// the link chart's current selection under a cancelable progress dialog, and shows that
        /// message only when the operation succeeded but changed nothing. Errors do not surface
        /// here: the inner overload handles them and leaves m_lastTopologyOpSucceeded false.
        /// </summary>
        async Task ApplyTopologyOperation(KnowledgeGraphLayer knowledgeGraphLayer, EditOperation editOperation, LinkChartTopologyOperation linkChartOperation, string label = "")
        {
            bool topologyChanged = false;
            bool success = false;

            // "?" remains the message for any operation value without a case below.
            string noopStr = "?";
            switch (linkChartOperation)
            {
                case LinkChartTopologyOperation.trimFeatures:
                    noopStr = LocalResources.LinkChartRes.TrimLinkChartNoop;
                    break;
                case LinkChartTopologyOperation.collapseEntities:
                    noopStr = LocalResources.LinkChartRes.CollapseEntitiesNoop;
                    break;
                case LinkChartTopologyOperation.collapseRelationships:
                    noopStr = LocalResources.LinkChartRes.CollapseRelationshipsNoop;
                    break;
                case LinkChartTopologyOperation.uncollapseEntities:
                    noopStr = LocalResources.LinkChartRes.UncollapseEntitiesNoop;
                    break;
                case LinkChartTopologyOperation.uncollapseRelationships:
                    noopStr = LocalResources.LinkChartRes.UncollapseRelationshipsNoop;
                    break;
                case LinkChartTopologyOperation.removeFeatures:
                    noopStr = LocalResources.LinkChartRes.RemoveFeatureNoop;
                    break;
                default:
                    break;
            }
            // The dialog uses the edit operation's own progress and cancel messages. The source
            // and the dialog are disposed only after the queued work ends.
            using (ProgressDialog progressDlg = new(editOperation.ProgressMessage, editOperation.CancelMessage, true))
            {
                using (var cps = new CancelableProgressorSource(progressDlg))
                {
                    await QueuedTask.Run(() =>
                    {
                        // The selection is read on the MCT inside the queued task, just before the
                        // edit is built.
                        SelectionSet selection = GetLinkChartSelection(knowledgeGraphLayer);

                        // Calls the MapMemberIDSet overload. Its result comes back only through
                        // the two fields, which are read immediately after the call.
                        ApplyTopologyOperation(knowledgeGraphLayer, editOperation, linkChartOperation, (MapMemberIDSet)selection, 15, cps.Progressor, label: "");
                        success = m_lastTopologyOpSucceeded;
                        topologyChanged = m_lastTopologyOpChanged;
                    }, cps.Progressor);
                }
            }

            // For example, collapsing relationships when nothing can collapse gives success true
            // and topologyChanged false, so the user sees CollapseRelationshipsNoop. A failed run
            // gives success false and shows nothing here.
            if (success && !topologyChanged)
            {
                ShowModalInfo(editOperation.Name, noopStr);
            }
        }

        /// <summary>
        /// Overload that takes a knowledge graph ID set. It converts the set to map member IDs for
        /// the layer's map and forwards the call with mask 15. It must run on the MCT.
        /// </summary>
        void ApplyTopologyOperation(KnowledgeGraphLayer knowledgeGraphLayer, EditOperation editOperation, LinkChartTopologyOperation linkChartOperation,
                                                    KnowledgeGraphLayerIDSet kgLayerIDSet, CancelableProgressor cancelableProgressor, string label = "")
        {
            Interop.ThrowOnWrongThread();
            var map = knowledgeGraphLayer.Map;
            var mmIDSet = MapMemberIDSet.FromKnowledgeGraphIDSet(map, kgLayerIDSet?.IDSet);
            ApplyTopologyOperation(knowledgeGraphLayer, editOperation, linkChartOperation, mmIDSet, mask: 15, cancelableProgressor, label);
        }

        /// <summary>
        /// Core overload, which must run on the MCT. It validates the link chart, converts the
        /// selection to link chart member IDs along with their dataset types, and chooses the
        /// sublayers the operation may edit. It then registers a callback that calls the matching
        /// service method and executes it. After that it may relayout, notifies listeners, and
        /// reselects the service's output. Any exception goes to HandleCommandError with the edit
        /// operation, and m_lastTopologyOpSucceeded stays false.
        /// </summary>
        void ApplyTopologyOperation(KnowledgeGraphLayer knowledgeGraphLayer, EditOperation editOperation, LinkChartTopologyOperation linkChartOperation,
            MapMemberIDSet mmIDSet, int mask, CancelableProgressor cancelableProgressor, string label = "")
        {
            // Set inside the edit callback and read after Execute returns.
            bool topologyChanged = false;
            Interop.ThrowOnWrongThread();
            // Reset before anything can throw, so a failure never leaves the result of an earlier
            // run in place.
            m_lastTopologyOpSucceeded = false;
            m_lastTopologyOpChanged = false;
            try
            {
                var linkChart = GetLinkChart(knowledgeGraphLayer);
                if (!(linkChart?.IsValid() ?? false))
                    throw new Exception("Link Chart is invalid");

                List<string> srcDatasetTypeList = new();
                // Also fills srcDatasetTypeList with the dataset type names of the selected
                // members. Those names drive the sublayer choice below and the display property
                // lookup for collapse.
                var inputSelection = MapMemberIDSetToLinkChartMemberIDArray(mmIDSet, mask, srcDatasetTypeList);
                if (linkChartOperation == LinkChartTopologyOperation.collapseEntities)
                {
                    // Entity collapse is checked up front against the whole link chart. An invalid
                    // case throws the localized InvalidSelectionToCollapse message, which
                    // HandleCommandError then reports.
                    LinkChartRef validateRef = linkChart.ToLinkChartStruct();
                    if (!KnowledgeLinkChartService.ValidateNodesToCollapse(ref validateRef))
                        throw new Exception(LocalResources.LinkChartRes.InvalidSelectionToCollapse);
                }

                // Duplicate type names become one entry. An empty set means the selection carried
                // no dataset types.
                HashSet<string> setDatasetTypes = new(srcDatasetTypeList);

                // Find affected MapMembers
                List<MapMember> lstMemberToEdit = new();
                // Remove and trim may touch any sublayer, so every editable sublayer whose feature
                // class has at least one row qualifies.
                if (linkChartOperation == LinkChartTopologyOperation.removeFeatures ||
                    linkChartOperation == LinkChartTopologyOperation.trimFeatures)
                {
                    // Consider all MapMembers
                    foreach (var mm in EnumerateEditableMapMembers(knowledgeGraphLayer))
                    {
                        FeatureLayer featureLayer = mm as FeatureLayer;
                        // A null feature class counts as zero rows, so that sublayer is skipped.
                        using var fc = featureLayer.GetFeatureClass();
                        // Want featureclasses with 1 or more rows
                        if ((fc?.GetCount() ?? 0) > 0)
                            lstMemberToEdit.Add(featureLayer);
                    }
                }
                else if (linkChartOperation == LinkChartTopologyOperation.collapseRelationships ||
                         linkChartOperation == LinkChartTopologyOperation.uncollapseRelationships)
                {
                    // Consider all relationship sublayers
                    foreach (var mm in EnumerateEditableMapMembers(knowledgeGraphLayer))
                    {
                        FeatureLayer fl = mm as FeatureLayer;
                        // Only polyline sublayers count as relationship layers here. For collapse
                        // with an empty type set, every relationship sublayer qualifies. Otherwise
                        // a sublayer qualifies only when its view's type name is among the
                        // selected types, so uncollapse with no selected types adds nothing.
                        if (fl.ShapeType == mitaDorType.mitaDorPolyline)
                        {
                            if (linkChartOperation == LinkChartTopologyOperation.collapseRelationships && Utilities.IsEmpty(setDatasetTypes))
                                lstMemberToEdit.Add(fl);
                            else if (!Utilities.IsEmpty(setDatasetTypes))
                            {
                                // Sublayers without a knowledge graph table connection are
                                // skipped, because they have no dataset view name to read a type
                                // from.
                                var wc = mm.GetDataConnection() as CIMKnowledgeGraphTableDataConnection;

                                if (wc is not null)
                                {
                                    // The type name is taken from the dataset view name relative
                                    // to the link chart's MapPath.
                                    KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(wc.Dataset, linkChart.MapPath,
                                                                                                   out string typeName, out _);

                                    if (setDatasetTypes.Contains(typeName))
                                        lstMemberToEdit.Add(fl);
                                }
                            }
                        }
                    }
                }
                else if (linkChartOperation == LinkChartTopologyOperation.collapseEntities ||
                         linkChartOperation == LinkChartTopologyOperation.uncollapseEntities)
                {
                    // Consider entity point sublayers that have features or are selected, and relationship sublayers that have features
                    HashSet<string> nonEmptyRelationshipLayers = new();
                    // First pass: record the type names of relationship sublayers that hold at
                    // least one row.
                    foreach (var mm in EnumerateEditableMapMembers(knowledgeGraphLayer))
                    {
                        FeatureLayer fl = mm as FeatureLayer;
                        if (fl.ShapeType == mitaDorType.mitaDorPolyline)
                        {
                            using var fc = fl.GetFeatureClass();
                            // Want featureclasses with 1 or more rows
                            if ((fc?.GetCount() ?? 0) > 0)
                            {
                                var wc = mm.GetDataConnection() as CIMKnowledgeGraphTableDataConnection;
                                if (wc is not null)
                                {
                                    KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(wc.Dataset, linkChart.MapPath,
                                                                             out string typeName, out  _);

                                    if (typeName != null)
                                        nonEmptyRelationshipLayers.Add(typeName);
                                }
                            }
                        }
                    }

                    // Second pass. A point (entity) sublayer qualifies if it has rows or if its
                    // type is selected. Any other sublayer qualifies only if the first pass
                    // recorded its type as a non-empty relationship type.
                    foreach (var mm in EnumerateEditableMapMembers(knowledgeGraphLayer))
                    {
                        FeatureLayer flyr = mm as FeatureLayer;
                        var wc = flyr.GetDataConnection() as CIMKnowledgeGraphTableDataConnection;

                        if (wc is not null)
                        {
                            KnowledgeLinkChartService.ExtractTypeNameFromLinkChartViewName(wc.Dataset, linkChart.MapPath,
                                                                     out string typeName, out _);
                            if (flyr.ShapeType == mitaDorType.mitaDorPoint)
                            {
                                // For example, an empty entity sublayer whose type is selected
                                // still qualifies. An empty sublayer whose type is not selected
                                // does not.
                                if ((flyr.GetFeatureClass()?.GetCount() ?? 0) > 0 ||
                                    setDatasetTypes.Contains(typeName))
                                    lstMemberToEdit.Add(flyr);
                            }
                            else
                            {
                                if (nonEmptyRelationshipLayers.Contains(typeName))
                                    lstMemberToEdit.Add(flyr);
                            }
                        }
                    }
                }

                // With no qualifying sublayer, nothing executes and no notification or reselection
                // happens. The run still ends as succeeded with topologyChanged false, so the
                // async caller shows the no-op message.
                if (!Utilities.IsEmpty(lstMemberToEdit))
                {
                    // need displayName property for collapse
                    string displayNameProperty = null;
                    if (linkChartOperation == LinkChartTopologyOperation.collapseEntities)
                    {
                        // For collapse, the link chart's data connection is read from the service
                        // as XML and turned into a workspace connection, which is used to look up
                        // entity display properties.
                        LinkChartRef shadowRef = linkChart.ToLinkChartStruct();
                        var linkChartShadow = KnowledgeLinkChartService.QueryLinkChartDataConnection(ref shadowRef);
                        var linkChartShadowJson = XmlUtil.DeserializeXML<CIMDataConnection>(linkChartShadow, false);
                        var dataStoreConnShadow = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(linkChartShadowJson);

                        // Stops at the first selected type that yields a non-empty display
                        // property. If none does, the value from the last lookup is passed on.
                        foreach (var type in setDatasetTypes)
                        {
                            displayNameProperty = DataModelHelper.GetEntityDisplayProperty(dataStoreConnShadow, type);
                            if (displayNameProperty != null && !Utilities.IsEmpty(displayNameProperty))
                                break;
                        }
                    }

                    // Filled by the service inside the callback and used to reselect after a
                    // successful Execute. Remove and trim never assign it, so it stays null for
                    // them.
                    UInt32[] outputSelection = null;
                    // Runs when the edit operation executes, scoped to the chosen sublayers. Every
                    // branch reports success except trim, whose service result becomes the
                    // callback's success.
                    EditingModuleInternal.AddCallback(editOperation, () =>
                    {
                        cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();

                        LinkChartRef operationRef = linkChart.ToLinkChartStruct();
                        if (linkChartOperation == LinkChartTopologyOperation.collapseEntities)
                        {
                            topologyChanged = KnowledgeLinkChartService.TryCollapseNodes(ref operationRef, inputSelection, displayNameProperty, out outputSelection);
                            return new(true, "");
                        }
                        else if (linkChartOperation == LinkChartTopologyOperation.collapseRelationships)
                        {
                            topologyChanged = KnowledgeLinkChartService.TryCollapseRelationships(ref operationRef, inputSelection, out outputSelection);
                            return new(true, "");
                        }
                        else if (linkChartOperation == LinkChartTopologyOperation.uncollapseEntities)
                        {
                            topologyChanged = KnowledgeLinkChartService.TryUncollapse(ref operationRef, inputSelection, out outputSelection);
                            return new(true, "");
                        }
                        else if (linkChartOperation == LinkChartTopologyOperation.uncollapseRelationships)
                        {
                            topologyChanged = KnowledgeLinkChartService.TryUncollapseRelationships(ref operationRef, inputSelection, out outputSelection);
                            return new(true, "");
                        }
                        else if (linkChartOperation == LinkChartTopologyOperation.removeFeatures)
                        {
                            topologyChanged = KnowledgeLinkChartService.RemoveFeatures(ref operationRef, inputSelection);
                            return new(true, "");
                        }

                        // Only trimFeatures reaches this point. Any other operation value leaves
                        // lstMemberToEdit empty, so no callback is registered for it.
                        bool success = KnowledgeLinkChartService.TrimFeatures(ref operationRef, inputSelection);
                        // topologyChanged is still false at this point, so this simply equals
                        // success.
                        topologyChanged = topologyChanged || success;
                        return new(success, "");
                    }, lstMemberToEdit, null);

                    // Both redo and undo run the same operation again with the original map member
                    // IDs, mask and progressor.
                    editOperation.SetOnRedone(() => ApplyTopologyOperation(knowledgeGraphLayer, editOperation, linkChartOperation, mmIDSet, mask, cancelableProgressor, label));
                    editOperation.SetOnUndone(() => ApplyTopologyOperation(knowledgeGraphLayer, editOperation, linkChartOperation, mmIDSet, mask, cancelableProgressor, label));
                    // Relayout, notification and reselection all depend on Execute returning true.
                    bool bExecuted = editOperation.Execute();

                    if (bExecuted)
                    {
                        // Only entity collapse and uncollapse trigger a chained relayout, and only
                        // when the active layout is chronological or geographic.
                        if (linkChartOperation == LinkChartTopologyOperation.collapseEntities || linkChartOperation == LinkChartTopologyOperation.uncollapseEntities)
                        {
                            // if chrono we might have to relayout
                            if (GetIsLinkChartChronologicalLayout(linkChart.ActiveLayout.Algorithm))
                            {
                                // The chained operation replaces the local editOperation. The
                                // later ThrowIfErrored call therefore checks the chained operation
                                // rather than the topology edit.
                                editOperation = editOperation.CreateChainedOperation();
                                // Starts empty and is filled by the callback when the chained
                                // operation executes.
                                LayoutExtents layoutExtents = LayoutExtents.MkEmpty();

                                EditingModuleInternal.AddCallback(editOperation, () =>
                                {
                                    UpdateChronoLayoutBoundingBox(layoutExtents, linkChart);
                                    return new(true, "");
                                }, lstMemberToEdit, null);

                                // Exceptions from the chained relayout are caught and dropped, so
                                // they never reach HandleCommandError or change the outcome
                                // fields.
                                try
                                {
                                    bool innerOperationExecuted = editOperation.Execute();
                                    if (innerOperationExecuted)
                                    {
                                        // Passes the mismatch count gathered during the
                                        // chronological bounding box update to the layout
                                        // validation.
                                        ValidateChronologicalLayoutRequirements(knowledgeGraphLayer, layoutExtents.m_countRelationshipsEntityEventsMistmatch);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else if (GetIsLinkChartGeographicLayout(linkChart.ActiveLayout.Algorithm))
                            {
                                editOperation = editOperation.CreateChainedOperation();
                                LayoutExtents layoutExtents = LayoutExtents.MkEmpty();

                                EditingModuleInternal.AddCallback(editOperation, () =>
                                {
                                    UpdateGeographicLayoutBoundingBox(layoutExtents, linkChart);
                                    return new(true, "");
                                }, lstMemberToEdit, null);

                                try
                                {
                                    _ = editOperation.Execute();
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        // Passes false for the overlay flag, so the method runs to completion
                        // synchronously on this thread without queuing anything.
                        MayNotifyTopologyChanged(topologyChanged, false, linkChart);

                        LinkChartRef selectRef = linkChart.ToLinkChartStruct();
                        // Selects the IDs the service returned. For remove and trim this array is
                        // null.
                        KnowledgeLinkChartService.SelectFromOIDs(ref selectRef, outputSelection);
                    }
                }

                // Cancellation at this point still throws. That routes the run to
                // HandleCommandError and leaves the success field false.
                cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
                ThrowIfErrored(editOperation);
                m_lastTopologyOpChanged = topologyChanged;
                m_lastTopologyOpSucceeded = true;
            }
            catch (Exception ex)
            {
                HandleCommandError(ex, editOperation, nameof(ApplyTopologyOperation));
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its errors, and every
        /// exception inside is swallowed. When the overlay flag is true, the overlay update is
        /// queued on the MCT after NotifyTopologyUpdate. Nothing happens when topologyChanged is
        /// false.
        /// </summary>
        async void MayNotifyTopologyChanged(bool topologyChanged, bool tryUpdateChronoLayoutOverlays, LinkChart linkChart)
        {
            try
            {
                if (topologyChanged)
                {
                    linkChart.NotifyTopologyUpdate();

                    if (tryUpdateChronoLayoutOverlays)
                    {
                        await QueuedTask.Run(() =>
                        {
                            LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
                            KnowledgeLinkChartService.UpdateChronoLayoutOverlays(ref linkChartRef);

                        });
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Static entry point. It runs the layout change through Current's internal method on the
        /// MCT under a cancelable progress dialog. Errors, including cancellation, are reported
        /// under ApplyLayoutTitle.
        /// </summary>
        internal static async Task ApplyLayoutToLinkChartMap(KnowledgeGraphLayer knowledgeGraphLayer, KnowledgeLinkChartLayoutAlgorithm originalLayout,
                                                             KnowledgeLinkChartLayoutAlgorithm newLayout, bool preserveExtent)
        {
            try
            {
                using (ProgressDialog progressDlg = new(LocalResources.LinkChartRes.ProgressApplyingLayout, LocalResources.LinkChartRes.CancelApplyLayoutToLinkChart, true))
                {
                    using (var cps = new CancelableProgressorSource(progressDlg))
                    {
                        await QueuedTask.Run(() => Current.ApplyLayoutToLinkChartInternal(
                        knowledgeGraphLayer, originalLayout, newLayout,
                        preserveExtent, cps.Progressor), cps.Progressor);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleCommandError(ex, LocalResources.LinkChartRes.ApplyLayoutTitle, nameof(ApplyLayoutToLinkChartMap));
            }
        }

        /// <summary>
        /// Must run on the MCT. It first records the new layout algorithm outside any edit
        /// operation. If any sublayer has features, it writes geometry through one or two chained
        /// edit operations. If either Execute returns false, it undoes the algorithm change and
        /// returns early. Otherwise it finishes by updating the basemap, zoom, active layout flag
        /// and layout changed event, and by validating chronological requirements.
        /// </summary>
        internal async Task ApplyLayoutToLinkChartInternal(KnowledgeGraphLayer knowledgeGraphLayer,
                                                            KnowledgeLinkChartLayoutAlgorithm originalLayout,
                                                            KnowledgeLinkChartLayoutAlgorithm newLayout,
                                                            bool preserveExtent, CancelableProgressor cancelableProgressor)
        {
            Interop.ThrowOnWrongThread();
            var linkChart = GetLinkChart(knowledgeGraphLayer);
            if (!(linkChart?.IsValid() ?? false))
                throw new Exception("Invalid Link Chart");

            UpdateLinkChartKGLSublayers(knowledgeGraphLayer);
            var map = knowledgeGraphLayer?.Map;
            var bWasGeographic = GetIsLinkChartGeographicLayout(originalLayout);
            var bNowGeographic = GetIsLinkChartGeographicLayout(newLayout);
            var bWasChrono = GetIsLinkChartChronologicalLayout(originalLayout);
            var bNowChrono = GetIsLinkChartChronologicalLayout(newLayout);
            // For example, moving from a geographic layout to a non-geographic one sets this true.
            // Switching between two layouts that are neither geographic nor chronological leaves
            // it false.
            var layoutTypeChanged = ((bWasGeographic != bNowGeographic) || (bWasChrono != bNowChrono));

            // The current selection is passed to ApplyLayout only when the layout type stays the
            // same. Otherwise an empty array is passed.
            var selectionArray = !layoutTypeChanged ? GetLinkChartSelectionAsEncodedArray(knowledgeGraphLayer, mask: 15) : [];

            List<MapMember> lstFeatureLayers = [];
            foreach (var mm in EnumerateEditableMapMembers(knowledgeGraphLayer))
            {
                if (mm is FeatureLayer featureLayer)
                {
                    // Consider feature layers with more than 0 features
                    using var fc = featureLayer.GetFeatureClass();
                    if ((fc != null) && (fc.GetCount() > 0))
                        lstFeatureLayers.Add(featureLayer);
                }
            }

            cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
            var applyingChronoLayout = GetIsLinkChartGeographicLayout(newLayout);
            var applyingToChrono = bNowChrono;
            // True only when leaving a chronological layout while relationships are collapsed. In
            // that case the tile-curve modifier is reapplied before the layout.
            var layoutTileCurveModifierTransition = bWasChrono && !bNowChrono && linkChart.CollapseRelationships;
            var updateLayoutAlgoOp = new UpdateLayoutAlgorithmOperation(knowledgeGraphLayer, originalLayout, newLayout);
            // The algorithm change happens immediately. InternalUndoAsync reverts it if the
            // geometry edit does not execute.
            updateLayoutAlgoOp.InternalDo();

            // Called with false here and with true after all edits, bracketing the update.
            UpdateActiveLayout(linkChart, false);

            // Do we need to write geometry?
            LayoutExtents layoutExtents = LayoutExtents.MkEmpty();
            // No callback in this method receives layoutExtents, so it reaches HandleZoom and the
            // chronological validation exactly as MkEmpty created it.
            if (!Utilities.IsEmpty(lstFeatureLayers))
            {
                EditOperation editOperation = new()
                {
                    Name = LocalResources.LinkChartRes.ApplyLayoutTitle,
                    ProgressMessage = LocalResources.LinkChartRes.ProgressApplyingLayout,
                    CancelMessage = LocalResources.LinkChartRes.CancelApplyLayoutToLinkChart,
                    ErrorMessage = LocalResources.LinkChartRes.ErrorApplyingLayoutToLinkChart,
                    SelectModifiedFeatures = false,
                    SelectNewFeatures = false
                };
                // Stays null when a pre-step callback was registered on editOperation. In that
                // case editOperation runs first and ApplyLayout goes on a chained operation.
                EditOperation tcmodifierOp = null;
                if (layoutTileCurveModifierTransition)
                {
                    EditingModuleInternal.AddCallback(editOperation, () =>
                    {
                        ReapplyTCModifier(knowledgeGraphLayer, lstFeatureLayers);
                        return new(true, "");
                    }, lstFeatureLayers, null);
                }
                else if (applyingToChrono)
                {
                    EditingModuleInternal.AddCallback(editOperation, () =>
                    {
                        UpdateChronologicalItems(knowledgeGraphLayer, lstFeatureLayers);
                        return new(true, "");
                    }, lstFeatureLayers, null);
                }
                else
                {
                    // no pre-op callback, establish doFirst appropriately
                    tcmodifierOp = editOperation;
                }

                // For example, when leaving a chronological layout with collapsed relationships,
                // editOperation executes ReapplyTCModifier now. When there is no pre-step,
                // ApplyLayout goes directly on editOperation and this flag stays true.
                var doFirstTCMAndUpdateChrono = true;
                if (tcmodifierOp == null)
                {
                    doFirstTCMAndUpdateChrono = editOperation.Execute();
                    tcmodifierOp = editOperation.CreateChainedOperation();
                }

                // Redo applies the layout change again and undo applies it with the layouts
                // swapped. Both keep the extent, pass no progressor, and discard the returned
                // task.
                tcmodifierOp.SetOnRedone(() => _ = ApplyLayoutToLinkChartInternal(knowledgeGraphLayer, originalLayout, newLayout,
                                                                                  preserveExtent: true, cancelableProgressor: null));
                tcmodifierOp.SetOnUndone(() => _ = ApplyLayoutToLinkChartInternal(knowledgeGraphLayer, newLayout, originalLayout,
                                                                                  preserveExtent: true, cancelableProgressor: null));
                EditingModuleInternal.AddCallback(tcmodifierOp, () =>
                {
                    // Need to apply now w/ the layout updated
                    LinkChartRef linkChartRef = linkChart.ToLinkChartStruct();
                    KnowledgeLinkChartService.ApplyLayout(ref linkChartRef, selectionArray);
                    return new(true, "");
                }, lstFeatureLayers, null);

                // If the pre-step failed, the || short-circuits and the layout operation is never
                // executed. Either failure reverts the algorithm record and returns without
                // zooming, publishing or validating.
                if (!doFirstTCMAndUpdateChrono || !(tcmodifierOp.Execute()))
                {
                    await updateLayoutAlgoOp.InternalUndoAsync();
                    return;  // Cancelled
                }

                cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
                ThrowIfErrored(tcmodifierOp);
            }

            UpdateBasemap(knowledgeGraphLayer?.Map, applyingChronoLayout);

            // Equivalent to bWasGeographic != bNowGeographic.
            var layoutTransition = (GetIsLinkChartGeographicLayout(originalLayout) != GetIsLinkChartGeographicLayout(newLayout));
            // A new view is zoomed only when the extent is not preserved. With the extent
            // preserved, as in undo and redo, map views are only invalidated, and only when the
            // change crosses between geographic and non-geographic.
            if (!preserveExtent)
            {
                HandleZoom(knowledgeGraphLayer?.Map, layoutExtents, layoutTransition);
            }
            else
            {
                if (layoutTransition)
                {
                    foreach (MapViewInternal mv in MappingInternal.GetMapViews(map).Safe())
                        mv.InvalidateMap();
                }
            }

            // Marks the layout update as finished before the layout changed event is published.
            // The event uses an empty map URI when the layer has no map.
            UpdateActiveLayout(linkChart, true);

            // Publish layout changed event
            KnowledgeLinkChartLayoutChangedEvent.Publish(new KnowledgeLinkChartLayoutChangedEventArgs(linkChart.Name, map != null ? map.URI : string.Empty, newLayout));

            // Validation runs only when the new layout is chronological, and it receives the
            // mismatch count from layoutExtents.
            if (bNowChrono)
            {
                ValidateChronologicalLayoutRequirements(knowledgeGraphLayer, layoutExtents.m_countRelationshipsEntityEventsMistmatch);
            }
        }
    }
}
