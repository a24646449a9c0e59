/*
 * Gives a window a close handler and lets the user drag it with the left mouse button; DragMove
 * runs only while that button is pressed, because WPF throws otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
	internal class FloatingWindow : Window
    {
        #region Commands

        internal FloatingWindow()
        {
        }

		internal void OnClose(object sender, RoutedEventArgs e)
		{
			Close();
		}

		internal void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// Begin dragging the window
				DragMove();
			}
		}
		#endregion
    }
}
