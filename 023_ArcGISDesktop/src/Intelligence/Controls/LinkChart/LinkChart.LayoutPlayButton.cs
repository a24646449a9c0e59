/*
 * Toggle button for the interactive layout mode of the current pane's link chart. A click reads
 * the current mode and sets its opposite on the queued task, and each update swaps the icons and
 * caption between Play and Pause to match the mode.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Application = System.Windows.Application;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart;

internal sealed class LinkChartLayoutPlayButton : LinkChartButtonBase
{
    /// <summary>
    /// Null when no link chart pane can be found or the pane has no link chart.
    /// </summary>
    private ArcGIS.Desktop.Internal.Mapping.LinkChart CurrentPaneLinkChart => CurrentLinkChartPane?.LinkChartMapping;

    protected override void OnClick()
    {
        // The returned task is handed to ProHelper.NonAwaitCall rather than awaited, so the click
        // handler returns before the mode change runs.
        ProHelper.NonAwaitCall(OnChangeInteractiveLayoutModeAsync(CurrentPaneLinkChart));
    }

    /// <summary>
    /// Does nothing when there is no link chart or it has no map. Otherwise it captures the mode on
    /// the calling thread and flips it inside QueuedTask.Run.
    /// </summary>
    private static Task OnChangeInteractiveLayoutModeAsync(ArcGIS.Desktop.Internal.Mapping.LinkChart linkChart)
    {
        if (linkChart is null)
        {
            return Task.CompletedTask;
        }

        IInternalLinkChart internalLinkChart = linkChart;

        if (linkChart.Map is null)
        {
            return Task.CompletedTask;
        }

        var currentInteractiveLayoutMode = linkChart.InteractiveLayoutMode;
        // The captured value is negated, so a true mode becomes false and a false mode becomes
        // true.
        return QueuedTask.Run(() => { internalLinkChart.SetInteractiveLayoutMode(!currentInteractiveLayoutMode); });
    }

    /// <summary>
    /// Cached images, filled on first use by the properties below.
    /// </summary>
    private ImageSource _smallPauseBitmapImage;
    private ImageSource _smallPlayBitmapImage;
    private ImageSource _largePauseBitmapImage;
    private ImageSource _largePlayBitmapImage;

    protected override void OnUpdate()
    {
        // With no pane the button keeps its last icons and caption, and base.OnUpdate is skipped.
        if (CurrentLinkChartPane is null) return;
        var isInteractiveLayoutMode = CurrentPaneLinkChart?.InteractiveLayoutMode ?? false;
        UpdateButtonDisplay(isInteractiveLayoutMode);
        base.OnUpdate();
    }

    /// <summary>
    /// ??= reads the resource only while the field is null, so a key that is missing or not an
    /// ImageSource is looked up again on the next call.
    /// </summary>
    private ImageSource SmallPauseBitmapImage => _smallPauseBitmapImage ??= Application.Current.Resources["Pause16"] as ImageSource;
    private ImageSource SmallPlayBitmapImage => _smallPlayBitmapImage ??= Application.Current.Resources["Play16"] as ImageSource;
    private ImageSource LargePauseBitmapImage => _largePauseBitmapImage ??= Application.Current.Resources["Pause32"] as ImageSource;
    private ImageSource LargePlayBitmapImage => _largePlayBitmapImage ??= Application.Current.Resources["Play32"] as ImageSource;

    /// <summary>
    /// Not in interactive mode shows Play, because a click would start the mode. In interactive
    /// mode it shows Pause.
    /// </summary>
    private void UpdateButtonDisplay(bool isInteractiveLayoutMode)
    {
        if (!isInteractiveLayoutMode)
        {
            SmallImage = SmallPlayBitmapImage;
            LargeImage = LargePlayBitmapImage;
            Caption = LinkChartRes.Play;
        }
        else
        {
            SmallImage = SmallPauseBitmapImage;
            LargeImage = LargePauseBitmapImage;
            Caption = LinkChartRes.Pause;
        }
    }
}
