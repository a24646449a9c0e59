/*
 * Supplies a tree list box with PathInfo items, where only root paths expand and expanding one
 * yields its SubPaths sorted by SortDescriptions and narrowed by FilterTerm under the chosen
 * FilterType. GetChildren sorts and filters into new lists, so SubPaths is never reordered in
 * place, and stores the result on the root's ChildView. Each PathInfo's IsExpanded holds its
 * expansion state, which GetIsExpanded and SetIsExpanded read and write. SortingCompleted and
 * FilteringCompleted fire only when a caller invokes OnSortingCompleted or OnFilteringCompleted.
 */
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class PreviewTreeListViewAdapter : TreeListBoxItemAdapter, ISupportTreeListBoxAdapter, ISupportTreeListBoxFilter
    {
        /// <summary>
        /// These are the only property names GetChildren sorts by when exactly one sort description
        /// is set; any other name leaves the order unchanged.
        /// </summary>
        private const string PathsCountSortProperty = "PathsCount";
        private const string MinCostSortProperty = "MinCost";

        public event Action<object, List<PathInfo>> SortingCompleted;

        public event Action<object, List<PathInfo>> FilteringCompleted;

        /// <summary>
        /// When false, children are still sorted on the initial expand call described in
        /// GetChildren.
        /// </summary>
        public bool SortChildren {get;set;} = true;

        /// <summary>
        /// When false, children are still filtered on the initial expand call described in
        /// GetChildren.
        /// </summary>
        public bool FilterChildren { get; set; } = true;

        // Supported directions: Ascending & Descending
        public List<SortDescription> SortDescriptions { get; set; } = new List<SortDescription>();

        public string FilterTerm { get; set; } = string.Empty;

        /// <summary>
        /// Points the base adapter at PathInfo.SubPaths for children and PathInfo.IsExpanded for
        /// expansion state, and asks for children lazily and synchronously.
        /// </summary>
        public PreviewTreeListViewAdapter()
        {
            this.ChildrenPath = "SubPaths";
            this.IsExpandedPath = "IsExpanded";            
            this.ChildrenQueryModeDefault = TreeItemChildrenQueryMode.LazyAndSynchronous;
        }

        public override bool CanHaveChildren(TreeListBox ownerControl, object item)
        {
            return (item as PathInfo)?.IsRoot == true;            
        }

        /// <summary>
        /// Non-PathInfo items and non-root paths report Never, so only roots get an expander,
        /// matching CanHaveChildren.
        /// </summary>
        public override TreeItemExpandability GetExpandability(TreeListBox ownerControl, object item, int depth)
        {
            var path = item as PathInfo;
            if (path is null || path.IsRoot == false)
            {
                return TreeItemExpandability.Never;
            }

            return TreeItemExpandability.Default;
        }

        public override IEnumerable GetChildren(TreeListBox ownerControl, object item)
        {
            List<PathInfo> children = null;

            var path = item as PathInfo;
            if (path is not null)
            {
                children = path.SubPaths;
                // A root with neither an origin nor a destination entity counts as the initial
                // expand, so it is sorted and filtered even when SortChildren or FilterChildren is
                // false.
                bool isInitialExpandCall = path.IsRoot && path.OriginEntity is null && path.DestinationEntity is null;                
                if (isInitialExpandCall || SortChildren)
                {
                    // LINQ OrderBy is stable, so children with equal PathsCount or MinCost keep
                    // their SubPaths order.
                    if (this.SortDescriptions.Count == 1)
                    {
                        if (this.SortDescriptions[0].PropertyName == PathsCountSortProperty)
                        {
                            if (this.SortDescriptions[0].Direction == ListSortDirection.Ascending)
                            {
                                children = children.OrderBy((path) => path.PathsCount).ToList();
                            }
                            else
                            {
                                children = children.OrderByDescending((path) => path.PathsCount).ToList();
                            }
                        }
                        else if (this.SortDescriptions[0].PropertyName == MinCostSortProperty)
                        {
                            if (this.SortDescriptions[0].Direction == ListSortDirection.Ascending)
                            {
                                children = children.OrderBy((path) => path.MinCost).ToList();
                            }
                            else
                            {
                                children = children.OrderByDescending((path) => path.MinCost).ToList();
                            }
                        }
                    }
                    else if (this.SortDescriptions.Count > 1)
                    {
                        if (this.SortDescriptions[0].Direction == ListSortDirection.Ascending)
                        {
                            children = children.OrderBy((path) => path.OriginEntityFormatted).ThenBy((path) => path.DestinationEntityFormatted).ToList();
                        }
                        else
                        {
                            children = children.OrderByDescending((path) => path.OriginEntityFormatted).ThenByDescending((path) => path.DestinationEntityFormatted).ToList();
                        }
                    }
                }

                if (isInitialExpandCall || FilterChildren)
                {
                    // A null or empty FilterTerm keeps every child.
                    if (!string.IsNullOrEmpty(this.FilterTerm))
                    {
                        children = FilterPaths(children, this.FilterTerm);
                    }
                }

                // ChildView gets the same list that is returned; when neither sorting nor
                // filtering ran, it is the SubPaths list itself.
                path.ChildView = children;
            }

            // Null when the item is not a PathInfo.
            return children;
        }

        public override bool GetIsExpanded(TreeListBox ownerControl, object item)
        {
            bool isExpanded = false;

            var path = item as PathInfo;
            if (path is not null)
            {
                isExpanded = path.IsExpanded;
            }

            return isExpanded;
        }

        public override void SetIsExpanded(TreeListBox ownerControl, object item, bool value)
        {
            var path = item as PathInfo;
            if (path is not null)
            {
                path.IsExpanded = value;
            }
        }

        /// <summary>
        /// Raised only when a caller invokes it; GetChildren does not.
        /// </summary>
        public void OnSortingCompleted(List<PathInfo> currentPaths)
        {
            if (this.SortingCompleted is not null)
            {
                this.SortingCompleted(this, currentPaths);
            }
        }

        /// <summary>
        /// The type of the filter operation
        /// </summary>
        public FilteredFindPathsPreviewFilterType FilterType { get; set; }

        public void OnFilteringCompleted(List<PathInfo> currentPaths)
        {
            if (this.FilteringCompleted is not null)
            {
                this.FilteringCompleted(this, currentPaths);
            }
        }

        /// <summary>
        /// A child path is kept when any of its sub-paths passes the FilterType test, or when its
        /// own origin or destination name contains the term, ignoring case under the current
        /// culture. For example, with the term "road" and ByRelationship, a child stays if one of
        /// its sub-paths has a relationship group named "Roads". Origin and destination names don't
        /// count for that type, because the path-level test returns false for it.
        /// </summary>
        private List<PathInfo> FilterPaths(List<PathInfo> sourcePaths, string filterTerm)
        {
            List<PathInfo> filteredPaths;
            if (!string.IsNullOrEmpty(filterTerm))
            {
                filteredPaths = sourcePaths.Where(path => path.SubPaths.Any((sp) => HasSubPathFilterMatchOnRelationshipOrDestinationEntity(sp, this.FilterTerm)) ||
                                                                   HasPathFilterMatchOnOriginOrDestinationEntity(path, this.FilterTerm)).ToList();
            }
            else
            {
                filteredPaths = sourcePaths;
            }

            return filteredPaths;
        }

        /// <summary>
        /// Endpoint names are matched only for Undefined and ByEntityAndRelationship; ByEntity and
        /// ByRelationship get false here and depend entirely on the sub-path test.
        /// </summary>
        private bool HasPathFilterMatchOnOriginOrDestinationEntity(PathInfo path, string filterTerm)
        {
            bool hasFilterMatch = false;
            if (!string.IsNullOrEmpty(filterTerm))
            {
                if (FilterType == FilteredFindPathsPreviewFilterType.Undefined ||
                    FilterType == FilteredFindPathsPreviewFilterType.ByEntityAndRelationship)
                {
                    hasFilterMatch = (!string.IsNullOrEmpty(path.OriginEntity.DisplayName) && path.OriginEntity.DisplayName.Contains(filterTerm, StringComparison.CurrentCultureIgnoreCase)) ||
                                   (!string.IsNullOrEmpty(path.DestinationEntity.DisplayName) && path.DestinationEntity.DisplayName.Contains(filterTerm, StringComparison.CurrentCultureIgnoreCase));
                }
            }

            return hasFilterMatch;
        }

        /// <summary>
        /// The result starts as true, so an Undefined type, which falls to the default case, or an
        /// empty term makes every sub-path match; under Undefined any child with at least one
        /// sub-path is therefore kept.
        /// </summary>
        private bool HasSubPathFilterMatchOnRelationshipOrDestinationEntity(PathInfo subPath, string filterTerm)
        {
            bool hasFilterMatch = true;
            if (!string.IsNullOrEmpty(filterTerm))
            {
                switch (this.FilterType)
                {
                    // Only the sub-path's destination name is checked, never its origin.
                    case FilteredFindPathsPreviewFilterType.ByEntity:
                        hasFilterMatch = !string.IsNullOrEmpty(subPath.DestinationEntity.DisplayName) && subPath.DestinationEntity.DisplayName.Contains(filterTerm, StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case FilteredFindPathsPreviewFilterType.ByRelationship:
                        hasFilterMatch = subPath.RelationshipGroups.Any((rel) =>
                        {
                            return !string.IsNullOrEmpty(rel.TypeName) && rel.TypeName.Contains(filterTerm, StringComparison.CurrentCultureIgnoreCase);
                        });
                        break;
                    case FilteredFindPathsPreviewFilterType.ByEntityAndRelationship:
                        hasFilterMatch = (!string.IsNullOrEmpty(subPath.DestinationEntity.DisplayName) && subPath.DestinationEntity.DisplayName.Contains(filterTerm, StringComparison.CurrentCultureIgnoreCase)) ||
                                         subPath.RelationshipGroups.Any((rel) =>
                                         {
                                             return !string.IsNullOrEmpty(rel.TypeName) && rel.TypeName.Contains(filterTerm, StringComparison.CurrentCultureIgnoreCase);
                                         });
                        break;
                    default:
                        break;
                }
            }

            return hasFilterMatch;
        }
    }
}
