/*
 * Filters a pane collection down to the panes of one timeline view model type, with one method for
 * each of two types, returning null rather than an empty sequence when the collection is null.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Intelligence.Helpers
{
  internal static class ExtensionsForPaneCollection
  {
    /// <summary>
    /// Gets the timeline panes.
    /// </summary>
    internal static IEnumerable<TimelineMapPaneViewModel> GetTimelinePanes(this PaneCollection panes)
    {
      if (panes == null) return null;
      // OfType is deferred, so the panes are filtered each time the result is enumerated, not when
      // this method runs.
      return panes.OfType<TimelineMapPaneViewModel>();
    }

    /// <summary>
    /// Gets the timeline next gen panes.
    /// </summary>
    internal static IEnumerable<TimelineNextGenViewModel> GetTimelineNextGenPanes(this PaneCollection panes)
    {
      if (panes == null) return null;
      return panes.OfType<TimelineNextGenViewModel>();
    }
  }
}
