using System.Windows;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>The add OGC server connection dialog; the dialog manager finds it by its view model's name.</summary>
	internal partial class OGCConnectionView : Window
	{
		public OGCConnectionView()
		{
			InitializeComponent();
		}

		// PasswordBox.Password cannot be data-bound, so the value is copied to the view model.
		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			if (DataContext is OGCConnectionViewModel viewModel)
				viewModel.Password = passwordCtrl.Password;
		}

		private void OnOK(object sender, RoutedEventArgs e)
		{
			(DataContext as OGCConnectionViewModel)?.OnOK();
		}
	}
}
