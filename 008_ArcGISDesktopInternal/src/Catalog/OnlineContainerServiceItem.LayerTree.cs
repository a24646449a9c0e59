/*
 * Builds the catalog tree of an online service item from its flat list of deserialized sublayers,
 * and picks the item's display type from its TypeID prefix. AddLayers links layers to their groups
 * by integer ID over repeated passes, and uses GetRootLevelParent to find the container entry that
 * decides a nested layer's parent ID and container type. AddChildren instead creates every
 * sublayer under one given container, then RecursiveAppendChildren and FindItemByID nest group
 * members by their string LayerID. When any group exists, only the items that no group lists are
 * added directly to this item.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Online.Utilities;
using System;
using ArcGIS.Desktop.Core.Events;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Core.Data;
using Newtonsoft.Json;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal partial class OnlineContainerServiceItem : PortalItem, IItemManagement, IOnlineFetch
    {
        /// <summary>
        /// Top-level layers are added to this item, and nested layers are added to their group
        /// item. A layer whose ID is not an integer, whose parent never gets created, or whose
        /// CreateModel returns null is never added anywhere. Each layer in
        /// containerLayerIDAndTypeMap, or nested under one, gets a parent ID and that container's
        /// keyword type; every other layer keeps an empty parent ID and the general type.
        /// </summary>
        private void AddLayers(List<OnlineItemDeserializeSubLayerItem> sublayers, Dictionary<string, ConfigurationKeywordType> containerLayerIDAndTypeMap)
        {
            List<Item> layerItems = new List<Item>();
            // ids of layers that have sub layers
            HashSet<int> subLayerIDs = new HashSet<int>();
            // key (input): child layer id, value (output): parent layer id
            Dictionary<int, int> childToParentIDMap = new Dictionary<int, int>();
            // process subLayerIDs
            foreach (OnlineItemDeserializeSubLayerItem item in sublayers)
            {
                int groupID;
                // Only items with a non-empty SubLayerIDs list and an integer ID count as groups;
                // a group whose own ID fails to parse contributes no parent links.
                if (item.SubLayerIDs != null && item.SubLayerIDs.Count > 0 && int.TryParse(item.ID, out groupID))
                {
                    foreach (int id in item.SubLayerIDs)
                    {
                        // If two groups list the same child, the group that comes later in the
                        // list wins.
                        childToParentIDMap[id] = groupID;
                    }
                    subLayerIDs.Add(groupID);
                }
            }

            // key (input): layer id, value (output): layer item
            Dictionary<int, Item> layerIDToItemMap = new Dictionary<int, Item>();
            // Loop through the layers repeatedly: each pass creates the layers whose parent layer already exists
            // and appends them to it, until a pass creates nothing more.
            // why:
            //     the order of layers might not be aligned, e.g. subLayer can appear before its group layer
            //     always append layers to top level first, then their child layer(s), so no need to call recursive method calls
            bool foundUnprocessedItems = true;
            // Example: the list is "2", then "0" with SubLayerIDs [1,2], then "1". Pass one skips
            // "2" because group 0 does not exist yet, creates "0" at the top, and creates "1"
            // under it. Pass two creates "2". Pass three creates nothing, so the loop stops.
            while (foundUnprocessedItems)
            {
                // The flag is set again only when a layer is actually created, so layers that can
                // never be placed do not keep the loop running.
                foundUnprocessedItems = false;
                foreach (OnlineItemDeserializeSubLayerItem item in sublayers)
                {
                    int id;
                    // Layers created in an earlier pass are skipped, so each ID is created at most
                    // once.
                    if (int.TryParse(item.ID, out id) && !layerIDToItemMap.ContainsKey(id))
                    {
                        bool isGroup = false;
                        if (subLayerIDs.Contains(id))
                        {
                            isGroup = true;
                        }
                        string parentID = string.Empty;
                        ConfigurationKeywordType containerType = ConfigurationKeywordType.ConfigurationKeywordGeneral;
                        int parentGroupID = -1;
                        // A layer with a parent link is never treated as a container itself, even
                        // if its own ID is in the container map.
                        if (childToParentIDMap.ContainsKey(id))
                        {
                            parentGroupID = childToParentIDMap[id];
                            // only append child layers to __parent__ when its parent group has been created
                            if (!layerIDToItemMap.ContainsKey(parentGroupID))
                            {
                                // The layer is deferred until a later pass; if its parent is
                                // absent from the list, it is dropped.
                                continue;
                            }

                            // For a chain 5 → 3 → 0, the root is 0. If "0" is a container, layer 5
                            // gets parent ID "3" and the container type of "0".
                            int rootLevelLayerParentID = GetRootLevelParent(parentGroupID, childToParentIDMap);
                            if (containerLayerIDAndTypeMap.ContainsKey(rootLevelLayerParentID.ToString()))
                            {
                                parentID = parentGroupID.ToString();
                                containerType = containerLayerIDAndTypeMap[rootLevelLayerParentID.ToString()];
                            }

                        }
                        else if (containerLayerIDAndTypeMap.ContainsKey(id.ToString()))
                        {
                            // A top-level layer that is itself a container uses its own ID as its
                            // parent ID.
                            parentID = id.ToString();
                            containerType = containerLayerIDAndTypeMap[id.ToString()];
                        }

                        // The last argument set becomes the new item's parent ID and container
                        // type; the false argument is the same as in AddChildren.
                        Item addedItem = item.CreateModel(this.Url, this.TypeID, this.Guid, this.ItemInfoValue.propertyNames, this.ItemInfoValue.propertyValues, false, isGroup, parentID, containerType);
                        if (addedItem != null)
                        {
                            // The layer is registered before the flag is set, so layers in the
                            // same pass that come after it in the list can already attach to it.
                            layerIDToItemMap[id] = addedItem;
                            // append nested child layers
                            if (parentGroupID != -1)
                            {
                                ((IItemInternal)layerIDToItemMap[parentGroupID]).AddChild(addedItem);
                                // A group item that is an OnlineSubGroupLayerItem also gets the
                                // child in its sublayer list, in addition to its catalog children.
                                if (layerIDToItemMap[parentGroupID] as OnlineSubGroupLayerItem is OnlineSubGroupLayerItem subGroupLayerItem)
                                {
                                    subGroupLayerItem.AddSubLayerChild(addedItem);
                                }
                            }
                            else
                            {
                                (this as IItemInternal).AddChild(addedItem);
                            }
                            foundUnprocessedItems = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the child-to-parent links upward until it reaches an ID with no parent, and
        /// returns that ID. An ID with no link is returned unchanged.
        /// </summary>
        private int GetRootLevelParent(int layerID, Dictionary<int, int> childToParentIDMap)
        {
            while (childToParentIDMap.ContainsKey(layerID))
            {
                layerID = childToParentIDMap[layerID];
            }
            return layerID;
        }

        /// <summary>
        /// Every sublayer gets the same containerLayerID and containerType. Here groups are matched
        /// by string LayerID instead of integer parsing.
        /// </summary>
        private void AddChildren(List<OnlineItemDeserializeSubLayerItem> sublayers, string containerLayerID,
            ConfigurationKeywordType containerType)
        {
            List<Item> layerItems = new List<Item>();
            bool isGroup = false;
            bool isGroupLayerFound = false;
            foreach (OnlineItemDeserializeSubLayerItem item in sublayers)
            {
                // The isGroup value is set again for each item, while isGroupLayerFound stays true
                // once any group has been seen.
                isGroup = item.SubLayerIDs != null && item.SubLayerIDs.Count > 0;
                if (isGroup)
                {
                    isGroupLayerFound = true;
                }
                // Items are created in list order, so FindItemByID returns the first item with a
                // matching LayerID.
                layerItems.Add(item.CreateModel(this.Url, this.TypeID, this.Guid, this.ItemInfoValue.propertyNames, this.ItemInfoValue.propertyValues,
                    false, isGroup, containerLayerID, containerType));
            }
            if (isGroupLayerFound)
            {
                List<string> allUsedChildrenIDs = new List<string>();
                List<string> processedIDs = new List<string>();
                // first recursively append all layers to per group layer;
                foreach (Item item in layerItems)
                {
                    // The processedIDs check skips groups that were already nested during an
                    // earlier group's recursion.
                    if (item is OnlineSubGroupLayerItem parent && !processedIDs.Contains(parent.LayerID))
                    {
                        RecursiveAppendChildren(parent, ref layerItems, ref processedIDs, ref allUsedChildrenIDs);
                    }
                }
                // now find all parent layers, so they'll be the children for this online item, basically thru ID match
                List<Item> topLevelItems = new List<Item>();
                foreach (Item item in layerItems)
                {
                    string inputID = (item is OnlineSubGroupLayerItem groupLayerItem) ? groupLayerItem.LayerID : (item as OnlineSubLayerItem).LayerID;
                    // Any item listed in some group's SubLayerIDs is left out here, because it is
                    // reachable only through that group.
                    if (!allUsedChildrenIDs.Contains(inputID))
                    {
                        topLevelItems.Add(item);
                    }
                }
                // recursive done, now add all top levels to IItemInternal
                foreach (Item item in topLevelItems)
                {
                    (this as IItemInternal).AddChild(item);
                }
            }
            else
            {
                // With no groups, the tree is flat and every created item becomes a direct child.
                foreach (Item item in layerItems)
                {
                    (this as IItemInternal).AddChild(item);
                }
            }

        }

        /// <summary>
        /// Does a linear search and compares each item's LayerID as a string. Returns null when
        /// nothing matches.
        /// </summary>
        private Item FindItemByID(string inputID, ref List<Item> layers)
        {
            foreach (Item onlineItem in layers)
            {
                string id = (onlineItem is OnlineSubGroupLayerItem child1) ? child1.LayerID : (onlineItem as OnlineSubLayerItem).LayerID;
                if (inputID == id)
                {
                    return onlineItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Works depth-first, so a nested group gets its own members before it is added to its
        /// parent. Every listed ID is recorded in both lists, even when no item matches it.
        /// </summary>
        private void RecursiveAppendChildren(OnlineSubGroupLayerItem parent, ref List<Item> children, ref List<string> processedIDs, ref List<string> childrenIDs)
        {
            foreach (string id in parent.SubLayerIDs)
            {
                Item child = FindItemByID(id, ref children);
                if (child != null)
                {
                    if (child is OnlineSubGroupLayerItem childAsSubGroup)
                    {
                        RecursiveAppendChildren(childAsSubGroup, ref children, ref processedIDs, ref childrenIDs);
                    }
                }
                // The add happens even when FindItemByID returned null.
                parent.AddSubLayerChild(child);
                processedIDs.Add(id);
                childrenIDs.Add(id);
            }
        }

        /// <summary>
        /// Leaves DisplayType unchanged when TypeID is empty or when no branch matches.
        /// </summary>
        private void InitDisplayType()
        {
            if (!string.IsNullOrEmpty(this.TypeID))
            {
                // The table prefixes must be checked first:
                // "portal_url_featureservice_hosted_table" also starts with
                // "portal_url_featureservice", so the next branch would otherwise label it a
                // feature service.
                if (this.TypeID.StartsWith("portal_url_featureservice_table")
                || this.TypeID.StartsWith("portal_url_featureservice_spatiotemporal_table")
                || this.TypeID.StartsWith("portal_url_featureservice_hosted_table")
                || this.TypeID.StartsWith("portal_url_featureservice_hosted_spatiotemporal_table")
                    )
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_subtable;
                }
                else if (this.TypeID.StartsWith("portal_url_featureservice")
                      || this.TypeID.StartsWith("portal_url_featureservice")
                      || this.TypeID.StartsWith("portal_url_featureservice_cdw")
                      || this.TypeID.StartsWith("portal_url_featureservice_docdb")
                      || this.TypeID.StartsWith("portal_url_featureservice_spatiotemporal")
                      || this.TypeID.StartsWith("portal_url_featureservice_hosted")
                      || this.TypeID.StartsWith("portal_url_featureservice_hosted_spatiotemporal")
                      || this.TypeID.StartsWith("portal_url_featureservice_hosted_view")
                    )
                {
                    // Any TypeID that starts with "portal_url_featureservice" and is not one of
                    // the table forms lands here.
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_featureservice;
                }
                else if (this.TypeID.StartsWith("portal_url_featurecollection") && string.IsNullOrEmpty(this.Type))
                {
                    // When Type is non-empty, a feature collection matches no later prefix either,
                    // so its DisplayType stays as it was.
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_featurecollection;
                }
                else if (this.TypeID.StartsWith("portal_url_mapimage") || this.TypeID.StartsWith("portal_url_mapimage_hosted"))
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_mapimage;
                }
                else if (this.TypeID.StartsWith("portal_url_mapservice") || this.TypeID.StartsWith("portal_url_mapservice_hosted"))
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_mapservice;
                }
                else if (this.TypeID.StartsWith("portal_url_imageservice"))
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_imageservice;
                }
                else if (this.TypeID.StartsWith("portal_url_sceneservice") && string.IsNullOrEmpty(this.Type))
                {
                    // As with feature collections and group layers, this label applies only while
                    // Type is empty.
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_sceneservice;
                }
                else if (this.TypeID.StartsWith("portal_url_webtoolbox"))
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_webtoolbox;
                }
                else if (this.TypeID.StartsWith("portal_url_grouplayer_2d") && string.IsNullOrEmpty(this.Type))
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_group_lyr;
                }
                else if (this.TypeID.StartsWith("portal_url_grouplayer_3d") && string.IsNullOrEmpty(this.Type))
                {
                    DisplayType = Resources.ProjectItem_DisplayType_portal_group_lyr;
                }
                else if (this.TypeID.StartsWith("portal_url_na_route_layer"))
                {
                    // The group layer branches above share one label for both the 2D and 3D
                    // prefixes; this last branch handles route layers.
                    DisplayType = Resources.ProjectItem_DisplayType_portal_url_na_route_layer;
                }
            }
        }
    }
}
