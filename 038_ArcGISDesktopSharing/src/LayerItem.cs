/*
 * Models one map layer and, for group-like layers, a tree of child items, so that a sharing
 * workflow can decide which kind of web service each layer can be published as. Building an item
 * gives it a process-wide increasing index and recursively wraps its child layers, except for
 * several layer types whose children are left out. InitialServiceTypeAsync must run first: it asks
 * the sharing service about the layer on the queued-task thread, picks a base LayerServiceType,
 * and then walks the children one after another. UpdateLayerServiceConfig then applies a
 * configuration mode, re-checking the data-source flags and filling UpdatedLayerServiceType, Edit
 * and HasCache down the whole tree. FindItem and SelectedType let UI code locate items and switch
 * the type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Raises change notifications through PropertyChangedBase only for the properties whose
    /// setters call SetProperty or NotifyPropertyChanged; the plain auto-properties change
    /// silently.
    /// </summary>
    class LayerItem : PropertyChangedBase
    {
        /// <summary>
        /// Shared counter behind every item's Index. It is bumped with Interlocked.Increment, so
        /// the first item ever built gets 1 and no two constructions read the same value unless
        /// other code writes this public field.
        /// </summary>
        public static int NextLayerIndex = 0;

        private Layer _layer = null;
        private bool _editable = false;
        private bool _is3DLayer = false;
        private bool _isBDAWDataset = false;
        private bool _isNoSQLDocDb = false;
        private bool _isCADAnnotation = false;
        private bool _isCADMultipatch = false;
        private int _index;
        /// <summary>
        /// Every item starts as unsupported and stays that way until InitialServiceTypeAsync or
        /// UpdateLayerServiceConfig assigns a type.
        /// </summary>
        private ServiceType _layerServiceType = ServiceType.LayerServiceTypeUnsupportLayer;
        /// <summary>
        /// Child items in the same order as the composite layer's Layers collection. It is built
        /// once in the constructor and never replaced, so recursive passes see the same children
        /// each time.
        /// </summary>
        private List<LayerItem> _subLayerItems = new List<LayerItem>();

        public LayerItem(Layer layer)
        {
            _layer = layer;
            _editable = false;
            _is3DLayer = false;
            // The index is taken before the children are built, so a parent always has a lower
            // index than its children. For example, a group with two children built on a fresh
            // counter gets 1, and its children get 2 and 3 in pre-order.
            _index = System.Threading.Interlocked.Increment(ref NextLayerIndex);
            CombinedStartLayer = null;
            // Together with CombinedStartLayer, this is the same state that
            // UpdateLayerServiceConfig clears when called with reset set.
            CustomizedFolder = "";

            var internalLayer = layer as ArcGIS.Desktop.Internal.Mapping.IInternalLayer;
            // For these layer types the constructor stops here, so their items get no child items
            // even when the layer is a composite. Later recursive passes then have nothing to walk
            // below them.
            if (internalLayer.LayerType == typeof(CIMAnnotationLayer).Name ||
                internalLayer.LayerType == typeof(CIMUtilityNetworkLayer).Name ||
                internalLayer.LayerType == typeof(CIMTopologyLayer).Name)
                return;
            if (internalLayer.LayerType == typeof(CIMBuildingLayer).Name)
                return;
            if (internalLayer.LayerType == typeof(CIMBuildingSceneLayer).Name)
                return;
            if (internalLayer.LayerType == typeof(CIMTraceNetworkLayer).Name)
                return;
            // Any other composite layer has each child wrapped recursively, so the whole layer
            // tree is mirrored before any service type is worked out.
            var compoisteLayer = layer as CompositeLayer;
            if (compoisteLayer != null)
            {
                for (int i = 0; i < compoisteLayer.Layers.Count; i++)
                {
                    _subLayerItems.Add(new LayerItem(compoisteLayer.Layers[i]));
                }
            }
        }

        /// <summary>
        /// Fills in one item's base LayerServiceType and its data-source flags, then recurses into
        /// the children. The checks run in a fixed order: big-data dataset, NoSQL document
        /// database, CAD annotation, Parquet, web-map support, and then either the web-scene branch
        /// or the map branch. Each early return skips the child walk, so the children of those
        /// layers keep their default unsupported type. The bool flags describe the target and are
        /// passed unchanged to every child.
        /// </summary>
        public static async Task InitialServiceTypeAsync(int repositoryID, string mapPath, LayerItem layerItem, bool isWebScene = false, bool isBasemap = false, bool isSceneServiceSupported = false, bool isPointSceneServiceSupported = false, bool isPLPSceneServiceSupported = false, bool isBDAWSupported = false, bool isViewingModeSceneGlobal = false, bool isNoSQLDocDbSupported = false)
        {
            var layer = layerItem.Layer as ArcGIS.Desktop.Internal.Mapping.IInternalLayer;
            // The sharing-service query runs inside QueuedTask.Run, and any exception it throws is
            // turned into false. A failing lookup therefore makes the layer count as an ordinary
            // layer instead of stopping the whole pass.
            layerItem.IsBDAWDataset = await QueuedTask.Run(() =>
            {
                try
                {
                    return SharingModule.SharingService.IsBDAWDataset(ArcGIS.Desktop.Core.Project.Current.GetID(), layerItem.Layer.URI, false);
                }
                catch (Exception)
                {
                    return false;
                }
            });

            // This is the same test the web-scene branch below uses: the target is a web scene and
            // the layer's SceneLayerType is None. It is written to the field directly, so no
            // change notification is raised for Is3DLayer.
            var is3DLayer = isWebScene && layerItem.Layer.SceneLayerType == SceneLayerType.None;
            layerItem._is3DLayer = is3DLayer;

            if (layerItem.IsBDAWDataset)
            {
                // A big-data dataset can only be a map image service. That needs both target
                // support and a layer that is not 3D; for example, a supported target with a 3D
                // layer still gives unsupported. The return skips every later check and the child
                // walk.
                layerItem.LayerServiceType = isBDAWSupported && !is3DLayer ? ServiceType.LayerServiceTypeMapImageService : ServiceType.LayerServiceTypeUnsupportLayer;
                return;
            }

            layerItem.IsNoSQLDocDb = await QueuedTask.Run(() =>
            {
                try
                {
                    return SharingModule.SharingService.IsNoSQLDocDb(ArcGIS.Desktop.Core.Project.Current.GetID(), layerItem.Layer.URI, out _);
                }
                catch (Exception)
                {
                    return false;
                }
            });

            if (layerItem.IsNoSQLDocDb)
            {
                // Uses the same rule as the big-data case, but driven by isNoSQLDocDbSupported.
                layerItem.LayerServiceType = isNoSQLDocDbSupported && !is3DLayer ? ServiceType.LayerServiceTypeMapImageService : ServiceType.LayerServiceTypeUnsupportLayer;
                return;
            }

            // Cleared first so a value left over from an earlier run cannot survive when the layer
            // is no longer an annotation layer.
            layerItem.IsCADAnnotation = false;
            if (layer.LayerType == typeof(CIMAnnotationLayer).Name)
            {
                // Only annotation layers are checked for CAD support. If the check passes, they
                // are published as map image services and their children are not visited.
                layerItem.IsCADAnnotation = await QueuedTask.Run(() =>
                {
                    try
                    {
                        return SharingModule.SharingService.IsSupportedCADDataset(ArcGIS.Desktop.Core.Project.Current.GetID(), layerItem.Layer.URI);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                if (layerItem.IsCADAnnotation)
                {
                    layerItem.LayerServiceType = ArcGIS.Desktop.Sharing.ServiceType.LayerServiceTypeMapImageService;
                    return;
                }
            }

            layerItem.IsParquet = false;
            // The data connection is read once here and reused later for the OGC workspace test in
            // the catalog and oriented-imagery branch. The connection is null whenever the layer's
            // connection is not a standard data connection.
            var connection = ((ArcGIS.Desktop.Internal.Mapping.IInternalMapMember)layer).DataConnection as CIMStandardDataConnection;
            if (connection != null && connection.WorkspaceFactory == WorkspaceFactory.Parquet)
            {
                layerItem.IsParquet = true;
            }

            // When the layer cannot appear in a web map it is marked unsupported, but the method
            // does not return. The type checks at the end still run, so children of other layer
            // types are still evaluated on their own.
            if (!(await SharingModule.IsWebMapSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, isWebScene, isViewingModeSceneGlobal)))
            {
                layerItem.LayerServiceType = ServiceType.LayerServiceTypeUnsupportLayer;
            }
            else
            {
                if (layerItem.IsParquet)
                {
                    // A Parquet layer that is supported in the web map always becomes a feature
                    // service, and its children are not visited.
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                    return;
                }

                bool isTiles3DService = false;
                if (isWebScene && layerItem.Layer.SceneLayerType == SceneLayerType.None)
                {
                    // Asks whether the layer can be published with the server-object service type
                    // for catalog and oriented-imagery layers, and with the tile service type for
                    // all others. Item1 of the answer is used only in the not-supported branch
                    // below.
                    var results = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, layer.LayerType == typeof(CIMCatalogLayer).Name || layer.LayerType == typeof(CIMOrientedImageryLayer).Name ? ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO : ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeTile);
                    // Point-cloud, building and non-service voxel layers come first, so they
                    // become read-only scene services whatever the support check returned. A voxel
                    // layer whose connection is a server service connection falls through to the
                    // later tests.
                    if (layer.LayerType == typeof(CIMLASDatasetLayer).Name || layer.LayerType == typeof(CIMBuildingLayer).Name || (layer.LayerType == typeof(CIMVoxelLayer).Name && !(((ArcGIS.Desktop.Internal.Mapping.IInternalMapMember)(layerItem.Layer)).DataConnection is CIMAGSServiceConnection)))
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeSceneService;
                        layerItem.IsEditable = false;
                    }
                    else if (SharingUtilities.IsSLPKLayer(layerItem.Layer).Item1)
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeSceneService;
                        layerItem.IsEditable = false;
                    }
                    else if (SharingUtilities.IsTiles3DLayer(layerItem.Layer, ref isTiles3DService) || SharingUtilities.IsGaussianSplatLayer(layerItem.Layer, ref isTiles3DService))
                    {
                        if (isTiles3DService)
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeReferenceService;
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceType3DTilesService;
                        layerItem.IsEditable = false;
                    }
                    else if (!results.Item1)
                    {
                        if (layer.LayerType == typeof(CIMTraceNetworkLayer).Name)
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeReferenceService;
                    }
                    else if (layer.LayerType == typeof(CIMOrientedImageryLayer).Name)
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                    }
                    else if (layerItem.Layer is BasicFeatureLayer && (layerItem.Layer as BasicFeatureLayer).ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultiPatch)
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeSceneService;
                        layerItem.IsEditable = true;
                    }
                    else if (layerItem.Layer is BasicFeatureLayer && ((layerItem.Layer as BasicFeatureLayer).ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint || (layerItem.Layer as BasicFeatureLayer).ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint))
                    {
                        // Point and multipoint feature layers become point scene services only
                        // when the target supports them, and they are editable only in that case;
                        // otherwise they become read-only feature services.
                        layerItem.LayerServiceType = isPointSceneServiceSupported ? ServiceType.LayerServiceTypePointSceneService : ServiceType.LayerServiceTypeFeatureService;
                        layerItem.IsEditable = isPointSceneServiceSupported ? true : false;
                    }
                    else if (layer.LayerType == typeof(CIMGALayer).Name)
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMCatalogLayer).Name)
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                        layerItem.IsEditable = false;
                    }
                    else
                    {
                        // Every remaining layer in a web scene follows isPLPSceneServiceSupported
                        // in the same way that point layers follow isPointSceneServiceSupported.
                        layerItem.LayerServiceType = isPLPSceneServiceSupported ? ServiceType.LayerServiceTypePointSceneService : ServiceType.LayerServiceTypeFeatureService;
                        layerItem.IsEditable = isPLPSceneServiceSupported ? true : false;
                    }

                    // Runs for every layer in the web-scene branch, after the type is already
                    // chosen, so the flag is recorded without changing LayerServiceType here.
                    layerItem.IsCADMultipatch = await QueuedTask.Run(() =>
                    {
                        try
                        {
                            return SharingModule.SharingService.IsSupportedCADDataset(ArcGIS.Desktop.Core.Project.Current.GetID(), layerItem.Layer.URI);
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }
                else
                {
                    // The parent is read so that child layers inside network-analyst,
                    // utility-network, topology, trace-network and parcel layers are classified
                    // like their container.
                    var parentLayer = layerItem.Layer.Parent;
                    // Every layer in this branch is first checked against the tile service type.
                    // The branches below split on whether that check succeeded.
                    var results = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeTile);

                    if (!results.Item1)
                    {
                        if (layer.LayerType == typeof(CIMKMLLayer).Name || layer.LayerType == typeof(CIMVectorTileLayer).Name)
                        {
                            // A KML layer becomes a reference service in both cases. A vector tile
                            // layer becomes unsupported when its data source is local and a
                            // reference service otherwise.
                            if (await SharingModule.IsKMLOrVectorTileLayerDatasourceLocal(repositoryID, mapPath, layerItem.Layer.URI))
                                layerItem.LayerServiceType = layer.LayerType == typeof(CIMVectorTileLayer).Name ? ServiceType.LayerServiceTypeUnsupportLayer : ServiceType.LayerServiceTypeReferenceService;
                            else
                                layerItem.LayerServiceType = ServiceType.LayerServiceTypeReferenceService;
                        }
                        else if (layer.LayerType == typeof(CIMCatalogLayer).Name || layer.LayerType == typeof(CIMOrientedImageryLayer).Name)
                        {
                            // Catalog and oriented-imagery layers over an OGC workspace can only
                            // be referenced. Other connections get a second check against the
                            // server-object service type, and pass an extra true argument to that
                            // check.
                            if (connection != null && connection.WorkspaceFactory == WorkspaceFactory.OGC)
                            {
                                layerItem.LayerServiceType = ServiceType.LayerServiceTypeReferenceService;
                            }
                            else
                            {
                                layerItem.IsFeatureServiceByRefSupported = false;
                                var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO, Progressor.None, true);
                                if (checkedResult.Item1)
                                {
                                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                                    layerItem.IsEditable = true;
                                }
                                else
                                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                            }
                        }
                        else if (layer.LayerType == typeof(CIMTraceNetworkLayer).Name || parentLayer is TraceNetworkLayer)
                        {
                            // Trace network layers, and the children of trace network layers,
                            // support feature services by reference. They become editable feature
                            // services when the server-object check passes and tile services when
                            // it does not.
                            layerItem.IsFeatureServiceByRefSupported = true;
                            var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO);
                            if (checkedResult.Item1)
                            {
                                layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                                layerItem.IsEditable = true;
                            }
                            else
                                layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                        }
                        else
                        {
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeReferenceService;
                        }
                    }
                    else if (layer.LayerType == typeof(CIMNALayer).Name || parentLayer is NetworkAnalystLayer)
                    {
                        // Network analyst layers and their children always become tile services;
                        // no further check is made.
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMUtilityNetworkLayer).Name || parentLayer is UtilityNetworkLayer)
                    {
                        layerItem.IsFeatureServiceByRefSupported = true;
                        var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO);
                        if (checkedResult.Item1)
                        {
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                            layerItem.IsEditable = true;
                        }
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMTopologyLayer).Name || parentLayer is TopologyLayer)
                    {
                        layerItem.IsFeatureServiceByRefSupported = true;
                        var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO);
                        if (checkedResult.Item1)
                        {
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                            layerItem.IsEditable = true;
                        }
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMSubtypeGroupLayer).Name)
                    {
                        // Unlike its neighbours, this branch re-runs the tile check with the extra
                        // true argument and decides on Item2 of the result instead of Item1.
                        layerItem.IsFeatureServiceByRefSupported = true;
                        var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeTile, Progressor.None, true);
                        if (checkedResult.Item2)
                        {
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                            layerItem.IsEditable = true;
                        }
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMTraceNetworkLayer).Name || parentLayer is TraceNetworkLayer)
                    {
                        layerItem.IsFeatureServiceByRefSupported = true;
                        var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO);
                        if (checkedResult.Item1)
                        {
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                            layerItem.IsEditable = true;
                        }
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMParcelFabricLayer).Name || parentLayer is ParcelLayer || layer.LayerType == typeof(CIMParcelLayer).Name || parentLayer is ParcelLayer)
                    {
                        layerItem.IsFeatureServiceByRefSupported = true;
                        var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO);
                        if (checkedResult.Item1)
                        {
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                            layerItem.IsEditable = true;
                        }
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else if (layer.LayerType == typeof(CIMFeatureLayer).Name)
                    {
                        var checkedResult = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeSO);
                        if (checkedResult.Item1)
                        {
                            // A feature layer that passes the server-object check is marked
                            // editable even when the basemap flag turns it into a tile service.
                            // When the check fails, the layer becomes a reference service instead
                            // of a tile service.
                            layerItem.LayerServiceType = isBasemap ? ServiceType.LayerServiceTypeTileService : ServiceType.LayerServiceTypeFeatureService;
                            layerItem.IsEditable = true;
                        }
                        else
                            layerItem.LayerServiceType = ServiceType.LayerServiceTypeReferenceService;
                    }
                    else if (layer.LayerType == typeof(CIMAnnotationLayer).Name)
                    {
                        var results2 = await SharingModule.IsSupportedLayerAsync(repositoryID, mapPath, layerItem.Layer.URI, ArcGIS.Desktop.Internal.Core.Sharing.eSVCServiceType.eSVCServiceTypeTile, Progressor.None, true);
                        // An annotation layer is always a tile service here. The Item2 of its tile
                        // check only records whether a feature service by reference is possible.
                        layerItem.IsFeatureServiceByRefSupported = results2.Item2;

                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                    else
                    {
                        layerItem.LayerServiceType = ServiceType.LayerServiceTypeTileService;
                    }
                }
            }

            // These layer types end the pass without visiting their children. Each of them is
            // handled as one unit by the branches above, so their child items keep the default
            // unsupported type.
            if (layer.LayerType == typeof(CIMBuildingLayer).Name || layer.LayerType == typeof(CIMIndexedSceneLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMTopologyLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMSubtypeGroupLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMCatalogLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMOrientedImageryLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMTraceNetworkLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMKnowledgeGraphLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMParcelFabricLayer).Name || layer.LayerType == typeof(CIMParcelLayer).Name)
            {
                return;
            }

            if (layer.LayerType == typeof(CIMTiles3DLayer).Name)
            {
                return;
            }

            // Children are awaited one at a time, so each finishes its own service queries before
            // the next starts. Each child gets the same target flags as the parent, but its type
            // is worked out on its own.
            foreach (var subLayerItem in layerItem.SubLayerItems)
            {
                await InitialServiceTypeAsync(repositoryID, mapPath, subLayerItem, isWebScene, isBasemap, isSceneServiceSupported, isPointSceneServiceSupported, isPLPSceneServiceSupported, isBDAWSupported, isViewingModeSceneGlobal, isNoSQLDocDbSupported);
            }
        }


        /// <summary>
        /// Turns each item's base LayerServiceType into the type to publish for the chosen mode,
        /// and recurses through the whole tree. It reads the flags set by InitialServiceTypeAsync,
        /// so it must run after that pass. In custom mode, every item in the tree receives the same
        /// newType. Modes not listed below leave UpdatedLayerServiceType, Edit and HasCache
        /// unchanged, but the children are still visited.
        /// </summary>
        public static void UpdateLayerServiceConfig(LayerItem layerItem, ConfigurationMode configMode, bool reset = false, ServiceType newType = ServiceType.LayerServiceTypeUnsupportLayer, bool isBDAWSupported = false, bool isNoSQLDocDbSupported = false, bool isParquetSupported = false)
        {
            // Clears split and combine state only when asked, so a plain mode change keeps any
            // per-layer grouping the user set up.
            if (reset)
            {
                layerItem.IsSplit = false;
                layerItem.CombinedStartLayer = null;
                layerItem.CustomizedFolder = "";
            }

            // The data-source flags are re-checked here because their support depends on the mode.
            // For example, a supported, non-3D big-data layer is a map image service in a
            // by-reference read-only mode, but unsupported in the copy edit mode. Parquet, by
            // contrast, is supported only in the two copy modes named below.
            if (layerItem.IsBDAWDataset)
            {
                if (isBDAWSupported && !layerItem.Is3DLayer && (configMode == ConfigurationMode.ConfigurationByRefReadOnlyMode || configMode == ConfigurationMode.ConfigurationByRefVisualizationMode))
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeMapImageService;
                else
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeUnsupportLayer;
            }
            else if (layerItem.IsNoSQLDocDb)
            {
                if (isNoSQLDocDbSupported && !layerItem.Is3DLayer && (configMode == ConfigurationMode.ConfigurationByRefReadOnlyMode || configMode == ConfigurationMode.ConfigurationByRefVisualizationMode))
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeMapImageService;
                else
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeUnsupportLayer;
            }
            else if (layerItem.IsParquet)
            {
                if (isParquetSupported && (configMode == ConfigurationMode.ConfigurationCopyEditMode || configMode == ConfigurationMode.ConfigurationCopyReadOnlyMode))
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeFeatureService;
                else
                    layerItem.LayerServiceType = ServiceType.LayerServiceTypeUnsupportLayer;
            }


            // Unsupported and reference layers keep their base type as the published type. Their
            // Edit and HasCache are left as they were, but their children are still processed
            // because a child can have a different type.
            if (layerItem.LayerServiceType == ArcGIS.Desktop.Sharing.ServiceType.LayerServiceTypeUnsupportLayer ||
                layerItem.LayerServiceType == ArcGIS.Desktop.Sharing.ServiceType.LayerServiceTypeReferenceService)
            {
                layerItem.UpdatedLayerServiceType = layerItem.LayerServiceType;
                foreach (var subLayerItem in layerItem.SubLayerItems)
                {
                    UpdateLayerServiceConfig(subLayerItem, configMode, reset, newType, isBDAWSupported, isNoSQLDocDbSupported, isParquetSupported);
                }
                return;
            }

            if (configMode == ConfigurationMode.ConfigurationCustomMode)
            {
                layerItem.UpdatedLayerServiceType = newType;
            }
            else if (configMode == ConfigurationMode.ConfigurationByRefReadOnlyMode)
            {
                // By-reference modes always publish a map image service. The visualization variant
                // is the only one that turns caching on.
                layerItem.Edit = false;
                layerItem.HasCache = false;
                layerItem.UpdatedLayerServiceType = ServiceType.LayerServiceTypeMapImageService;
            }
            else if (configMode == ConfigurationMode.ConfigurationCopyReadOnlyMode)
            {
                layerItem.Edit = false;
                layerItem.HasCache = false;
                // Copy read-only keeps the base type, and caching follows from it: a tile-based
                // layer gets a cache, while a feature-based layer does not. The earlier false
                // assignment is always overwritten on the next line.
                layerItem.UpdatedLayerServiceType = layerItem.LayerServiceType;
                layerItem.HasCache = layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeTileService;
            }
            else if (configMode == ConfigurationMode.ConfigurationByRefEditMode)
            {
                // The conditional operator binds more loosely than ||, so Edit is true when
                // IsEditable is set or the layer's SceneLayerType is None. A null Layer makes the
                // comparison false, which leaves Edit equal to IsEditable.
                layerItem.Edit = layerItem.IsEditable || layerItem.Layer?.SceneLayerType == SceneLayerType.None?true:false;
                layerItem.HasCache = false;
                layerItem.UpdatedLayerServiceType = ServiceType.LayerServiceTypeMapImageService;
            }
            else if (configMode == ConfigurationMode.ConfigurationCopyEditMode)
            {
                layerItem.Edit = layerItem.IsEditable || layerItem.Layer?.SceneLayerType == SceneLayerType.None?true:false;
                layerItem.HasCache = false;
                layerItem.UpdatedLayerServiceType = layerItem.LayerServiceType;
                // Works out caching from the published type, in the same way as the copy read-only
                // mode.
                layerItem.HasCache = layerItem.UpdatedLayerServiceType == ServiceType.LayerServiceTypeTileService;
            }
            else if (configMode == ConfigurationMode.ConfigurationByRefVisualizationMode)
            {
                layerItem.Edit = false;
                layerItem.HasCache = true;
                layerItem.UpdatedLayerServiceType = ServiceType.LayerServiceTypeMapImageService;
            }
            else if (configMode == ConfigurationMode.ConfigurationCopyVisualizationMode)
            {
                layerItem.Edit = false;
                layerItem.HasCache = true;
                // Copy visualization always publishes a cached tile service with editing off,
                // whatever the base type was.
                layerItem.UpdatedLayerServiceType = ServiceType.LayerServiceTypeTileService;
            }

            foreach (var subLayerItem in layerItem.SubLayerItems)
            {
                UpdateLayerServiceConfig(subLayerItem, configMode, reset, newType, isBDAWSupported, isNoSQLDocDbSupported, isParquetSupported);
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of this item and its descendants by Index. It returns the
        /// first match, or null when no item in the subtree has that index.
        /// </summary>
        public LayerItem FindItem(int index)
        {
            if (_index == index)
            {
                return this;
            }

            foreach (var item in SubLayerItems)
            {
                LayerItem found = item.FindItem(index);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Same pre-order search, but matching on the wrapped layer with ==. A null argument
        /// matches nothing, because the constructor is never given a null layer without failing on
        /// the cast check.
        /// </summary>
        public LayerItem FindItem(Layer layer)
        {
            if (Layer == layer)
            {
                return this;
            }

            foreach (var item in SubLayerItems)
            {
                LayerItem found = item.FindItem(layer);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public string Name
        {
            // Read from the layer on every call, so a renamed layer shows its new name without any
            // notification from this item.
            get { return _layer.Name; }
        }
        public Layer Layer
        {
            get { return _layer; }
        }

        /// <summary>
        /// Cleared by the constructor and by a reset in UpdateLayerServiceConfig; nothing in this
        /// class sets it to another value.
        /// </summary>
        public Layer CombinedStartLayer { get; set; }

        public string CustomizedFolder { get; set; }
        public ImageSource SmallImage
        {
            // Asks the layer for a fresh image source on every read; the result is not cached by
            // this item.
            get { return ((ArcGIS.Desktop.Internal.Mapping.IInternalLayer)_layer).GetSmallImageSource(true, true, true, true); }
        }

        public bool IsEditable
        {
            get { return _editable; }
            set { SetProperty(ref _editable, value, () => IsEditable); }
        }

        /// <summary>
        /// Plain auto-property with no notification. Only the map branch of InitialServiceTypeAsync
        /// sets it, so in web scenes it keeps whatever value it had before.
        /// </summary>
        public bool IsFeatureServiceByRefSupported { get; set; }

        public bool Is3DLayer
        {
            get { return _is3DLayer; }
            set { SetProperty(ref _is3DLayer, value, () => Is3DLayer); }
        }

        public bool IsBDAWDataset
        {
            get { return _isBDAWDataset; }
            set { SetProperty(ref _isBDAWDataset, value, () => IsBDAWDataset); }
        }

        public bool IsNoSQLDocDb
        {
            get { return _isNoSQLDocDb; }
            set { SetProperty(ref _isNoSQLDocDb, value, () => IsNoSQLDocDb); }
        }

        public bool IsCADAnnotation
        {
            get { return _isCADAnnotation; }
            set { SetProperty(ref _isCADAnnotation, value, () => IsCADAnnotation); }
        }

        public bool IsCADMultipatch
        {
            get { return _isCADMultipatch; }
            set { SetProperty(ref _isCADMultipatch, value, () => IsCADMultipatch); }
        }

        /// <summary>
        /// Set during InitialServiceTypeAsync from the workspace factory, and read by
        /// UpdateLayerServiceConfig to limit Parquet to the copy modes.
        /// </summary>
        public bool IsParquet { get; set; }

        public ServiceType LayerServiceType
        {
            get { return _layerServiceType; }
            set { SetProperty(ref _layerServiceType, value, () => LayerServiceType); }
        }

        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Maps the base type to a list position: feature service 0, tile service 1, scene service
        /// 2, and -1 for any other type. For example, a map image service reads as -1.
        /// </summary>
        public int SelectedType
        {
            get
            {
                if (_layerServiceType == ServiceType.LayerServiceTypeFeatureService)
                    return 0;
                else if (_layerServiceType == ServiceType.LayerServiceTypeTileService)
                    return 1;
                else if (_layerServiceType == ServiceType.LayerServiceTypeSceneService)
                    return 2;
                else
                    return -1;
            }
            set
            {
                // Compared with the current mapped value, so setting -1 on an item whose type has
                // no position is ignored. Setting a number above 2 changes nothing but still
                // passes the current value down and raises the notification.
                if (value == SelectedType)
                    return;

                // Writes the backing field directly, so no LayerServiceType change notification is
                // raised; only SelectedType is announced below.
                if (value == 0)
                    _layerServiceType = ServiceType.LayerServiceTypeFeatureService;
                else if (value == 1)
                    _layerServiceType = ServiceType.LayerServiceTypeTileService;
                else if (value == 2)
                    _layerServiceType = ServiceType.LayerServiceTypeSceneService;

                if (_layer is CompositeLayer)
                {
                    foreach (var item in SubLayerItems)
                    {
                        // Children receive the parent's resulting position, not the raw value. For
                        // example, setting 1 on a group makes it a tile service, and each child is
                        // then set to 1, which recurses through nested groups.
                        item.SelectedType = SelectedType;
                    }
                }

                NotifyPropertyChanged("SelectedType");
            }
        }

        /// <summary>
        /// Filled by UpdateLayerServiceConfig for each mode, with no change notification. HasCache,
        /// IsSplit and UpdatedLayerServiceType below work the same way.
        /// </summary>
        public bool Edit
        {
            get;
            set;
        }

        public bool HasCache
        {
            get;
            set;
        }

        public bool IsSplit
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to the first ServiceType value until UpdateLayerServiceConfig runs; every
        /// branch of that method that reaches the mode handling assigns it, except for unlisted
        /// modes.
        /// </summary>
        public ServiceType UpdatedLayerServiceType
        {
            get;
            set;
        }
        public List<LayerItem> SubLayerItems
        {
            get { return _subLayerItems; }
        }
    }
}
