/*
 * Fills this online service container with child items built from the service's JSON description.
 * Image-service type IDs go to a separate fetch. Otherwise the current children are cleared and
 * the JSON is requested. If it has no tasks, layers or tables, it is requested once more with the
 * last argument set to false. Tasks become geoprocessing subtool children. Layers go to AddLayers
 * with a map from layer ID to dataset keyword. Each table builds its own child model. Any
 * exception is swallowed, so the children added before the failure remain.
 */
using System.Collections.Generic;
using System;
using System.Windows.Threading;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Win32;
using System.Windows.Interop;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using System.Windows.Automation;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal partial class OnlineContainerServiceItem : PortalItem, IItemManagement, IOnlineFetch
    {
        #region Private Methods

        /// <summary>
        /// concerns, isAppend and containerId are only used by the image service path; the JSON
        /// path ignores them.
        /// </summary>
        public void InternalFetch(BrowseConcerns concerns, bool isAppend, string containerId)
        {
            // Prefix match ignoring case under the current culture; a null or empty TypeID falls
            // through to the JSON path.
            if (!String.IsNullOrEmpty(TypeID) && TypeID.StartsWith("portal_url_imageservice", StringComparison.CurrentCultureIgnoreCase))
            {
                InternalFetchImageService(concerns, isAppend, containerId);
                return;
            }

            // Children are cleared before the request, so a failed or null response leaves the
            // container empty rather than stale.
            ClearChildren();
            try
            {
                dynamic jsonResponse = GetJSONResponse(Url, string.Empty, false, true);

                if (jsonResponse != null)
                {
                    // A retry happens only if all three collections are missing, or all three are
                    // present and empty. A mix, such as Tasks null with Layers empty, keeps the
                    // first response.
                    if ((jsonResponse.Tasks == null && jsonResponse.Layers == null && jsonResponse.Tables == null) ||
                        (jsonResponse.Tasks != null && jsonResponse.Tasks.Count == 0 &&
                         jsonResponse.Layers != null && jsonResponse.Layers.Count == 0 &&
                         jsonResponse.Tables != null && jsonResponse.Tables.Count == 0))
                    {
                        jsonResponse = GetJSONResponse(Url, string.Empty, false, false);
                    }

                    // Rechecked because the second request may return null.
                    if (jsonResponse != null)
                    {
                        if (jsonResponse.Tasks != null)
                        {
                            // Read once so every subtool copies the same baseUrl and
                            // lastModifiedTime from this container.
                            ItemInfoValue itemInfo = ItemInfoValue;
                            foreach (var toolInfo in jsonResponse.Tasks)
                            {
                                ItemInfoValue subToolInfo = new ItemInfoValue();
                                subToolInfo.title = toolInfo;
                                subToolInfo.name = toolInfo;
                                subToolInfo.url = Url;
                                subToolInfo.typeID = "portal_subtool";
                                subToolInfo.type = "GP";
                                subToolInfo.isContainer = "false";
                                // For a container Url S and a task named T, the catalog path
                                // becomes S/T, while url stays S.
                                subToolInfo.catalogPath = Url + @"/" + toolInfo;
                                subToolInfo.AppendPropertyValue("baseUrl", itemInfo.GetPropertyValue("baseUrl"));
                                subToolInfo.lastModifiedTime = itemInfo.lastModifiedTime;

                                var portalItem = ItemCacheFactory.Current.CreateCachedProjectItem(subToolInfo, false) as IOnlineItem as OnlineSubToolItem;
                                (this as IItemInternal).AddChild(portalItem);
                            }

                        }

                        if (jsonResponse.Layers != null)
                        {
                            // Keys are layer IDs as strings, so AddLayers can look up each layer's
                            // keyword. A later assignment overwrites an earlier one. For example,
                            // if a topology ID equals the utility network ID, that layer ends up
                            // marked as Topology.
                            Dictionary<string, ConfigurationKeywordType> subtypeDict =
                                new Dictionary<string, ConfigurationKeywordType>();

                            //Check for Utility Network
                            if (jsonResponse.ControllerDatasetLayers != null && jsonResponse.ControllerDatasetLayers.UtilityNetworkLayerId >= 0)
                            {
                                // A negative ID is treated as "no such controller layer", so only
                                // IDs of zero or more are recorded.
                                subtypeDict[jsonResponse.ControllerDatasetLayers.UtilityNetworkLayerId.ToString()] =
                                    ConfigurationKeywordType.ConfigurationKeywordUtilityNetwork;
                            }

                            //Check for Parcel Fabric
                            if (jsonResponse.ControllerDatasetLayers != null && jsonResponse.ControllerDatasetLayers.ParcelLayerId >= 0)
                            {
                                subtypeDict[jsonResponse.ControllerDatasetLayers.ParcelLayerId.ToString()] =
                                    ConfigurationKeywordType.ConfigurationKeywordParcelDataset;
                            }

                            //Check for Network Topology
                            if (jsonResponse.ControllerDatasetLayers != null && jsonResponse.ControllerDatasetLayers.TopologyLayerIds != null && jsonResponse.ControllerDatasetLayers.TopologyLayerIds.Length > 0)
                            {
                                foreach (var id in jsonResponse.ControllerDatasetLayers.TopologyLayerIds)
                                {
                                    // Each ID is cast to int before it becomes a key, so its text
                                    // matches the integer form of the other keys.
                                    int subTypeID = (int)id;
                                    subtypeDict[subTypeID.ToString()] =
                                        ConfigurationKeywordType.ConfigurationKeywordTopology;
                                }
                            }

                            // Add Layers
                            AddLayers(jsonResponse.Layers, subtypeDict);
                        }

                        if (jsonResponse.Tables != null)
                        {
                            // Each table entry builds its own model from this container's Url,
                            // TypeID, ID and property name and value arrays.
                            foreach (var table in jsonResponse.Tables)
                            {
                                (this as IItemInternal).AddChild(table.CreateModel(Url, TypeID, ID, ItemInfoValue.propertyNames, ItemInfoValue.propertyValues, true, false, string.Empty));
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
