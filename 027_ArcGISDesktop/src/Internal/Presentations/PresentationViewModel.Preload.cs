namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationViewModel
  {
    /// <summary>
    /// The presentation viewer's pages as the pane preloads them: the page manager the pages are handed to,
    /// and the viewer's current page, which is the page the pane shows (its selected page index).
    /// </summary>
    internal sealed class PresentationViewerPages
    {
      private readonly PresentationViewModel _owner;

      public PresentationViewerPages(PresentationViewModel owner)
      {
        _owner = owner;
      }

      public PresentationPageManager PresentationPageManager { get; set; }

      public int CurrentPage
      {
        get => _owner._selectedPageIndex;
        set => _owner._selectedPageIndex = value;
      }
    }

    private PresentationViewerPages _viewer;

    /// <summary>The viewer's pages (see <see cref="PresentationViewerPages"/>).</summary>
    private PresentationViewerPages Viewer => _viewer ??= new PresentationViewerPages(this);
  }
}
