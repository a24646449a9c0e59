/*
 * Dialog for choosing a point or polygon feature layer. On Loaded it fills the list through the
 * view model's Initialize. OK, Cancel or a double-click record the choice in the view model's
 * DialogResult before the window closes.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Indoors
{
	public partial class RepairDisconnectedCategoryView : MetroWindow
	{
		public RepairDisconnectedCategoryView()
		{
			InitializeComponent();
		}

		// Trigger the back end initialization when the UI loades
		private async void RepairDisconnectedCategoryView_Loaded(object sender, RoutedEventArgs e)
		{
			var repairDisconnected = this.DataContext as RepairDisconnectedCategoryViewModel;
			if (repairDisconnected != null)
			{
				// The window stays responsive while layers load, and the list fills when
				// Initialize completes.
				await repairDisconnected.Initialize();
			}
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			var repairDisconnected = this.DataContext as RepairDisconnectedCategoryViewModel;
			if (repairDisconnected != null)
			{
				// The result is stored on the view model rather than on the window, so the caller
				// reads it from there.
				repairDisconnected.DialogResult = true;
			}
			this.Close();
		}
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			var repairDisconnected = this.DataContext as RepairDisconnectedCategoryViewModel;
			if (repairDisconnected != null)
			{
				repairDisconnected.DialogResult = false;
			}
			this.Close();
		}

		private void LayersListBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			var repairDisconnected = this.DataContext as RepairDisconnectedCategoryViewModel;
			// A double-click accepts only once a layer is selected; otherwise the window stays
			// open.
			if (repairDisconnected != null && repairDisconnected.IsOKEnabled)
			{
				repairDisconnected.DialogResult = true;
				this.Close();
			}
		}
	}
}
