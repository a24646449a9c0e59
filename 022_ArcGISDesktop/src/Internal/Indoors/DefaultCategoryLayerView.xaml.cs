/*
 * Debounces the layer list box's selection so that a layer is applied only after the selection has
 * stayed unchanged for half a second. Each selection change stores the item in the view model's
 * HoldSelectedItem and restarts a DispatcherTimer. When the timer ticks, the held item is applied
 * as SelectedLayer on a QueuedTask, and SelectedLayerChanged is awaited. The tick handler is
 * attached on Loaded and detached on Unloaded. While layers are reloading, a new selection is
 * undone instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal partial class DefaultCategoryLayerView : UserControl
	{
		private DispatcherTimer _selectionChangedTimer;

		public DefaultCategoryLayerView()
		{
			InitializeComponent();
			// The 500 ms interval is the quiet time after the last selection change before that
			// selection is applied.
			_selectionChangedTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 500) };
		}

		private void DefineNameView_Loaded(object sender, RoutedEventArgs e)
		{
			_selectionChangedTimer.Tick += _selectionChangedTimer_Tick;
		}

		private void DefineNameView_Unloaded(object sender, RoutedEventArgs e)
		{
			_selectionChangedTimer.Stop();
			_selectionChangedTimer.Tick -= _selectionChangedTimer_Tick;
		}

		private async void _selectionChangedTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the timer fire once per burst of selections rather than every
			// 500 ms.
			_selectionChangedTimer.Stop();

			DefaultCategoryLayerViewModel viewModel = DataContext as DefaultCategoryLayerViewModel;
			if (viewModel != null && viewModel.HoldSelectedItem != null)
			{
				// If the view model is not yet initialized, nothing is applied. A held item that
				// is not a CategoryLayer is also ignored.
				await QueuedTask.Run(async () =>
				{
					if (!viewModel.IsInitialized)
						return false;

					CategoryLayer currentcategory = viewModel.HoldSelectedItem as CategoryLayer;
					if (currentcategory != null)
					{
						viewModel.SelectedLayer = currentcategory;
						await viewModel.SelectedLayerChanged();
					}
					return true;
				});
			}
		}

		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			DefaultCategoryLayerViewModel viewModel = base.DataContext as DefaultCategoryLayerViewModel;
			if (viewModel == null)
				return;

			ListBox layers = sender as ListBox;
			if ((layers != null) && (layers.SelectedItem != null))
			{
				if (viewModel.IsReloadingLayers)
				{
					// While layers reload, the new selection is undone through the list box's
					// non-public selected container; it is taken to be a ListBoxItem and is
					// skipped when it is missing or not realized.
					ListBoxItem listBoxItem = typeof(ListBox).GetProperty("SelectedContainer",
						System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(layers, null) as ListBoxItem;
					if (listBoxItem != null)
						listBoxItem.IsSelected = false;
					e.Handled = true;
				}
				else
				{
					viewModel.HoldSelectedItem = layers.SelectedItem;
					// Stop then Start restarts the countdown. For example, three selections within
					// 500 ms cause only the last to be applied, 500 ms after it was made.
					_selectionChangedTimer.Stop();
					_selectionChangedTimer.Start();
				}
			}
		}
	}
}
