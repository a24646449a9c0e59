using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// A scroll bar that follows one controller scroll viewer and scrolls a set of bound viewers with it (the subtypes
  /// view keeps its field grids level this way). 079 holds another version's bar that drives a single target viewer.
  /// </summary>
  internal class BindableScrollBar : ScrollBar
  {
    private ScrollViewer _controllerScrollViewer;

    public BindableScrollBar()
    {
      Minimum = 0;
      Maximum = 0;
      Scroll += (s, e) => ScrollWithStartIndex(0, e.NewValue);
    }

    /// <summary>While false, scrolling of the controller is not passed on to the bound viewers (a cell is being edited).</summary>
    public bool ListenToScrollEvent { get; set; }

    public ObservableCollection<ScrollViewer> BoundScrollViewers { get; set; }

    public ScrollViewer ControllerScrollViewer
    {
      get => _controllerScrollViewer;
      set
      {
        if (_controllerScrollViewer != null)
          _controllerScrollViewer.ScrollChanged -= OnControllerScrollChanged;
        _controllerScrollViewer = value;
        if (_controllerScrollViewer != null)
          _controllerScrollViewer.ScrollChanged += OnControllerScrollChanged;
      }
    }

    private void OnControllerScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      var viewer = _controllerScrollViewer;
      Maximum = Orientation == Orientation.Horizontal ? viewer.ScrollableWidth : viewer.ScrollableHeight;
      ViewportSize = Orientation == Orientation.Horizontal ? viewer.ViewportWidth : viewer.ViewportHeight;
      Value = Orientation == Orientation.Horizontal ? viewer.HorizontalOffset : viewer.VerticalOffset;
      if (ListenToScrollEvent)
        ScrollWithStartIndex(0, Value);
    }

    private void ScrollWithStartIndex(int startIndex, double offset)
    {
      if (Orientation == Orientation.Horizontal)
        ScrollHorizontalWithStartIndex(startIndex, offset);
      else
        ScrollVerticalWithStartIndex(startIndex, offset);
    }

    /// <summary>Scrolls the bound viewers from the given index on (and the controller) to the vertical offset.</summary>
    public void ScrollVerticalWithStartIndex(int startIndex, double offset)
    {
      if (BoundScrollViewers == null)
        return;
      for (var i = startIndex; i < BoundScrollViewers.Count; i++)
        BoundScrollViewers[i]?.ScrollToVerticalOffset(offset);
    }

    /// <summary>Scrolls the bound viewers from the given index on (and the controller) to the horizontal offset.</summary>
    public void ScrollHorizontalWithStartIndex(int startIndex, double offset)
    {
      if (BoundScrollViewers == null)
        return;
      for (var i = startIndex; i < BoundScrollViewers.Count; i++)
        BoundScrollViewers[i]?.ScrollToHorizontalOffset(offset);
    }
  }
}
