/*
 * Code-behind for the traffic data service dialog window: it loads the XAML and copies each
 * password change into the view model.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Interaction logic for ConfigureTrafficDataServiceView.xaml
	/// </summary>
	public sealed partial class ConfigureTrafficDataServiceView : MetroWindow
	{
		public ConfigureTrafficDataServiceView()
		{
			InitializeComponent();
		}

		private void passwordCtrl_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
		{
			var vm = DataContext as ConfigureTrafficDataServiceViewModel;
			if (vm == null)
				return;

			// The view model is taken from DataContext, so this copies the box's SecurePassword on
			// every change; the copy is skipped if no such view model is set.
			vm.Password = ((System.Windows.Controls.PasswordBox)sender).SecurePassword;
		}
	}
}
