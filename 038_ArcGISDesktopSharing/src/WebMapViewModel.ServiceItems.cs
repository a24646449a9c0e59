/*
 * Builds and queries the tree of service items and layer view models that the sharing pane shows
 * for a map or scene. AddLayerToServiceItem places each layer under a service item; for map image
 * and map service items it rebuilds the layer's group-layer ancestry through a URI-keyed
 * dictionary that the caller keeps across calls. Navigation helpers climb from a layer node to its
 * service item or descend to the first or last leaf layer. AddWebFeatureLayerItem and
 * AddLayerItemToList flatten group layers, the first into a feature-service item and the second
 * into pipe-separated URI strings. Other helpers set scene cache and by-reference support flags,
 * collect standalone tables into local and service lists under a lock, and test whether any layer
 * is local.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Metadata;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Sharing
{
    internal partial class WebMapViewModel : PackageViewModelBase, ArcGIS.Desktop.Internal.Framework.Utilities.IMultiSelectTreeViewModel
    {
        private static object _staticLocks = new object();

        /// <summary>
        /// Returns without change if either argument is null. For map image and map service items
        /// it walks up from the layer's parent until it reaches a group already in groupLayers or
        /// the map root, then creates the missing groups top-down so each parent exists before its
        /// child. Example: layer L in G2 inside root-level G1, with neither group registered, gives
        /// bottomLayers [G2, G1]. G1 goes under serviceItem, then G2 under G1, then L under G2. A
        /// later layer in G2 stops the walk at G2 at once.
        /// </summary>
        private void AddLayerToServiceItem(ref ServiceItemViewModel serviceItem, LayerItem layerItem, ServiceType serviceType, bool supportShowID, ref Dictionary<string, ServiceLayerItemViewModel> groupLayers)
        {
            if (serviceItem == null || layerItem == null)
                return;
            if (serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapImageLayer || serviceItem.ItemType == ServiceItemType.ServiceItemTypeMapService)
            {
                Layer lastGroupLayer = layerItem.Layer.Parent as Layer;
                List<Layer> bottomLayers = new List<Layer>();
                while (lastGroupLayer != null)
                {
                    ServiceLayerItemViewModel itemViewModel;
                    // Groups above a registered ancestor were built by an earlier call, so the
                    // walk ends here.
                    if (groupLayers.TryGetValue(lastGroupLayer.URI, out itemViewModel))
                        break;

                    bottomLayers.Add(lastGroupLayer);
                    lastGroupLayer = lastGroupLayer.Parent as Layer;
                }

                // The list was filled child-first, so iterating it backwards creates outer groups
                // first and registers each before its children look it up.
                for (int i=bottomLayers.Count - 1;i>=0;i--)
                {
                    if (bottomLayers[i].Parent is Layer)
                    {
                        ServiceLayerItemViewModel parentItemViewModel;
                        // The group is added and registered only when its parent group is in the
                        // dictionary; otherwise it is skipped.
                        if (groupLayers.TryGetValue((bottomLayers[i].Parent as Layer).URI, out parentItemViewModel))
                        {
                            ServiceLayerItemViewModel layerItemViewModel = new ServiceLayerItemViewModel(_rootFolderItem, parentItemViewModel, true, bottomLayers[i], serviceType,
                            null, false, false, supportShowID && UseServiceLayerIDs, false);
                            parentItemViewModel.Children.Add(layerItemViewModel);
                            groupLayers.Add(bottomLayers[i].URI, layerItemViewModel);
                        }
                    }
                    else
                    {
                        ServiceLayerItemViewModel layerItemViewModel = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, bottomLayers[i], serviceType,
                            null, false, false, supportShowID && UseServiceLayerIDs, false);
                        serviceItem.Children.Add(layerItemViewModel);
                        groupLayers.Add(bottomLayers[i].URI, layerItemViewModel);
                    }
                }

                // Only the leaf layer gets the Editable and by-reference flags; the group nodes
                // created above keep their defaults.
                if (layerItem.Layer.Parent is Layer)
                {
                    ServiceLayerItemViewModel parentItemViewModel;
                    // The parent was registered either by an earlier call or by the loop above, so
                    // it is normally found here.
                    if (groupLayers.TryGetValue((layerItem.Layer.Parent as Layer).URI, out parentItemViewModel))
                    {
                        ServiceLayerItemViewModel layerItemViewModel = new ServiceLayerItemViewModel(_rootFolderItem, parentItemViewModel, true, layerItem.Layer, serviceType,
                        null, false, false, supportShowID && UseServiceLayerIDs, false);
                        layerItemViewModel.Editable = layerItem.IsEditable;
                        layerItemViewModel.IsFeatureServiceByRefSupported = layerItem.IsFeatureServiceByRefSupported;
                        parentItemViewModel.Children.Add(layerItemViewModel);
                    }
                }
                else
                {
                    ServiceLayerItemViewModel layerItemViewModel = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, layerItem.Layer, serviceType,
                        null, false, false, supportShowID && UseServiceLayerIDs, false);
                    layerItemViewModel.Editable = layerItem.IsEditable;
                    layerItemViewModel.IsFeatureServiceByRefSupported = layerItem.IsFeatureServiceByRefSupported;
                    serviceItem.Children.Add(layerItemViewModel);
                }            
            }
            else
            {
                // Other service item types take the layer directly under the service item, with no
                // group nesting.
                ServiceLayerItemViewModel layerItemViewModel = new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, true, layerItem.Layer, serviceType,
                    null, false, false, supportShowID && UseServiceLayerIDs, false);
                layerItemViewModel.Editable = layerItem.IsEditable;
                layerItemViewModel.IsFeatureServiceByRefSupported = layerItem.IsFeatureServiceByRefSupported;
                serviceItem.Children.Add(layerItemViewModel);
            }
        }

        /// <summary>
        /// Climbs past every layer-level ancestor to the root, then descends through first children
        /// while they are group layers and compares the resulting leaf with the argument by
        /// reference. It returns false when the root is not a service item. It expects the service
        /// item and each group on that path to have at least one child.
        /// </summary>
        private bool IsFirstLayerItem(ServiceLayerItemViewModel serviceLayerItem)
        {
            if (serviceLayerItem == null)
                return false;
            ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel currentParent = serviceLayerItem.Parent;
            while (currentParent is ServiceLayerItemViewModel)
                currentParent = currentParent.Parent;
            if (currentParent is ServiceItemViewModel)
            {
                ServiceLayerItemViewModel firstChild = currentParent.Children[0] as ServiceLayerItemViewModel;
                while (firstChild.layer is GroupLayer)
                    firstChild = firstChild.Children[0] as ServiceLayerItemViewModel;
                if (firstChild == serviceLayerItem)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for null input or when the chain of layer-level parents does not end at a
        /// service item.
        /// </summary>
        private ServiceItemViewModel GetServiceItem(ServiceLayerItemViewModel serviceLayerItem)
        {
            if (serviceLayerItem == null)
                return null;
            ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel currentParent = serviceLayerItem.Parent;
            while (currentParent is ServiceLayerItemViewModel)
                currentParent = currentParent.Parent;
            return currentParent as ServiceItemViewModel;
        }

        /// <summary>
        /// Follows first children down through group layers to the topmost leaf. It expects the
        /// service item and every group passed through to have children.
        /// </summary>
        private ServiceLayerItemViewModel GetFirstServiceLayerItem(ServiceItemViewModel serviceItme)
        {
            if (serviceItme == null)
                return null;
            ServiceLayerItemViewModel child = serviceItme.Children[0] as ServiceLayerItemViewModel;
            while (child.layer is GroupLayer)
                child = child.Children[0] as ServiceLayerItemViewModel;
            return child;
        }

        /// <summary>
        /// Scans backwards from the last child for one whose type is a layer, skipping entries such
        /// as tables, then follows last children down through group layers. Example: children [L1,
        /// T1] with T1 a table: index 1 fails the type test, then 1 &gt; 0 holds, so the index
        /// becomes 0 and L1 is returned. If no child is a layer, the scan stops at index 0 and
        /// returns that child.
        /// </summary>
        private ServiceLayerItemViewModel GetLastServiceLayerItem(ServiceItemViewModel serviceItme)
        {
            if (serviceItme == null)
                return null;
            int lastindex = serviceItme.Children.Count - 1;
            ServiceLayerItemViewModel child = serviceItme.Children[lastindex] as ServiceLayerItemViewModel;
            while (child.ItemType != ServiceItemType.ServiceItemTypeLayer && lastindex-- > 0)
                child = serviceItme.Children[lastindex] as ServiceLayerItemViewModel;
            while (child.layer is GroupLayer)
                child = child.Children[child.Children.Count - 1] as ServiceLayerItemViewModel;
            return child;
        }

        /// <summary>
        /// Recursively expands group layers and copies each qualifying leaf as a new
        /// feature-service layer node directly under serviceItem, so the feature-service item has
        /// no group structure. A leaf qualifies when it is a 3D scene layer, is editable, supports
        /// feature-service by reference, or is a table while the by-reference edit mode is
        /// selected.
        /// </summary>
        private void AddWebFeatureLayerItem(ref ServiceItemViewModel serviceItem, ServiceLayerItemViewModel serviceLayerItem)
        {
            if (serviceLayerItem == null)
                return;
            if (serviceLayerItem.layer is GroupLayer)
            {
                foreach (var child in serviceLayerItem.Children)
                {
                    AddWebFeatureLayerItem(ref serviceItem, child as ServiceLayerItemViewModel);
                }
            }
            else if (serviceLayerItem is ServiceLayerItemViewModel)
            {
                if (Is3DLayerItem(serviceLayerItem) || serviceLayerItem.Editable || serviceLayerItem.IsFeatureServiceByRefSupported || (serviceLayerItem.ItemType == ServiceItemType.ServiceItemTypeTable && SelectedConfigMode.ConfigMode == ConfigurationMode.ConfigurationByRefEditMode))
                {
                    if (serviceLayerItem.ItemType == ServiceItemType.ServiceItemTypeLayer)
                    {
                        // Layer IDs are hidden only for a 3D layer that is added to a scene layer
                        // package item; all other layers follow UseServiceLayerIDs.
                        bool showLayerID = !Is3DLayerItem(serviceLayerItem) || !(serviceItem.ItemType == ServiceItemType.ServiceItemTypeSLPK);
                        serviceItem.Children.Add(new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, false, serviceLayerItem.layer, ServiceType.LayerServiceTypeFeatureService,
                            null, false, false, showLayerID && UseServiceLayerIDs, false));
                    }
                    else if (serviceLayerItem.ItemType == ServiceItemType.ServiceItemTypeTable)
                    {
                        // Tables have no 3D exception, so their ID display depends on
                        // UseServiceLayerIDs alone.
                        serviceItem.Children.Add(new ServiceLayerItemViewModel(_rootFolderItem, serviceItem, false, serviceLayerItem.table, ServiceType.LayerServiceTypeFeatureService,
                            null, false, false, UseServiceLayerIDs, false));
                    }
                }
            }
        }

        /// <summary>
        /// Appends URIs depth-first, with layers and tables going to separate strings. A node that
        /// has a layer is never treated as a table. A separator is added only when the string is
        /// not empty. Example: starting from "", layers A and B give "A|B". Passing null instead of
        /// "" would give a leading "|".
        /// </summary>
        private void AddLayerItemToList(ServiceLayerItemViewModel layerItem, ref string layers, ref string tables)
        {
            if (layerItem.layer is GroupLayer)
            {
                foreach (ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel child in layerItem.Children)
                {
                    AddLayerItemToList(child as ServiceLayerItemViewModel, ref layers, ref tables);
                }
            }
            else if (layerItem.layer != null)
            {
                if (layers != "")
                    layers += "|";
                layers += layerItem.layer.URI;
            }
            else if (layerItem.table != null)
            {
                if (tables != "")
                    tables += "|";
                tables += layerItem.table.URI;
            }
        }

        /// <summary>
        /// Judges the whole service item by its first child only. It returns false outside scenes,
        /// when there are no children, or when the first child is not a layer node.
        /// </summary>
        private bool Is3DServiceItem(ServiceItemViewModel item)
        {
            if (!IsScene)
                return false;
            if (item.Children.Count == 0)
                return false;
            ServiceLayerItemViewModel layerItem = item.Children[0] as ServiceLayerItemViewModel;
            //check if it's a 3D layer
            if (layerItem != null && layerItem.layer?.SceneLayerType == SceneLayerType.Layer3D)
                return true;
            return false;
        }

        /// <summary>
        /// Returns false outside scenes and for null items or table nodes without a layer.
        /// </summary>
        private bool Is3DLayerItem(ServiceLayerItemViewModel item)
        {
            if (!IsScene)
                return false;
            if (item != null && item.layer?.SceneLayerType == SceneLayerType.Layer3D)
                return true;
            return false;
        }

        /// <summary>
        /// Sets three flags on the service item: cache on server, by-reference, and by-reference
        /// with editing. A scene layer package turns off all three. Point clouds and voxels also
        /// turn off all three, and so do buildings when the portal version is below 8.2. CAD
        /// multipatch layers allow only the cache. Any other layer allows the cache, and its
        /// by-reference support depends on the data's workspace type.
        /// </summary>
        private void UpdateSceneServiceInfo(ServiceItemViewModel item, LayerItem layerItem)
        {
            Tuple<bool, long> SLPKInfo = SharingUtilities.IsSLPKLayer(layerItem.Layer);
            if (SLPKInfo.Item1)
            {
                item.IsSceneCacheOnServerSupported = false;
                item.IsByRefSceneSupported = false;
                item.IsByRefSceneEditSupported = false;
                return;
            }
            string sublayerType = SharingUtilities.Get3DSubLayerType(layerItem.Layer);
            if (sublayerType == "SceneServicePointCloud" || sublayerType == "3DVoxel" || (sublayerType == "Building" && DockPaneVM.IsPortal && DockPaneVM.PortalVersion < new Version("8.2")))
            {
                item.IsSceneCacheOnServerSupported = false;
                item.IsByRefSceneSupported = false;
                item.IsByRefSceneEditSupported = false;
                return;
            }
            else if (sublayerType == "Building" && DockPaneVM.PortalVersion < new Version("8.2"))
            {
                item.IsSceneCacheOnServerSupported = false;
                item.IsByRefSceneSupported = false;
                item.IsByRefSceneEditSupported = false;
                return;
            }
            else if (layerItem.IsCADMultipatch)
            {
                item.IsSceneCacheOnServerSupported = true;
                item.IsByRefSceneSupported = false;
                item.IsByRefSceneEditSupported = false;
                return;
            }
            item.IsSceneCacheOnServerSupported = true;
            //Check by reference support
            ArcGIS.Core.CIM.WorkspaceFactory workspaceFactory = new ArcGIS.Core.CIM.WorkspaceFactory();
            ArcGIS.Core.CIM.CIMStandardDataConnection cimstandardDataConnection = ((IInternalMapMember)layerItem.Layer).DataConnection as ArcGIS.Core.CIM.CIMStandardDataConnection;
            ArcGIS.Core.CIM.CIMWorkspaceConnection cimworkspaceDataConnection = ((IInternalMapMember)layerItem.Layer).DataConnection as ArcGIS.Core.CIM.CIMWorkspaceConnection;
            ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection cimfeatureDatasetDataConnection = ((IInternalMapMember)layerItem.Layer).DataConnection as ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection;
            // Standard connections are tested first, then feature dataset connections, then
            // workspace connections.
            if (cimstandardDataConnection != null)
            {
                workspaceFactory = cimstandardDataConnection.WorkspaceFactory;
            }
            else if (cimfeatureDatasetDataConnection != null)
            {
                workspaceFactory = cimfeatureDatasetDataConnection.WorkspaceFactory;
            }
            else if (cimworkspaceDataConnection != null)
            {
                workspaceFactory = cimworkspaceDataConnection.WorkspaceFactory;
            }
            // SDE and SQL workspaces allow by-reference sharing without editing, while file
            // geodatabases and shapefiles allow both. Every other workspace type allows neither.
            if (workspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.SDE || workspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.Sql)
            {
                item.IsByRefSceneEditSupported = false;
                item.IsByRefSceneSupported = true;
            }
            else if (workspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.FileGDB || workspaceFactory == ArcGIS.Core.CIM.WorkspaceFactory.Shapefile)
            {
                item.IsByRefSceneEditSupported = true;
                item.IsByRefSceneSupported = true;
            }
            else
            {
                item.IsByRefSceneEditSupported = false;
                item.IsByRefSceneSupported = false;
            }
        }

        /// <summary>
        /// Rebuilds _localTables and _serviceTables from scratch while holding _locks, so other
        /// code that locks the same object never sees a half-built list. Tables found inside each
        /// top-level layer are checked first, then the map's own standalone tables. A table is
        /// tested for standalone support first and is put in the service list only when that test
        /// fails.
        /// </summary>
        private void CheckStandaloneTables()
        {
            lock (_locks)
            {
                _localTables.Clear();
                _serviceTables.Clear();
                foreach (Layer layer in ActiveMap.Layers)
                {
                    // A new list for each top-level layer keeps tables found under one layer from
                    // being checked again for the next.
                    List<StandaloneTable> tables = new List<StandaloneTable>();
                    SharingUtilities.CheckTablesFromGroupLayer(layer, ref tables);
                    foreach (var table in tables)
                    {
                        if (IsServiceSupportedStandaloneTable(table))
                            _localTables.Add(table);
                        else if (IsServiceTable(table))
                            _serviceTables.Add(table);
                    }
                }

                //standaloneTable may not in regular Maplayers
                //for example layer in related query table
                foreach (StandaloneTable table in ActiveMap.StandaloneTables)
                {
                    if (IsServiceSupportedStandaloneTable(table))
                        _localTables.Add(table);
                    else if (IsServiceTable(table))
                        _serviceTables.Add(table);
                }
            }
        }

        /// <summary>
        /// Stops at the first local layer item; an empty LayerItems gives false.
        /// </summary>
        private bool CheckLocalLayer()
        {
            foreach (var layerItem in LayerItems)
            {
                if (IsLocalLayer(layerItem))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A group layer counts as local if any sublayer item is local, checked recursively, so an
        /// empty group is not local. Any other layer is local unless its service type is the
        /// reference service type.
        /// </summary>
        private bool IsLocalLayer(LayerItem item)
        {
            if (item.Layer is GroupLayer)
            {
                foreach (var subItem in item.SubLayerItems)
                {
                    if (IsLocalLayer(subItem))
                        return true;
                }
                return false;
            }
            else
            {
                if (item.LayerServiceType == ServiceType.LayerServiceTypeReferenceService)
                    return false;
                return true;
            }
        }
    }
}
