/*
 * Orders rows of the knowledge graph find-paths grids as a custom sorter that compares one pair of
 * rows per call. Compare uses a type-specific comparison only when both arguments are the same
 * model kind, and otherwise falls back to Comparer.Default. Each type-specific method reads the
 * shared SortMemberPath and SortDirection properties, so these must be set before a sort starts,
 * and an unrecognized column name throws NotSupportedException. Rows still in search mode, and
 * numeric rows showing the infinity symbol, are kept after the others, and path filters are
 * grouped by filter type, whatever the sort direction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Catalog.Behaviors;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    class CustomSorter : DataGridBehavior.ICustomSorter
    {
        /// <summary>
        /// Display text of an unbounded numeric item; CompareNumericItems places items showing it
        /// after every item that does not.
        /// </summary>
        private const string InfiniteSymbolCode = "∞";

        /// <summary>
        /// The type tests run in a fixed order: entity, path filter, traversal direction, time
        /// event, numeric item. A mixed pair, such as an entity against a path filter, or any other
        /// type, reaches Comparer.Default, which throws ArgumentException when neither argument
        /// implements IComparable.
        /// </summary>
        public int Compare(object x, object y)
        {
            int returnValue = 0;

            var entityX = x as FilteredFindPaths.EntityInfoModel;
            var entityY = y as FilteredFindPaths.EntityInfoModel;
            if (entityX != null && entityY != null)
            {
                returnValue = CompareEntities(entityX, entityY);
            }
            else
            {
                var pathFilterX = x as PathFilterInfoModel;
                var pathFilterY = y as PathFilterInfoModel;
                if (pathFilterX != null && pathFilterY != null)
                {
                    returnValue = ComparePathFilters(pathFilterX, pathFilterY);
                }
                else
                {
                    var traversalDirectionX = x as TraversalDirectionInfoModel;
                    var traversalDirectionY = y as TraversalDirectionInfoModel;
                    if (traversalDirectionX != null && traversalDirectionY != null)
                    {
                        returnValue = CompareTraversalDirections(traversalDirectionX, traversalDirectionY);
                    }
                    else
                    {
                        var timeEventX = x as TimeEventInfoModel;
                        var timeEventY = y as TimeEventInfoModel;
                        if (timeEventX != null && timeEventY != null)
                        {
                            returnValue = CompareTimeEvents(timeEventX, timeEventY);
                        }
                        else
                        {
                            var numericItemX = x as NumericItemInfoModel;
                            var numericItemY = y as NumericItemInfoModel;
                            if (numericItemX != null && numericItemY != null)
                            {
                                returnValue = CompareNumericItems(numericItemX, numericItemY);
                            }
                            else
                                returnValue = Comparer.Default.Compare(x, y);
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Read by every compare method; Descending negates only the column comparison, never the
        /// search-mode, infinity or filter-type placement.
        /// </summary>
        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// Column name that picks the compared property; each model kind accepts its own set of
        /// names and throws NotSupportedException for any other.
        /// </summary>
        public string SortMemberPath { get; set; }

        public bool CanSort { get { return true;} }

        private int CompareEntities(FilteredFindPaths.EntityInfoModel entityX, FilteredFindPaths.EntityInfoModel entityY)
        {
            int returnValue = 0;

            // A row in search mode returns 1 against a row that is not, so it sorts after it. This
            // result is not negated for Descending, so search rows stay at the bottom in both
            // directions, and two search rows compare equal.
            if(entityX.IsInSearchMode)
                returnValue = entityY.IsInSearchMode ? 0 : 1;
            else if (entityY.IsInSearchMode)
                returnValue = -1;
            else
            {
                switch (SortMemberPath)
                {
                    case "Type":
                        returnValue = StringComparer.CurrentCulture.Compare(entityX.Type, entityY.Type);
                        break;
                    case "DisplayName":
                        returnValue = StringComparer.CurrentCulture.Compare(entityX.DisplayName, entityY.DisplayName);
                        break;
                    default:
                        throw new NotSupportedException("Sorting Property '" + SortMemberPath + "' is not supported.");
                }

                // Flips only the property comparison: comparing Type "A" with "B" gives a negative
                // value ascending and a positive one descending.
                if (SortDirection == ListSortDirection.Descending)
                    returnValue = -returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Path filters with different filter types are ordered by type alone, before search mode
        /// or the sort column is looked at: Exclude, then IncludeOnly, then OptionalWaypoint, then
        /// MandatoryWaypoint, in either sort direction. Only filters that share a filter type reach
        /// the search-mode and column rules.
        /// </summary>
        private int ComparePathFilters(PathFilterInfoModel pathFilterX, PathFilterInfoModel pathFilterY)
        {
            int returnValue = 0;

            if (pathFilterX.FilterType == pathFilterY.FilterType)
            {
                if (pathFilterX.IsInSearchMode)
                    returnValue = pathFilterY.IsInSearchMode ? 0 : 1;
                else if (pathFilterY.IsInSearchMode)
                    returnValue = -1;
                else
                {
                    switch (SortMemberPath)
                    {
                        case "FilterType":
                            returnValue = StringComparer.CurrentCulture.Compare(pathFilterX.FilterType, pathFilterY.FilterType);
                            break;
                        case "Type":
                            returnValue = StringComparer.CurrentCulture.Compare(pathFilterX.Type, pathFilterY.Type);
                            break;
                        case "DisplayName":
                            returnValue = StringComparer.CurrentCulture.Compare(pathFilterX.DisplayName, pathFilterY.DisplayName);
                            break;
                        default:
                            throw new NotSupportedException("Sorting Property '" + SortMemberPath + "' is not supported.");
                    }

                    if (SortDirection == ListSortDirection.Descending)
                        returnValue = -returnValue;
                }
            }
            else if (pathFilterX.FilterType == FindPathsFilterType.Exclude ||
                     (pathFilterX.FilterType == FindPathsFilterType.IncludeOnly &&
                      (pathFilterY.FilterType == FindPathsFilterType.MandatoryWaypoint ||
                       pathFilterY.FilterType == FindPathsFilterType.OptionalWaypoint)) ||
                     (pathFilterX.FilterType == FindPathsFilterType.OptionalWaypoint &&
                      pathFilterY.FilterType == FindPathsFilterType.MandatoryWaypoint))
            {
                returnValue = -1;
            }
            else
                returnValue = 1;

            return returnValue;
        }

        private int CompareTraversalDirections(TraversalDirectionInfoModel traversalDirectionX, TraversalDirectionInfoModel traversalDirectionY)
        {
            int returnValue = 0;

            // Same search-mode rule as for entities: search rows go last and are not affected by
            // SortDirection.
            if (traversalDirectionX.IsInSearchMode)
                returnValue = traversalDirectionY.IsInSearchMode ? 0 : 1;
            else if (traversalDirectionY.IsInSearchMode)
                returnValue = -1;
            else
            {
                switch (SortMemberPath)
                {
                    case "Type":
                        returnValue = StringComparer.CurrentCulture.Compare(traversalDirectionX.Type, traversalDirectionY.Type);
                        break;
                    case "TraversalDirectionType":
                        returnValue = StringComparer.CurrentCulture.Compare(traversalDirectionX.TraversalDirectionType, traversalDirectionY.TraversalDirectionType);
                        break;
                    default:
                        throw new NotSupportedException("Sorting Property '" + SortMemberPath + "' is not supported.");
                }

                if (SortDirection == ListSortDirection.Descending)
                    returnValue = -returnValue;
            }

            return returnValue;
        }

        private int CompareTimeEvents(TimeEventInfoModel timeEventX,TimeEventInfoModel timeEventY)
        {
            int returnValue = 0;

            // Search-mode time events go last in both directions; the others compare on one of
            // four text columns.
            if (timeEventX.IsInSearchMode)
                returnValue = timeEventY.IsInSearchMode ? 0 : 1;
            else if (timeEventY.IsInSearchMode)
                returnValue = -1;
            else
            {
                switch (SortMemberPath)
                {
                    case "Type":
                        returnValue = StringComparer.CurrentCulture.Compare(timeEventX.Type, timeEventY.Type);
                        break;
                    case "StartTimePropertyName":
                        returnValue = StringComparer.CurrentCulture.Compare(timeEventX.StartTimePropertyName, timeEventY.StartTimePropertyName);
                        break;
                    case "EndTimePropertyName":
                        returnValue = StringComparer.CurrentCulture.Compare(timeEventX.EndTimePropertyName, timeEventY.EndTimePropertyName);
                        break;
                    case "Category":
                        returnValue = StringComparer.CurrentCulture.Compare(timeEventX.Category, timeEventY.Category);
                        break;
                    default:
                        throw new NotSupportedException("Sorting Property '" + SortMemberPath + "' is not supported.");
                }

                if (SortDirection == ListSortDirection.Descending)
                    returnValue = -returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Numeric items use the infinity symbol instead of search mode: an item whose DisplayText
        /// is "∞" sorts after all others in both directions, and two such items compare equal.
        /// </summary>
        private int CompareNumericItems(NumericItemInfoModel numericItemX, NumericItemInfoModel numericItemY)
        {
            int returnValue = 0;

            if (numericItemX.DisplayText == InfiniteSymbolCode)
                returnValue = numericItemY.DisplayText == InfiniteSymbolCode ? 0 : 1;
            else if (numericItemY.DisplayText == InfiniteSymbolCode)
                returnValue = -1;
            else
            {
                switch (SortMemberPath)
                {
                    case "DisplayText":
                        // DisplayText is compared as text, so "10" sorts before "9"; the "Value"
                        // column compares the stored values through Comparer.Default.
                        returnValue = StringComparer.CurrentCulture.Compare(numericItemX.DisplayText, numericItemY.DisplayText);
                        break;
                    case "Value":
                        returnValue = Comparer.Default.Compare(numericItemX.Value, numericItemY.Value);
                        break;
                    default:
                        throw new NotSupportedException("Sorting Property '" + SortMemberPath + "' is not supported.");
                }

                if (SortDirection == ListSortDirection.Descending)
                    returnValue = -returnValue;
            }

            return returnValue;
        }
    }
}
