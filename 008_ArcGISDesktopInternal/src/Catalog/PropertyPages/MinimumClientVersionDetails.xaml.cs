/*
 * Shows a window that closes on Escape. When the current view model raises DataLoaded, the window
 * locks its minimum height to the content-fitted height and then lets the column stretch. The
 * DataContextChanged handler moves the DataLoaded subscription from the old view model to the new
 * one, so only the current view model drives this layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	/// <summary>
	/// Interaction logic for MinimumClientVersionDetails.xaml
	/// </summary>
	internal partial class MinimumClientVersionDetailsView : MetroWindow
	{
		public MinimumClientVersionDetailsView()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				e.Handled = true;
				Close();
			}
		}

		private void OnDataLoaded(object sender, System.EventArgs e)
		{
			// Forces a layout pass first, so ActualHeight reflects the loaded data before it
			// becomes the floor for resizing.
			UpdateLayout();
			MinHeight = ActualHeight;
			SizeToContent = SizeToContent.Manual;

			// This is queued at Loaded priority so it runs after the pending layout and render
			// work, once the column has been sized to its content.
			Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (System.Action)(() => FunctionalityColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star)));
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is MinimumClientVersionDetailsViewModel oldViewModel)
			{
				oldViewModel.DataLoaded -= OnDataLoaded;
			}

			if (e.NewValue is MinimumClientVersionDetailsViewModel newViewModel)
			{
				newViewModel.DataLoaded += OnDataLoaded;
			}
		}
	}
}
