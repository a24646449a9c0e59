/*
 * Code-behind for a user control that passes its Loaded event and a ribbon button click on to the
 * view model held in DataContext; both handlers do nothing when DataContext is not that view model
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
	/// <summary>
	/// Interaction logic for LocateRoutesAndMeasuresSplitView.xaml
	/// </summary>
	internal partial class LocateRoutesAndMeasuresSplitView : UserControl
	{
		public LocateRoutesAndMeasuresSplitView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read from DataContext on every access, so a replaced view model is picked up, and any
		/// other DataContext gives null instead of throwing.
		/// </summary>
		private LocateRoutesAndMeasuresSplitViewModel ViewModel => DataContext as LocateRoutesAndMeasuresSplitViewModel;

		private void LocateRoutesAndMeasuresSplitView_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel?.Loaded();
		}

		private async void OnButtonClicked(object sender, ExecuteRoutedEventArgs e)
		{
			if (ViewModel != null)
				await ViewModel.ToggleHighlights();
		}
	}
}
