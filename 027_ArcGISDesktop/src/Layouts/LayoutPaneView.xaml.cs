/*
 * Hosts a layout control in a pane and passes pane events to a LayoutPaneViewModel in the
 * DataContext. Each instance takes its ID from a static counter. The control is initialized on the
 * first Loaded event only. Scrollbar releases and visibility changes go to the view model, and
 * nothing happens when the DataContext is another type.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Layout view hosted in a pane
  /// </summary>
  internal partial class LayoutPaneView : ViewerPaneView
  {
    #region private members
    private static int _nextID;
    private DelayedInvoker _delayedRefresh = new DelayedInvoker(200);
    #endregion

    #region constructors

    /// <summary>
    /// Public constructor
    /// </summary>
    public LayoutPaneView()
    {
      _id = _nextID++;

      InitializeComponent();

      Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribing first keeps a later reload from initializing the control again.
      Loaded -= OnLoaded;

      this.LayoutControl.Initialize();
    }
    #endregion

    private void ScrollBar_GotMouseCapture(object sender, MouseEventArgs e)
    {
    }

    private void ScrollBar_LostMouseCapture(object sender, MouseEventArgs e)
    {
      if (this.DataContext is LayoutPaneViewModel vm)
      {
        // Both scrollbar values are read when the action runs, not at the moment of release.
        _delayedRefresh.Invoke(() =>
        {
          vm.SetScrollBarPosition(_hScrollbar.Value, _vScrollbar.Value);
        });
      }
    }

    private void ViewerPaneView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      LayoutPaneViewModel viewModel = this.DataContext as LayoutPaneViewModel;
      if (viewModel != null)
        viewModel.OnVisibilityChanged(this.IsVisible);
    }
  }
}
