/*
 * Finds the view model in a content tree (ContentRootVM) that represents a project Item, and
 * returns it with the GraphItem it matched. Each cached graph item of the project item is tried in
 * turn, optionally narrowed to those under a container. Each one is tried first by direct lookup,
 * then by expanding its ancestors from the root down. If none of them matches, the item is
 * converted to a trail and the trail's last entry is used. Both tuple members are null when
 * nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using ArcGIS.Desktop.Core;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
    internal static class ConvertItemUtil
    {
        internal static async Task<Tuple<ItemBaseVM, GraphItem>> GetProjectItemVM(Item projectItem, ContentRootVM rootVM, Item container = null)
        {
            ItemBaseVM item = null;
            GraphItem graphItem = null;

            if (projectItem != null)
            {
                var projectItemSubPaths = ItemCacheFactory.Current.GetGraphItems(projectItem);

                // Narrowing can leave the list empty; the loop is then skipped and only the trail
                // conversion is tried.
                if (container != null)
                    projectItemSubPaths = ReduceGraphItems(projectItemSubPaths, container);

                foreach (GraphItem subGraphItem in projectItemSubPaths)
                {
                    // First try using the GraphItem to find the VM. 
                    // This should succeed for folder connections.
                    item = rootVM.FindItem(subGraphItem);

                    if (item != null)
                    {
                        graphItem = subGraphItem;
                        break;
                    }

                    // If that fails, use the CacheItem for querying process
                    item = await SearchForVM(subGraphItem, rootVM);

                    if (item != null)
                    {
                        graphItem = subGraphItem;
                        break;
                    }
                }

                // If that fails - try the convert last item in the trail
                if (item == null)
                {
                    var result = await ConvertItemHelper.ConvertToTrailAsync(projectItem, rootVM);
                    // Only the last trail entry is used. If it is not an ItemBaseVM, both item and
                    // graphItem stay null.
                    if (result != null && result.Trail != null && result.Trail.Count > 0)
                    {
                        item = result.Trail[result.Trail.Count - 1] as ItemBaseVM;
                        graphItem = item?.GraphItem;
                    }
                }
            }

            return new Tuple<ItemBaseVM, GraphItem>(item, graphItem);
        }

        /// <summary>
        /// Expands the parent's view model. It returns the view model of graphItemToFind only when
        /// that item is among the parent's children afterwards. A null argument, a parent with no
        /// view model, or no match all give null.
        /// </summary>
        private static async Task<ItemBaseVM> FindVM(GraphItem parentGraphItem, GraphItem graphItemToFind, ContentRootVM rootVM)
        {
            if (parentGraphItem == null || graphItemToFind == null || rootVM == null)
                return null;

            ItemBaseVM parentVM = rootVM.FindItem(parentGraphItem);

            if (parentVM == null)
                return null;

            // To ensure the GraphItem children are populated, invoke GetChildrenAsync 
            await parentVM.GetChildrenAsync();

            //// Now see if the GraphItem children contain the graphItemToFind
            var children = parentVM.GraphItem.GetChildren();
            if (children != null && children.Count() > 0)
            {
                if (children.Contains(graphItemToFind))
                {
                    return rootVM.FindItem(graphItemToFind);
                }
            }

            return null;
        }

        /// <summary>
        /// Ancestors are visited root first, and each FindVM call expands that level's children
        /// before the next, deeper level is looked up. The search returns at the first level that
        /// yields a view model.
        /// </summary>
        private static async Task<ItemBaseVM> SearchForVM(GraphItem graphItem, ContentRootVM rootVM)
        {
            // Build a "path" from graphItem to the root 
            // The parent path is in order from least specific to most specific
            List < GraphItem > parentPath = new List<GraphItem>();

            // Add the current item
            parentPath.Add(graphItem);

            // Add the parents
            var parent = graphItem.Parent;
            while (parent != null)
            {
                // Inserting at index 0 keeps the list ordered root first. For item X under B under
                // A the list becomes [A, B, X], and FindVM runs for A, then B, then X.
                parentPath.Insert(0, parent);

                parent = parent.Parent;
            }

            foreach (var parentGraphItem in parentPath)
            {
                var vm = await FindVM(parentGraphItem, graphItem, rootVM);
                if (vm != null)
                    return vm;
            }

            return null;
        }

        /// <summary>
        /// Keeps only the graph items that lie under the container. Style containers are matched by
        /// cache item. Other containers are matched by their first graph item, and an item under
        /// the computer browse place is kept as well.
        /// </summary>
        private static List<GraphItem> ReduceGraphItems(List<GraphItem> graphItems, Item container)
        {
            // specialized system folders

            if (container != null)
            {
                IProjectItemContainer projectContainer = container as IProjectItemContainer;
                if (projectContainer != null && projectContainer.ComponentType == "Style")
                {
                    return ReduceStyleGraphItems(graphItems, container);
                }
            }

            List<GraphItem> reducedGraphItems = new List<GraphItem>();

            // select the *right* graph items ie for the *my places* under this style (the parent of current MyPlaces)
            var parentGraphItems = ItemCacheFactory.Current.GetGraphItems(container);

            if (parentGraphItems != null)
            {
                // Only the container's first graph item is used as the parent to match. If the
                // container has no graph items, the result is empty.
                var parentGraphItem = parentGraphItems.FirstOrDefault();

                if (parentGraphItem != null)
                {
                    foreach (GraphItem graphItem in graphItems)
                    {
                        // if the graphItem's "path" contains the parent then include it
                        // in the returned collection.
                        var parent = graphItem.Parent;
                        // Only ancestors are tested, not the graph item itself. The walk stops at
                        // the first match, so each item is added at most once.
                        while (parent != null)
                        {
                            if (parent == parentGraphItem || parent.CacheItem.TypeID == "esri_browsePlaces_Computer")
                            {
                                reducedGraphItems.Add(graphItem);
                                break;
                            }
                            parent = parent.Parent;
                        }
                    }
                }
            }

            return reducedGraphItems;
        }

        /// <summary>
        /// Keeps, in their original order, the graph items that have an ancestor whose CacheItem
        /// equals the container itself.
        /// </summary>
        private static List<GraphItem> ReduceStyleGraphItems(List<GraphItem> graphItems, Item container)
        {
            List<GraphItem> reducedGraphItems = new List<GraphItem>();
            foreach (GraphItem graphItem in graphItems)
            {
                var parent = graphItem.Parent;
                while (parent != null)
                {
                    if (parent.CacheItem == container)
                    {
                        reducedGraphItems.Add(graphItem);
                        break;
                    }
                    parent = parent.Parent;
                }                        
            }

            return reducedGraphItems;
        }
    }
}
