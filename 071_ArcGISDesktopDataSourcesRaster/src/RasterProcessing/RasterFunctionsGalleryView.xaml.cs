using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// Interaction logic for RasterFunctionsGalleryView.xaml
  /// </summary>
  internal partial class RasterFunctionsGalleryView : UserControl
	{
		public RasterFunctionsGalleryView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// On Load of the control we restore the last scroll position and, unless a function item is
		/// selected, we focus on the search box so that user can search any function(s)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Gallery_Loaded(object sender, RoutedEventArgs e)
		{
			var viewModel = base.DataContext as RasterFunctionsGalleryViewModel;
			bool hasSelectedItem = false;
			if (viewModel != null)
			{
				// scroll to last scroll bar position as we reopen gallery
				this.scrollbar.ScrollToVerticalOffset(viewModel.ContentsProviderParent.ScrollBarPosition);
				hasSelectedItem = viewModel.SelectedItem != null;
			}
			// A selected item keeps focus so the search box does not take it from the current
			// selection.
			if (this.searchTextBox != null && !hasSelectedItem)
			{
				System.Windows.Input.Keyboard.Focus(this.searchTextBox);
			}
		}

		private void scrollbar_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			var scrollViewer = sender as ScrollViewer;

			// Before load, layout can raise ScrollChanged with a zero offset; skipping it keeps
			// the saved position from being overwritten before Gallery_Loaded restores it.
			if (scrollViewer != null && this.IsLoaded)
			{
				var vm = scrollViewer.DataContext as RasterFunctionsGalleryViewModel;
				if (vm != null)
				{
					var host = vm.ContentsProviderParent;
					if (host != null)
						host.ScrollBarPosition = e.VerticalOffset;
				}
			}
		}

		/// <summary>
		/// Triggers FunctionEditorMode when user presses the left or right "CTRL" key
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Gallery_KeyDown(object sender, KeyEventArgs e)
		{
			var vm = base.DataContext as RasterFunctionsGalleryViewModel;
			if (vm != null)
			{
				// Only Ctrl is marked handled; all other keys still reach the search box and the
				// items.
				if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
				{
					vm.ToggleFxEditorMode(true);
					e.Handled = true;
				}
			}
		}

		private void Gallery_KeyUp(object sender, KeyEventArgs e)
		{
			var vm = base.DataContext as RasterFunctionsGalleryViewModel;
			if (vm != null)
			{
				if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
				{
					vm.ToggleFxEditorMode(false);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// RasterFunctionEditor mode can be set to false when user clicks on any of the menu in the dialog.
		/// In such cases we need to toggle the mode back to Gallery unless user is still holding down the
		/// "CTRL" key.
		/// We invoke the back to gallery mode through the viewmodel ToggleFxEditorMode
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Gallery_GotFocus(object sender, RoutedEventArgs e)
		{
			// GotFocus bubbles up from child elements, so this runs whenever any part of the
			// gallery receives focus, not only the control itself.
			if (sender is UIElement)
			{
				var viewModel = base.DataContext as RasterFunctionsGalleryViewModel;
				// Leave editor mode only when Ctrl is no longer down and the view is still in
				// FunctionEditor; otherwise a focus change while Ctrl is held would switch back to
				// the gallery early.
				if (viewModel != null && !RFxEditorUtils.IsCtrlKeyPressed() &&
					viewModel.ViewMode == esriRasterFunctionGalleryViewMode.FunctionEditor)
				{
					viewModel.ToggleFxEditorMode(false);
					e.Handled = true;
				}
			}
		}
	}
}
