/*
 * Code-behind for a sync-result window whose buttons close it, drag it and toggle its size.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal partial class SyncResultView : MetroWindow
	{
		public SyncResultView()
		{
			InitializeComponent();
		}
		private void ButtonCloseOnClick(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void MoveButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove works only while the left button is held down, so other buttons are
			// filtered out.
			if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
				DragMove();
		}

		private void MoveButton_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double click on a normal window maximizes it. A maximized or minimized window
			// returns to normal.
			WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
		}
	}
}
