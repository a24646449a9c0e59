/*
 * Handles input in the presenter's overlay. Clicking a tile, or pressing Enter or Space on it,
 * selects that tile's page through the window's view model, and Escape in the tiled page view
 * hides that view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// Interaction logic for PresenterWindowOverlay.xaml
	/// </summary>
	internal partial class PresenterWindowOverlay : UserControl
	{
		public PresenterWindowOverlay()
		{
			InitializeComponent();
		}

		private void TileViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Marked handled before selecting the page, so the press goes no further than this
			// handler.
			e.Handled = true;
			this.PresentPage(sender as FrameworkElement);
		}

		private void TileViewItem_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!(this.DataContext is PresentingWindowViewModel))
				return;

			if (e.Key != Key.Enter && e.Key != Key.Space)
				return;

			e.Handled = true;
			this.PresentPage(sender as FrameworkElement);
		}

		private void PresentPage(FrameworkElement sender)
		{
			PresentationPageViewModel newPage = sender?.DataContext as PresentationPageViewModel;

			// Tiles whose data context is not a PresentationPageViewModel are ignored.
			if (newPage == null) return;

			(this.DataContext as PresentingWindowViewModel)?.SelectPage(newPage);
		}

		private void ListBoxItem_Selected(object sender, RoutedEventArgs e)
		{
			if (!(sender is ListBoxItem))
				return;

			var item = sender as ListBoxItem;
			// Gives keyboard focus to the newly selected item so key handling follows the
			// selection.
			item.Focus();
		}

		private void TiledPageView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!(this.DataContext is PresentingWindowViewModel vm))
				return;

			if (e.Key != Key.Escape)
				return;

			e.Handled = true;
			vm.ShowTiledPageView = false;
		}
	}
}
