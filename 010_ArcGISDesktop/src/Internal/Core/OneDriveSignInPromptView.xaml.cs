/*
 * Code-behind for a sign-in prompt window that suppresses the mouse wait cursor while the window
 * is open, creating the suppressor on Loaded and disposing of it on Closed.
 */
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Interaction logic for OneDriveSignInPromptView.xaml
	/// </summary>
	internal partial class OneDriveSignInPromptView
	{
		/// <summary>
		/// Exists only between the window's Loaded and Closed events.
		/// </summary>
		private DisableMouseWaitCursor _antiWaitCursor;

		public OneDriveSignInPromptView()
		{
			InitializeComponent();
		}

		private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			_antiWaitCursor = new DisableMouseWaitCursor();
		}

		private void MetroWindow_Closed(object sender, EventArgs e)
		{
			_antiWaitCursor.Dispose();
			_antiWaitCursor = null;
		}
	}
}
