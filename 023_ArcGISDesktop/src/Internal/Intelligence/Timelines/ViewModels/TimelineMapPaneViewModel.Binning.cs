/*
 * Ties the timeline's load and unload to the pane's life and tracks whether the pane or its
 * project is closing. InitializeAsync subscribes to the project closing and close-canceled events,
 * runs the base setup and then loads the timeline. UninitializeAsync drops both subscriptions and
 * unloads the timeline before the base teardown. The two flags back IsPaneClosingOrProjectClosing.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
  internal sealed partial class TimelineMapPaneViewModel
  {
    private bool _isPaneClosing;
    private bool _isProjectClosing;
    private SubscriptionToken _projectClosingEventToken;
    private SubscriptionToken _projectCloseCanceledEventToken;

    /// <summary>The timespan the timeline bins its events by (full extent when the pane has no timeline).</summary>
    internal TimelineScaleType TimelineBinningTimespan => TimelineMapping?.BinningTimespan.GetTimelineScaleType() ?? TimelineScaleType.FullExtent;

    /// <summary>Whether the pane or the project is closing (a closing that was canceled no longer counts).</summary>
    internal bool IsPaneClosingOrProjectClosing => _isPaneClosing || _isProjectClosing;

    protected override async Task InitializeAsync()
    {
      _projectClosingEventToken = ProjectClosingEvent.Subscribe(args =>
      {
        _isProjectClosing = true;
        return Task.CompletedTask;
      }, false);
      _projectCloseCanceledEventToken = ProjectCloseCanceledEvent.Subscribe(args => _isProjectClosing = false, false);
      await base.InitializeAsync();
      // The timeline is loaded only after the base setup has finished.
      await LoadTimelineAsync();
    }

    protected override Task UninitializeAsync()
    {
      _projectClosingEventToken = WPFHelper.UnsubscribeToken(_projectClosingEventToken, ProjectClosingEvent.Unsubscribe);
      _projectCloseCanceledEventToken = WPFHelper.UnsubscribeToken(_projectCloseCanceledEventToken, ProjectCloseCanceledEvent.Unsubscribe);
      UnloadTimeline();
      return base.UninitializeAsync();
    }

    protected override void OnClosing(CancelRoutedEventArgs e)
    {
      base.OnClosing(e);
      // This is read after the base handler runs, because that handler may cancel the close; a
      // canceled close leaves the flag false.
      _isPaneClosing = !e.Cancel;
    }
  }
}
