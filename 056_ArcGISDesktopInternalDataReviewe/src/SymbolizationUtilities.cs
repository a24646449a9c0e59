/*
 * Builds and maintains a group layer in the active map that draws Data Reviewer results for the
 * current session. The group holds point, line and polygon child layers, colored by lifecycle
 * phase. SymbolizeReviewerResults drives the main path: it reuses or replaces the group layer,
 * creates the three child layers from the reviewer workspace tables and asks the symbolization
 * service to join them. It then applies unique value renderers, popups and transparency. The group
 * layer is found only by its name pattern, so GetExistingSymbologyLayer is the lookup that the
 * removal, transparency, outline, cache and definition query methods share. Work on layers,
 * renderers and symbols runs on the worker thread, either wrapped here in QueuedTask.Run or, for
 * methods that call ThrowOnWrongThread, inside the caller's QueuedTask.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Field = ArcGIS.Core.Internal.CIM.Field;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    /// <summary>
    /// Provides utility methods for symbolizing and managing review results in an ArcGIS map.
    /// </summary>
    /// <remarks>This class contains static methods for creating, updating, and clearing symbology for
    /// review results displayed in ArcGIS maps. It handles joining results with source feature classes, applying custom
    /// renderers, managing group layers, and synchronizing symbolization with review session data. The methods are
    /// designed to work within the context of an ArcGIS Desktop application and interact with map layers, renderers, and
    /// review metadata as needed.</remarks>
    internal static class SymbolizationUtilities
    {
        #region Internal methods
        /// <summary>
        /// Symbolizes review results by applying a unique value symbology to the results and direct results branches
        /// </summary>
        /// <param name="optionalQuery">An optional SQL query string used to filter the review results before symbolization. If specified, only
        /// results matching the query are symbolized; if empty, all results are included.</param>
        /// <returns>A task that represents the asynchronous symbolization operation. The task completes when the symbolization
        /// process is complete.</returns>
        internal static async Task SymbolizeReviewerResults(string optionalQuery = "")
        {
            // The map view's layer, standalone table and legend class selections are read before
            // any layer is removed or added, and written back in the finally block. That way every
            // exit path, including the early returns and a thrown exception, gets them back. They
            // stay null when no map view is active, and the restore step skips any list that is
            // null.
            List<Layer> selectedLayers = null;
            List<StandaloneTable> selectedTables = null;
            List<LegendClass> selectedLegendClasses = null;

            // The cast yields null when the dock pane is not found or is of another type; each
            // later use of the view model is guarded by a null check.
            ReviewerResultsPaneViewModel resultsPaneVM = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerResultsPaneViewModel;

            try
            {
                // (1) Capture the current layer and standalone table selection before changing the selection
                if (MapView.Active != null)
                {
                    selectedLayers = MapView.Active.GetSelectedLayers().ToList();
                    selectedTables = MapView.Active.GetSelectedStandaloneTables().ToList();
                    selectedLegendClasses = MapView.Active.GetSelectedLegendClasses().ToList();
                }
                if (resultsPaneVM != null)
                {
                    // The pane is disabled with an empty message for the whole run. The finally
                    // block re-enables it and sets its disabled message to the session selection
                    // prompt, whichever way the method exits.
                    resultsPaneVM.DisabledMessage = "";
                    resultsPaneVM.IsEnabled = false;
                }

                // The project ID is the repository ID handed to the join service once the child
                // layers exist.
                int repositoryID = Project.Current.GetID();
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();

                // Without an active map there is nothing to draw into; returning here still runs
                // the finally block, so the pane and selections are restored.
                if (currentMap == null)
                {
                    return;
                }

                Layer existingLayer = GetExistingSymbologyLayer(currentMap);
                // -1 stands for no session. CurrentSession is a nullable value whose ID is read
                // only when present, and the guard below rejects any ID of zero or less, so no
                // layers are built without a session.
                long sessionID = -1;
                if (DataReviewerModule.CurrentSession != null)
                {
                    sessionID = DataReviewerModule.CurrentSession.Value.ID;
                }

                // (2) Check if symbolization layers already exist, if so, just update the query and clear layer symbology
                ReviewerResultsProjectItem drProjectItem = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
                // A reviewer resources project item with a data path and a positive session ID are
                // both required. The data path is the workspace that every table name and layer
                // path below is resolved against.
                if (drProjectItem == null || String.IsNullOrEmpty(drProjectItem.DataPath) || sessionID <= 0)
                {
                    return;
                }

                // The group layer name is the search prefix, a space, the session's text and the
                // closing bracket resource. GetExistingSymbologyLayer finds the layer by that
                // prefix and bracket, and UpdateSymbologyDefQueryForCurrentSession renames the
                // layer to this same format, so the three must stay in step.
                string reviewerResultsGroupLayerName = ReviewerResultsSymbolizationRes.ReviewerResultsGroupLayerForSearch + " "
                    + DataReviewerModule.CurrentSession.ToString() + ReviewerResultsSymbolizationRes.CloseBracket;

                // A matching name means the map already shows this session, so the layers may be
                // kept and only their outline and transparency refreshed. A layer left from
                // another session, or no layer at all, falls through to a full rebuild.
                if (existingLayer != null && existingLayer.Name == reviewerResultsGroupLayerName)
                {
                    string layerQuery = "";

                    if (existingLayer is GroupLayer)
                    {
                        // Only the point child layer's definition query is read, and it stands for
                        // all three children; if the group has no point layer of that name, the
                        // query stays empty.
                        FeatureLayer pointLayer = (existingLayer as GroupLayer)?.Layers?.FirstOrDefault(
                           x => x.Name == ReviewerResultsSymbolizationRes.PointResults) as FeatureLayer;
                        if (pointLayer != null)
                        {
                            layerQuery = pointLayer.DefinitionQuery;
                        }
                    }

                    // With no filter requested, the layers are reused only when their current
                    // query holds no " AND ", that is, no view filter on top of the session
                    // clause. For example, "T.SESSIONID = 5" is reused, while "T.SESSIONID = 5 AND
                    // (...)" as built by UpdateSymbologyDefQueryForCurrentSession causes a rebuild
                    // with the unfiltered query. With a filter, reuse happens only when the
                    // current query already contains that filter text; an empty current query
                    // never contains a non-empty filter, so that case rebuilds.
                    if (String.IsNullOrEmpty(optionalQuery))
                    {
                        // ToUpper makes the test match " and " in any letter case.
                        if (!layerQuery.ToUpper().Contains(" AND "))
                        {
                            //# BUG-000132163 : only symbolize if the query has an actual filter
                            await UpdateSymbologyForOutline(Properties.Settings.Default.SymbolizationShowOutline);
                            await SetResultSymbologyLayerTransparency(Properties.Settings.Default.SymbolizationTransparency);
                            return;
                        }
                    }
                    else if (layerQuery.Contains(optionalQuery))
                    {
                        // Reusing the layers still reapplies the saved outline and transparency
                        // settings, since those may have changed after the layers were built.
                        await UpdateSymbologyForOutline(Properties.Settings.Default.SymbolizationShowOutline);
                        await SetResultSymbologyLayerTransparency(Properties.Settings.Default.SymbolizationTransparency);
                        return;
                    }
                }

                // (3) Get symbolization table names, return if they don't exist
                ServiceContracts.revTableType[] tableTypes = new ServiceContracts.revTableType[] {
                    ServiceContracts.revTableType.revTablePoint,
                    ServiceContracts.revTableType.revTableLine,
                    ServiceContracts.revTableType.revTablePolygon,
                    ServiceContracts.revTableType.revTableMain
                };

                // The names are read by position in the order of tableTypes: point, line, polygon,
                // main. A fifth entry, index 4, is read as the name placed between the data path
                // and each geometry table name when the layer paths are built.
                string[] reviewerTableNamesArr = await DataReviewerModule.ReviewerWorkspaceManager.GetReviewerTableNamesAsync(
                    drProjectItem.DataPath, true, tableTypes);

                string pointQualifiedName = reviewerTableNamesArr[0];
                string lineQualifiedName = reviewerTableNamesArr[1];
                string polyQualifiedName = reviewerTableNamesArr[2];
                string revTableMainName = reviewerTableNamesArr[3];
                string resultSymbolizationGDBName = reviewerTableNamesArr[4];

                // Only the three geometry tables are checked. When any name is empty, a warning
                // lists them and the method stops before the old group layer is removed, so an
                // existing layer stays on the map.
                if (String.IsNullOrEmpty(pointQualifiedName) || String.IsNullOrEmpty(lineQualifiedName)
                    || String.IsNullOrEmpty(polyQualifiedName))
                {
                    new ErrorMessageDialog(DataReviewerRes.DataReviewer,
                        ReviewerResultsSymbolizationRes.MissingFollowingTables + Environment.NewLine +
                        ReviewerResultsSymbolizationRes.REVTABLEPOINT + Environment.NewLine +
                        ReviewerResultsSymbolizationRes.REVTABLELINE + Environment.NewLine +
                        ReviewerResultsSymbolizationRes.REVTABLEPOLY, MessageType.Warning).ShowDialog();

                    return;
                }

                string geodatabaseFilePath = drProjectItem.DataPath;
                // Layer paths are plain concatenations: for data path D, name G and point table P,
                // the point layer source is D\G\P. The line and polygon paths follow the same
                // pattern.
                string strPointLayerPath = geodatabaseFilePath + "\\" + resultSymbolizationGDBName + "\\" + pointQualifiedName;
                string strLineLayerPath = geodatabaseFilePath + "\\" + resultSymbolizationGDBName + "\\" + lineQualifiedName;
                string strPolyLayerPath = geodatabaseFilePath + "\\" + resultSymbolizationGDBName + "\\" + polyQualifiedName;

                // (4) Create and add the layers
                GroupLayer resultsGroupLayer = null;
                FeatureLayer newRevPointLayer = null;
                FeatureLayer newRevLineLayer = null;
                FeatureLayer newRevPolyLayer = null;

                List<FeatureLayer> listCreatedFeatureLayersForSymbol = new List<FeatureLayer>();
                ServiceContracts.SymbolizationLayersURIInfo layersURIInfo = new ServiceContracts.SymbolizationLayersURIInfo();

                // All map edits run in one QueuedTask on the worker thread. The old group layer is
                // removed first, so the map never holds two layers that GetExistingSymbologyLayer
                // could match; that lookup returns the first match it meets.
                await QueuedTask.Run(() =>
                {
                    if (existingLayer != null)
                    {
                        currentMap.RemoveLayer(existingLayer);
                    }

                    //create parent group layer layer
                    var groupLayerCreationParams = new GroupLayerCreationParams()
                    {
                        MapMemberPosition = MapMemberPosition.Index,
                        MapMemberIndex = 0,
                        Name = reviewerResultsGroupLayerName
                    };
                    // Index 0 puts the group at the top of the map's contents. The group is
                    // created first because the three feature layers below are added into it.
                    resultsGroupLayer = LayerFactory.Instance.CreateLayer<GroupLayer>(groupLayerCreationParams, currentMap);

                    //create point layer
                    var pointLayerCreationParams = new FeatureLayerCreationParams(new Uri(strPointLayerPath))
                    {
                        Name = ReviewerResultsSymbolizationRes.PointResults,
                        MapMemberPosition = MapMemberPosition.Index,
                        MapMemberIndex = 0
                    };
                    // Child indices 0, 1 and 2 order the group as points, lines and polygons from
                    // the top. Each child is named from a resource string that the renderer,
                    // outline and definition query code later match by exact name.
                    newRevPointLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(pointLayerCreationParams, resultsGroupLayer);

                    //create line layer
                    var lineLayerCreationParams = new FeatureLayerCreationParams(new Uri(strLineLayerPath))
                    {
                        Name = ReviewerResultsSymbolizationRes.LineResults,
                        MapMemberPosition = MapMemberPosition.Index,
                        MapMemberIndex = 1
                    };
                    newRevLineLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(lineLayerCreationParams, resultsGroupLayer);

                    //create polygon layer
                    var polyLayerCreationParams = new FeatureLayerCreationParams(new Uri(strPolyLayerPath))
                    {
                        Name = ReviewerResultsSymbolizationRes.PolygonResults,
                        MapMemberPosition = MapMemberPosition.Index,
                        MapMemberIndex = 2
                    };
                    newRevPolyLayer = LayerFactory.Instance.CreateLayer<FeatureLayer>(polyLayerCreationParams, resultsGroupLayer);

                    // The URIs of the new child layers are what the symbolization service receives
                    // to locate them when it creates the join.
                    layersURIInfo.PointLayerURI = newRevPointLayer.URI;
                    layersURIInfo.LineLayerURI = newRevLineLayer.URI;
                    layersURIInfo.PolygonLayerURI = newRevPolyLayer.URI;

                }, TaskCreationOptions.None);

                // (5) Create the reviewer results join with layersURIInfo to symbolize.
                bool result = await CreateReviewerResultsJoinAsync(repositoryID, sessionID, optionalQuery, layersURIInfo);

                // (6) Symbolize layers
                bool showOutline = Properties.Settings.Default.SymbolizationShowOutline;
                // Rendering comes after the join because the renderer's value field is
                // LIFECYCLEPHASE qualified by the main table name, and GetUniquePhaseValues reads
                // that field through the child layers. ApplyUniqueValueRenderer and
                // SetPopupInfoForForErrorResult both call ThrowOnWrongThread, so they must run
                // inside this QueuedTask.
                await QueuedTask.Run(async () =>
                {
                    ApplyUniqueValueRenderer(showOutline, resultsGroupLayer, revTableMainName + ".LIFECYCLEPHASE");
                    await SetPopupInfoForForErrorResult(resultsGroupLayer);
                }, TaskCreationOptions.None);

                // (7) Update the transparency to default or last stored value
                await SetResultSymbologyLayerTransparency(Properties.Settings.Default.SymbolizationTransparency);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // This runs after every run of the method, including the early returns above, so
                // the pane does not stay disabled.
                if (resultsPaneVM != null)
                {
                    resultsPaneVM.IsEnabled = true;
                    resultsPaneVM.DisabledMessage = DataReviewerRes.SelectSessionProjectPane;
                }

                // (7) Restore the layer and standalone table selection
                if (MapView.Active != null)
                {
                    // Each saved list is put back on whichever map view is active at this point,
                    // and only if it was captured at the start.
                    if (selectedLayers != null)
                    {
                        MapView.Active.SelectLayers(selectedLayers);

                    }
                    if (selectedTables != null)
                    {
                        MapView.Active.SelectStandaloneTables(selectedTables);

                    }
                    if (selectedLegendClasses != null)
                    {
                        MapView.Active.SelectLegendClasses(selectedLegendClasses);

                    }
                }
            }
        }

        /// <summary>
        /// Removes the results symbology layer associated with the specified layer from the active map, if it exists.
        /// </summary>
        /// <remarks>If no symbology layer is associated with the provided layer, the method returns without
        /// performing any actions. </remarks>
        /// <param name="existingSymbologyLayer">The layer for which the associated results symbology layer should be removed. If null, the method attempts
        /// to find a suitable symbology layer to remove.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        internal static async Task RemoveResultsSymbologyLayer(Layer existingSymbologyLayer = null)
        {
            try
            {
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                if (currentMap == null)
                {
                    return;
                }

                // A caller that already holds the group layer can pass it in and skip the name
                // search. Otherwise the lookup runs against the active map, and nothing happens
                // when it finds no layer.
                if (existingSymbologyLayer == null)
                    existingSymbologyLayer = GetExistingSymbologyLayer(currentMap);

                if (existingSymbologyLayer == null)
                    return;

                // RemoveLayer changes the map, so it runs on the worker thread through QueuedTask.
                await QueuedTask.Run(() =>
                {
                    currentMap.RemoveLayer(existingSymbologyLayer);

                }, TaskCreationOptions.None);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Removes the review results symbology layer from all maps in the current ArcGIS project, if present.
        /// </summary>
        /// <remarks>This method only removes the symbology layer created for review results; it does not
        /// affect other layers or data. If a map does not contain the relevant symbology layer, no changes are made.
        /// This asynchronous method should be awaited to ensure that all maps are properly cleaned.</remarks>
        /// <returns>A task that represents the asynchronous operation.</returns>
        internal static async Task RemoveResultsSymbologyLayerFromAllMaps()
        {
            try
            {
                // The whole scan runs in one QueuedTask, so GetMap and RemoveLayer for every map
                // run on the worker thread.
                await QueuedTask.Run(() =>
                    {
                        // Maps are scanned only when the Panes collection exists; otherwise the
                        // method completes without touching any map.
                        if (FrameworkApplication.Panes != null)
                        {
                            MapContainer containerResult = Project.Current.GetMaps();

                            foreach (var item in containerResult)
                            {
                                // Each map item of the project is opened with GetMap, and null
                                // items or maps are skipped. At most one symbology layer is
                                // removed per map: the first one GetExistingSymbologyLayer finds.
                                Map currentMap = item?.GetMap();

                                if (currentMap != null)
                                {
                                    Layer existingSymbologyLayer = SymbolizationUtilities.GetExistingSymbologyLayer(currentMap);

                                    if (existingSymbologyLayer != null)
                                    {
                                        currentMap.RemoveLayer(existingSymbologyLayer);
                                    }
                                }
                            }
                        }
                    }, TaskCreationOptions.None);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This method clears cache
        /// </summary>
        internal static async Task ClearResultSymbologyCache()
        {
            try
            {
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                if (currentMap == null)
                {
                    return;
                }

                // The method returns when the active map holds no results group layer, so calling
                // it before symbolization has no effect.
                Layer existingSymbologyLayer = GetExistingSymbologyLayer(currentMap);
                if (existingSymbologyLayer == null)
                {
                    return;
                }

                ReviewerResultsProjectItem drProjectItem = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
                if (drProjectItem == null || string.IsNullOrEmpty(drProjectItem.DataPath)) { return; }

                // The main table's qualified name is looked up from the workspace again, so the
                // renderer uses the same LIFECYCLEPHASE field name that symbolization used.
                string revtablemainQualifiedName = await GetRevTableMainName(drProjectItem.DataPath);

                await QueuedTask.Run(() =>
                {
                    // Reapplying the renderer reads the phase values again, so phases that
                    // appeared or disappeared since the last run gain or lose their classes. The
                    // outline setting comes from the saved user settings.
                    ApplyUniqueValueRenderer(Properties.Settings.Default.SymbolizationShowOutline,
                        existingSymbologyLayer as GroupLayer,
                        revtablemainQualifiedName + ".LIFECYCLEPHASE");

                    // Clearing the display cache after the renderer change drops the layer's
                    // cached drawing, so it redraws with the rebuilt renderer.
                    existingSymbologyLayer.ClearDisplayCache();
                }, TaskCreationOptions.None);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets the transparency level for the review results symbology layer on the active map.
        /// Symbolization must be done before calling this method.
        /// </summary>
        /// <remarks>If no active map or symbology layer is found, the method returns without making any
        /// changes. The transparency value is applied only if it differs from the current value.</remarks>
        /// <param name="transparency">The transparency percentage to apply to the symbolization layer. </param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        internal static async Task SetResultSymbologyLayerTransparency(double transparency)
        {
            try
            {
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                if (currentMap == null)
                {
                    return;
                }

                Layer existingSymbologyLayer = GetExistingSymbologyLayer(currentMap);
                if (existingSymbologyLayer == null)
                {
                    return;
                }

                // The exact comparison skips the worker-thread call when the layer already has
                // this value; calling twice with 30 sets it only once. The value is applied to the
                // group layer, not to its children.
                if (existingSymbologyLayer.Transparency != transparency)
                {
                    await QueuedTask.Run(() =>
                    {
                        existingSymbologyLayer.SetTransparency(transparency);

                    }, TaskCreationOptions.None);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Updates the symbology of the results polygon layer to show or hide outlines for polygon symbols.
        /// </summary>
        /// <param name="showOutline">A value indicating whether polygon outlines should be displayed. Pass <see langword="true"/> to show
        /// outlines; otherwise, <see langword="false"/>.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        internal static async Task UpdateSymbologyForOutline(bool showOutline)
        {
            try
            {
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();

                // With no active map, GetExistingSymbologyLayer receives null and returns null, so
                // the method does nothing.
                Layer existingLayer = GetExistingSymbologyLayer(currentMap);
                if (existingLayer != null)
                {
                    // Only the polygon child is changed; the point and line symbols do not depend
                    // on the outline setting.
                    foreach (var resultFeatureLayer in (existingLayer as GroupLayer).Layers)
                    {
                        if (resultFeatureLayer is FeatureLayer && resultFeatureLayer.Name == ReviewerResultsSymbolizationRes.PolygonResults)
                        {

                            await QueuedTask.Run(() =>
                            {
                                // The renderer is read, edited in place and set back within this
                                // one QueuedTask; a renderer of any other type is left alone.
                                CIMRenderer existingRenderer = (resultFeatureLayer as FeatureLayer).GetRenderer();
                                if (existingRenderer is CIMUniqueValueRenderer)
                                {
                                    // Polygon symbols are built fresh. By position, 0 to 2 are the
                                    // review, correction and verification hatch fills and 3 is the
                                    // hatch fill for other values. Then 4 to 6 are the matching
                                    // outlines and 7 is the outline for other values.
                                    List<CIMSymbolReference> polySybols = CreaterPolygonSymbols();

                                    var uniqueValueRenderer = existingRenderer as CIMUniqueValueRenderer;
                                    if (showOutline)
                                    {
                                        // SymbolName marks which style the default symbol carries,
                                        // and both this method and ApplyUniqueValueRenderer set
                                        // it. If it already reads "Outline", the renderer counts
                                        // as up to date: the lambda returns before anything is
                                        // changed or set back.
                                        if (uniqueValueRenderer.DefaultSymbol != null && !String.IsNullOrEmpty(uniqueValueRenderer.DefaultSymbol.SymbolName) && uniqueValueRenderer.DefaultSymbol.SymbolName == "Outline")
                                        {
                                            return;
                                        }

                                        // The marker name is written onto the new default symbol
                                        // so that the next call can detect the current style.
                                        uniqueValueRenderer.DefaultSymbol = polySybols[7];
                                        uniqueValueRenderer.DefaultSymbol.SymbolName = "Outline";
                                    }
                                    else
                                    {
                                        // The same check for the fill style: a default symbol
                                        // already marked "Fill" ends the update with no change.
                                        if (uniqueValueRenderer.DefaultSymbol != null && !String.IsNullOrEmpty(uniqueValueRenderer.DefaultSymbol.SymbolName) && uniqueValueRenderer.DefaultSymbol.SymbolName == "Fill")
                                        {
                                            return;
                                        }

                                        uniqueValueRenderer.DefaultSymbol = polySybols[3];
                                        uniqueValueRenderer.DefaultSymbol.SymbolName = "Fill";
                                    }


                                    CIMUniqueValueGroup[] groups = uniqueValueRenderer.Groups;

                                    // Phase classes are swapped only when the renderer has exactly
                                    // one group with at least one class, the layout
                                    // UpdateUniqueValueRendererClass produces. Otherwise only the
                                    // default symbol changes.
                                    if (groups != null && groups.Count() == 1 && groups[0].Classes != null && groups[0].Classes.Count() > 0)
                                    {

                                        CIMUniqueValueClass[] existingClasses = groups[0].Classes;
                                        // Each class is found when any of its values holds the
                                        // field value string "2", "4" or "6", the same strings
                                        // CreateUniqueValueClass was given. A phase with no class
                                        // stays null and is skipped below.
                                        CIMUniqueValueClass reviewClass = null;
                                        CIMUniqueValueClass correctionClass = null;
                                        CIMUniqueValueClass verificationClass = null;

                                        // Looks for the lifecycle phase value within inner array
                                        reviewClass = existingClasses?.FirstOrDefault(x => (x?.Values?.Where(y => y.FieldValues?.Count(z => z == "2") > 0).Count() > 0));
                                        correctionClass = existingClasses?.FirstOrDefault(x => (x?.Values?.Where(y => y.FieldValues?.Count(z => z == "4") > 0).Count() > 0));
                                        verificationClass = existingClasses?.FirstOrDefault(x => (x?.Values?.Where(y => y.FieldValues?.Count(z => z == "6") > 0).Count() > 0));

                                        // Outline mode uses symbols 4, 5 and 6 and fill mode uses
                                        // 0, 1 and 2, so each phase keeps its color and only the
                                        // style changes.
                                        if (showOutline)
                                        {
                                            if (null != reviewClass)
                                                reviewClass.Symbol = polySybols[4];
                                            if (null != correctionClass)
                                                correctionClass.Symbol = polySybols[5];
                                            if (null != verificationClass)
                                                verificationClass.Symbol = polySybols[6];
                                        }
                                        else
                                        {
                                            if (null != reviewClass)
                                                reviewClass.Symbol = polySybols[0];
                                            if (null != correctionClass)
                                                correctionClass.Symbol = polySybols[1];
                                            if (null != verificationClass)
                                                verificationClass.Symbol = polySybols[2];
                                        }
                                    }

                                    (resultFeatureLayer as FeatureLayer).SetRenderer(uniqueValueRenderer);
                                }
                            }, TaskCreationOptions.None);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Retrieves the layer representing review results symbology in the specified map, if it exists.
        /// </summary>
        /// <param name="sourceMap">The map in which to search for the review results symbology layer. Cannot be null.</param>
        /// <returns>The layer that represents review results symbology in the specified map, or null if no such layer exists.</returns>
        internal static Layer GetExistingSymbologyLayer(Map sourceMap)
        {
            try
            {
                Layer existingLayer = null;
                // Candidates are layers in the map's Layers collection whose names start with the
                // search prefix and end with the closing bracket resource. A null map or layer
                // list yields null.
                var reviewerResultsLayers = sourceMap?.Layers?.Where(x => x.Name.StartsWith(ReviewerResultsSymbolizationRes.ReviewerResultsGroupLayerForSearch) && x.Name.EndsWith(ReviewerResultsSymbolizationRes.CloseBracket))?.ToList();
                if (reviewerResultsLayers == null)
                {
                    return null;
                }

                // There should be only one group layer that is the reviewer results group layer
                foreach (var candidateLayer in reviewerResultsLayers)
                {
                    string candidateLayerString = candidateLayer.Name;

                    // Splitting by each token checks that it occurs exactly once, since one
                    // occurrence yields two parts. A name holding the prefix twice splits into
                    // three parts and is passed over. The first candidate that passes is returned,
                    // and the result is null if none does.
                    string[] openBracketArr = candidateLayerString.Split(new string[] { ReviewerResultsSymbolizationRes.ReviewerResultsGroupLayerForSearch }, StringSplitOptions.None);
                    string[] closeBracketArr = candidateLayerString.Split(new string[] { ReviewerResultsSymbolizationRes.CloseBracket }, StringSplitOptions.None);

                    if (openBracketArr.Length == 2 && closeBracketArr.Length == 2)
                    {
                        existingLayer = candidateLayer;
                        break;
                    }
                }

            return existingLayer;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds SQL where clause for given view definition name using session layer
        /// </summary>
        /// <param name="viewDef"></param>
        /// <returns></returns>
        internal static async Task<string> GetQualifiedWhereClauseForViewDefinition(ViewDefinition viewDef)
        {
            try
            {
                // A null view or a missing data path gives an empty clause, which
                // UpdateSymbologyDefQueryForCurrentSession treats as no filter.
                if (viewDef == null)
                {
                    return "";
                }

                ReviewerResultsProjectItem drProjectItem = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
                if (drProjectItem == null || string.IsNullOrEmpty(drProjectItem.DataPath))
                {
                    return "";
                }

                // Every column below is qualified with the main table's name, the same
                // qualification used for the session clause and the phase field elsewhere.
                string qualifiedRevTableMainName = await GetRevTableMainName(drProjectItem.DataPath);

                string q = "";
                // Each known view maps to one parenthesized clause; AllRecordsView and any
                // unlisted name leave it empty. For a main table named T, AllErrorsView gives
                // "(T.REVIEWERCODE NOT IN (750,751,752,753) AND T.REVIEWERCATEGORY <> 9)". The
                // rows that the SamplingView and MetadataView clauses match are left out of it.
                switch (viewDef.Name)
                {
                    case "AllErrorsView":
                        q = "(" + qualifiedRevTableMainName + ".REVIEWERCODE NOT IN (750,751,752,753) AND " + qualifiedRevTableMainName + ".REVIEWERCATEGORY <> 9)";
                        break;
                    case "SamplingView":
                        q = "(" + qualifiedRevTableMainName + ".REVIEWERCODE IN (750,751,752,753))";
                        break;
                    case "MetadataView":
                        q = "(" + qualifiedRevTableMainName + ".REVIEWERCATEGORY = 9)";
                        break;
                    case "AllRecordsView":
                        break;
                }

                return q;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Updates definition query on the existing session symbolization layer
        /// </summary>
        /// <param name="viewDefinition"></param>
        internal static async Task UpdateSymbologyDefQueryForCurrentSession(ViewDefinition viewDefinition)
        {
            try
            {
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                // Nothing happens unless a results group layer is already on the active map; this
                // method only updates an existing layer.
                Layer existingLayer = GetExistingSymbologyLayer(currentMap);
                if (existingLayer == null)
                {
                    return;
                }

                // Without a current session the method returns; the check below also rejects IDs
                // of zero or less.
                long sessionID = -1;
                if (DataReviewerModule.CurrentSession != null)
                {
                    sessionID = DataReviewerModule.CurrentSession.Value.ID;
                }
                else
                {
                    return;
                }

                ReviewerResultsProjectItem drProjectItem = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
                if ((drProjectItem == null) || (String.IsNullOrEmpty(drProjectItem.DataPath)) || (sessionID <= 0))
                {
                    return;
                }

                // Only the main table's name is needed; it qualifies both the session clause and
                // the renderer's phase field.
                ServiceContracts.revTableType[] tableTypes = new ServiceContracts.revTableType[] { ServiceContracts.revTableType.revTableMain };
                string[] reviewerTableNamesArr = await DataReviewerModule.ReviewerWorkspaceManager.GetReviewerTableNamesAsync(
                    drProjectItem.DataPath, false, tableTypes);
                string revTableMainName = reviewerTableNamesArr[0];

                // The session clause is always present, and a view filter is appended in
                // parentheses. For session 5, table T and MetadataView this gives "T.SESSIONID = 5
                // AND ((T.REVIEWERCATEGORY = 9))"; for AllRecordsView it stays "T.SESSIONID = 5".
                string strSessionQuery = revTableMainName + ".SESSIONID = " + sessionID.ToString();
                string filterWhereClause = await SymbolizationUtilities.GetQualifiedWhereClauseForViewDefinition(viewDefinition);
                if (String.IsNullOrEmpty(filterWhereClause) == false)
                {
                    strSessionQuery = strSessionQuery + " AND (" + filterWhereClause + ")";
                }

                // (1) Apply the new join query, regardless of view filter.
                await SymbolizationUtilities.UpdateSymbologyDefQuery(strSessionQuery);

                // (2) Update the layer name to indicate the new session name
                string reviewerResultsGroupLayerName = ReviewerResultsSymbolizationRes.ReviewerResultsGroupLayerForSearch + " "
                + DataReviewerModule.CurrentSession.ToString() + ReviewerResultsSymbolizationRes.CloseBracket;

                // When the session has changed, the layer is renamed to the current session's name
                // in the format SymbolizeReviewerResults uses, so that method's name check matches
                // it later.
                if (existingLayer.Name != reviewerResultsGroupLayerName)
                {
                    await QueuedTask.Run(() =>
                    {
                        existingLayer.SetName(reviewerResultsGroupLayerName);
                    }, TaskCreationOptions.None);
                }

                // The renderer is rebuilt only after the new query has been sent, so the phase
                // values are read from the layers once the query update is done.
                await QueuedTask.Run(() =>
                {
                    SymbolizationUtilities.ApplyUniqueValueRenderer(Properties.Settings.Default.SymbolizationShowOutline,
                        existingLayer as GroupLayer,
                        revTableMainName + ".LIFECYCLEPHASE");
                }, TaskCreationOptions.None);

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates a review results join using new repo method
        /// </summary>
        /// <param name="repositoryID"></param>
        /// <param name="sessionID"></param>
        /// <param name="optionalQuery"></param>
        /// <param name="layersURIInfo"></param>
        /// <returns></returns>
        internal static async Task<bool> CreateReviewerResultsJoinAsync(int repositoryID, long sessionID, string optionalQuery,
            ServiceContracts.SymbolizationLayersURIInfo layersURIInfo)
        {
            try
            {
                // The service call runs on the worker thread, and its boolean result is passed
                // back unchanged.
                bool result = await QueuedTask.Run(() =>
                {
                    // The ref argument is the lambda's captured parameter, so a replacement made
                    // by the service reaches only this method's copy, not the caller's variable.
                    return DataReviewerModule.ReviewerSymbolizationService.CreateJoins(repositoryID, sessionID, optionalQuery, ref layersURIInfo);
                }, TaskCreationOptions.None);

                return result;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a new exception carrying the join error text, with
                // the original kept as the inner exception.
                throw new Exception(ReviewerResultsSymbolizationRes.ErrorCreatingJoin, e);
            }
        }

        /// <summary>
        /// Method to update the symbolization with new definition query using new repo method
        /// </summary>
        /// <param name="repositoryID"></param>
        /// <param name="newQuery"></param>
        /// <param name="sourceMapURI"></param>
        /// <param name="layersURIInfo"></param>
        /// <returns></returns>
        internal static async Task<bool> UpdateSymbolizationDefinitionQueryAsync(int repositoryID, string newQuery, string sourceMapURI,
            ServiceContracts.SymbolizationLayersURIInfo layersURIInfo)
        {
            try
            {
                // This follows the same pattern as the join call: the service runs on the worker
                // thread and receives the query, map URI and layer URIs as given. Any failure is
                // wrapped with the definition query error text, with the original kept as the
                // inner exception.
                bool result = await QueuedTask.Run(() =>
                {
                    return DataReviewerModule.ReviewerSymbolizationService.UpdateSymbolizationDefinitionQuery(repositoryID, newQuery, sourceMapURI, ref layersURIInfo);

                }, TaskCreationOptions.None);
                return result;
            }
            catch (Exception e)
            {
                throw new Exception(ReviewerResultsSymbolizationRes.ErrorUpdatingDefQuery, e);
            }

        }

        /// <summary>
        /// Sets PopupInfo for layer results on symbolization group layer before symbolization
        /// </summary>
        /// <param name="revGroupLayer"></param>
        /// <returns></returns>
        internal static async Task SetPopupInfoForForErrorResult(GroupLayer revGroupLayer)
        {
            try
            {
                // The thread check throws unless this runs on the worker thread, so callers must
                // invoke this method inside QueuedTask.Run, as SymbolizeReviewerResults does.
                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                // A null or empty group has no child layers to configure.
                if (revGroupLayer == null || revGroupLayer.Layers.Count <= 0)
                {
                    return;
                }

                ReviewerResultsProjectItem drProjectItem = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
                if (drProjectItem == null || String.IsNullOrEmpty(drProjectItem.DataPath))
                {
                    return;
                }

                // The main table's qualified name prefixes every popup field below. If it comes
                // back empty, no field name matches and the popups get no fields.
                var revtablemainQualifiedName = await GetRevTableMainName(drProjectItem.DataPath);

                foreach (var revFeatureLayer in revGroupLayer.Layers)
                {
                    if (revFeatureLayer != null && revFeatureLayer is FeatureLayer)
                    {
                        // Each child's feature class is read to learn which fields it actually
                        // has; children that are not feature layers are skipped.
                        DEFeatureClass revFeatureClass = await (revFeatureLayer as Mapping.IInternalBasicFeatureLayer).QueryFeatureClass();
                        Fields revFeatureClassFields = revFeatureClass?.Fields;
                        Field[] fieldsArr = revFeatureClassFields?.FieldArray;
                        string[] popupFieldsArr = null;

                        List<string> popupFieldsList = null;
                        List<Field> popupFields = null;
                        if (revFeatureClassFields != null)
                        {
                            // Fourteen main table fields are kept. Where keeps the feature class
                            // order, so the popup lists fields in the order the class stores them,
                            // not in the order written here.
                            popupFields = fieldsArr?.Where(f =>
                                f.Name == revtablemainQualifiedName + ".OBJECTID" ||
                                f.Name == revtablemainQualifiedName + ".ORIGINTABLE" ||
                                f.Name == revtablemainQualifiedName + ".CHECKTITLE" ||
                                f.Name == revtablemainQualifiedName + ".NOTES" ||
                                f.Name == revtablemainQualifiedName + ".REVIEWSTATUS" ||
                                f.Name == revtablemainQualifiedName + ".SEVERITY" ||
                                f.Name == revtablemainQualifiedName + ".REVIEWTECHNICIAN" ||
                                f.Name == revtablemainQualifiedName + ".REVIEWDATE" ||
                                f.Name == revtablemainQualifiedName + ".CORRECTIONTECHNICIAN" ||
                                f.Name == revtablemainQualifiedName + ".CORRECTIONDATE" ||
                                f.Name == revtablemainQualifiedName + ".CORRECTIONSTATUS" ||
                                f.Name == revtablemainQualifiedName + ".VERIFICATIONTECHNICIAN" ||
                                f.Name == revtablemainQualifiedName + ".VERIFICATIONDATE" ||
                                f.Name == revtablemainQualifiedName + ".VERIFICATIONSTATUS")?.ToList();

                            if (popupFields != null)
                            {
                                popupFieldsList = new List<string>(popupFields.Select(f => f.Name));
                            }
                        }

                        // The popup's table media lists exactly the kept field names; the list is
                        // null when the class had no field array.
                        popupFieldsArr = popupFieldsList?.ToArray();

                        var newTableInfo = new CIMTableMediaInfo();
                        newTableInfo.Fields = popupFieldsArr;

                        // The layer's CIM definition is edited as a whole and written back with
                        // SetDefinition below, which replaces any popup the layer had.
                        CIMBaseLayer layerDef = await QueuedTask.Run(() => revFeatureLayer.GetDefinition());
                        if (layerDef != null && popupFields != null)
                        {
                            ICIMBasicFeatureLayer basicFeatureLayerDef = (ICIMBasicFeatureLayer)layerDef;
                            CIMDisplayTable ft = basicFeatureLayerDef.FeatureTable;

                            // Field alias edit
                            var fieldNameToFieldMap = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
                            // A case-insensitive map from field name to field is built, and
                            // duplicate names keep their first entry.
                            foreach (var field in popupFields)
                            {
                                if (field == null)
                                    continue;

                                if (!fieldNameToFieldMap.ContainsKey(field.Name))
                                    fieldNameToFieldMap.Add(field.Name, field);
                            }

                            if (ft != null)
                            {
                                // Aliases are set on the layer's field descriptions, not on the
                                // feature class, so they change only this layer's display.
                                // Descriptions with no matching popup field keep their alias.
                                foreach (var fd in ft.FieldDescriptions)
                                {
                                    Field f = null;

                                    if (fd == null)
                                        continue;

                                    if (!fieldNameToFieldMap.TryGetValue(fd.FieldName, out f) || f == null)
                                        continue;

                                    // Each kept field gets a fixed display alias; for example, the
                                    // main table's OBJECTID shows as "ID" and REVIEWSTATUS as
                                    // "Description".
                                    if (f.Name == revtablemainQualifiedName + ".OBJECTID")
                                    {
                                        fd.Alias = "ID";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".ORIGINTABLE")
                                    {
                                        fd.Alias = "Source";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".CHECKTITLE")
                                    {
                                        fd.Alias = "Check Title";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".NOTES")
                                    {
                                        fd.Alias = "Check Notes";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".REVIEWSTATUS")
                                    {
                                        fd.Alias = "Description";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".SEVERITY")
                                    {
                                        fd.Alias = "Severity";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".REVIEWTECHNICIAN")
                                    {
                                        fd.Alias = "Created By";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".REVIEWDATE")
                                    {
                                        fd.Alias = "Created On";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".CORRECTIONTECHNICIAN")
                                    {
                                        fd.Alias = "Corrected By";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".CORRECTIONDATE")
                                    {
                                        fd.Alias = "Corrected On";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".CORRECTIONSTATUS")
                                    {
                                        fd.Alias = "Correction Notes";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".VERIFICATIONTECHNICIAN")
                                    {
                                        fd.Alias = "Verified By";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".VERIFICATIONDATE")
                                    {
                                        fd.Alias = "Verified On";
                                    }
                                    else if (f.Name == revtablemainQualifiedName + ".VERIFICATIONSTATUS")
                                    {
                                        fd.Alias = "Verification Notes";
                                    }
                                }
                            }

                            // The popup holds a single table media item, and it replaces the
                            // layer's popup in the definition that SetDefinition writes back.
                            CIMPopupInfo popupInfo = new CIMPopupInfo();
                            List<CIMMediaInfo> mediaInfo = new List<CIMMediaInfo>();
                            mediaInfo.Add(newTableInfo);
                            popupInfo.MediaInfos = mediaInfo.ToArray();
                            layerDef.PopupInfo = popupInfo;
                            revFeatureLayer.SetDefinition(layerDef);
                        }

                        popupFields = null;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Apply the UniqueValueRenderer to the result layers of the group layer based upon the given phase field.
        /// </summary>
        /// <param name="showOutline"></param>
        /// <param name="reviewerResultsGroupLayer"></param>
        /// <param name="strFieldQualifiedName"></param>
        internal static void ApplyUniqueValueRenderer(bool showOutline, GroupLayer reviewerResultsGroupLayer, string strFieldQualifiedName)
        {
            try
            {
                // A null group or an empty field name is ignored. This check runs before the
                // thread check, so such calls return even off the worker thread.
                if (reviewerResultsGroupLayer == null || String.IsNullOrEmpty(strFieldQualifiedName)) { return; }

                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                List<UniqueValueRendererDefinition> uniqueValueRenderers = new List<UniqueValueRendererDefinition>();
                // There is only one value field, so each class matches a single phase value
                // string.
                List<string> uniqueValueFields = new List<string>() { strFieldQualifiedName };

                // The symbol lists are read by position. For points and lines, 0 to 2 are review,
                // correction and verification and 3 is for other values; the polygon list adds
                // outline variants at 4 to 7.
                List<CIMSymbolReference> pointSymbols = CreaterPointSymbols();
                List<CIMSymbolReference> lineSymbols = CreaterLineSymbols();
                List<CIMSymbolReference> polySymbols = CreaterPolygonSymbols();

                // The second constructor argument is the template symbol the generated renderer
                // starts from. The default symbol, drawn for values outside the listed phases, is
                // the fourth symbol of each list.
                UniqueValueRendererDefinition uniqueValueRendererDefPoints = new UniqueValueRendererDefinition(uniqueValueFields, pointSymbols[0]);
                uniqueValueRendererDefPoints.DefaultSymbol = pointSymbols[3];

                UniqueValueRendererDefinition uniqueValueRendererDefLines = new UniqueValueRendererDefinition(uniqueValueFields, lineSymbols[0]);
                uniqueValueRendererDefLines.DefaultSymbol = lineSymbols[3];

                UniqueValueRendererDefinition uniqueValueRendererDefPolys = new UniqueValueRendererDefinition(uniqueValueFields, polySymbols[0]);
                // The polygon default symbol is tagged "Outline" or "Fill" so that
                // UpdateSymbologyForOutline can tell which style is in place and skip redundant
                // updates.
                if (showOutline)
                {
                    uniqueValueRendererDefPolys.DefaultSymbol = polySymbols[7];
                    uniqueValueRendererDefPolys.DefaultSymbol.SymbolName = "Outline";
                }
                else
                {
                    uniqueValueRendererDefPolys.DefaultSymbol = polySymbols[3];
                    uniqueValueRendererDefPolys.DefaultSymbol.SymbolName = "Fill";
                }

                // Children are matched by the resource names given at creation; a child with
                // another name, or one that is not a feature layer, keeps its renderer.
                foreach (var featureLayer in reviewerResultsGroupLayer.Layers)
                {
                    if (featureLayer is FeatureLayer)
                    {
                        FeatureLayer layer = featureLayer as FeatureLayer;

                        if (layer.Name == ReviewerResultsSymbolizationRes.PointResults)
                        {
                            UpdateUniqueValueRendererClass(layer, uniqueValueRendererDefPoints,
                                    pointSymbols[0], pointSymbols[1], pointSymbols[2]);
                        }
                        else if (layer.Name == ReviewerResultsSymbolizationRes.LineResults)
                        {
                            UpdateUniqueValueRendererClass(layer, uniqueValueRendererDefLines,
                                    lineSymbols[0], lineSymbols[1], lineSymbols[2]);
                        }
                        else if (layer.Name == ReviewerResultsSymbolizationRes.PolygonResults)
                        {
                            // The outline setting picks symbols 4 to 6 or 0 to 2 for the three
                            // phases, matching the default symbol chosen above.
                            if (showOutline)
                            {
                                UpdateUniqueValueRendererClass(layer, uniqueValueRendererDefPolys,
                                    polySymbols[4], polySymbols[5], polySymbols[6]);
                            }
                            else
                            {
                                UpdateUniqueValueRendererClass(layer, uniqueValueRendererDefPolys,
                                    polySymbols[0], polySymbols[1], polySymbols[2]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Updates the UniqueValueRenderer class for the FeatureLayer by updating the class.
        /// Optimization on by default uses cIM attribute for UniqueValueRendererDefinition.UseDefaultSymbol..
        /// </summary>
        /// <param name="featureLayer"></param>
        /// <param name="uniqueValueRendererDef"></param>
        /// <param name="symbolTemplateReview"></param>
        /// <param name="symbolTemplateCorrection"></param>
        /// <param name="symbolTemplateVerification"></param>
        internal static void UpdateUniqueValueRendererClass(FeatureLayer featureLayer,
            UniqueValueRendererDefinition uniqueValueRendererDef,
            CIMSymbolReference symbolTemplateReview,
            CIMSymbolReference symbolTemplateCorrection,
            CIMSymbolReference symbolTemplateVerification)
        {
            try
            {
                // Missing inputs end the call without any change, and this happens before the
                // thread check.
                if (featureLayer == null || uniqueValueRendererDef == null || symbolTemplateReview == null ||
                    symbolTemplateCorrection == null || symbolTemplateVerification == null)
                {
                    return;
                }

                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                string lifecyclePhaseFieldQualifiedName = "";
                // The first value field of the definition is taken as the phase field; without one
                // there is nothing to classify.
                if (uniqueValueRendererDef.ValueFields != null && uniqueValueRendererDef.ValueFields.Count() > 0)
                {
                    lifecyclePhaseFieldQualifiedName = uniqueValueRendererDef.ValueFields[0];
                }

                if (String.IsNullOrEmpty(lifecyclePhaseFieldQualifiedName))
                {
                    return;
                }

                // Phase values are read from the layer itself, so the classes reflect only the
                // phases present in its rows.
                List<int> uniquePhaseValues = GetUniquePhaseValues(featureLayer, lifecyclePhaseFieldQualifiedName);
                // The default symbol is turned on only when some value other than 2, 4 or 6 is
                // present, including null phases, which GetUniquePhaseValues reports as -1. For
                // example, values [2, 6, -1] turn it on, while [2, 4] leave it off.
                uniqueValueRendererDef.UseDefaultSymbol = uniquePhaseValues.Where(x => (x != 2 &&
                                x != 4 &&
                                x != 6)).Count() > 0;
                // CreateRenderer builds the renderer from the definition, and it is set on the
                // layer right away. Its groups and default label are then edited on this same
                // object and set again below.
                var uniqueValueRenderer = (CIMUniqueValueRenderer)featureLayer.CreateRenderer(uniqueValueRendererDef);
                featureLayer.SetRenderer(uniqueValueRenderer);

                CIMUniqueValueGroup[] groups = uniqueValueRenderer.Groups;
                // The default label reaches the layer only through the second SetRenderer, which
                // runs only when the renderer has exactly one group.
                uniqueValueRenderer.DefaultLabel = ReviewerResultsSymbolizationRes.UnknownPhase;

                if (groups != null && groups.Count() == 1)
                {
                    groups[0].Heading = "";

                    List<CIMUniqueValueClass> listUniqueValueClasses = new List<CIMUniqueValueClass>();
                    CIMUniqueValueClass reviewClass = null;
                    CIMUniqueValueClass correctionClass = null;
                    CIMUniqueValueClass verificationClass = null;

                    // The generated classes are replaced by at most three built here, in the fixed
                    // order review, correction, verification, each added only when its value
                    // occurs. A layer with no rows ends up with no classes.
                    if (uniquePhaseValues.Contains(2))
                    {
                        reviewClass = CreateUniqueValueClass("2", symbolTemplateReview);
                        reviewClass.Label = ReviewerResultsSymbolizationRes.ReviewPhase;
                        listUniqueValueClasses.Add(reviewClass);
                    }
                    if (uniquePhaseValues.Contains(4))
                    {
                        correctionClass = CreateUniqueValueClass("4", symbolTemplateCorrection);
                        correctionClass.Label = ReviewerResultsSymbolizationRes.CorrectionPhase;
                        listUniqueValueClasses.Add(correctionClass);
                    }
                    if (uniquePhaseValues.Contains(6))
                    {
                        verificationClass = CreateUniqueValueClass("6", symbolTemplateVerification);
                        verificationClass.Label = ReviewerResultsSymbolizationRes.VerificationPhase;
                        listUniqueValueClasses.Add(verificationClass);
                    }
                    groups[0].Classes = listUniqueValueClasses.ToArray();
                    // Setting the renderer again sends the replaced classes, the cleared heading
                    // and the default label to the layer.
                    featureLayer.SetRenderer(uniqueValueRenderer);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates UniqueValueClass with symbol per given field value
        /// </summary>
        /// <param name="strFieldValue"></param>
        /// <param name="symbolReference"></param>
        /// <returns></returns>
        internal static CIMUniqueValueClass CreateUniqueValueClass(string strFieldValue, CIMSymbolReference symbolReference)
        {
            try
            {
                // Returns null for an empty value or a missing symbol.
                // UpdateUniqueValueRendererClass passes fixed non-empty strings and symbols it has
                // already null-checked, so its Label assignments always get a class.
                if (String.IsNullOrEmpty(strFieldValue) || symbolReference == null)
                {
                    return null;
                }

                var newReviewClass = new CIMUniqueValueClass();
                CIMUniqueValue value = new CIMUniqueValue();
                // The value is one string in one CIMUniqueValue, matching a renderer with one
                // value field; "4" matches rows whose phase field equals 4.
                value.FieldValues = new[] { strFieldValue };
                newReviewClass.Values = new[] { value };
                newReviewClass.Symbol = symbolReference;
                return newReviewClass;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates distinct symbols for Review-Correction-Verification.
        /// </summary>
        /// <returns></returns>
        internal static List<CIMSymbolReference> CreaterPointSymbols()
        {
            try
            {
                // Builds four point symbols in the order review, correction, verification, other;
                // callers pick them by these positions.
                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                List<CIMSymbolReference> sybols = new List<CIMSymbolReference>();

                var colorRgbReview = new CIMRGBColor() { R = 239, G = 31, B = 31 };
                // CIM alpha is an opacity percentage from 0 to 100, so 100 draws each color fully
                // opaque.
                colorRgbReview.Alpha = 100.0f;
                CIMColor reviewColor = colorRgbReview;

                var colorRgbCorrect = new CIMRGBColor() { R = 230, G = 201, B = 56 };
                colorRgbCorrect.Alpha = 100.0f;
                CIMColor correctColor = colorRgbCorrect;

                var colorRgbVerify = new CIMRGBColor() { R = 104, G = 201, B = 76 };
                colorRgbVerify.Alpha = 100.0f;
                CIMColor verifyColor = colorRgbVerify;

                var colorRgbNull = new CIMRGBColor() { R = 0, G = 162, B = 232 };
                colorRgbNull.Alpha = 100.0f;
                CIMColor nullColor = colorRgbNull;

                CIMColor whiteColor = SymbolUtil.WhiteColor();
                CIMFill whiteFill = SymbolUtil.DefaultSolidFill(SymbolUtil.WhiteColor());

                // Must use characterMarker, because pointMarker cannot rotate
                CIMCharacterMarker marker0 = SymbolFactory.Instance.ConstructMarker(71, "ESRI Default Marker", "Regular", 10, whiteColor) as CIMCharacterMarker;
                // Each symbol pairs a white character glyph of size 10 with a colored glyph of
                // size 16. The 45-degree rotation applies only to the review symbol's white glyph,
                // since the others use 0.
                marker0.Rotation = 45;
                ((marker0.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = whiteColor;

                // The first layer of each marker's own symbol is cast to a solid stroke and
                // recolored to the marker's color.
                CIMCharacterMarker marker1 = SymbolFactory.Instance.ConstructMarker(33, "ESRI Default Marker", "Regular", 16, reviewColor) as
                CIMCharacterMarker;
                ((marker1.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = reviewColor;

                CIMCharacterMarker marker2 = SymbolFactory.Instance.ConstructMarker(10004, "MS UI Gothic", "Regular", 10, whiteColor) as CIMCharacterMarker; ;
                marker2.Rotation = 0;
                ((marker2.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = whiteColor;

                CIMCharacterMarker marker3 = SymbolFactory.Instance.ConstructMarker(33, "ESRI Default Marker", "Regular", 16, correctColor) as
                CIMCharacterMarker;
                ((marker3.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = correctColor;

                CIMCharacterMarker marker4 = SymbolFactory.Instance.ConstructMarker(10004, "MS UI Gothic", "Regular", 10, whiteColor) as CIMCharacterMarker; ;
                marker4.Rotation = 0;
                ((marker4.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = whiteColor;

                CIMCharacterMarker marker5 = SymbolFactory.Instance.ConstructMarker(33, "ESRI Default Marker", "Regular", 16, verifyColor) as
                CIMCharacterMarker;
                ((marker5.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = verifyColor;

                CIMCharacterMarker marker6 = SymbolFactory.Instance.ConstructMarker(63, "MS UI Gothic", "Regular", 10, whiteColor) as CIMCharacterMarker; ;
                marker6.Rotation = 0;
                ((marker6.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = whiteColor;

                CIMCharacterMarker marker7 = SymbolFactory.Instance.ConstructMarker(33, "ESRI Default Marker", "Regular", 16, nullColor) as
                CIMCharacterMarker;
                ((marker7.Symbol as CIMMultiLayerSymbol).SymbolLayers[0] as CIMSolidStroke).Color = nullColor;

                CIMSymbolLayer s0 = null;
                CIMSymbolLayer s1 = null;

                CIMMultiLayerSymbol mySymbolReview = null;
                CIMMultiLayerSymbol mySymbolCorrect = null;
                CIMMultiLayerSymbol mySymbolVerify = null;
                CIMMultiLayerSymbol mySymbolNull = null;

                s0 = marker0;
                s1 = marker1;
                CIMSymbolLayer[] symbolReviewArr = { s0, s1 };
                // The white glyph is listed first in each symbol so that it draws above the larger
                // colored glyph.
                mySymbolReview = new CIMPointSymbol() { ScaleX = 1.0, HaloSize = 1.0 };
                mySymbolReview.SymbolLayers = symbolReviewArr;
                CIMSymbolReference symbolReferenceReview = (mySymbolReview as CIMPointSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceReview);

                s0 = marker2;
                s1 = marker3;
                CIMSymbolLayer[] symbolCorrectArr = { s0, s1 };
                mySymbolCorrect = new CIMPointSymbol() { ScaleX = 1.0, HaloSize = 1.0 };
                mySymbolCorrect.SymbolLayers = symbolCorrectArr;
                CIMSymbolReference symbolReferenceCorrect = (mySymbolCorrect as CIMPointSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceCorrect);

                s0 = marker4;
                s1 = marker5;
                CIMSymbolLayer[] symbolVerifyArr = { s0, s1 };
                mySymbolVerify = new CIMPointSymbol() { ScaleX = 1.0, HaloSize = 1.0 };
                mySymbolVerify.SymbolLayers = symbolVerifyArr;
                CIMSymbolReference symbolReferenceVerify = (mySymbolVerify as CIMPointSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceVerify);

                s0 = marker6;
                s1 = marker7;
                CIMSymbolLayer[] symbolNullArr = { s0, s1 };
                mySymbolNull = new CIMPointSymbol() { ScaleX = 1.0, HaloSize = 1.0 };
                mySymbolNull.SymbolLayers = symbolNullArr;
                CIMSymbolReference symbolReferenceNull = (mySymbolNull as CIMPointSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceNull);

                return sybols;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates distinct symbols for Review-Correction-Verification.
        /// </summary>
        /// <returns></returns>
        internal static List<CIMSymbolReference> CreaterLineSymbols()
        {
            try
            {
                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                List<CIMSymbolReference> sybols = new List<CIMSymbolReference>();

                var colorRgbReview = new CIMRGBColor() { R = 239, G = 31, B = 31 };
                colorRgbReview.Alpha = 100.0f;
                CIMColor reviewColor = colorRgbReview;

                var colorRgbCorrect = new CIMRGBColor() { R = 230, G = 201, B = 56 };
                colorRgbCorrect.Alpha = 100.0f;
                CIMColor correctColor = colorRgbCorrect;

                var colorRgbVerify = new CIMRGBColor() { R = 104, G = 201, B = 76 };
                colorRgbVerify.Alpha = 100.0f;
                CIMColor verifyColor = colorRgbVerify;

                var colorRgbNull = new CIMRGBColor() { R = 0, G = 162, B = 232 };
                colorRgbNull.Alpha = 100.0f;
                CIMColor nullColor = colorRgbNull;

                CIMColor whiteColor = SymbolUtil.WhiteColor();
                CIMFill whiteFill = SymbolUtil.DefaultSolidFill(SymbolUtil.WhiteColor());

                //Line styles
                CIMStroke stroke0 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 3.5, Color = SymbolUtil.BlackColor() };
                // Each phase line is a colored 2.5-point stroke over one shared black 3.5-point
                // stroke, so (3.5 - 2.5) / 2 = 0.5 points of black show on each side as an edge.
                CIMStroke stroke1 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 2.5, Color = reviewColor };
                CIMStroke stroke2 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 2.5, Color = correctColor };
                CIMStroke stroke3 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 2.5, Color = verifyColor };
                CIMStroke stroke4 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 2.5, Color = nullColor };

                CIMSymbolLayer layer0 = null;
                CIMSymbolLayer layer1 = null;
                CIMSymbolLayer[] symbolLayers = null;

                CIMMultiLayerSymbol reviewLineSymbol = null;
                CIMMultiLayerSymbol correctionLineSymbol = null;
                CIMMultiLayerSymbol verificationLineSymbol = null;
                CIMMultiLayerSymbol nullLineSymbol = null;

                layer0 = stroke0;
                layer1 = stroke1;
                // The colored stroke is listed first so it draws on top of the black one; the same
                // black stroke object is reused in all four symbols.
                symbolLayers = new CIMSymbolLayer[] { layer1, layer0 };
                reviewLineSymbol = new CIMLineSymbol();
                reviewLineSymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceReview = (reviewLineSymbol as CIMLineSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceReview);

                layer0 = stroke0;
                layer1 = stroke2;
                symbolLayers = new CIMSymbolLayer[] { layer1, layer0 };
                correctionLineSymbol = new CIMLineSymbol();
                correctionLineSymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceCorrect = (correctionLineSymbol as CIMLineSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceCorrect);

                layer0 = stroke0;
                layer1 = stroke3;
                symbolLayers = new CIMSymbolLayer[] { layer1, layer0 };
                verificationLineSymbol = new CIMLineSymbol();
                verificationLineSymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceVerify = (verificationLineSymbol as CIMLineSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceVerify);

                layer0 = stroke0;
                layer1 = stroke4;
                symbolLayers = new CIMSymbolLayer[] { layer1, layer0 };
                nullLineSymbol = new CIMLineSymbol();
                nullLineSymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceNull = (nullLineSymbol as CIMLineSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceNull);

                return sybols;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates distinct symbols for Review-Correction-Verification.
        /// </summary>
        /// <returns></returns>
        internal static List<CIMSymbolReference> CreaterPolygonSymbols()
        {
            try
            {
                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                List<CIMSymbolReference> sybols = new List<CIMSymbolReference>();

                var colorRgbReview = new CIMRGBColor() { R = 239, G = 31, B = 31 };
                colorRgbReview.Alpha = 100.0f;
                CIMColor reviewColor = colorRgbReview;

                var colorRgbCorrect = new CIMRGBColor() { R = 230, G = 201, B = 56 };
                colorRgbCorrect.Alpha = 100.0f;
                CIMColor correctColor = colorRgbCorrect;

                var colorRgbVerify = new CIMRGBColor() { R = 104, G = 201, B = 76 };
                colorRgbVerify.Alpha = 100.0f;
                CIMColor verifyColor = colorRgbVerify;

                var colorRgbNull = new CIMRGBColor() { R = 0, G = 162, B = 232 };
                colorRgbNull.Alpha = 100.0f;
                CIMColor nullColor = colorRgbNull;

                CIMColor whiteColor = SymbolUtil.WhiteColor();
                CIMFill whiteFill = SymbolUtil.DefaultSolidFill(SymbolUtil.WhiteColor());

                CIMSymbolLayer layer0 = null;
                CIMSymbolLayer layer1 = null;
                CIMSymbolLayer[] symbolLayers = null;
                CIMMultiLayerSymbol mySymbol = null;

                //hatch styles
                CIMStroke stroke0 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 1.5, Color = reviewColor };
                CIMStroke stroke1 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 1.5, Color = correctColor };
                CIMStroke stroke2 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 1.5, Color = verifyColor };
                CIMStroke stroke3 = new CIMSolidStroke { CapStyle = LineCapStyle.Butt, JoinStyle = LineJoinStyle.Round, Width = 1.5, Color = nullColor };

                CIMHatchFill hatchReview = new CIMHatchFill() { Rotation = 45, LineSymbol = SymbolUtil.DefaultLineSymbol(reviewColor), Separation = 5, OffsetX = 0, OffsetY = 0 };
                CIMHatchFill hatchCorrection = new CIMHatchFill() { Rotation = 45, LineSymbol = SymbolUtil.DefaultLineSymbol(correctColor), Separation = 5, OffsetX = 0, OffsetY = 0 };
                CIMHatchFill hatchVerification = new CIMHatchFill() { Rotation = 45, LineSymbol = SymbolUtil.DefaultLineSymbol(verifyColor), Separation = 5, OffsetX = 0, OffsetY = 0 };
                CIMHatchFill hatchNull = new CIMHatchFill() { Rotation = 45, LineSymbol = SymbolUtil.DefaultLineSymbol(nullColor), Separation = 5, OffsetX = 0, OffsetY = 0 };

                layer0 = hatchReview;
                layer1 = stroke0;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceReview = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceReview);

                layer0 = hatchCorrection;
                layer1 = stroke1;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceCorrect = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceCorrect);

                layer0 = hatchVerification;
                layer1 = stroke2;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceVerify = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceVerify);

                layer0 = hatchNull;
                layer1 = stroke3;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceNull = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceNull);

                //solid stroke styles
                CIMStroke solidStrokeReview = new CIMSolidStroke() { Color = reviewColor, Enable = true, Width = 2 };
                // Symbols 4 to 7 have only a 2-point stroke and no fill layer, so polygon
                // interiors are not filled; each symbol lists the same stroke object twice.
                CIMStroke solidStrokeCorrection = new CIMSolidStroke() { Color = correctColor, Enable = true, Width = 2 };
                CIMStroke solidStrokeVerification = new CIMSolidStroke() { Color = verifyColor, Enable = true, Width = 2 };
                CIMStroke solidStrokeNull = new CIMSolidStroke() { Color = nullColor, Enable = true, Width = 2 };

                layer0 = null;
                layer1 = null;
                layer0 = solidStrokeReview;
                layer1 = solidStrokeReview;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceOutlineReview = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceOutlineReview);

                layer0 = solidStrokeCorrection;
                layer1 = solidStrokeCorrection;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceOutlineCorrect = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceOutlineCorrect);

                layer0 = solidStrokeVerification;
                layer1 = solidStrokeVerification;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceOutlineVerify = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceOutlineVerify);

                layer0 = solidStrokeNull;
                layer1 = solidStrokeNull;
                symbolLayers = new CIMSymbolLayer[] { layer0, layer1 };
                mySymbol = new CIMPolygonSymbol();
                mySymbol.SymbolLayers = symbolLayers;
                CIMSymbolReference symbolReferenceOutlineNull = (mySymbol as CIMPolygonSymbol).MakeSymbolReference();
                sybols.Add(symbolReferenceOutlineNull);

                // The eight symbols are returned in that order, and ApplyUniqueValueRenderer and
                // UpdateSymbologyForOutline pick them by these indices.
                return sybols;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This method updates the existing symbolization layer definition query in current map
        /// </summary>
        /// <param name="newQuery"></param>
        /// <returns></returns>
        internal static async Task UpdateSymbologyDefQuery(string newQuery)
        {
            try
            {
                int repositoryID = Project.Current.GetID();
                Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();

                // With no active map or no results group layer the call does nothing; this guard
                // also means currentMap is non-null when its URI is read below.
                Layer existingLayer = GetExistingSymbologyLayer(currentMap);
                if (existingLayer == null)
                {
                    return;
                }

                Layer revPointLayer = null;
                Layer revLineLayer = null;
                Layer revPolyLayer = null;

                // Children are looked up by their creation names; a missing child gets an empty
                // URI instead of stopping the update.
                if (existingLayer is GroupLayer)
                {
                    revPointLayer = (existingLayer as GroupLayer)?.Layers?.FirstOrDefault(
                            x => x.Name == ReviewerResultsSymbolizationRes.PointResults);
                    revLineLayer = (existingLayer as GroupLayer)?.Layers?.FirstOrDefault(
                            x => x.Name == ReviewerResultsSymbolizationRes.LineResults);
                    revPolyLayer = (existingLayer as GroupLayer)?.Layers?.FirstOrDefault(
                            x => x.Name == ReviewerResultsSymbolizationRes.PolygonResults);
                }

                // Get the layers URI for renderer
                ServiceContracts.SymbolizationLayersURIInfo layersURIInfo = new ServiceContracts.SymbolizationLayersURIInfo();
                // The service gets the new query with the map URI and these child URIs. The
                // renderer is not rebuilt here, so callers such as
                // UpdateSymbologyDefQueryForCurrentSession reapply it afterwards.
                layersURIInfo.PointLayerURI = revPointLayer != null ? revPointLayer.URI : "";
                layersURIInfo.LineLayerURI = revLineLayer != null ? revLineLayer.URI : "";
                layersURIInfo.PolygonLayerURI = revPolyLayer != null ? revPolyLayer.URI : "";

                // Update the layer join Def Query and do not symbolize (since its not yet ready to symbolize with redundant (non join) features)
                bool result = await UpdateSymbolizationDefinitionQueryAsync(repositoryID, newQuery, currentMap.URI, layersURIInfo);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Identify unique values by searching with a given phase field.
        /// Uses DISTINCT or GROUP BY depending on the results workspace type.
        /// </summary>
        /// <param name="symbolizationGeometryLayer"></param>
        /// <param name="phaseFieldQualifiedName"></param>
        /// <returns></returns>
        internal static List<int> GetUniquePhaseValues(FeatureLayer symbolizationGeometryLayer, string phaseFieldQualifiedName)
        {
            try
            {
                // This must run on the worker thread because it queries the layer directly.
                ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

                if (symbolizationGeometryLayer == null)
                {
                    return new List<int>();
                }

                List<int> phaseValues = new List<int>();

                ArcGIS.Desktop.Mapping.IDisplayTable displayTable = symbolizationGeometryLayer;
                // Only the phase field is fetched. A file geodatabase gets a DISTINCT prefix and
                // other workspace types a GROUP BY on the same field, so each phase value comes
                // back once. For rows with phases 2, 2, 4 and null, the list holds 2, 4 and -1, in
                // the order the rows come back.
                reviewerResultsWorkspaceType resultWorkspaceType = ReviewerUtils.GetResultsWorkspaceType();

                QueryFilter queryFilter = new QueryFilter();
                queryFilter.WhereClause = "";
                queryFilter.SubFields = phaseFieldQualifiedName;
                if (resultWorkspaceType == reviewerResultsWorkspaceType.FileGDB)
                {
                    queryFilter.PrefixClause = "DISTINCT";
                }
                else
                {
                    queryFilter.PostfixClause = "GROUP BY " + phaseFieldQualifiedName;
                }

                if (displayTable != null)
                {
                    using (var rows = displayTable.Search(queryFilter))
                    {
                        if (rows != null)
                        {
                            while (rows.MoveNext())
                            {
                                Row row = rows.Current;
                                if (row != null)
                                {
                                    // A row without the field adds nothing to the list.
                                    int indexPhase = row.FindField(phaseFieldQualifiedName);
                                    if (indexPhase >= 0)
                                    {
                                        // A null phase becomes -1, which the renderer counts as
                                        // outside the three known phases. The cast expects the
                                        // field to hold int values.
                                        int curPhaseVal = -1;
                                        if (row[indexPhase] != null)
                                        {
                                            curPhaseVal = (int)row[indexPhase];
                                        }

                                        phaseValues.Add(curPhaseVal);
                                    }
                                }
                            }
                        }
                    }
                }

                // An empty list means no rows came back; the renderer then gets no phase classes
                // and leaves its default symbol off.
                return phaseValues;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Gets REVTABLEMAIN table's qualified name from REVWORKSPACECONNECTIONSTRING
        /// </summary>
        /// <param name="workspaceConnectionFilePath"></param>
        /// <returns></returns>
        internal static async Task<string> GetRevTableMainName(string workspaceConnectionFilePath)
        {
            try
            {
                // An empty path, or a result with anything other than exactly one name, yields an
                // empty string.
                if (string.IsNullOrEmpty(workspaceConnectionFilePath))
                {
                    return "";
                }

                string revtablemainQualifiedName = "";
                ServiceContracts.revTableType[] tableTypes = new ServiceContracts.revTableType[] { ServiceContracts.revTableType.revTableMain };
                // Only the main table type is requested, with the second argument false, unlike
                // the four-type request in SymbolizeReviewerResults.
                string[] reviewerTableNamesArr = await DataReviewerModule.ReviewerWorkspaceManager.GetReviewerTableNamesAsync(
                    workspaceConnectionFilePath, false, tableTypes);
                if (reviewerTableNamesArr != null && reviewerTableNamesArr.Length == 1)
                {
                    revtablemainQualifiedName = reviewerTableNamesArr[0];
                }

                return revtablemainQualifiedName;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}
