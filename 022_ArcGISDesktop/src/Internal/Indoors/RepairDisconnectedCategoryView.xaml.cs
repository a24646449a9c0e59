/*
 * Code-behind for the repair dialog window that forwards its events to a
 * RepairDisconnectedCategoryViewModel found in DataContext. On load, the view model's layer list
 * is filled. OK, Cancel and double-click write DialogResult before the window closes. If
 * DataContext is another type, the buttons still close the window but record no result.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Indoors
{
	/// <summary>
	/// Interaction logic for RepairDisconnectedCategoryView.xaml
	/// </summary>
	public partial class RepairDisconnectedCategoryView : MetroWindow
	{
		public RepairDisconnectedCategoryView()
		{
			InitializeComponent();
		}

		private void RepairDisconnectedCategoryView_Loaded(object sender, RoutedEventArgs e)
		{
			var viewModel = this.DataContext as RepairDisconnectedCategoryViewModel;

			if (viewModel != null)
			{
				viewModel.Initialize();
			}
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			var viewModel = this.DataContext as RepairDisconnectedCategoryViewModel;

			if (viewModel != null)
			{
				viewModel.DialogResult = true;
			}

			this.Close();
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			var viewModel = this.DataContext as RepairDisconnectedCategoryViewModel;

			if (viewModel != null)
			{
				viewModel.DialogResult = false;
			}

			this.Close();
		}

		/// <summary>
		/// Double-click accepts only when IsOKEnabled is true, which means a layer with a non-empty
		/// URI is selected. Otherwise the window stays open.
		/// </summary>
		private void LayersListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var viewModel = this.DataContext as RepairDisconnectedCategoryViewModel;
			if (viewModel != null)
			{
				if (viewModel.IsOKEnabled)
				{
					viewModel.DialogResult = true;
					this.Close();
				}
			}
		}
	}

}
