using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using WindowsForms = System.Windows.Forms;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The full screen window the audience sees: the presentation's viewer control fills it while it is
  /// open and goes back to where it stood when the window closes.
  /// </summary>
  internal class PresentingWindow : PresentingWindowBase
  {
    private Panel _viewerParent;
    private int _viewerIndex = -1;

    internal PresentingWindow(WindowsForms.Screen screen, PresentingWindowViewModel vm, ViewerControl presentationViewControl, bool autoFocus)
      : base(screen, vm, presentationViewControl, autoFocus)
    {
      BackgroundGrid = new Grid { Background = Brushes.Black };
      Content = BackgroundGrid;
    }

    /// <summary>The window's main grid, which holds the viewer.</summary>
    internal Grid BackgroundGrid { get; }

    public override void AttachView()
    {
      var viewer = PresentationViewControl;
      if (viewer == null || BackgroundGrid.Children.Contains(viewer))
        return;

      _viewerParent = VisualTreeHelper.GetParent(viewer) as Panel;
      if (_viewerParent != null)
      {
        _viewerIndex = _viewerParent.Children.IndexOf(viewer);
        _viewerParent.Children.Remove(viewer);
      }
      BackgroundGrid.Children.Add(viewer);

      _focusScopeManager.SetFocusScopes(new List<UIElement>() { BackgroundGrid });
      _focusScopeManager.Activate(AutoFocus);
    }

    public override void DetachView()
    {
      base.DetachView();

      var viewer = PresentationViewControl;
      if (viewer == null || !BackgroundGrid.Children.Contains(viewer))
        return;

      BackgroundGrid.Children.Remove(viewer);
      if (_viewerParent != null)
        _viewerParent.Children.Insert(System.Math.Min(System.Math.Max(_viewerIndex, 0), _viewerParent.Children.Count), viewer);
      _viewerParent = null;
      _viewerIndex = -1;
    }
  }

  /// <summary>The presenting window's overlay: the pop-up windows' grid and the paused drawing text over the view.</summary>
  internal class PresentingWindowOverlay : UserControl
  {
    public PresentingWindowOverlay()
    {
      MainGrid = new Grid();
      PauseTextGrid = new Grid();
      MainGrid.Children.Add(PauseTextGrid);
      Content = MainGrid;
    }

    public Grid MainGrid { get; }

    public Grid PauseTextGrid { get; }
  }
}
