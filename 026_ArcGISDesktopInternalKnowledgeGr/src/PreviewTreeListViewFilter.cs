/*
 * Filters a tree of path previews by a case-insensitive text match against the Value inherited
 * from StringFilterBase. Filter decides each item's visibility, and it calls the two private match
 * helpers only for root paths that have an origin or destination entity. FilterType selects
 * whether entity display names, relationship type names or both are compared. Callers can pass the
 * resulting path list to FilteringCompleted handlers through OnFilteringCompleted.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using QuaneniaSoftware.Windows.Data.Filtering;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class PreviewTreeListViewFilter : StringFilterBase, ISupportTreeListBoxFilter
    {
        /// <summary>
        /// Raised only by OnFilteringCompleted, with this filter as sender and the list given to
        /// that method.
        /// </summary>
        public event Action<object, List<PathInfo>> FilteringCompleted;

        public override DataFilterResult Filter(object item, object context)
        {
            // Anything not rejected below stays visible: items that are not PathInfo, an empty
            // Value, non-root paths, and roots with neither an origin nor a destination entity.
            var visibleByFilter = true;

            var pathInfo = item as PathInfo;
            if(pathInfo != null && !string.IsNullOrEmpty(Value))
            {
                if(!pathInfo.IsRoot || pathInfo.OriginEntity != null || pathInfo.DestinationEntity != null)
                {
                    // A root is kept when any one subpath matches or its own endpoints match. For
                    // example, Value "own" keeps a root whose subpath has relationship type
                    // "OwnedBy", because the comparison ignores case.
                    if (pathInfo.IsRoot)
                        visibleByFilter = pathInfo.SubPaths.Any(HasSubPathFilterMatchOnRelationshipOrDestinationEntity) || HasPathFilterMatchOnOriginOrDestinationEntity(pathInfo);
                }
            }

            // Rejecting a root also removes its descendants, so the subpaths of a hidden root are
            // not shown on their own.
            return visibleByFilter ? DataFilterResult.Included : DataFilterResult.ExcludedWithDescendants;
        }

        public string FilterTerm { get; set; } = string.Empty;

        public FilteredFindPathsPreviewFilterType FilterType { get; set; }

        private bool HasPathFilterMatchOnOriginOrDestinationEntity(PathInfo path)
        {
            bool hasFilterMatchOnOriginOrDestinationEntity = false;

            if(!string.IsNullOrEmpty(Value))
            {
                // No case here handles ByRelationship, so under that type the endpoints never
                // match and a root depends only on its subpaths.
                switch(FilterType)
                {
                    case FilteredFindPathsPreviewFilterType.ByEntity:
                    case FilteredFindPathsPreviewFilterType.ByEntityAndRelationship:
                        // The null-conditional makes a missing origin or destination count as no
                        // match instead of throwing.
                        hasFilterMatchOnOriginOrDestinationEntity = (!string.IsNullOrEmpty(path.OriginEntity?.DisplayName) && path.OriginEntity.DisplayName.Contains(Value, StringComparison.CurrentCultureIgnoreCase)) ||
                                                                    (!string.IsNullOrEmpty(path.DestinationEntity?.DisplayName) && path.DestinationEntity.DisplayName.Contains(Value, StringComparison.CurrentCultureIgnoreCase));
                        break;
                }
            }


            return hasFilterMatchOnOriginOrDestinationEntity;
        }

        private bool HasSubPathFilterMatchOnRelationshipOrDestinationEntity(PathInfo subPath)
        {
            // Starts as true, so a FilterType outside the three handled cases treats every subpath
            // as a match.
            var hasFilterMatchOnRelationship = true;            
            
            if(!string.IsNullOrEmpty(Value))
            {
                switch(FilterType)
                {
                    case FilteredFindPathsPreviewFilterType.ByEntity:
                        hasFilterMatchOnRelationship = !string.IsNullOrEmpty(subPath.DestinationEntity.DisplayName) && subPath.DestinationEntity.DisplayName.Contains(Value, StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case FilteredFindPathsPreviewFilterType.ByRelationship:
                        // One matching relationship group is enough, and groups with an empty type
                        // name are skipped.
                        hasFilterMatchOnRelationship = subPath.RelationshipGroups.Any(rel => !string.IsNullOrEmpty(rel.TypeName) && rel.TypeName.Contains(Value, StringComparison.CurrentCultureIgnoreCase));
                        break;
                    case FilteredFindPathsPreviewFilterType.ByEntityAndRelationship:
                        hasFilterMatchOnRelationship = (!string.IsNullOrEmpty(subPath.DestinationEntity.DisplayName) && subPath.DestinationEntity.DisplayName.Contains(Value, StringComparison.CurrentCultureIgnoreCase)) || 
                                                        subPath.RelationshipGroups.Any(rel => !string.IsNullOrEmpty(rel.TypeName) && rel.TypeName.Contains(Value, StringComparison.CurrentCultureIgnoreCase));
                        break;
                }
            }            

            return hasFilterMatchOnRelationship;
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void OnFilteringCompleted(List<PathInfo> currentPaths)
        {
            if(FilteringCompleted != null)
                FilteringCompleted(this, currentPaths);
        }
    }
}
