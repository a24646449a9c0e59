/*
 * Code-behind for a WPF connection page that passes user input to an AGSConnectionViewModel taken
 * from DataContext. The password is copied into the view model when its box loses focus or Enter
 * is pressed, and the URL is processed at the same two moments. A password-clear event, subscribed
 * in the constructor, empties the box, and Dispose or the finalizer unsubscribes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Catalog.ServerConnections.Events;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// Interaction logic for AGSConnectionGeneralPage.xaml
	/// </summary>
	internal partial class AGSConnectionGeneralPage : ServerConnectionViewBase
	{
		/// <summary>
		/// Makes the unsubscribe run once, whether Dispose or the finalizer gets there first.
		/// </summary>
		private bool _disposed;

		public AGSConnectionGeneralPage()
		{
			InitializeComponent();
			PasswordToBeClearedEvent.Subscribe(OnClearPassword, false);
		}

		~AGSConnectionGeneralPage()
		{
			// Finalizer calls Dispose(false)
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				PasswordToBeClearedEvent.Unsubscribe(OnClearPassword);
				_disposed = true;
			}
		}

		private void OnClearPassword(PasswordToBeClearedEventArgs obj)
		{
			// Only the on-screen box is emptied; the view model's Password is left unchanged here.
			passwordCtrl.Password = string.Empty;
		}

		protected void PasswordLostFocus(object sender, RoutedEventArgs e)
		{
			var viewModel = this.DataContext as AGSConnectionViewModel;
			if (viewModel != null)
			{
				// PasswordBox.Password is not bindable, so the value is copied by hand.
				viewModel.Password = passwordCtrl.Password;
			}
		}

		private void OnPasswordKeyDown(object sender, KeyEventArgs e)
		{
			// Enter commits the password without leaving the box; other keys are ignored.
			if (e.Key == Key.Enter)
			{
				var viewModel = DataContext as AGSConnectionViewModel;
				if (viewModel != null)
				{
					viewModel.Password = passwordCtrl.Password;
				}
			}
		}

		protected void OnUrlLostFocus(object sender, RoutedEventArgs e)
		{
			var viewModel = this.DataContext as AGSConnectionViewModel;
			if (viewModel != null)
			{
				viewModel.OnUrlLostFocus();
			}
		}

		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			// Enter triggers the same URL handling as losing focus.
			if (e.Key == Key.Enter)
			{
				var viewModel = this.DataContext as AGSConnectionViewModel;
				if (viewModel != null)
				{
					viewModel.OnUrlLostFocus();
				}
			}
		}
	}
}
