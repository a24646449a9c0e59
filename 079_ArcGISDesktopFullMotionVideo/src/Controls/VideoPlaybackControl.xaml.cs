/*
 * Code-behind that passes the playback control's UI events to the VideoPlaybackViewModel held in
 * DataContext, and each handler does nothing when DataContext is not that type. The jump-to box
 * turns jump-to mode on while focused, commits on Return, and gives up focus on Escape or after a
 * successful jump. Wheel, scroll and slider events drive zooming, scrolling and scrubbing. Several
 * handlers then raise GotFocusEvent on this control, which notifies listeners without moving
 * keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using ArcGIS.Desktop.FullMotionVideo.Local;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
  /// <summary>
  /// Interaction logic for VideoPlaybackControl.xaml
  /// </summary>
  internal partial class VideoPlaybackControl : UserControl
  {
    public VideoPlaybackControl()
    {
      InitializeComponent();
    }

    #region Event Handlers

    /// <summary>
    /// VideoUtil.ValidateTimeInput alone decides whether a typed character is accepted, and it
    /// receives the event args.
    /// </summary>
    private void TimeValidation(object sender, TextCompositionEventArgs e)
    {
      VideoUtil.ValidateTimeInput(e);
    }

    /// <summary>
    /// Selecting all text makes the first keystroke replace the old time instead of adding to it.
    /// </summary>
    private void JumpTo_OnGotFocus(object sender, RoutedEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      var txt = sender as TextBox;

      if (viewModel == null || txt == null)
        return;

      viewModel.EnableJumpTo(true);
      txt.SelectAll();
    }

    private void JumpTo_OnLostFocus(object sender, RoutedEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
        viewModel.EnableJumpTo(false);
    }

    private void JumpTo_OnKeyUp(object sender, KeyEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      var tb = sender as TextBox;

      if (viewModel == null || tb == null)
        return;

      if (e.Key == Key.Escape)
      {
        ClearFocus();
        return;
      }
      if (e.Key == Key.Return)
      {
        // The bound source is pushed explicitly before jumping so the view model sees the typed
        // text; if the update reports a binding error, no jump happens and focus stays in the box.
        var bindingExpression = tb.GetBindingExpression(TextBox.TextProperty);
        bindingExpression.UpdateSource();
        if (!bindingExpression.HasError)
        {
          viewModel.JumpTo();
          ClearFocus();
        }
      }

      // Walks up to the nearest focusable FrameworkElement ancestor and makes it the focused
      // element of the box's focus scope; with no such ancestor, null is set, which clears the
      // scope's focus.
      void ClearFocus()
      {
        var parent = tb.Parent as FrameworkElement;
        while (parent != null && parent != null && !parent.Focusable)
          parent = (FrameworkElement)parent.Parent;

        FocusManager.SetFocusedElement(FocusManager.GetFocusScope(tb), parent);
      }
    }
    #endregion Event Handlers

    #region Zoom/Pan Event Handlers

    /// <summary>
    /// The viewport width is taken once, when the scroll viewer loads.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      var scrollViewer = sender as ScrollViewer;
      if (viewModel != null && scrollViewer != null)
        viewModel.ViewportWidth = scrollViewer.ActualWidth;
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      if (DataContext is VideoPlaybackViewModel viewModel)
      {
        viewModel.Scroll(sender, e);
      }
    }

    private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (DataContext is VideoPlaybackViewModel viewModel && e.Delta != 0)
      {
        // Only the wheel direction counts: a delta of 120 or 360 both zoom one step in, and any
        // negative delta zooms one step out, anchored at the pointer's X position relative to the
        // sender.
        viewModel.Zoom(e.Delta > 0 ? 1 : -1, e.GetPosition(sender as IInputElement).X);
        RaiseEvent(new RoutedEventArgs(GotFocusEvent, this));
      }
    }

    #endregion

    #region Slider Event Handlers

    private void Slider_OnDragStarted(object sender, DragStartedEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
        viewModel.IsScrubbing(true);
    }

    private void Slider_OnDragCompleted(object sender, DragCompletedEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      if (viewModel != null)
        viewModel.IsScrubbing(false);
    }

    private void Slider_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      RaiseEvent(new RoutedEventArgs(GotFocusEvent, this));
    }

    private void ScrollBar_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var viewModel = DataContext as VideoPlaybackViewModel;
      var pressedTrack = e.OriginalSource as Rectangle;

      // Only a double-click whose original source is a Rectangle named PressedRectangle resets the
      // view model.
      if (viewModel == null || pressedTrack == null || pressedTrack.Name != "PressedRectangle")
        return;

      viewModel.Reset();
      RaiseEvent(new RoutedEventArgs(GotFocusEvent, this));
    }
    #endregion Slider Event Handlers
  }
}
