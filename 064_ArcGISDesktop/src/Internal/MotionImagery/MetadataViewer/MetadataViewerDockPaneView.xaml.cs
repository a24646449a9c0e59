/*
 * Code-behind for the metadata dock pane. Its one handler scrolls the ScrollViewer directly by the
 * wheel delta and marks the event handled, so nested controls do not take the wheel input.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer
{
    /// <summary>
    /// Interaction logic for MetadataViewerDockPaneView.xaml
    /// </summary>
    internal partial class MetadataViewerDockPaneView : UserControl
	{
		public MetadataViewerDockPaneView()
		{
			InitializeComponent();
		}

		private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (sender is ScrollViewer scrollViewer)
			{
				// Delta is positive when the wheel rolls away from the user, so subtracting it
				// scrolls up. For example, a delta of 120 lowers the offset by 120.
				scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
				e.Handled = true;
			}
		}
	}
}
