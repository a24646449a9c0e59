/*
 * Restores a saved suitability model when it is opened, rebinding its stored parameters to live
 * map layers. InitControlPane first gets the dock-pane view model and the Control, Suitability and
 * Locate parameter objects. It then finds or creates the model's group layer in the suitability
 * map. Next it matches each criterion row, transform layer, suitability map, query layer and
 * locate-regions layer to a layer already in the map, or rebuilds it from its stored XML data
 * connection. After that it fills in missing statistics, colour lists, output-type indexes, source
 * indexes, restricted queries and chart data, and refreshes the pane's button and view states.
 * Layer removal, cloning and data-connection reads are run through QueuedTask.Run, while the
 * parameter objects are updated from the awaiting caller. It returns false only when a parameter
 * object is missing or no group layer can be found or created; otherwise it returns true.
 */
extern alias cimv3;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using System.IO;
using ArcGIS.Desktop.GeoProcessing;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    using cimv3::ESRI.ArcGIS.Geodatabase;
    internal partial class SAModelsUtil
    {
        /// <summary>
        /// The name argument is the group-layer name searched for in the suitability map and used
        /// when a new group has to be created. Both name and path are passed unchanged to
        /// RefreshSuitabilityMapStatus near the end.
        /// </summary>
        public async Task<bool> InitControlPane(string name, string path)
        {
            SuitabilityDockPaneViewModel pDPVM = GetSuitabilityPaneVM();
            ControlParameters pPLVM = GetPanelParameters("Control") as ControlParameters;
            SuitabilityParameters sp = GetPanelParameters("Suitability") as SuitabilityParameters;
            LocateParameters lp = GetPanelParameters("Locate") as LocateParameters;
            // All four objects are needed later without further null checks on most of them, so
            // the method stops here before it touches any map or layer state.
            if (pDPVM == null || pPLVM == null || sp == null || lp == null)
                return false;
            // Set to true only when a group layer with the requested name is found in the
            // suitability map. Later it decides how transform layers are looked up in the second
            // row branch and whether the suitability map is restored from the model's internal
            // layers.
            bool hasExistingSModel = false;
            // Decides which of the two row-rebinding branches runs: a null value takes the first
            // branch, which rebuilds rows from stored connections. The later lookups by name fall
            // back to creating layers when this list is null.
            List<Layer> pInternalLayers = null;
            List<Layer> pInternalBrokenLayers = null;
            // Snapshot of the found group's child layers, taken before any layer is added or
            // removed, so later lookups see the layers as they were saved. It stays null when no
            // matching group exists.
            ObservableCollection<Layer> localLayers = null;
            // Used only as a non-null check that must pass before a found group layer is reused.
            IInternalMappingModule MappingInternal = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            GroupLayer grpLayer = null;
            Map pSMapView = GetSuitabilityMapView();
            if (pSMapView != null)
            {
                foreach (Layer lyr in pSMapView.Layers)
                {
                    // A match needs both the exact name and a layer type string equal to the
                    // CIMGroupLayer type name, so a plain layer that shares the model's name is
                    // skipped. The cast assumes every map layer implements IInternalLayer.
                    if (lyr.Name == name && ((IInternalLayer)lyr).LayerType == typeof(CIMGroupLayer).Name) //group layer with correct name
                    {
                        grpLayer = lyr as GroupLayer;
                        if (grpLayer != null && MappingInternal != null)
                        {
                            // Copied before the loop below so the snapshot does not depend on the
                            // group's live child list.
                            localLayers = new ObservableCollection<Layer>(grpLayer.Layers);
                            SetSuitabilityModelLayer(grpLayer);
                            foreach (Layer glyr in grpLayer.Layers)
                            {
                                // Each child is awaited in turn, so children are reinitialised one
                                // at a time. Within each child, the broken-reference state is set
                                // up before the composite state and before the connection info is
                                // refreshed.
                                await QueuedTask.Run(() =>
                                {
                                    IInternalCompositeLayer ici = glyr as IInternalCompositeLayer;
                                    ici.InitializeBrokenReferenceState();
                                    ici.InitCompositeLayerState();
                                    glyr.RefreshConnectionInfo();
                                });

                            }
                            hasExistingSModel = true;
                            // Only the first matching group is used; any later group with the same
                            // name is ignored.
                            break;
                        }
                    }
                }
            }
            if (grpLayer == null)
            {
                // Runs when the map had no matching group or the map view was null. In that case
                // localLayers stays null and hasExistingSModel stays false.
                grpLayer = await CreateGroupLayer(name, true, 1, true, null);
            }
            if (grpLayer == null)
                return false;
            // Called for both the found and the created group, so the created one is registered as
            // the model layer before the main map view is initialised.
            SetSuitabilityModelLayer(grpLayer);
            InitMainSuitabilityMapView(false);
            // Source data items are prepared before the rows are processed. The source-index
            // updates near the end read SourcesDataItems.
            await sp.InitializeDataItemsForSources();
            // Records the current input index as the previous one. Index 0 counts as the transform
            // model, and scales are enabled only for that model.
            pPLVM.PreviousModelInput = pPLVM.SuitabilityModelInputIndex;
            bool isTransformModel = pPLVM.SuitabilityModelInputIndex == 0;
            pPLVM.EnableScales = isTransformModel;
            // Set by ValidateFullSuitabilityMapExists. When it is true, the suitability map is
            // rebuilt through AddOrRefreshLayer and RefreshSuitabilityMapStatus is skipped at the
            // end.
            bool checkExists = false;
            // Starts false and, together with HasFinalSuitabilityMap, gates recreating the full
            // suitability map further down.
            bool needRecreateFullSMap = false;
            // With no rows, all row rebinding and suitability-map reconciliation is skipped.
            if (sp.SuitRows != null)
            {
                if (pInternalLayers == null)
                {
                    // Rows are copied into a new collection, so a row that cannot be bound is
                    // simply left out. For example, a row with no stored connection whose
                    // transform layer cannot be created is not carried over.
                    ObservableCollection<SuitabilityParameters.SuitabilityRow> newSuitRows = new ObservableCollection<SuitabilityParameters.SuitabilityRow>();
                    for (int i = 0; i < sp.SuitRows.Count(); i++)
                    {
                        // A row with no stored criterion connection can only be rebuilt from a
                        // layer in the original group snapshot, matched by raster name or by URI.
                        if (string.IsNullOrEmpty(sp.SuitRows[i].XmlDataConn))
                        {
                            Layer foundLayer = FindMatchingLayerByNameOrURI(localLayers, sp.SuitRows[i].RasterName, sp.SuitRows[i].CriteriaURI);
                            if (foundLayer != null)
                            {
                                // The connection is read from the old layer and used to create a
                                // fresh criterion raster inside the group. The row is then bound
                                // to the new layer rather than the old one.
                                string xmlDC = await GetDatasetConnectionFromLayerOrDatasetAsync(foundLayer, "");
                                BasicRasterLayer crRaster = await CreateSuitabilityRasterLayer(null, xmlDC, grpLayer, sp.SuitRows[i].RasterName, eSuitabilityLayerType.Criterion, false, false);
                                if (crRaster != null)
                                {
                                    sp.SuitRows[i].CriterionLayer = crRaster;
                                    // URI, path and connection are all read back from the newly
                                    // created layer, so the row's stored values describe the layer
                                    // it now points to.
                                    sp.SuitRows[i].CriteriaURI = ((MapMember)crRaster).URI;
                                    sp.SuitRows[i].CriterionPath = await GetDatasetPathFromLayer(crRaster);
                                    sp.SuitRows[i].XmlDataConn = await GetDatasetConnectionFromLayerOrDatasetAsync(crRaster, "");
                                    // The transform layer is looked up in the same original
                                    // snapshot, using the row's transform name or its transform
                                    // URI.
                                    Layer foundxfmLayer = FindMatchingLayerByNameOrURI(localLayers, sp.SuitRows[i].TransformName, sp.SuitRows[i].TransformLayerURI);
                                    if (foundxfmLayer != null)
                                    {
                                        string xmlXfmC = await GetDatasetConnectionFromLayerOrDatasetAsync(foundxfmLayer, "");
                                        BasicRasterLayer xfmRaster = await CreateSuitabilityRasterLayer(null, xmlXfmC, grpLayer, sp.SuitRows[i].TransformName, eSuitabilityLayerType.Transform, true, true);
                                        if (xfmRaster != null)
                                        {
                                            // The connection read back from the created transform
                                            // layer serves two purposes. It feeds the unique
                                            // colorizer, and it is stored below as both the
                                            // transform connection and the weighted transform
                                            // connection.
                                            string testXML = await GetDatasetConnectionFromLayerOrDatasetAsync(xfmRaster, "");
                                            ArcGIS.Core.CIM.CIMRasterColorizer rc = null;
                                            // The colorizer depends on the transform category.
                                            // Unique uses the scale range and the layer's
                                            // connection, Classified uses a range colorizer, and
                                            // Stretch uses a continuous colorizer with the
                                            // Original ramp. Any other category leaves rc null, so
                                            // no colorizer is set.
                                            if (sp.SuitRows[i].TransformCategory == eRasterStretchType.Unique)
                                            {
                                                rc = GetUniqueColorizer(sp.FromScale, sp.ToScale, testXML);
                                            }
                                            else if (sp.SuitRows[i].TransformCategory == eRasterStretchType.Classified)
                                            {
                                                rc = await GetRangeColorizer(sp.FromScale, sp.ToScale);
                                            }
                                            else if (sp.SuitRows[i].TransformCategory == eRasterStretchType.Stretch)
                                            {
                                                rc = GetContinuousColorizer(sp.FromScale, sp.ToScale, eRampType.Original);
                                            }
                                            if (rc != null)
                                            {
                                                await SetRasterColorizerForLayer(xfmRaster, rc);
                                                await QueuedTask.Run(() =>
                                                {
                                                    var cim = xfmRaster.GetDefinition();
                                                });
                                            }

                                            sp.SuitRows[i].TransformLayer = xfmRaster;
                                            sp.SuitRows[i].TransformLayerURI = ((MapMember)xfmRaster).URI;
                                            sp.SuitRows[i].XmlXfmConn = sp.SuitRows[i].XmlWXfmConn = testXML;
                                            // A row with an empty stored connection is kept only
                                            // when both its criterion and its transform layer were
                                            // created. If either fails, the row is not carried
                                            // into newSuitRows.
                                            newSuitRows.Add(sp.SuitRows[i]);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The stored criterion connection is used to recreate the criterion
                            // raster directly in the group.
                            BasicRasterLayer testLyr = await CreateSuitabilityRasterLayer(null, sp.SuitRows[i].XmlDataConn, grpLayer, sp.SuitRows[i].RasterName, eSuitabilityLayerType.Criterion, false, false);
                            if (testLyr == null)
                            {
                                // If creation failed, the first child of the group that has the
                                // row's raster name is removed. This keeps a leftover layer from
                                // standing in for the missing criterion.
                                IReadOnlyList<Layer> mapLayers = grpLayer.Layers;
                                if (mapLayers != null)
                                {
                                    Layer lyr = mapLayers.FirstOrDefault(x => x.Name == sp.SuitRows[i].RasterName);
                                    if (lyr != null)
                                    {
                                        await QueuedTask.Run(() => { grpLayer.RemoveLayer(lyr); });
                                    }
                                }
                            }
                            if (testLyr != null)
                            {
                                sp.SuitRows[i].CriterionLayer = testLyr;
                                sp.SuitRows[i].CriteriaURI = ((MapMember)testLyr).URI;
                                sp.SuitRows[i].CriterionPath = await GetDatasetPathFromLayer(testLyr);
                                sp.SuitRows[i].XmlDataConn = await GetDatasetConnectionFromLayerOrDatasetAsync(testLyr, "");
                            }
                            // Transform handling runs only for the transform model when a
                            // transform connection was saved. Any other row is kept as it is, even
                            // when its criterion layer could not be created.
                            if (isTransformModel && !string.IsNullOrEmpty(sp.SuitRows[i].XmlXfmConn))
                            {
                                if (testLyr != null)
                                {
                                    // The transform is validated against the criterion first. Then
                                    // any saved transform is applied. Only if the row still has no
                                    // transform layer is one added by the transform name.
                                    ValidateTransformFromCriteriaType(testLyr, sp, sp.SuitRows[i]);
                                    if (sp.SuitRows[i].HasSavedTransform)
                                    {
                                        await UpdateLayerFromSavedTransform(sp.SuitRows[i], sp.FromScale, sp.ToScale, grpLayer);
                                    }
                                    if (sp.SuitRows[i].TransformLayer == null)
                                    {
                                        await AddOrRefreshLayer(sp.SuitRows[i], sp.SuitRows[i].TransformName, true, true);
                                    }
                                    newSuitRows.Add(sp.SuitRows[i]);
                                }
                                else if (pDPVM != null)
                                {
                                    // When the criterion layer cannot be recreated but a transform
                                    // was stored, the row goes to the pane's broken-criteria list
                                    // instead of the rebuilt rows.
                                    pDPVM.BrokenCriteriaRows.Add(sp.SuitRows[i]);
                                }
                            }
                            else
                            {
                                newSuitRows.Add(sp.SuitRows[i]);
                            }
                        }
                    }
                    // Replaces the row collection, so any row left out above is dropped from the
                    // model here.
                    sp.SuitRows = newSuitRows;
                    if (isTransformModel)
                    {
                        ObservableCollection<SuitabilityParameters.SuitabilityRow> rows = sp.SuitRows;
                        // When no remaining row has a transform category of zero or more, the
                        // stored suitability map is cleared. For example, two rows that both have
                        // category -1 set HasFinalSuitabilityMap to false and empty the map XML,
                        // URI and layer.
                        IEnumerable<SuitabilityParameters.SuitabilityRow> lst = from x in rows where x.TransformCategory >= 0 select x;
                        if (lst == null || (lst != null && lst.Count() == 0))
                        {
                            sp.HasFinalSuitabilityMap = false;
                            sp.SuitabilityMapDataXML = string.Empty;
                            sp.SuitabilityMapLayerURI = string.Empty;
                            sp.SuitabilityMapLayer = null;
                        }
                    }
                }
                else
                {
                    // Collects the raster names of rows that cannot be bound. Those rows are still
                    // added to newSuitRows and are then removed by name after the loop.
                    List<string> delRasterNames = new List<string>();
                    ObservableCollection<SuitabilityParameters.SuitabilityRow> newSuitRows = new ObservableCollection<SuitabilityParameters.SuitabilityRow>();
                    for (int i = 0; i < sp.SuitRows.Count(); i++)
                    {
                        SuitabilityParameters.SuitabilityRow row = sp.SuitRows[i];
                        //criterion
                        if (row.CriterionLayer == null)
                        {
                            if (!string.IsNullOrEmpty(row.CriteriaURI))
                                row.CriterionLayer = pInternalLayers.FirstOrDefault(x => x.URI == row.CriteriaURI);
                            if (row.CriterionLayer == null)
                                row.CriterionLayer = pInternalLayers.FirstOrDefault(x => x.Name == row.RasterName);
                            //if we dont find by URI, or name see if the layer is somewhere in contents
                            if (row.CriterionLayer == null) //still not found
                            {
                                var layers = GetAllLayersInContents();
                                var cLayer = FindConnectedLayerFromContents(layers, row.RasterName);
                                // Only a layer that lives outside the model group is cloned into
                                // the model. A match that already sits in the group is not cloned.
                                if (cLayer != null && cLayer.Parent != grpLayer)
                                {
                                    //remove the one we already have
                                    Layer newLayer = null;
                                    if (pInternalBrokenLayers != null)
                                    {
                                        Layer badLayer = pInternalBrokenLayers.FirstOrDefault(x => x.URI == row.CriteriaURI);
                                        // A broken copy with the row's URI is removed only when it
                                        // is not connected. IgnoreRemove is true only while that
                                        // removal runs and is reset right after it.
                                        if (badLayer != null && badLayer.ConnectionStatus != ConnectionStatus.Connected)
                                        {
                                            pDPVM.IgnoreRemove = true;
                                            await QueuedTask.Run(() => { grpLayer.RemoveLayer(badLayer); });
                                            pDPVM.IgnoreRemove = false;
                                        }
                                    }
                                    if (newLayer == null)
                                        newLayer = await QueuedTask.Run(() => { return cLayer.Clone("CloneLayer"); });
                                    if (newLayer != null)
                                    {
                                        await UpdateMapMemberProperty(newLayer, row.RasterName);
                                        row.CriterionLayer = newLayer;
                                        row.CriteriaURI = ((MapMember)newLayer).URI;
                                        row.CriterionPath = await GetDatasetPathFromLayer(newLayer);
                                        row.XmlDataConn = await GetDatasetConnectionFromLayerOrDatasetAsync(newLayer, "");
                                        // The transform name is rebuilt from the resource prefix
                                        // and the new layer's name. The transform connections, URI
                                        // and layer are cleared, so the transform check below
                                        // finds no transform layer and rebuilds it.
                                        row.TransformName = SaModelsResources.XfmLyrName + ((MapMember)newLayer).Name;
                                        row.XmlWXfmConn = row.XmlXfmConn = string.Empty;
                                        row.TransformLayerURI = string.Empty;
                                        row.TransformLayer = null;
                                    }
                                }
                            }
                            // A criterion that was found only refreshes its path and connection,
                            // plus transform validation for the transform model. If none was
                            // found, a stored connection lets the layer be recreated. A row with
                            // neither layer nor connection is queued for deletion and skips the
                            // transform step.
                            if (row.CriterionLayer != null)
                            {
                                row.CriterionPath = await GetDatasetPathFromLayer(row.CriterionLayer);
                                if (isTransformModel)
                                {
                                    ValidateTransformFromCriteriaType(row.CriterionLayer, sp, row);
                                }
                                row.XmlDataConn = await GetDatasetConnectionFromLayerOrDatasetAsync(row.CriterionLayer, string.Empty);
                            }
                            else if (row.CriterionLayer == null && !string.IsNullOrEmpty(row.XmlDataConn))
                            {
                                row.CriterionLayer = await CreateRasterLayer(null, row.XmlDataConn, grpLayer, row.RasterName);
                                if (row.CriterionLayer != null)
                                {
                                    row.CriterionPath = await GetDatasetPathFromLayer(row.CriterionLayer);
                                    row.XmlDataConn = await GetDatasetConnectionFromLayerOrDatasetAsync(row.CriterionLayer, string.Empty);
                                }
                            }
                            else
                            {
                                delRasterNames.Add(row.RasterName);
                                newSuitRows.Add(row);
                                continue;
                            }
                        }
                        // Even a row that already has a layer is dropped when its stored
                        // connection no longer passes the service's validity check.
                        if (row.CriterionLayer != null && !string.IsNullOrEmpty(row.XmlDataConn) && !GeoprocessingModule.SAService.IsValidDataConnection(row.XmlDataConn))
                        {
                            //if the external dataset disappeared, dont add the row
                            delRasterNames.Add(row.RasterName);
                            newSuitRows.Add(row);
                            continue;
                        }
                        // Transform layers are reconciled only for the transform model, and only
                        // for rows that have no transform layer bound yet.
                        if (isTransformModel && row.TransformLayer == null)
                        {
                            //now check transform layer
                            if (hasExistingSModel)
                            {
                                if (!string.IsNullOrEmpty(row.TransformLayerURI))
                                    row.TransformLayer = pInternalLayers.FirstOrDefault(x => x.URI == row.TransformLayerURI);
                                if (row.TransformLayer == null)
                                    row.TransformLayer = pInternalLayers.FirstOrDefault(x => x.Name == row.TransformName);
                                bool validTransPath = true;
                                // The check applies only to rows with a transform category of zero
                                // or more and a standard data connection. The workspace string,
                                // with "DATABASE=" removed, is tested as a directory, so
                                // "DATABASE=X" is checked as folder X. Any other connection type
                                // leaves the path marked valid.
                                if (row.TransformLayer != null && row.TransformCategory >= 0)
                                {
                                    CIMDataConnection dc = await QueuedTask.Run(() => { return row.TransformLayer.GetDataConnection(); });
                                    if (dc != null)
                                    {
                                        string transPath = await QueuedTask.Run(() =>
                                        {
                                            CIMStandardDataConnection sdc = dc as CIMStandardDataConnection;
                                            return sdc != null ? sdc.WorkspaceConnectionString.Replace("DATABASE=", "") : string.Empty;
                                        });
                                        if (!string.IsNullOrEmpty(transPath))
                                        {
                                            DirectoryInfo di = new DirectoryInfo(transPath);
                                            validTransPath = di.Exists;
                                        }
                                    }
                                }
                                //no need to do this if the row has a valid transform or no transform options
                                if (!validTransPath || (row.TransformLayer == null && row.TransformCategory >= 0))
                                {
                                    if (row.HasSavedTransform)
                                    {
                                        await UpdateLayerFromSavedTransform(row, sp.FromScale, sp.ToScale, grpLayer);
                                    }
                                    else
                                    {
                                        //add one
                                        string sName = row.TransformName;
                                        // The original snapshot is searched by transform URI. A
                                        // connected match is reused: its URI is passed as the name
                                        // and the path is not refreshed. A disconnected match is
                                        // removed and recreated by name with a path refresh.
                                        Layer xfmLayer = localLayers.FirstOrDefault(x => x.URI == row.TransformLayerURI);
                                        bool refreshPath = true;
                                        if (xfmLayer != null)
                                        {
                                            await GetDatasetPathFromLayer(xfmLayer);
                                            if (xfmLayer.ConnectionStatus == ConnectionStatus.Connected)
                                            {
                                                refreshPath = false;
                                                sName = row.TransformLayerURI;
                                            }
                                            else
                                            {
                                                //remove, and recreate by name
                                                pDPVM.IgnoreRemove = true;
                                                await QueuedTask.Run(() => { grpLayer.RemoveLayer(xfmLayer); });
                                                pDPVM.IgnoreRemove = false;
                                            }
                                        }
                                        await this.AddOrRefreshLayer(row, sName, true, refreshPath);
                                    }
                                }
                                if (row.TransformLayer != null)
                                {
                                    // Both the transform connection and the weighted transform
                                    // connection are set to the same value, read from whichever
                                    // transform layer is now bound.
                                    row.XmlXfmConn = row.XmlWXfmConn = await GetDatasetConnectionFromLayerOrDatasetAsync(row.TransformLayer, string.Empty);
                                }
                            }
                            else
                            {
                                // When the model is new to the map, any saved transform is applied
                                // first. A layer is then added from the transform name only if
                                // none exists yet and a transform connection was stored.
                                if (row.HasSavedTransform)
                                {
                                    await UpdateLayerFromSavedTransform(row, sp.FromScale, sp.ToScale, grpLayer);
                                }
                                if (row.TransformLayer == null && !string.IsNullOrEmpty(row.XmlXfmConn))
                                {                                    
                                    await AddOrRefreshLayer(row, row.TransformName, true, true);
                                }
                            }
                        }
                        newSuitRows.Add(row);
                    }
                    sp.SuitRows = newSuitRows;
                    // For each collected name, only the first row with that raster name is
                    // removed.
                    foreach (string delName in delRasterNames)
                    {
                        if (sp.SuitRows.Count() > 0)
                        {
                            var existing = (from x in sp.SuitRows where x.RasterName == delName select x).FirstOrDefault();
                            if (existing != null)
                                sp.SuitRows.Remove(existing);
                        }
                    }
                }
                // The map layer is restored from the model's internal layers only for a model
                // found in the map that has no final suitability map. It is matched by URI, then
                // by name, and rebuilt if neither is found.
                if (hasExistingSModel && pInternalLayers != null && !sp.HasFinalSuitabilityMap)
                {
                    if (!string.IsNullOrEmpty(sp.SuitabilityMapLayerURI))
                        sp.SuitabilityMapLayer = pInternalLayers.FirstOrDefault(x => x.URI == sp.SuitabilityMapLayerURI);
                    if (sp.SuitabilityMapLayer == null)
                        sp.SuitabilityMapLayer = pInternalLayers.FirstOrDefault(x => x.Name == sp.SuitabilityMapLayerName);
                    if (sp.SuitabilityMapLayer == null)
                    {
                        // The original layer with the map's name is moved to the top of the local
                        // map. This does not set SuitabilityMapLayer, so the rebuild in the else
                        // branch below still runs.
                        Map m = GetLocalMap();
                        Layer smapLayer = localLayers.FirstOrDefault(x => x.Name == sp.SuitabilityMapLayerName);
                        if (smapLayer != null && m != null)
                        {
                            await QueuedTask.Run(() => { m.AddLayerToTop(smapLayer); });
                        }
                    }
                    if (sp.SuitabilityMapLayer != null)
                    {
                        sp.SuitabilityMapDataXML = await GetDatasetConnectionFromLayerOrDatasetAsync(sp.SuitabilityMapLayer, string.Empty);
                    }
                    else
                    {
                        //create a new one
                        checkExists = ValidateFullSuitabilityMapExists();
                        await AddOrRefreshLayer(null, sp.SuitabilityMapLayerName, false);
                    }
                }
                else if (!String.IsNullOrEmpty(sp.SuitabilityMapDataXML) && !string.IsNullOrEmpty(sp.SuitabilityMapLayerName))
                {
                    // When checkExists is true, the map is rebuilt through AddOrRefreshLayer.
                    // Otherwise the layer is looked up by name, and for a final map it is added if
                    // missing before its stored data connection is reapplied.
                    ValidateSuitabilityMapDataConnection();
                    checkExists = ValidateFullSuitabilityMapExists();
                    if (checkExists)
                    {
                        //create a new one
                        await AddOrRefreshLayer(null, sp.SuitabilityMapLayerName, false);
                    }
                    else
                    {
                        if (sp.SuitabilityMapLayer == null && pInternalLayers != null)
                            sp.SuitabilityMapLayer = pInternalLayers.FirstOrDefault(x => x.Name == sp.SuitabilityMapLayerName);
                        if (sp.HasFinalSuitabilityMap)
                        {
                            if (sp.SuitabilityMapLayer == null)
                            {
                                await AddOrRefreshLayer(null, sp.SuitabilityMapLayerName, false);
                            }
                            if (sp.SuitabilityMapLayer != null && !string.IsNullOrEmpty(sp.SuitabilityMapDataXML))
                            {
                                await SetRasterDataConnectionForLayer(sp.SuitabilityMapLayer, sp.SuitabilityMapDataXML);
                            }
                        }
                    }
                }
            }
            // An active row that is already set is kept. Otherwise the first row flagged active is
            // used, then the first row flagged used. If no row has either flag, no row becomes
            // active.
            if (isTransformModel && sp.SuitRows.Count() > 0)
            {
                if (sp.ActiveRow == null)
                {
                    SuitabilityParameters.SuitabilityRow activeRow = sp.SuitRows.FirstOrDefault(x => x.IsActive);
                    if (activeRow == null)
                        activeRow = sp.SuitRows.FirstOrDefault(x => x.IsUsed);
                    sp.ActiveRow = activeRow;
                }
                if (sp.ActiveRow != null)
                {
                    // The active row is marked clean only in one case: the map layer and its XML
                    // exist, the model group contains that layer in a recursive search by URI, the
                    // AutoCalculate setting is on, and, when there is no final map, the map's
                    // dataset path differs from the configured output raster. Otherwise it is
                    // dirty.
                    bool isDirty = true;
                    if (sp.SuitabilityMapLayer != null && !string.IsNullOrEmpty(sp.SuitabilityMapDataXML))
                    {
                        bool isOutputRaster = false;
                        if (!sp.HasFinalSuitabilityMap)
                        {
                            string smapPath = await GetDatasetPathFromLayer(sp.SuitabilityMapLayer);
                            isOutputRaster = pPLVM.OutSuitabilityRaster == smapPath;
                        }
                        GroupLayer modelLayer = GetSuitabilityModelLayer();
                        if (modelLayer != null && !isOutputRaster && modelLayer.FindLayer(sp.SuitabilityMapLayer.URI, true) != null && Properties.Settings.Default.AutoCalculate)
                        {
                            isDirty = false;
                        }
                    }
                    sp.ActiveRow.IsDirty = isDirty;
                    sp.ActiveRow.IsActive = true;
                }
            }
            if (isTransformModel && sp.SuitRows.Count > 0)
            {
                // Uses the first row flagged active, which is the row just set active unless an
                // earlier row also carries the flag.
                SuitabilityParameters.SuitabilityRow srow = sp.SuitRows.FirstOrDefault(x => x.IsActive);
                if (srow != null)
                {
                    if (sp.SuitRows.Where(x => x.TransformCategory >= 0) != null && lp != null)
                    {
                        await lp.RefreshLocateParameters();
                    }
                    var fXFrm = GetSuitabilityPaneVM();
                    if (fXFrm != null)
                    {
                        fXFrm.ShowSuitabilityTransformPane();
                    }
                    var transPanel = GetPanelParameters("Transform") as SuitabilityTransformPanelViewModel;
                    //if the active transform already has a stretch or a class break list, then we can 
                    //automatically check the save transforms option because the transform starts out saved
                    if (transPanel != null && srow.HasSavedTransform)
                    {
                        transPanel.SaveTransforms = true;
                    }
                }
            }
            // When the input index is not 0 and there is no final map, the whole suitability map
            // is rebuilt from its submodels.
            if (!isTransformModel && !sp.HasFinalSuitabilityMap)
            {
                //update the whole map including xfms
                await UpdateSuitabilityMapForSubmodels();
            }
            if (isTransformModel && sp.SuitRows != null)
            {
                foreach (var row in sp.SuitRows)
                {
                    // For each row with a saved transform and a bound layer, its dataset XML is
                    // recorded. A file raster connection's workspace, with "DATABASE=" removed, is
                    // parsed as a Uri. A non-file Uri is passed to VerifyEnvironmentPath, and a
                    // file Uri is opened as a file geodatabase.
                    if (row.HasSavedTransform && row.TransformLayer != null)
                    {
                        row.SaveTransformedDatasetXML = await GetDatasetConnectionFromLayerOrDatasetAsync(row.TransformLayer, string.Empty);
                        if (!string.IsNullOrEmpty(row.SaveTransformedDatasetXML))
                        {
                            var cimDC = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(row.SaveTransformedDatasetXML) as ArcGIS.Core.CIM.CIMDataConnection;
                            if (cimDC != null)
                            {
                                await QueuedTask.Run(() =>
                                {
                                    FileRasterDataConnection fdc = cimDC as FileRasterDataConnection;
                                    if (fdc != null)
                                    {
                                        Uri outPath = new Uri(fdc.WorkspaceConnectionString.Replace("DATABASE=", ""));
                                        if (!ArcGIS.Desktop.Core.URIExtension.IsFile(outPath))
                                        {
                                            sp.VerifyEnvironmentPath(outPath.LocalPath);
                                        }
                                        else
                                        {
                                            WorkspaceFactory.Instance.OpenFileGDB(outPath.LocalPath);
                                        }
                                    }
                                });
                            }

                        }
                    }
                }
            }
            // Skipped when the suitability map was flagged for rebuilding above.
            if (!checkExists)
                RefreshSuitabilityMapStatus(sp, path, name);
            // Both flags must be true. The final-map flag is cleared before
            // CreateFullSuitabilityMap runs with false.
            if (sp.HasFinalSuitabilityMap & needRecreateFullSMap)
            {
                //if the smap got urldelted earlier it has to be recreated again because source layers may be changed
                sp.HasFinalSuitabilityMap = false;
                sp.CreateFullSuitabilityMap(false);
            }

            // Colour lists are filled only when they are null, so lists that were saved with the
            // model are kept. Criterion statistics are reloaded from raster properties only when
            // any of the four values is NaN.
            foreach (var row in sp.SuitRows)
            {
                if (row.CriterionLayer != null)
                {
                    //we dont have these; populate them
                    if (row.UniqueColors == null)
                    {
                        row.UniqueColors = await GetUniqueColorizerColors(row.CriterionLayer, row.XmlDataConn, 0);
                    }
                    //this class breaks
                    if (row.ClassifyColors == null)
                    {
                        row.ClassifyColors = await GetClassifyColorizerColors(row.CriterionLayer);
                    }
                    //this is a variant of continuous
                    if (row.StretchColors == null)
                    {
                        row.StretchColors = await GetStretchColorizerColors(row.CriterionLayer);
                    }
                    if (Double.IsNaN(row.CriterionMin) || Double.IsNaN(row.CriterionMax) || Double.IsNaN(row.CriterionMean) || Double.IsNaN(row.CriterionStdv))
                    {
                        INativePropertySet irp = GetRasterProperties(row.XmlDataConn);
                        if (irp != null)
                        {
                            // These casts assume the keys hold doubles; like the transform block
                            // below, the keys are checked first.
                            if (irp.ContainsKey("StatsMin") && irp.ContainsKey("StatsMax") && irp.ContainsKey("StatsMean") && irp.ContainsKey("StatsStdv"))
                            {
                                row.CriterionMin = (double)irp.GetValue("StatsMin");
                                row.CriterionMax = (double)irp.GetValue("StatsMax");
                                row.CriterionMean = (double)irp.GetValue("StatsMean");
                                row.CriterionStdv = (double)irp.GetValue("StatsStdv");
                            }
                        }
                    }
                }
                //transforms dont get initialized until the user opens the panel for the first time
                if ((Double.IsNaN(row.TransformMin) || Double.IsNaN(row.TransformMax) || Double.IsNaN(row.TransformMean) || Double.IsNaN(row.TransformStdv)) && (row.TransformLayer != null && !string.IsNullOrEmpty(row.XmlXfmConn)))
                {
                    INativePropertySet irp = GetRasterProperties(row.XmlXfmConn);
                    if (irp != null)
                    {
                        if (irp.ContainsKey("StatsMin") && irp.ContainsKey("StatsMax") && irp.ContainsKey("StatsMean") && irp.ContainsKey("StatsStdv"))
                        {
                            row.TransformMin = row.WeightedTransformMin = (double)irp.GetValue("StatsMin");
                            row.TransformMax = row.WeightedTransformMax = (double)irp.GetValue("StatsMax");
                            row.TransformMean = row.WeightedTransformMean = (double)irp.GetValue("StatsMean");
                            row.TransformStdv = row.WeightedTransformStdv = (double)irp.GetValue("StatsStdv");
                        }
                        else
                        {
                            await AddOrRefreshLayer(row, row.TransformName, true, false);
                        }
                    }
                }
            }
            // A saved query layer is looked up by name among the internal layers. Without a match,
            // or without that list, it is recreated from its stored XML and given the stored
            // colorizer. A match instead refreshes its XML and reopens its file workspace.
            if (!string.IsNullOrEmpty(sp.SuitabilityQueryXml))
            {
                //reload this as a layer
                if (pInternalLayers != null)
                    sp.SuitabilityQueryLayer = pInternalLayers.FirstOrDefault(x => x.Name == sp.SuitabilityQueryLayerName);
                if (sp.SuitabilityQueryLayer == null || pInternalLayers == null)
                {
                    sp.SuitabilityQueryLayer = await CreateRasterLayer(null, sp.SuitabilityQueryXml, grpLayer, sp.SuitabilityQueryLayerName);
                    if (sp.SuitabilityQueryLayer != null)
                    {
                        // The colorizer is applied only to a query layer recreated here, never to
                        // one found among the internal layers.
                        ArcGIS.Core.CIM.CIMRasterColorizer cimRC = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMRasterColorizer>(sp.SuitabilityQueryColorXml, false);
                        await SetRasterColorizerForLayer(sp.SuitabilityQueryLayer, cimRC);
                    }
                }
                else if (sp.SuitabilityQueryLayer != null)
                {
                    sp.SuitabilityQueryXml = await GetDatasetConnectionFromLayerOrDatasetAsync(sp.SuitabilityQueryLayer, string.Empty);
                    //this is really just required for  old models
                    if (!string.IsNullOrEmpty(sp.SuitabilityQueryXml))
                    {
                        var cimDC = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(sp.SuitabilityQueryXml) as ArcGIS.Core.CIM.CIMDataConnection;
                        if (cimDC != null)
                        {
                            await QueuedTask.Run(() =>
                            {
                                FileRasterDataConnection fdc = cimDC as FileRasterDataConnection;
                                if (fdc != null)
                                {
                                    Uri outPath = new Uri(fdc.WorkspaceConnectionString.Replace("DATABASE=", ""));
                                    if (!ArcGIS.Desktop.Core.URIExtension.IsFile(outPath))
                                    {
                                        sp.VerifyEnvironmentPath(outPath.LocalPath);
                                    }
                                    else
                                    {
                                        WorkspaceFactory.Instance.OpenFileGDB(outPath.LocalPath);
                                    }
                                }
                            });
                        }
                    }
                }
                // The query panel switches to its query, template and action view whenever query
                // XML exists, whether the layer was found or recreated.
                sp.ShowQueries = true;
                sp.ShowNewExpression = false;
                sp.ShowQueryTemplate = true;
                sp.ShowAddPrompt = false;
                sp.ShowQueryActions = true;
            }
            if (lp != null && !string.IsNullOrEmpty(lp.LocateRegionsLayerXml))
            {
                //reload this as a layer
                string lrLayerName = lp.LocateRegionsLayerName;
                // The directory of the out_raster value decides how the locate result is restored.
                // For "memory\regions" the directory is "memory", which has no extension, so the
                // layer name loses its extension and the in-memory branch runs. For
                // "C:\x\out.gdb\regions" the directory is "C:\x\out.gdb", so the name is kept.
                string outName = Path.GetDirectoryName(lp.GetLocateRegionsParameterValue("out_raster"));
                if (!Path.HasExtension(outName)) //no path
                {
                    lrLayerName = Path.GetFileNameWithoutExtension(lrLayerName);
                }
                // An in-memory result cannot be reopened from a connection. The first layer in the
                // group with the locate name is removed, and the result is regenerated.
                if (outName.Equals("memory", StringComparison.InvariantCultureIgnoreCase))
                {
                    //this is an in-memory result and there may be some issues here                        
                    Layer locLayer = grpLayer.GetLayersAsFlattenedList()?.FirstOrDefault(x => x.Name == lrLayerName);
                    if (locLayer != null)
                    {
                        await QueuedTask.Run(() =>
                        {
                            grpLayer.RemoveLayer(locLayer);
                        });
                    }
                    await lp.CreateLocateRegionsResult();
                }
                else
                {
                    // The layer is found by name, then by matching data connection, and otherwise
                    // recreated from the stored XML inside the group.
                    if (pInternalLayers != null)
                        lp.LocateRegionsLayer = pInternalLayers.FirstOrDefault(x => x.Name == lrLayerName);
                    if (lp.LocateRegionsLayer == null)
                        lp.LocateRegionsLayer = await FindLayerFromDataConnection(pInternalLayers, lp.LocateRegionsLayerXml);
                    if (lp.LocateRegionsLayer == null || pInternalLayers == null)
                    {
                        lp.LocateRegionsLayer = await CreateRasterLayer(null, lp.LocateRegionsLayerXml, grpLayer, lrLayerName);
                    }
                    else if (lp.LocateRegionsLayer != null)
                    {
                        // A layer that was found has its XML re-read from the layer. A file raster
                        // connection then goes through the same workspace check as the transforms:
                        // a non-file Uri is passed to VerifyEnvironmentPath, and a file Uri is
                        // opened as a file geodatabase.
                        lp.LocateRegionsLayerXml = await GetDatasetConnectionFromLayerOrDatasetAsync(lp.LocateRegionsLayer, string.Empty);
                        //This is really just for old models. Please dont do added checks for 
                        //un-remapped models
                        if (!string.IsNullOrEmpty(lp.LocateRegionsLayerXml))
                        {
                            var cimDC = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(lp.LocateRegionsLayerXml) as ArcGIS.Core.CIM.CIMDataConnection;
                            if (cimDC != null)
                            {
                                await QueuedTask.Run(() =>
                                {
                                    FileRasterDataConnection fdc = cimDC as FileRasterDataConnection;
                                    if (fdc != null)
                                    {
                                        Uri outPath = new Uri(fdc.WorkspaceConnectionString.Replace("DATABASE=", ""));
                                        if (!ArcGIS.Desktop.Core.URIExtension.IsFile(outPath))
                                        {
                                            sp.VerifyEnvironmentPath(outPath.LocalPath);
                                        }
                                        else
                                        {
                                            WorkspaceFactory.Instance.OpenFileGDB(outPath.LocalPath);
                                        }
                                    }
                                });
                                
                            }
                        }
                    }
                }
            }
            await UpdateLocateRegionsInfo();
            // Output indexes default to 0. They become 1 only when the layer is an image service
            // and the pane reports a portal sign-in.
            sp.SuitabilityOutputIndex = 0;
            if (await IsImageService(sp.SuitabilityMapLayer))
            {
                sp.SuitabilityOutputIndex = pDPVM != null && pDPVM.IsSignedOnToPortal ? 1 : 0;
            }
            sp.SetSuitabilityOutputTypes();
            lp.LocateOutputIndex = 0;
            if (await IsImageService(lp.LocateRegionsLayer))
            {
                lp.LocateOutputIndex = pDPVM != null && pDPVM.IsSignedOnToPortal ? 1 : 0;
            }
            lp.SetLocateOutputTypes(lp.LocateRegionsLayer);
            // Regression inputs are rebuilt from all feature layers in the contents. Only the
            // first layer with each name is kept, so layers with the same name appear once.
            if (sp.UsingRegressions == true)
            {
                sp.RegressionLocationItem = string.Empty;
                sp.RegressionLocations = new ObservableCollection<string>();
                sp.RegressionLayers = new ObservableCollection<ArcGIS.Desktop.Mapping.Layer>();
                foreach (var lyr in GetAllLayersInContents())
                {
                    if (!sp.RegressionLocations.Any(x => x == lyr.Name))
                    { 
                        if (((IInternalLayer)lyr).LayerType == typeof(CIMFeatureLayer).Name)
                        {
                            sp.RegressionLayers.Add(lyr);
                            sp.RegressionLocations.Add(lyr.Name);
                        }
                    }
                }
                if (sp.RegressionLocations.Count() > 0)
                {
                    // Candidate seed fields are read on the MCT. Only date, double, integer,
                    // single and small-integer fields are kept, and the first kept field becomes
                    // the selected one.
                    List<FieldDescription> lstFields = await QueuedTask.Run(() => { return sp.GetPossibleRegressionSeedFields(); });
                    if (lstFields != null)
                    {                                
                        sp.MagnitudeFields.Clear();
                        foreach (FieldDescription field in lstFields)
                        {
                            //just add a couple and they can add more
                            if (field.Type == FieldType.Date || field.Type == FieldType.Double || field.Type == FieldType.Integer ||
                                field.Type == FieldType.Single || field.Type == FieldType.SmallInteger)
                            {
                                sp.MagnitudeFields.Add(field.Name);
                            }
                        }
                        //must have at least one seed field for the regression seeds
                        sp.MagnitudeFieldIndex = 0;
                        if (sp.MagnitudeFields.Count > 0)
                            sp.MagnitudeFieldItem = sp.MagnitudeFields[0];
                    }
                }
                // Running a regression is enabled only when the model has at least one criterion
                // row.
                sp.EnableRunRegression = (sp.SuitRows.Count() > 0);
            }
            SAModelsModule.Current.ModelSaved = true;
            // NotInSelection is true only while the four parameter lists are matched against the
            // same source layers and items, and it is reset right after.
            sp.NotInSelection = true;
            UpdateSourceIndexes(sp.LocalDataParams, sp.SourcesDataLayers, sp.SourcesDataItems);
            UpdateSourceIndexes(sp.ServiceDataParams, sp.SourcesDataLayers, sp.SourcesDataItems);
            UpdateSourceIndexes(sp.NoXFMDataParams, sp.SourcesDataLayers, sp.SourcesDataItems);
            UpdateSourceIndexes(sp.AFRDataParams, sp.SourcesDataLayers, sp.SourcesDataItems);
            sp.NotInSelection = false;
            await ApplySuitabilityOrderingRules();

            await GetEnvironmentMaskConnection(eMaskType.Output);
            //check the old model restrictions here  so we know if analyses is restricted with it
            //if restrictions exist and there is an applied query (ie this is a later model) 
            //we need to reset the applied query and apply the new one if its not there
            pPLVM.ValidateRestrictedQueryRows();
            // Restricted queries are applied only when either restricted list has entries.
            // Restricted areas are applied to the model only when the older-model check passes and
            // a group and map connection are both present.
            if ((pPLVM.RestrictedQueryRows != null && pPLVM.RestrictedQueryRows.Count() > 0) ||
                (pPLVM.RestrictedAppliedRows != null && pPLVM.RestrictedAppliedRows.Count() > 0))
            {
                await pPLVM.ApplyRestrictedQueries();
                pPLVM.UseRestrictedAreas = CheckRestrictedForOlderModels();
                if (pPLVM.RestrictedAreasGroup != null && !string.IsNullOrEmpty(pPLVM.RestrictedMapConnect) && pPLVM.UseRestrictedAreas)
                    await pPLVM.ApplyRestrictedAreasToModel(true);
            }
            await ComputeSuitabilityChartInfo();
            this.SetRunButtonState();
            SetSuitabilityItemsState();
            SetMapViewsState(true);
            SetReportGenerationState();
            // Evaluating the locate result is enabled only when the locate layer and its XML are
            // both present.
            sp.EnableEvaluateLocate = (lp.LocateRegionsLayer != null && !string.IsNullOrEmpty(lp.LocateRegionsLayerXml));
            return true;
        }
    }
}
