using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
	/// <summary>
	/// Interaction logic for ReclassifierView.xaml
	/// </summary>
	internal partial class ReclassifierView : UserControl
	{
		public ReclassifierView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Triggered when the edit log item row header is double clicked. Fires the zoom to extent.
		/// </summary>
		private async void OnDgRowHeaderDoubleClicked(object sender, RoutedEventArgs e)
		{
			// Attached through the grid's RowHeaderStyle, so the sender is the clicked header.
			if (sender is not DataGridRowHeader rowHeader)
				return;

			if(DataContext is not ReclassifierViewModel viewModel)
				return;

			// A row header inherits its row's DataContext, so this passes the edit log item that
			// was double-clicked.
			await viewModel.ZoomToEditsLogItemAsync(rowHeader.DataContext);

			e.Handled = true;
		}
	}
}
