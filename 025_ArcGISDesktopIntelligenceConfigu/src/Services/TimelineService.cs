/*
 * Supports a timeline view. It opens timeline map panes and moves legacy timeline entries held in
 * project settings onto maps as timelines. It also computes the visible date range as the user
 * changes scale, zooms with the wheel or a drawn box, or pans. The range helpers work on a
 * TimelineDateTimes value whose PreviousStartDateTime anchors each scale change and is reset to
 * the new start afterward. BuildTemporalItemsAndSwimlanesAsync queries each time-enabled layer on
 * the QueuedTask thread and turns its rows into temporal items grouped into swimlanes by layer and
 * category. Every access to the shared legacy list goes through one static lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Common.Extensions;
using ArcGIS.Desktop.Intelligence.Common.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Intelligence.Configuration.ViewModels;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ProHelper = ArcGIS.Desktop.Intelligence.Configuration.Helpers.ProHelper;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
    /// <summary>
    /// Timeline Service Class
    /// </summary>
    internal class TimelineService
    {
        #region Private Members

        /// <summary>
        /// A single static lock shared by every reader and writer of the legacy timeline list. C#
        /// locks are reentrant, so methods that already hold it can still read
        /// TimelinePropertiesCollection, whose getter takes it again on the same thread.
        /// </summary>
        private static readonly object _lockTimelinePropertiesCollection = new object();

        /// <summary>
        /// Resolved from the module's project settings on every read, so callers work on the
        /// project's own list, not a copy. When the module or its settings are absent, a new empty
        /// list is returned each time, so anything added to or removed from it is not kept.
        /// </summary>
        private static List<TimelineProperties> TimelinePropertiesCollection
        {
            get
            {
                lock (_lockTimelinePropertiesCollection)
                {
                    return ModuleICAP.Instance?.ProjectSettings?._projectTimelines ?? new List<TimelineProperties>();
                }
            }
        }

        #endregion Private Members

        #region Internal Methods

        /// <summary>
        /// Builds a pane whose view properties carry the map URI and the timeline URI under the
        /// keys the pane view reads, with the map URI also used as the viewable path. The work is
        /// synchronous and the result is wrapped in a completed task. A blank map or timeline URI,
        /// or a created pane of another type, gives a completed task holding null instead.
        /// </summary>
        internal static Task<TimelineMapPaneViewModel> Create(Map map, Internal.Mapping.Timeline timeline)
        {
            if (string.IsNullOrWhiteSpace(map?.URI) ||
                string.IsNullOrWhiteSpace(timeline?.URI))
            {
                return Task.FromResult<TimelineMapPaneViewModel>(null);
            }

            CIMGenericView cimGenericType = new CIMGenericView
            {
                ViewType = "ICAPTools_TimelineMapPaneView",
                ViewProperties = new System.Collections.Generic.Dictionary<string, object>
                {
                    ["MAPURI"] = map.URI,
                    ["TimelineUriKey"] = timeline.URI
                },
                ViewableObjectPath = map.URI
            };

            if (!(FrameworkApplication.Panes.Create("ICAPTools_TimelineMapPaneView", cimGenericType) is TimelineMapPaneViewModel pane))
            {
                return Task.FromResult<TimelineMapPaneViewModel>(null);
            }

            // A timeline with a blank name gets the generic resource caption.
            pane.Caption = string.IsNullOrWhiteSpace(timeline.Name) ? TimelineRes.Timeline : timeline.Name;
            pane.TimelineUri = timeline.URI;
            return Task.FromResult(pane);
        }

        /// <summary>
        /// Removes each given entry from the shared list under the lock. Returns false when the
        /// list is already empty, or when any entry was not found. Entries that are found are still
        /// removed in that case, so a false result can come with a partly changed list.
        /// </summary>
        private static bool Remove(IList<TimelineProperties> timelineProperties)
        {
            lock (_lockTimelinePropertiesCollection)
            {
                if (!TimelinePropertiesCollection.Any())
                {
                    return false;
                }

                var removed = true;

                for (var i = 0; i < timelineProperties.Count; i++)
                {
                    var prop = timelineProperties[i];

                    if (!TimelinePropertiesCollection.Remove(prop))
                    {
                        removed = false;
                    }
                }

                return removed;
            }
        }

        /// <summary>
        /// Takes a snapshot under the lock so the lock is not held across the await. Then, on the
        /// QueuedTask thread, each entry whose map resolves gets a timeline: one already at the
        /// entry's CIM path is reused, otherwise a new one is added to the map. Only entries that
        /// end up with a timeline are removed afterward, so entries with a missing map or a null
        /// add result stay for a later call. Returns true only when something was moved and every
        /// moved entry was removed.
        /// </summary>
        internal static async Task<bool> ConvertLegacyTimelinesToCIMTimelines()
        {
            bool result = false;

            TimelineProperties[] CopyOfLegacyTimelineCollection = null;
            lock (_lockTimelinePropertiesCollection)
            {
                if (TimelinePropertiesCollection.Count == 0)
                {
                    return result;
                }

                // Copying to an array lets the background loop iterate without the lock while
                // other callers may change the live list.
                CopyOfLegacyTimelineCollection = TimelinePropertiesCollection.ToArray();
            }

            List<TimelineProperties> completedProperties = await
                QueuedTask.Run(() =>
                {
                    var completed = new List<TimelineProperties>();

                    for (var i = 0; i < CopyOfLegacyTimelineCollection.Length; i++)
                    {
                        var property = CopyOfLegacyTimelineCollection[i];
                        var targetMap = property.MapURI.GetMap();
                        if (targetMap != null)
                        {
                            var timelineCIMPath = property.GetCIMPath();
                            var existingInternalTimeline = ModuleICAP.Instance.FindTimelineInternal(targetMap, timelineCIMPath);

                            // Reusing a timeline found at the same CIM path keeps a repeated run
                            // from adding duplicates to the map.
                            existingInternalTimeline ??= ModuleICAP.Instance.AddTimelineToMap(targetMap, property);

                            if (existingInternalTimeline != null)
                            {
                                completed.Add(property);
                            }
                        }
                    }

                    return completed;

                }, TaskCreationOptions.None);

            if (completedProperties.Count > 0)
            {
                result = Remove(completedProperties);
            }

            return result;
        }

        /// <summary>
        /// Empties the project's legacy list in place under the lock. Nothing happens when it is
        /// already empty.
        /// </summary>
        internal static void Clear()
        {
            lock (_lockTimelinePropertiesCollection)
            {
                if (!TimelinePropertiesCollection.Any())
                {
                    return;
                }

                TimelinePropertiesCollection.Clear();
            }
        }

        /// <summary>
        /// Reports whether any legacy timeline entry references one of the given layer URIs. An
        /// empty input returns false at once, without taking the lock. Layer entries with a blank
        /// URI are ignored. Once a match sets the flag it stays true, and the scan of the remaining
        /// entries does not change it.
        /// </summary>
        internal static bool HasLayerInTimeline(List<string> layerUris)
        {
            if (!layerUris.Any())
            {
                return false;
            }

            bool contains = false;

            lock (_lockTimelinePropertiesCollection)
            {
                foreach (TimelineProperties property in TimelinePropertiesCollection)
                {
                    foreach (var layerInfo in property.Layers)
                    {
                        if (string.IsNullOrWhiteSpace(layerInfo.URI))
                        {
                            continue;
                        }

                        if (layerUris.Contains(layerInfo.URI))
                        {
                            contains = true;
                            break;
                        }
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// The default range covers the current local day, from midnight through the last tick
        /// before the next midnight. The visible window equals the full extent, and the anchor sits
        /// at midnight.
        /// </summary>
        internal static TimelineDateTimes GetDefaultTimelineDateTimes()
        {
            var minDateTime = DateTime.Today;
            var maxDateTime = minDateTime.AddHours(24).AddTicks(-1);

            return new TimelineDateTimes
            {
                MinimumDateTime = minDateTime,
                MaximumDateTime = maxDateTime,
                StartDateTime = minDateTime,
                EndDateTime = maxDateTime,
                PreviousStartDateTime = minDateTime
            };
        }
        /// <summary>
        /// Only the extent and the anchor are copied from the seed, so the seed's start and end
        /// have no effect; the chosen scale sets those. Example: an extent of 10:00:00 to 10:00:05
        /// spans 5 seconds, so the maximum becomes 10:00:14.9999999. After the scale is applied,
        /// the anchor moves to the new start so the next scale change works from the window now on
        /// screen.
        /// </summary>
        internal static TimelineDateTimes GetNewDateTimesForRange(TimelineDateTimes seedTimelineDateTimes, double controlWidth, TimelineScaleType scaleType = TimelineScaleType.FullExtent)
        {
            var timelineDateTimes = new TimelineDateTimes
            {
                MinimumDateTime = seedTimelineDateTimes.MinimumDateTime,
                MaximumDateTime = seedTimelineDateTimes.MaximumDateTime,
                PreviousStartDateTime = seedTimelineDateTimes.PreviousStartDateTime
            };

            var range = new TimeSpan(timelineDateTimes.MaximumDateTime.Ticks - timelineDateTimes.MinimumDateTime.Ticks);

            // make range at least 15 seconds (to prevent exception below when range is too small)
            if (range.TotalSeconds < 15D) //we need 15 seconds min range (not 1 second min) as timeline cannot be created with a range less than this
            {
                timelineDateTimes.MaximumDateTime = timelineDateTimes.MinimumDateTime.AddSeconds(15).AddTicks(-1);
            }

            // An anchor that was never set (DateTime.MinValue) falls back to the extent's minimum,
            // so the scale methods below build their windows from the data's start.
            if (timelineDateTimes.PreviousStartDateTime == DateTime.MinValue)
            {
                timelineDateTimes.PreviousStartDateTime = timelineDateTimes.MinimumDateTime;
            }

            timelineDateTimes = GetTimelineDatesForExtent(scaleType, timelineDateTimes, controlWidth);

            timelineDateTimes.PreviousStartDateTime = timelineDateTimes.StartDateTime;

            return timelineDateTimes;
        }

        /// <summary>
        /// Dispatches on the scale. Each branch fills StartDateTime and EndDateTime of the value
        /// passed in and returns it. Only FullExtent uses the control width, and an undefined enum
        /// value throws.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForExtent(TimelineScaleType timelineScaleType, TimelineDateTimes timelineDateTimes, double controlWidth)
        {
            switch (timelineScaleType)
            {
                case TimelineScaleType.Minute:
                    return GetTimelineDatesForMinute(timelineDateTimes);
                case TimelineScaleType.QuarterHour:
                    return GetTimelineDatesForQuarterHour(timelineDateTimes);
                case TimelineScaleType.Hour:
                    return GetTimelineDatesForHour(timelineDateTimes);
                case TimelineScaleType.Day:
                    return GetTimelineDatesForDay(timelineDateTimes);
                case TimelineScaleType.Week:
                    return GetTimelineDatesForWeek(timelineDateTimes);
                case TimelineScaleType.Month:
                    return GetTimelineDatesForMonth(timelineDateTimes);
                case TimelineScaleType.Year:
                    return GetTimelineDatesForYear(timelineDateTimes);
                case TimelineScaleType.Decade:
                    return GetTimelineDatesForDecade(timelineDateTimes);
                case TimelineScaleType.FullExtent:
                    return GetTimelineDatesForFullExtent(timelineDateTimes, controlWidth);
                default:
                    throw new ArgumentOutOfRangeException(nameof(timelineScaleType), timelineScaleType, null);
            }
        }

        /// <summary>
        /// Shows the whole extent, with the end pushed out by 50 pixels' worth of time so the last
        /// item is not drawn against the right edge.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForFullExtent(TimelineDateTimes currentTimelineDateTimes, double controlWidth)
        {
            var buffer = GetBufferForLastTimestamp(currentTimelineDateTimes.MinimumDateTime, currentTimelineDateTimes.MaximumDateTime, controlWidth);

            currentTimelineDateTimes.StartDateTime = currentTimelineDateTimes.MinimumDateTime;
            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.MaximumDateTime.AddTicks(buffer);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Example: an anchor in any month of year Y gives 1 January of Y through the last tick of
        /// 31 December of Y+9, so the anchor's own year is the first year shown.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForDecade(TimelineDateTimes currentTimelineDateTimes)
        {
            //jump to the first of the decade and build a decade from there
            currentTimelineDateTimes.StartDateTime = new DateTime(currentTimelineDateTimes.PreviousStartDateTime.Year, 1, 1);
            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddYears(10).AddTicks(-1);
            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Gives a one-year window from a month start. An anchor after the 1st snaps back to the
        /// start of its own month. An anchor on the 1st steps back one more month, so repeated
        /// switches to Year keep moving earlier. Example: the 15th of March gives March through the
        /// last tick of February next year, while the 1st of March gives February through the end
        /// of January next year.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForYear(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = currentTimelineDateTimes.PreviousStartDateTime.Day != 1
                ? currentTimelineDateTimes.PreviousStartDateTime.FirstDayOfMonth()
                : currentTimelineDateTimes.PreviousStartDateTime.Date.AddMonths(-1);

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddYears(1).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Builds half-month windows. An anchor on days 1 to 14 shows its whole month, through what
        /// LastDayOfMonth returns. An anchor on the 15th or later starts from the 15th and runs one
        /// month minus a tick. Example: the 20th of January gives the 15th of January through the
        /// last tick before the 15th of February.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForMonth(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = currentTimelineDateTimes.PreviousStartDateTime.Day <= 14
                ? currentTimelineDateTimes.PreviousStartDateTime.FirstDayOfMonth()
                : currentTimelineDateTimes.PreviousStartDateTime.FifteenthOfMonth();

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.PreviousStartDateTime.Day <= 14
                ? currentTimelineDateTimes.StartDateTime.LastDayOfMonth()
                : currentTimelineDateTimes.StartDateTime.AddMonths(1).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// An anchor before noon starts the week at midnight of the previous day; an anchor at or
        /// after noon starts at midnight of its own day. Example: Wednesday 09:00 gives Tuesday
        /// 00:00 through the end of the next Monday, and Wednesday 14:00 gives Wednesday 00:00
        /// through the end of the next Tuesday.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForWeek(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = currentTimelineDateTimes.PreviousStartDateTime.Hour < 12
                ? currentTimelineDateTimes.PreviousStartDateTime.Date.AddDays(-1)
                : currentTimelineDateTimes.PreviousStartDateTime.Date;

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddDays(7).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Truncates the anchor to midnight and spans one day minus a tick. Building the new
        /// DateTime from year, month and day drops the anchor's time of day.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForDay(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = new DateTime(
                currentTimelineDateTimes.PreviousStartDateTime.Year,
                currentTimelineDateTimes.PreviousStartDateTime.Month,
                currentTimelineDateTimes.PreviousStartDateTime.Day);

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddDays(1).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Truncates the anchor to the whole hour. Example: 10:47:12 gives 10:00:00 through
        /// 10:59:59.9999999.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForHour(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = new DateTime(
                currentTimelineDateTimes.PreviousStartDateTime.Year,
                currentTimelineDateTimes.PreviousStartDateTime.Month,
                currentTimelineDateTimes.PreviousStartDateTime.Day,
                currentTimelineDateTimes.PreviousStartDateTime.Hour,
                0, 0);

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddHours(1).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Truncates to the whole minute, not to a quarter-hour boundary, then spans 15 minutes.
        /// Example: 10:07:42 gives 10:07:00 through 10:21:59.9999999.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForQuarterHour(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = new DateTime(
                currentTimelineDateTimes.PreviousStartDateTime.Year,
                currentTimelineDateTimes.PreviousStartDateTime.Month,
                currentTimelineDateTimes.PreviousStartDateTime.Day,
                currentTimelineDateTimes.PreviousStartDateTime.Hour,
                currentTimelineDateTimes.PreviousStartDateTime.Minute,
                0);

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddMinutes(15).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Truncates to the whole second and spans one minute minus a tick, the smallest window any
        /// scale here produces.
        /// </summary>
        private static TimelineDateTimes GetTimelineDatesForMinute(TimelineDateTimes currentTimelineDateTimes)
        {
            currentTimelineDateTimes.StartDateTime = new DateTime(
                currentTimelineDateTimes.PreviousStartDateTime.Year,
                currentTimelineDateTimes.PreviousStartDateTime.Month,
                currentTimelineDateTimes.PreviousStartDateTime.Day,
                currentTimelineDateTimes.PreviousStartDateTime.Hour,
                currentTimelineDateTimes.PreviousStartDateTime.Minute,
                currentTimelineDateTimes.PreviousStartDateTime.Second);

            currentTimelineDateTimes.EndDateTime = currentTimelineDateTimes.StartDateTime.AddMinutes(1).AddTicks(-1);

            return currentTimelineDateTimes;
        }

        /// <summary>
        /// Converts a pixel margin into ticks at the current density, truncating the per-pixel
        /// value to a whole tick before multiplying. Example: a 24-hour range is 864,000,000,000
        /// ticks. Over 1000 pixels that is 864,000,000 ticks (86.4 seconds) per pixel, and times 50
        /// it gives 43,200,000,000 ticks, or 72 minutes.
        /// </summary>
        internal static long GetBufferForLastTimestamp(DateTime startDateTime, DateTime endDateTime, double controlWidth,
            int bufferInPixels = 50)
        {
            var range = new TimeSpan(endDateTime.Ticks - startDateTime.Ticks);
            var ticksPerPixel = range.Ticks / controlWidth;

            return (long)ticksPerPixel * bufferInPixels;
        }

        /// <summary>
        /// Picks how many ticks one wheel notch moves the range. A negative delta, or any delta at
        /// Minute scale, uses the current scale's own tick count. Otherwise, when that count is at
        /// least 33% of the visible span, the count for the scale at offset -1 is used, so one
        /// notch does not remove too large a share. Example: Hour scale over a 2-hour span gives
        /// 0.5 and takes the offset count; over a 10-hour span it gives 0.1 and a full hour is
        /// used.
        /// </summary>
        internal static long CalculateTicksForTheCurrentAdjustment(int mouseWheelDelta, TimelineScaleType currentTimelineScaleType, long currentTimeSpanInTicks)
        {
            var ticksInScaleType = currentTimelineScaleType.GetTicksInTimelineScaleType();

            if (mouseWheelDelta < 0)
            {
                return ticksInScaleType;
            }

            // at min
            if (currentTimelineScaleType == TimelineScaleType.Minute)
            {
                return ticksInScaleType;
            }

            if (ticksInScaleType / (double)currentTimeSpanInTicks >= 0.33)
            {
                return currentTimelineScaleType.GetTicksInTimelineScaleType(-1);
            }

            return ticksInScaleType;
        }

        /// <summary>
        /// Maps an x position to a time by linear interpolation. Example: 10:00 to 12:00 across 600
        /// pixels is 12 seconds per pixel, so x = 150 maps to 10:30. Positions outside 0 to the
        /// width extrapolate past the range.
        /// </summary>
        internal static DateTime CalculateDateTimeAtPoint(Point position, DateTime startDate, DateTime endDate, double controlWidth)
        {
            var range = (endDate.Ticks - startDate.Ticks);
            var ticksPerPixel = range / controlWidth;
            var ticks = ticksPerPixel * position.X;

            return startDate.AddTicks((long)ticks);
        }

        /// <summary>
        /// Thresholds run from widest to narrowest, and the first that passes wins; Year uses &gt;=
        /// while the others use &gt;. Example: exactly 180 days gives Year, and exactly 21 days
        /// gives Week. Exactly 3 days fails the days test, but its 72 hours exceed 3, so it gives
        /// Day. Spans up to 3 minutes, including zero or negative ones, fall to Minute.
        /// </summary>
        internal static TimelineScaleType GetTimelineScaleTypeForDateRange(DateTime startDateTime, DateTime endDateTime)
        {
            var range = new TimeSpan(endDateTime.Ticks - startDateTime.Ticks);

            if (range.TotalDays > 730 /*2 years*/)
            {
                return TimelineScaleType.Decade;
            }

            if (range.TotalDays >= 180 /*6 months*/)
            {
                return TimelineScaleType.Year;
            }

            if (range.TotalDays > 21 /*3 weeks*/)
            {
                return TimelineScaleType.Month;
            }

            if (range.TotalDays > 3 /*3 days*/)
            {
                return TimelineScaleType.Week;
            }

            if (range.TotalHours > 3 /*3 hours*/)
            {
                return TimelineScaleType.Day;
            }

            if (range.TotalMinutes > 30 /*30 minutes*/)
            {
                return TimelineScaleType.Hour;
            }

            if (range.TotalMinutes > 3 /*3 minutes*/)
            {
                return TimelineScaleType.QuarterHour;
            }

            return TimelineScaleType.Minute;

        }

        /// <summary>
        /// Returns false for a null or empty list, and when filteredTemporalItemsCount equals the
        /// item count. Otherwise returns true if any unfiltered item starts after the visible end.
        /// </summary>
        internal static bool CanMoveToNextFeature(
            ObservableCollection<ITemporalItem> temporalItems,
            DateTime timelineEndDateTime, int filteredTemporalItemsCount)
        {
            if (temporalItems == null || !temporalItems.Any())
            {
                return false;
            }

            if (filteredTemporalItemsCount == temporalItems.Count)
            {
                return false;
            }

            //only moving forward in time, until the end of our data
            return temporalItems.Any(x => x.ItemStartDateTime > timelineEndDateTime && x.IsFilteredBy == TimelineFilteredByEnum.None);
        }

        /// <summary>
        /// Mirrors CanMoveToNextFeature: returns true if any unfiltered item starts before the
        /// visible start, with the same early false returns.
        /// </summary>
        internal static bool CanMoveToPreviousFeature(
            ObservableCollection<ITemporalItem> temporalItems,
            DateTime timelineStartDateTime, int filteredTemporalItemsCount)
        {
            if (temporalItems == null || !temporalItems.Any())
            {
                return false;
            }

            if (filteredTemporalItemsCount == temporalItems.Count)
            {
                return false;
            }

            //only moving backwards in time, until the beginning of our data
            return temporalItems.Any(x => x.ItemStartDateTime < timelineStartDateTime && x.IsFilteredBy == TimelineFilteredByEnum.None);
        }

        /// <summary>
        /// Returns null in two cases. The first is zooming in (positive delta) at Minute scale when
        /// less than a minute is already on screen. The second is when the event source is not a
        /// TimelineView holding a TimelineBorder. Otherwise the mouse position is measured against
        /// the first TimelineBorder found, the coordinate space the zoom math expects.
        /// </summary>
        internal static Point? GetCursorPositionOnMouseWheel(System.Windows.Input.MouseWheelEventArgs args, TimelineScaleType timelineScaleType,
            DateTime timelineStartDateTime, DateTime timelineEndDateTime)
        {
            if (args.Delta > 0 && timelineScaleType == TimelineScaleType.Minute) /*at highest zoom*/
            {
                var range = timelineEndDateTime.Ticks - timelineStartDateTime.Ticks;
                var ticksInMin = timelineScaleType.GetTicksInTimelineScaleType();

                if (ticksInMin > range) /*less than a minute of range in the current extent*/
                {
                    return null;
                }
            }

            var timelineBorder = (args.Source as Views.TimelineView)?.FindVisualChildren<TimelineBorder>().FirstOrDefault();
            if (timelineBorder == null)
            {
                return null;
            }

            return args.GetPosition(timelineBorder);
        }

        /// <summary>
        /// Shrinks or grows the range around the cursor so the time under it stays in place. A
        /// positive delta moves the start later and the end earlier, a negative delta does the
        /// opposite, and zero leaves both unchanged. The step is split by the cursor's fraction
        /// across the width: the start moves step × fraction and the end moves step × (1 −
        /// fraction).
        /// </summary>
        internal static (DateTime newStartDateTime, DateTime newEndDateTime) ZoomRangeInfoToPointForSpecifiedTimelineScale(
            Point position, TimelineScaleType scaleType, int delta,
            DateTime timelineStartDateTime, DateTime timelineEndDateTime, double timelineBorderActualWidth)
        {
            // Calculate DateTime at point
            CalculateDateTimeAtPoint(position, timelineStartDateTime, timelineEndDateTime, timelineBorderActualWidth);

            var current = timelineEndDateTime.Ticks - timelineStartDateTime.Ticks;
            var ticksToAddWhenZoomingIn = 0; // the start date
            var ticksToAddWhenZoomingOut = 0; // the end date
            if (delta > 0)
            {
                ticksToAddWhenZoomingIn = 1;
                ticksToAddWhenZoomingOut = -1;
            }
            else if (delta < 0)
            {
                ticksToAddWhenZoomingIn = -1;
                ticksToAddWhenZoomingOut = 1;
            }

            // Calculate ticks to add during mouse wheeling
            var positionPct = position.X / timelineBorderActualWidth;
            // Example: width 400 and x = 100 give 0.25. Zooming in with a one-hour step then moves
            // the start 15 minutes later and the end 45 minutes earlier, which keeps the time a
            // quarter of the way across unchanged.
            var positionPctInverted = 1 - positionPct;
            var ticksToAdd = CalculateTicksForTheCurrentAdjustment(delta, scaleType, current);
            var ticksToAddInStart = ticksToAdd * positionPct * ticksToAddWhenZoomingIn;
            var ticksToAddInEnd = ticksToAdd * positionPctInverted * ticksToAddWhenZoomingOut;
            var newStartDateTime = timelineStartDateTime.AddTicks((long)ticksToAddInStart);
            var newEndDateTime = timelineEndDateTime.AddTicks((long)ticksToAddInEnd);

            // Make sure range is always at least 15 seconds (to prevent exceptions)
            var range = new TimeSpan(newEndDateTime.Ticks - newStartDateTime.Ticks);
            GetTimelineScaleTypeForDateRange(newStartDateTime, newEndDateTime);
            // Example: a zoom that leaves 10 seconds resets the end to the kept start plus
            // 14.9999999 seconds.
            if (range.TotalSeconds < 15D) //we need 15 seconds min range (not 1 second min) as timeline cannot be created with a range less than this
            {
                newEndDateTime = newStartDateTime.AddSeconds(15).AddTicks(-1);
            }

            return (newStartDateTime, newEndDateTime);
        }

        /// <summary>
        /// Returns empty lists for a cancelled progressor or a null timeline, without queuing work.
        /// Otherwise the layers of all swimlanes are flattened and read one by one on the
        /// QueuedTask thread. Each row of a connected, time-enabled layer with a start time field
        /// becomes a TemporalItem, and swimlanes are made per layer, or per layer and category
        /// value. Cancellation between layers or rows stops reading, and a final check turns any
        /// cancellation into empty results.
        /// </summary>
        internal static Task<(List<ITemporalItem> temporalItems, List<ITimelineSwimlane> timelineSwimlanes)> BuildTemporalItemsAndSwimlanesAsync(
            Internal.Mapping.Timeline timeline, IImageSourceUtilities imageSourceUtilities, CancelableProgressor cancelableProgressor)
        {
            if (cancelableProgressor?.CancellationToken.IsCancellationRequested == true)
            {
                return Task.FromResult((new List<ITemporalItem>(), new List<ITimelineSwimlane>())); ;
            }

            if (timeline == null)
            {
                return Task.FromResult((new List<ITemporalItem>(), new List<ITimelineSwimlane>())); ;
            }

            // copy these values now from the timeline so they aren't modified while we are on a background thread
            try
            {
                var renderSwimlaneLabels = timeline.ShowSwimlaneLabels;
                var layers = timeline.Swimlanes.SelectMany(x => x.TimelineLayers).ToList();

                return QueuedTask.Run(async () =>
                {
                    var sw = System.Diagnostics.Stopwatch.StartNew();
                    var temporalItems = new List<ITemporalItem>();
                    var swimlanes = new List<ITimelineSwimlane>();
                    // Holds the tallest scaled item height seen per (layer Id, category value). It
                    // is applied to the matching swimlanes once all layers are read, so each lane
                    // is sized for its largest icon.
                    var swimlaneMaxHeightMap = new Dictionary<(string id, object filterValue), int>();
                    foreach (var timelineLayer in layers)
                    {
                        if (cancelableProgressor?.CancellationToken.IsCancellationRequested == true)
                        {
                            break;
                        }

                        var layer = timelineLayer.LayerURI.GetFeatureLayerFromURI();
                        if (layer == null)
                        {
                            continue;
                        }

                        // A layer that is not connected is logged as a warning and skipped instead
                        // of queried.
                        if (layer.ConnectionStatus != ConnectionStatus.Connected)
                        {
                            ModuleICAP.Instance?.EventLogger?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Warning, Resources.MsgFeatureLayerNotConnected, true, nameof(BuildTemporalItemsAndSwimlanesAsync));
                            continue;
                        }

                        // Get the definition and verify if it has time enabled
                        if (layer.GetDefinition() is not CIMFeatureLayer features_layer || !features_layer.IsLayerTimeEnabled())
                        {
                            continue;
                        }

                        // Prepare query
                        var startTimeField = features_layer.FeatureTable.TimeFields.StartTimeField;
                        var endTimeField = features_layer.FeatureTable.TimeFields.EndTimeField;
                        string recordTableTimeFormat = features_layer.FeatureTable.TimeFields.TimeValueFormat;

                        // A layer with no start time field has nothing to place on the timeline
                        // and is skipped.
                        if (startTimeField == null)
                        {
                            continue;
                        }

                        // Builds the requested fields and a filter that drops rows with a null
                        // start, or a null end when an end field exists. Example: start field A
                        // and end field B give "A,B" and "A IS NOT NULL AND B IS NOT NULL", before
                        // the display, category and renderer fields are appended.
                        var fieldsSmall = startTimeField ?? "";
                        if (endTimeField != null)
                        {
                            fieldsSmall += "," + endTimeField;
                        }
                        var whereClause = startTimeField + " IS NOT NULL";
                        if (endTimeField != null)
                        {
                            whereClause += " AND " + endTimeField + " IS NOT NULL";
                        }

                        string timelineDisplayField = timelineLayer.DisplayField;
                        if (!string.IsNullOrWhiteSpace(timelineDisplayField))
                        {
                            fieldsSmall += "," + timelineDisplayField;
                        }

                        string timelineCategoryField = timelineLayer.CategoryField;
                        if (!(string.IsNullOrWhiteSpace(timelineCategoryField)))
                        {
                            fieldsSmall += "," + timelineCategoryField;
                        }

                        if (cancelableProgressor?.CancellationToken.IsCancellationRequested == true)
                        {
                            break;
                        }

                        // Get layer's selected OIDs
                        using var layerSelection = layer.GetSelection();
                        // The selection is read once per layer. Each item is marked selected when
                        // its object ID is in this list.
                        var selectedROIDs = layerSelection?.GetObjectIDs()?.ToList();

                        //query for start_time and end_time, layer's display field for Time label, and layer's category field for Time category

                        using var fclass = layer.GetFeatureClass();
                        using var fclassDefinition = fclass.GetDefinition();
                        var fclassFields = fclassDefinition.GetFields();
                        var featureClassOIDField = fclassDefinition.GetObjectIDField();

                        int displayIndex = fclassDefinition.FindField(timelineDisplayField);
                        int categoryFieldIndex = fclassDefinition.FindField(timelineCategoryField);

                        int timeFieldStartIndex = fclassDefinition.FindField(startTimeField);
                        int timeFieldEndIndex = fclassDefinition.FindField(endTimeField);

                        var rendererInfo = layer.GetRenderer();
                        // Renderer fields are added to the query so the image lookup for each row
                        // can read the values that pick its symbol.
                        var subfields = rendererInfo.GetSubFields(fclassDefinition);
                        if (subfields.Count > 0)
                        {
                            fieldsSmall += "," + string.Join(",", subfields);
                        }

                        var queryFilter = new QueryFilter
                        {
                            SubFields = featureClassOIDField + "," + fieldsSmall,
                            WhereClause = whereClause ?? ""
                        };
                        queryFilter.ScrubSubFields(fclassFields.Select(p => (p.AliasName, p.Name)).ToArray());
                        TimelineLayerInfo timelineLayerInfo = timelineLayer.GetTimelineLayerInfo(layer);

                        using var rcFiltered = layer.Search(queryFilter);
                        if (rcFiltered == null)
                        {
                            continue;
                        }

                        object rawStartTimeValue = null;
                        object rawEndTimeValue = null;

                        try
                        {
                            try
                            {
                                var hasCategoryField = !string.IsNullOrWhiteSpace(timelineCategoryField);
                                // Without a category field, the layer gets one swimlane with a
                                // null filter value up front, so the lane appears even when the
                                // query returns no rows.
                                if (!hasCategoryField)
                                {
                                    var newSwimlane = new TimelineSwimlane
                                    {
                                        Id = timelineLayer.Id,
                                        LayerName = timelineLayer.Alias,
                                        ShowLayerName = renderSwimlaneLabels,
                                        LayerUri = timelineLayer.LayerURI,
                                        FilterValue = null
                                    };
                                    swimlanes.Add(newSwimlane);
                                }

                                //generate timelineitems and swimlanes
                                while (rcFiltered.MoveNext())
                                {
                                    using var row = rcFiltered.Current;

                                    if (cancelableProgressor?.CancellationToken.IsCancellationRequested == true)
                                    {
                                        break;
                                    }

                                    var oid = row.GetObjectID();
                                    rawStartTimeValue = row[timeFieldStartIndex];
                                    // A negative end index (no end field found) makes the item's
                                    // end equal its start, giving a point-in-time item.
                                    rawEndTimeValue = timeFieldEndIndex < 0
                                    ? rawStartTimeValue
                                    : row[timeFieldEndIndex];

                                    var displayLabelValue = CoreService.GetFieldValueAndCodedDomainValue(fclassFields, displayIndex, row);

                                    var (image, defaultImage, color) = await imageSourceUtilities.GetImageSourceAsync(row, rendererInfo, timelineLayer.LayerURI);

                                    object categoryValue = null;
                                    if (hasCategoryField)
                                    {
                                        var categoryLabelValue = CoreService.GetFieldValueAndCodedDomainValue(fclassFields, categoryFieldIndex, row);
                                        categoryValue = categoryLabelValue.codedDomainValue;

                                        // A category swimlane is added the first time a value
                                        // appears for this layer URI. Null matches only null, and
                                        // other values match by Equals, so each distinct value
                                        // produces one lane.
                                        if (!swimlanes.Any(x => x.LayerUri != null &&
                                                                timelineLayer.LayerURI != null &&
                                                                x.LayerUri.Equals(timelineLayer.LayerURI) &&
                                                                ((x.FilterValue == null && categoryValue == null) ||
                                                                    (x.FilterValue != null && categoryValue != null && x.FilterValue.Equals(categoryValue)))))
                                        {
                                            var newSwimlane = new TimelineSwimlane
                                            {
                                                Id = timelineLayer.Id,
                                                LayerName = timelineLayer.Alias,
                                                ShowLayerName = renderSwimlaneLabels,
                                                LayerUri = timelineLayer.LayerURI,
                                                FilterValue = categoryValue
                                            };
                                            swimlanes.Add(newSwimlane);
                                        }
                                    }

                                    // The rounded image size divided by ImageScaler gives the
                                    // item's scaled size. The height also feeds the per-lane
                                    // maximum.
                                    var scaledItemWidth = (int)Math.Round((image.Width), MidpointRounding.AwayFromZero) / ArcGIS.Desktop.Intelligence.Common.Models.ImageSourceUtilities.ImageScaler;
                                    var scaledItemHeight = (int)Math.Round((image.Height), MidpointRounding.AwayFromZero) / ArcGIS.Desktop.Intelligence.Common.Models.ImageSourceUtilities.ImageScaler;

                                    var timelineItem = new TemporalItem(timelineLayer.Id,
                                        rawStartTimeValue.ToDateTime(recordTableTimeFormat),
                                        rawEndTimeValue.ToDateTime(recordTableTimeFormat),
                                        timelineLayerInfo, displayLabelValue.codedDomainValue,
                                        categoryValue, oid,
                                        selectedROIDs?.Contains(oid) == true,
                                        (image, defaultImage, color),
                                        scaledItemWidth, scaledItemHeight);

                                    // Rows whose start or end converts to DateTime.MinValue are
                                    // left out and do not affect lane heights. A swimlane just
                                    // created for such a row remains.
                                    if (!timelineItem.ItemStartDateTime.Equals(DateTime.MinValue) &&
                                        !timelineItem.ItemEndDateTime.Equals(DateTime.MinValue))
                                    {
                                        temporalItems.Add(timelineItem);

                                        var key = (timelineLayer.Id, categoryValue);
                                        if (swimlaneMaxHeightMap.TryGetValue(key, out var existing) == true)
                                        {
                                            if (scaledItemHeight > existing)
                                            {
                                                swimlaneMaxHeightMap[key] = scaledItemHeight;
                                            }
                                        }
                                        else
                                        {
                                            swimlaneMaxHeightMap.Add(key, scaledItemHeight);
                                        }
                                    }

                                    // Raw values are released after each row. The finally block
                                    // repeats this for the last values when the loop ends or
                                    // throws.
                                    DisposeOfRowObject(rawStartTimeValue);
                                    DisposeOfRowObject(rawEndTimeValue);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception while reading a layer is logged and ends only that
                                // layer. Items gathered so far are kept, and the next layer is
                                // read.
                                ModuleICAP.Instance.EventLogger.EventLogException(ex, nameof(BuildTemporalItemsAndSwimlanesAsync));
                            }
                        }
                        finally
                        {
                            DisposeOfRowObject(rawStartTimeValue);
                            DisposeOfRowObject(rawEndTimeValue);
                        }
                    }

                    // The key (Id, FilterValue) matches the keys built per row. A lane without a
                    // category has a null FilterValue, as do the category values of its rows.
                    for (int i = 0; i < swimlanes.Count; i++)
                    {
                        var swimlane = swimlanes[i];
                        var key = (swimlane.Id, swimlane.FilterValue);
                        if (swimlaneMaxHeightMap.TryGetValue(key, out var existing))
                        {
                            swimlane.MaxTemporalItemHeight = existing;
                        }
                    }

                    // Cancellation during the read discards the partial results instead of
                    // returning them.
                    if (cancelableProgressor?.CancellationToken.IsCancellationRequested == true)
                    {
                        return (new List<ITemporalItem>(), new List<ITimelineSwimlane>());
                    }

                    // sort by category field
                    var renderSwimlanes = swimlanes.OrderBy(sl => sl.FilterValue, new ArcGIS.Desktop.Internal.Intelligence.Common.Comparers.NaturalObjectComparer()).ToList();

                    // Logs the elapsed milliseconds for the whole build as a performance entry.
                    ModuleICAP.Instance?.EventLogger?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Information, "Performance", "Timeline.Load", "BuildTemporalItems", Convert.ToUInt32(sw.ElapsedMilliseconds));

                    return (temporalItems, renderSwimlanes);
                }, cancelableProgressor ?? CancelableProgressor.None, TaskCreationOptions.None);
            }
            catch (Exception ex)
            {
                // Catches only what is thrown while reading the timeline's swimlanes or queuing
                // the work. The exception is logged and rethrown to the caller.
                ModuleICAP.Instance?.EventLogger?.EventLogException(ex, nameof(BuildTemporalItemsAndSwimlanesAsync));
                throw;
            }

        }

        /// <summary>
        /// Releases a raw field value as far as its type allows: a MemoryStream is closed, any
        /// IDisposable is disposed, and a COM object has its runtime wrapper released. Null is
        /// ignored. The checks are independent, so one value can go through more than one step.
        /// </summary>
        private static void DisposeOfRowObject(object rawValue)
        {
            if (rawValue != null)
            {
                if (rawValue is System.IO.MemoryStream value)
                {
                    value.Close();
                }

                if (rawValue is IDisposable)
                {
                    ((IDisposable)rawValue).Dispose();
                }

                if (System.Runtime.InteropServices.Marshal.IsComObject(rawValue))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rawValue);
                }
            }

        }

        #region Command Handlers

        /// <summary>
        /// Shows the map's popup for the items in the event. Each layer URI is matched against the
        /// active map's flattened layers and paired with its object IDs, and URIs with no match are
        /// skipped. Nothing happens when the event lists no layers, the active view is missing or
        /// not ready, or no URI matches a layer.
        /// </summary>
        internal static void HandleShowPopup(TimelinePopupRoutedEventArgs args)
        {
            if (!args.LayerURI2OIDListDictionary.Any()
                || MapView.Active?.IsReady != true)
            {
                return;
            }

            var mapMemberPopupInfos = new Dictionary<MapMember, List<long>>();

            var layers = MapView.Active?.Map?.GetLayersAsFlattenedList();
            if (layers == null)
            {
                return;
            }

            foreach (var kvp in args.LayerURI2OIDListDictionary)
            {
                var layer = layers.FirstOrDefault(p => p.URI.Equals(kvp.Key));
                if (layer != null)
                {
                    mapMemberPopupInfos.Add(layer, kvp.Value);
                }
            }

            if (!mapMemberPopupInfos.Any())
            {
                return;
            }

            MapView.Active?.ShowPopup(mapMemberPopupInfos);
        }

        /// <summary>
        /// Moves the range without changing its length, and the sign flip makes a drag to the right
        /// move the window earlier. Example: 2 hours over 600 pixels is 12 seconds per pixel, so a
        /// 50-pixel drag to the right shifts both ends 10 minutes earlier.
        /// </summary>
        internal static (DateTime newStartDateTime, DateTime newEndDateTime) HandlePanCommand(TimelinePanRoutedEventArgs args,
            DateTime timelineStartDateTime, DateTime timelineEndDateTime)
        {
            var range = new TimeSpan(timelineEndDateTime.Ticks - timelineStartDateTime.Ticks);
            var ticksPerPixel = range.Ticks / args.ControlWidth;
            var ticks = (long)(args.PointDelta.X * ticksPerPixel * -1);

            var newStartDateTime = timelineStartDateTime.AddTicks(ticks);
            var newEndDateTime = timelineEndDateTime.AddTicks(ticks);

            return (newStartDateTime, newEndDateTime);
        }

        /// <summary>
        /// Turns a drawn box into a range. The start moves by StartPoint.X pixels' worth of time,
        /// and the end sits ZoomWidth pixels' worth after the new start. Example: 10 hours over
        /// 1000 pixels is 36 seconds per pixel. StartPoint.X = 200 moves the start 2 hours later,
        /// and ZoomWidth = 50 gives 30 minutes, which is raised to 59:59.9999999 after the new
        /// start.
        /// </summary>
        internal static (DateTime, DateTime) HandleZoomCommand(TimelineZoomRoutedEventArgs args,
            DateTime timelineStartDateTime, DateTime timelineEndDateTime)
        {
            var currentRange = timelineEndDateTime.Ticks - timelineStartDateTime.Ticks;
            var parentControlWidth = args.ParentControlWidth;
            var tempRangeInTicks = currentRange / parentControlWidth;

            var tempStartDateTime = new DateTime(timelineStartDateTime.Ticks);
            var newStartDateTime = tempStartDateTime.AddTicks((long)(tempRangeInTicks * args.StartPoint.X));

            tempStartDateTime = new DateTime(newStartDateTime.Ticks);
            var tempEndDateTime = tempStartDateTime.AddTicks((long)(args.ZoomWidth * tempRangeInTicks));

            // make sure range is always at least 1 hour (to prevent exception below when range is too small)
            var newLimitedRangeInTicks = new TimeSpan(tempEndDateTime.Ticks - newStartDateTime.Ticks);
            DateTime newEndDateTime;
            if (newLimitedRangeInTicks.TotalHours < 1)
            {
                tempStartDateTime = newStartDateTime.AddHours(1);
                newEndDateTime = tempStartDateTime.AddTicks(-1);
            }
            else
            {
                newEndDateTime = tempEndDateTime;
            }

            return (newStartDateTime, newEndDateTime);
        }

        /// <summary>
        /// Sums the feature counts, called with true, of the infos that have a selected layer item.
        /// A null sequence gives 0, and infos without a selected item add nothing.
        /// </summary>
        internal static int GetFeatureCountForTimelineLayerInfos(IEnumerable<TimelineLayerInfo> timelineLayerInfos)
        {
            if (timelineLayerInfos == null)
            {
                return 0;
            }

            var totalFeatureCount = 0;
            foreach (var layerInfo in timelineLayerInfos)
            {
                if (layerInfo.SelectedLayerItem != null)
                {
                    totalFeatureCount += layerInfo.SelectedLayerItem.GetFeatureCount(true);
                }
            }

            return totalFeatureCount;
        }

        /// <summary>
        /// Returns true without a prompt up to 3000 features. Above that, a Yes/No box that
        /// defaults to No is built unless one is passed in, and the helper decides. The module's
        /// static reminder flag is passed by reference so the helper can read and update it.
        /// </summary>
        internal static bool HandleWarnUserOfFeatureCount(int featureCount, IMessageBox overrideMessageBox = null)
        {
            //only do something if we have too many features (otherwise carry on as normal)
            if (featureCount <= 3000)
            {
                return true;
            }

            //prompt user with warning of slow performance
            var messageBox = overrideMessageBox ?? new MessageBoxProxy(
                    string.Format(TimelineRes.MsgPerformanceWarning, featureCount),
                    Resources.CaptionPerformanceWarning ?? "",
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Asterisk,
                    System.Windows.MessageBoxResult.No);

            return ProHelper.PromptUserWithWarningAndAskToProceed(messageBox, ref ModuleICAP._dontRemindMeAboutTheTimelineThreshold);
        }

        #endregion Command Handlers

        #endregion Internal Methods
    }

}
