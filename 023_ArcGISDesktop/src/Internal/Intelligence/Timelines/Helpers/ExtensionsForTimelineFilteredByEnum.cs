/*
 * Sets or clears flags of a TimelineFilteredByEnum value through bitwise OR and AND-NOT, returning
 * the result for the caller to store.
 */
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
  internal static class ExtensionsForTimelineFilteredByEnum
  {
    internal static TimelineFilteredByEnum SetFilteredBy(this TimelineFilteredByEnum filteredByEnum, TimelineFilteredByEnum filteredByToSet)
    {
      return filteredByEnum |= filteredByToSet;
    }

    internal static TimelineFilteredByEnum ClearFilteredBy(this TimelineFilteredByEnum filteredByEnum, TimelineFilteredByEnum filteredByToSet)
    {
      // Clearing a flag that is not set leaves the value unchanged.
      return filteredByEnum &= ~filteredByToSet;
    }
  }
}
