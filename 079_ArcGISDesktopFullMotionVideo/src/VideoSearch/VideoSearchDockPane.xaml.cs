/*
 * Code-behind for the video search pane. Double-clicking a result row adds the selected result (a
 * file name with a start time and duration) to the current map through the view model. Wheel
 * events are marked handled and raised again on the parent element, so scrolling over an inner
 * control still reaches the parent.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.VideoSearch
{
	/// <summary>
	/// Interaction logic for VideoSearchDockPane.xaml
	/// </summary>
    public partial class VideoSearchDockPane : UserControl
    {
		public VideoSearchDockPane()
		{
			InitializeComponent();
		}

		private void DataGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Only a double click adds the result.
			if (e.ClickCount == 2)
			{
				if (sender is DataGrid grid)
				{
					if (grid.SelectedItem is Tuple<string, TimeSpan, TimeSpan> videoData)
					{
                        VideoSearchDockPaneViewModel.AddToCurrentMap(videoData);
					}
				}
			}
		}

		private void ResendScrollEvent(object sender, MouseWheelEventArgs e)
		{
			if (!e.Handled && sender is Control ctrl && ctrl.Parent is UIElement parent)
			{
				e.Handled = true;
				// The new event carries the same device, timestamp and delta, so the parent
				// scrolls by the same amount. Source stays the original control.
				parent.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = sender });
			}
		}
	}
}
