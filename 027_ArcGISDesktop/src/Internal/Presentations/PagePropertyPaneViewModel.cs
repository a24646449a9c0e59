using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The page property dock pane (esri_presentations_pagePropertyDockPane, activated from the presentation's contents),
  /// over the active page of the active presentation view. Only what the pane's view calls stands here.
  /// </summary>
  internal class PagePropertyPaneViewModel : DockPane
  {
    private bool _isVideoDurationModifiable;

    /// <summary>Whether the video page's length may be typed in: the active page is a video page whose media has given no length.</summary>
    public bool IsVideoDurationModifiable
    {
      get => _isVideoDurationModifiable;
      set => SetProperty(ref _isVideoDurationModifiable, value);
    }

    internal void CheckIsVideoDurationModifiable() =>
      IsVideoDurationModifiable = PresentationsModule.ActiveVM?.ActivePageItem is VideoPageViewModel video && video.Duration <= 0;
  }
}
