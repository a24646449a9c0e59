using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The kinds of InternalPresentationEventArgs that a presentation pane raises; the presentation's URI is
  /// the one set, else the pane's presentation's.
  /// </summary>
  internal class PresentationPaneEventArgs : InternalPresentationEventArgs
  {
    public PresentationViewModel VM { get; set; }

    internal override string URI
    {
      get => base.URI ?? VM?.Presentation?.URI;
      set => base.URI = value;
    }
  }

  internal class PresentationViewReadyEventArgs : PresentationPaneEventArgs
  {
  }

  internal class PresentationPaneClosedEventArgs : PresentationPaneEventArgs
  {
  }

  internal class PresentationPageSelectionChangedEventArgs : PresentationPaneEventArgs
  {
    public List<PresentationPageViewModel> SelectedPageVMs { get; set; }
  }

  internal class PresentationPageLoadedEventArgs : PresentationPaneEventArgs
  {
    public PresentationPage Page { get; set; }

    public string PageURI { get; set; }
  }

  internal class PresentationActivePageChangedEventArgs : PresentationPaneEventArgs
  {
    public int OldPageIndex { get; set; }

    public int NewPageIndex { get; set; }

    public PresentationPage Page { get; set; }
  }

  /// <summary>
  /// Shows or hides the guides: a ruler guide dragged from a position to another, or the point snapped to.
  /// </summary>
  internal class PresentationGuideRefreshEventArgs : PresentationPaneEventArgs
  {
    public bool Show { get; set; }

    public bool IsVertical { get; set; }

    public double From { get; set; }

    public double To { get; set; }

    public double SnappedX { get; set; }

    public double SnappedY { get; set; }
  }

  /// <summary>
  /// The kinds that concern some of a presentation's pages.
  /// </summary>
  internal class PresentationPagesEventArgs : InternalPresentationEventArgs
  {
    public PresentationPage[] Pages { get; set; } = new PresentationPage[0];
  }

  internal class PresentationBrokenSourcesEventArgs : PresentationPagesEventArgs
  {
  }

  /// <summary>
  /// The page list is new: Pages holds it all, with the pages added and removed.
  /// </summary>
  internal class PresentationPagesResetEventArgs : PresentationPagesEventArgs
  {
    public PresentationPage[] AddedPages { get; set; } = new PresentationPage[0];

    public PresentationPage[] RemovedPages { get; set; } = new PresentationPage[0];
  }

  /// <summary>
  /// Pages' definitions updated: the hints of the change and each page's own (in the order of Pages).
  /// </summary>
  internal class PresentationPagesUpdatedEventArgs : PresentationPagesEventArgs
  {
    public ServiceContracts.PresentationPageUpdateHints[] Hints { get; set; } = new ServiceContracts.PresentationPageUpdateHints[0];

    public List<ServiceContracts.PresentationPageUpdateHints[]> PerPageHints { get; set; }
  }

  internal class PresentationRemovedEventArgs : InternalPresentationEventArgs
  {
  }

  internal class PresentationPaneReloadEventArgs : InternalPresentationEventArgs
  {
  }

  internal class PresentationRenamedEventArgs : InternalPresentationEventArgs
  {
    public string OldName { get; set; }

    public string NewName { get; set; }
  }

  internal class PresentationAspectRatioChangedEventArgs : InternalPresentationEventArgs
  {
    public AspectRatio OldAspectRatio { get; set; }

    public AspectRatio NewAspectRatio { get; set; }
  }

  internal class PresentationPageSettingsChangedEventArgs : InternalPresentationEventArgs
  {
    public CIMPage OldPageSettings { get; set; }

    public CIMPage NewPageSettings { get; set; }

    public bool IsAspectRatioChanged { get; set; }

    public bool IsPageSizeChanged { get; set; }

    public bool IsPageUnitsChanged { get; set; }
  }

  internal class PresentationColorManagementChangedEventArgs : InternalPresentationEventArgs
  {
    public ColorModel ColorModel { get; set; }

    public string RGBProfile { get; set; }

    public string CMYKProfile { get; set; }

    public ColorModel OldColorModel { get; set; }

    public string OldRGBProfile { get; set; }

    public string OldCMYKProfile { get; set; }
  }
}
