/*
 * Holds the temporal items for one timeline lane data source and keeps cached summaries of them:
 * the overall earliest and latest dates, and the tallest item height scaled by the number of
 * cascade rows. RefreshTemporalItemsAsync asks TimelineService for the layer's items and keeps
 * those whose lane data source ID matches this view model's Id. They replace the current
 * collection, and CacheAllItems then recomputes both summaries in one pass. The date range is also
 * rebuilt lazily by CachedMinMaxDateTime, and the heights by BuildMaxTemporalItemHeight. Events
 * are hooked on construction outside test mode, and on disposal they are unhooked and the items
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
    internal class TimelineLaneDataSourceViewModel
        : TimelineViewModelBaseGeneric<TimelineLaneDataSource>
    {
        #region Fields

        /// <summary>
        /// Both ends start null, and CachedMinMaxDateTime reads that state as "not built yet".
        /// </summary>
        private TimeRangeNullable _cachedTimeRangeNullable = new (null, null);

        #endregion

        #region Constructors

        internal TimelineLaneDataSourceViewModel(
            TimelineLaneDataSource dataSource)
            : base(dataSource)
        {
            // GetTemporalItemsAsync filters the service results against this Id, so it must match
            // the data source's ID.
            Id = dataSource.ID;

            // In test mode no event handlers are attached.
            if (FrameworkApplication.TestMode) return;
            HookEvents(true);
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                HookEvents(false);

                // Disposal also empties the item collection, so no items stay held by a disposed
                // lane.
                RemoveAllTemporalItems();
            }

            base.Dispose(disposing);
        }

        protected internal override TimeRangeNullable CachedMinMaxDateTime(
            bool rebuildChildren = false)
        {
            // A range with at least one non-null end counts as built. A lane with no items
            // rebuilds to (null, null), so it is rebuilt again on every call.
            if (rebuildChildren ||
                (!_cachedTimeRangeNullable.Start.HasValue && !_cachedTimeRangeNullable.End.HasValue))
            {
                BuildCachedMinMaxDateTime();
            }

            return _cachedTimeRangeNullable;
        }

        private void BuildCachedMinMaxDateTime()
        {
            DateTime? minDateTime = null;
            DateTime? maxDateTime = null;

            // If TemporalItems is null, nothing is visited and the range stays (null, null).
            TemporalItems?.ForEachEx(temporalItem =>
            {
                // The two ends are ordered per item, so a reversed item still counts correctly.
                // For example, start 10:00 and end 09:00 give min 09:00 and max 10:00. Equal ends
                // give the same value for both.
                var tempMinDateTime = temporalItem.ItemEndDateTime > temporalItem.ItemStartDateTime
                    ? temporalItem.ItemStartDateTime
                    : temporalItem.ItemEndDateTime;
                var tempMaxDateTime = temporalItem.ItemEndDateTime > temporalItem.ItemStartDateTime
                    ? temporalItem.ItemEndDateTime
                    : temporalItem.ItemStartDateTime;

                if (!minDateTime.HasValue ||
                    minDateTime.Value > tempMinDateTime)
                {
                    minDateTime = tempMinDateTime;
                }

                if (!maxDateTime.HasValue ||
                    maxDateTime.Value < tempMaxDateTime)
                {
                    maxDateTime = tempMaxDateTime;
                }
            });

            _cachedTimeRangeNullable = new TimeRangeNullable(minDateTime, maxDateTime);
        }

        protected internal override void BuildMaxTemporalItemHeight(bool rebuildChildren = false)
        {
            // Acts as a floor, so items shorter than 45 still give a MaxTemporalItemHeight of 45,
            // and so does an empty lane.
            const int minHeight = 45;

            var maxHeight = minHeight;
            long maxCascadeRowPositionExpanded = 0;
            long maxCascadeRowPositionCollapsed = 0;

            // This reads the snapshot rather than the live collection, and a null snapshot leaves
            // every maximum at its starting value.
            TemporalItemsSnapshot?.ForEach(temporalItem =>
            {
                if (temporalItem.ViewboxHeight > maxHeight)
                {
                    maxHeight = temporalItem.ViewboxHeight;
                }

                if (temporalItem.ExpandedCascadeRowPosition > maxCascadeRowPositionExpanded)
                {
                    maxCascadeRowPositionExpanded = temporalItem.ExpandedCascadeRowPosition;
                }

                if (temporalItem.CollapsedCascadeRowPosition > maxCascadeRowPositionCollapsed)
                {
                    maxCascadeRowPositionCollapsed = temporalItem.CollapsedCascadeRowPosition;
                }
            });

            MaxTemporalItemHeight = maxHeight;
            MaxCascadeRowPositionCollapsed = maxCascadeRowPositionCollapsed;
            MaxCascadeRowPositionExpanded = maxCascadeRowPositionExpanded;

            // Row positions count from zero, so the lane height is one item height per row. For
            // example, a max height of 60 with a top collapsed row position of 2 gives 60 × 3 =
            // 180, and position 0 gives 60.
            if (maxCascadeRowPositionCollapsed <= 0)
            {
                MaxTemporalItemHeightCascadeCollapsed = maxHeight;
            }
            else
            {
                MaxTemporalItemHeightCascadeCollapsed =
                    maxHeight * (maxCascadeRowPositionCollapsed + 1);
            }

            if (maxCascadeRowPositionExpanded <= 0)
            {
                MaxTemporalItemHeightCascadeExpanded = maxHeight;
            }
            else
            {
                MaxTemporalItemHeightCascadeExpanded =
                    maxHeight * (maxCascadeRowPositionExpanded + 1);
            }
        }

        /// <summary>
        /// Combines BuildCachedMinMaxDateTime and BuildMaxTemporalItemHeight into a single pass
        /// over TemporalItemsSnapshot, using the same ordering, floor and row-scaling rules. Both
        /// caches are overwritten together.
        /// </summary>
        internal void CacheAllItems()
        {
            DateTime? minDateTime = null;
            DateTime? maxDateTime = null;
            const int minHeight = 45;

            var maxHeight = minHeight;
            long maxCascadeRowPositionExpanded = 0;
            long maxCascadeRowPositionCollapsed = 0;

            foreach (var temporalItem in
                TemporalItemsSnapshot)
            {
                var tempMinDateTime = temporalItem.ItemEndDateTime > temporalItem.ItemStartDateTime
                    ? temporalItem.ItemStartDateTime
                    : temporalItem.ItemEndDateTime;
                var tempMaxDateTime = temporalItem.ItemEndDateTime > temporalItem.ItemStartDateTime
                    ? temporalItem.ItemEndDateTime
                    : temporalItem.ItemStartDateTime;

                if (!minDateTime.HasValue ||
                    minDateTime.Value > tempMinDateTime)
                {
                    minDateTime = tempMinDateTime;
                }

                if (!maxDateTime.HasValue ||
                    maxDateTime.Value < tempMaxDateTime)
                {
                    maxDateTime = tempMaxDateTime;
                }

                if (temporalItem.ViewboxHeight > maxHeight)
                {
                    maxHeight = temporalItem.ViewboxHeight;
                }

                if (temporalItem.ExpandedCascadeRowPosition > maxCascadeRowPositionExpanded)
                {
                    maxCascadeRowPositionExpanded = temporalItem.ExpandedCascadeRowPosition;
                }

                if (temporalItem.CollapsedCascadeRowPosition > maxCascadeRowPositionCollapsed)
                {
                    maxCascadeRowPositionCollapsed = temporalItem.CollapsedCascadeRowPosition;
                }
            }

            _cachedTimeRangeNullable = new TimeRangeNullable(minDateTime, maxDateTime);

            MaxTemporalItemHeight = maxHeight;
            MaxCascadeRowPositionCollapsed = maxCascadeRowPositionCollapsed;
            MaxCascadeRowPositionExpanded = maxCascadeRowPositionExpanded;

            if (maxCascadeRowPositionCollapsed <= 0)
            {
                MaxTemporalItemHeightCascadeCollapsed = maxHeight;
            }
            else
            {
                MaxTemporalItemHeightCascadeCollapsed =
                    maxHeight * (maxCascadeRowPositionCollapsed + 1);
            }

            if (maxCascadeRowPositionExpanded <= 0)
            {
                MaxTemporalItemHeightCascadeExpanded = maxHeight;
            }
            else
            {
                MaxTemporalItemHeightCascadeExpanded =
                    maxHeight * (maxCascadeRowPositionExpanded + 1);
            }
        }

        /// <summary>
        /// With clearCollection true (the default), every item in the current snapshot is removed
        /// first, so the new list replaces the contents. With false, the new items are added
        /// alongside the existing ones.
        /// </summary>
        internal void AddTemporalItems(List<TemporalItem> temporalItems, bool clearCollection = true)
        {
            if (clearCollection)
            {
                TemporalItems.RemoveEx(TemporalItemsSnapshot);
            }

            TemporalItems.AddEx(temporalItems, false);
        }

        internal void RemoveTemporalItems(List<TemporalItem> temporalItems)
        {
            TemporalItems.RemoveEx(temporalItems);
        }

        internal void RemoveAllTemporalItems()
        {
            var temporalItemsSnapshot = TemporalItemsSnapshot;

            TemporalItems.RemoveEx(TemporalItemsSnapshot);
        }

        /// <summary>
        /// The service loads items for this model's layer only, with no progress or cancellation.
        /// The results are then narrowed to items belonging to this lane data source by an ordinal
        /// string comparison of IDs.
        /// </summary>
        internal virtual async Task<List<TemporalItem>> GetTemporalItemsAsync()
        {
            return (await TimelineService.BuildTemporalItemsAsync(
                    Model.Timeline,
                    TimelineLoadMode.LoadByLayer,
                    [Model.TimelineLayer.Id],
                    CancelableProgressor.None))
                .Where(x => string.Equals(x.ItemIdentity.TimelineLaneDataSourceId, Id))
                .ToList();
        }

        /// <summary>
        /// The caches are recomputed after the add so the date range and heights describe the newly
        /// loaded items. Callers need no separate cache call.
        /// </summary>
        internal async Task RefreshTemporalItemsAsync()
        {
            AddTemporalItems(
                await GetTemporalItemsAsync());

            CacheAllItems();
        }

        #endregion
    }
}
