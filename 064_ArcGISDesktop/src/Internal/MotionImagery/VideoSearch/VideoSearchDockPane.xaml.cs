/*
 * Code-behind for the video search pane. A double-clicked result row is sent to the view model to
 * be added to the current map, and an unhandled mouse-wheel event is re-raised on the control's
 * parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoSearch
{
  public partial class VideoSearchDockPane : UserControl
  {
    public VideoSearchDockPane()
    {
      InitializeComponent();
    }

    private void DataGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ClickCount == 2)
      {
        var grid = sender as DataGrid;
        if (grid is not null)
        {
          // Only rows holding a string and two TimeSpan values are added; any other selection is
          // ignored.
          var item = grid.SelectedItem as Tuple<string, TimeSpan, TimeSpan>;
          if (item != null) VideoSearchDockPaneViewModel.AddToCurrentMap(item);
        }
      }
    }

    private void ResendScrollEvent(object sender, MouseWheelEventArgs e)
    {
      if (e.Handled is false)
      {
        Control? control = sender as Control;
        if (control != null)
        {
          if (control.Parent is UIElement parent)
          {
            // The original event is marked handled and a copy is raised on the parent, so the
            // wheel reaches the enclosing element.
            e.Handled = true;
            var eventArg = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
              RoutedEvent = UIElement.MouseWheelEvent, 
              Source = sender
            };
            parent.RaiseEvent(eventArg);
          }
        }
      }
    }
  }
}
