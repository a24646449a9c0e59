/*
 * Toggles the locked state of the link chart in the active link chart pane and keeps the button's
 * lock or unlock icon in step. A click reads Locked and queues SetLocked with the inverse on the
 * QueuedTask worker. Each update reads Locked again, swaps both icons and, while the chart is
 * locked, unchecks the draw-links tool.
 */
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Internal.Intelligence;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartLockButton : LinkChartButtonBase
  {
    private ImageSource _smallLockBitmapImage;
    private ImageSource _smallUnLockBitmapImage;
    private ImageSource _largeLockBitmapImage;
    private ImageSource _largeUnLockBitmapImage;
    private Internal.Mapping.LinkChart CurrentPaneLinkChart => CurrentLinkChartPane?.LinkChartMapping;
    protected override void OnClick()
    {
      ProHelper.NonAwaitCall(OnChangeLockAsync(CurrentPaneLinkChart));
    }

    /// <summary>
    /// Takes the chart captured at click time. With no chart or no map it returns a completed task
    /// and queues nothing.
    /// </summary>
    private static Task OnChangeLockAsync(Internal.Mapping.LinkChart linkChart)
    {
      if (linkChart == null)
        return Task.CompletedTask;

      IInternalLinkChart internalLinkChart = linkChart;
      if (linkChart.Map == null)
        return Task.CompletedTask;

      // Read before queuing, so a locked chart gets SetLocked(false).
      bool currentLockedState = linkChart.Locked;
      return QueuedTask.Run(() => internalLinkChart.SetLocked(!currentLockedState));
    }

    protected override void OnUpdate()
    {
      // With no active pane, both the icon update and base.OnUpdate are skipped.
      if (CurrentLinkChartPane == null)
        return;

      bool isLocked = CurrentPaneLinkChart?.Locked ?? false;

      UpdateButtonIcon(isLocked);
      if (isLocked)
        IntelService.UnCheckToolWithDamlId("esri_intel_controls_linkChartDrawLinksTool");

      base.OnUpdate();
    }

    /// <summary>
    /// Resolved once and cached. A missing resource casts to null and is looked up again on the
    /// next access.
    /// </summary>
    private ImageSource SmallLockBitmapImage => _smallLockBitmapImage ?? (_smallLockBitmapImage = System.Windows.Application.Current.Resources["GenericLockNoColor16"] as ImageSource);

    private ImageSource SmallUnLockBitmapImage => _smallUnLockBitmapImage ?? (_smallUnLockBitmapImage = System.Windows.Application.Current.Resources["GenericUnLockNoColor16"] as ImageSource);

    private ImageSource LargeLockBitmapImage => _largeLockBitmapImage ?? (_largeLockBitmapImage = System.Windows.Application.Current.Resources["GenericLockNoColor32"] as ImageSource);

    private ImageSource LargeUnLockBitmapImage => _largeUnLockBitmapImage ?? (_largeUnLockBitmapImage = System.Windows.Application.Current.Resources["GenericUnLockNoColor32"] as ImageSource);

    private void UpdateButtonIcon(bool isLocked)
    {
      if (isLocked)
      {
        SmallImage = SmallLockBitmapImage;
        LargeImage = LargeLockBitmapImage;
      }
      else
      {
        SmallImage = SmallUnLockBitmapImage;
        LargeImage = LargeUnLockBitmapImage;
      }
    }
  }
}
