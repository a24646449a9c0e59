/*
 * Handles drag-and-drop and mouse and keyboard input for a geoprocessing page whose tree shows
 * tools and favorites. A drag carries a tool either as a "gp_toolinfo" payload or as a framework
 * drag array whose first element is a GeoprocessingProjectItem. DragOver allows a Move only over a
 * row in the project or user favorites, and Drop adds the tool to that list if it is missing, then
 * moves it to the target row. Tree item handlers expand nodes and open executable tools through
 * try_execute.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DragDropEffects = System.Windows.DragDropEffects;
using ToolInfo = ArcGIS.Desktop.GeoProcessing.ToolInfo;

namespace ArcGIS.Desktop.GeoProcessing {
	/// <summary>
	/// Interaction logic for MainPageView.xaml
	/// </summary>
	internal partial class MainPageView : UserControl {

		/// <summary>
		/// Walks up the visual tree and tests the starting object itself first; returns null when
		/// the root is passed without finding a T.
		/// </summary>
		private static T FindAnchestor<T>(DependencyObject current)
			where T : DependencyObject {
			do {
				if (current is T) {
					return (T)current;
				}

				current = VisualTreeHelper.GetParent(current);
			} while (current != null);
			return null;
		}

		private void lb_DragOver(object sender, DragEventArgs e) {

			bool _isGP = false;

			if (e.Data.GetDataPresent("gp_toolinfo")) {
				_isGP = true;
			} else if (e.Data.GetDataPresent("ArcGIS.Desktop.Framework.DragDrop")) {
				object[] dragInfo = (e.Data.GetData("ArcGIS.Desktop.Framework.DragDrop") as object[]);

				_isGP = (dragInfo != null) && (dragInfo[0] is GeoprocessingProjectItem);
			}

			// Effects start as None, so unknown data or a non-favorite row gets the no-drop
			// cursor; Handled stops other drag handling.
			e.Handled = true;
			e.Effects = DragDropEffects.None;

			if (_isGP) {

				// The target row is taken from the DataContext of the element under the pointer,
				// not from the sender.
				FavoritesToolInfoViewModel item = ((e.OriginalSource as FrameworkElement).DataContext as FavoritesToolInfoViewModel);

				if (item != null) {

					if (item.IsFavorite || item.IsMyFavorite) {

						e.Effects = DragDropEffects.Move;
					}
				}
			}
		}

		private void lb_Drop(object sender, DragEventArgs e) {			

			ToolInfo dragItem = null;

			if (e.Data.GetDataPresent("gp_toolinfo")) {
				// A "gp_toolinfo" payload of any other type becomes null here, and the drop then
				// does nothing.
				dragItem = e.Data.GetData("gp_toolinfo") as FavoritesToolInfoViewModel;
			} else if (e.Data.GetDataPresent("ArcGIS.Desktop.Framework.DragDrop")) {
				var dragInfo = e.Data.GetData("ArcGIS.Desktop.Framework.DragDrop") as object[];
				// Only the first element of the drag array is read.
				var pitem = dragInfo?[0] as GeoprocessingProjectItem;
				//accept if executable; this may be a batch item
				if (pitem != null && pitem.ToolInfo.IsExecutable) {
					dragItem = pitem.ToolInfo;
				}
			}

			FavoritesToolInfoViewModel dropItem = ((e.OriginalSource as FrameworkElement).DataContext as FavoritesToolInfoViewModel);

			if( dropItem != null && dragItem != null ) {

				if (dropItem.IsFavorite) {
					
					var pfavorites = GeoprocessingModule.ProjectFavorites;
					// When the tool is not yet listed, dragItem is replaced by the entry that
					// addItem returns, so the IndexOf call below finds the stored instance; a null
					// result ends the drop.
					if (pfavorites.isIn(dragItem) == false) {

						//not in favorites, add it!
						dragItem = pfavorites.addItem(dragItem.Node) as ToolInfo;

						if (dragItem == null) {
							return;
						}
					}

					var idxDrag = pfavorites.Items.IndexOf(dragItem);
					var idxDrop = pfavorites.Items.IndexOf(dropItem);

					// The dragged entry takes the drop row's index; for example, an entry at 4
					// dropped on row 1 moves to 1 and rows 1 to 3 shift down.
					pfavorites.Move(idxDrag, idxDrop);

				} else if (dropItem.IsMyFavorite) {

					var ufavorites = GeoprocessingModule.UserFavorites;
					if (ufavorites.isIn(dragItem) == false) {

						//not in favorites, add it!
						dragItem = ufavorites.addItem(dragItem.Node) as ToolInfo;

						if (dragItem == null) {
							return;
						}
					}

					var idxDrag = ufavorites.Items.IndexOf(dragItem);
					var idxDrop = ufavorites.Items.IndexOf(dropItem);

					ufavorites.Move(idxDrag, idxDrop);
					// In this handler only the user list is written with SaveXml.
					ufavorites.SaveXml();
				}
			};
		}

		public MainPageView() {
			InitializeComponent();

			// Set after InitializeComponent so the XAML bindings resolve against this view model.
			DataContext = new MainPageViewModel();
		}

		/// <summary>
		/// Returns true only when the header is an executable ToolInfoViewModel, which is then
		/// opened.
		/// </summary>
		private static bool try_execute(System.Windows.Controls.TreeViewItem tvi) {
			ToolInfoViewModel tivm = (tvi?.Header as ToolInfoViewModel);
			if (tivm != null) {
				if (tivm.IsExecutable) {
					SystemItems.doClickOpen(tivm);
					return true;
				}
			}

			return false;
		}

		private void treeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			// we are going to handle this...

			e.Handled = true;

			TreeViewItem tvi = sender as TreeViewItem;
			if (tvi != null) {
				// need to toggle...

				tvi.IsExpanded = !tvi.IsExpanded;

				try_execute(tvi);
			}
		}

		private void treeViewItem_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e) {
			TreeViewItem treeViewItem = sender as TreeViewItem;
			// Right-click selects the item first so later handlers, such as a context menu, act on
			// it; the event keeps routing.
			if (treeViewItem != null && !treeViewItem.IsSelected) {
				treeViewItem.IsSelected = true;
				e.Handled = false;
			}
		}

		private void treeViewItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
			e.Handled = false;

			if (e.Key == Key.Enter) {
				TreeViewItem tvi = sender as TreeViewItem;
				if (tvi != null) {
					// Enter counts as handled only if a tool opened; otherwise the TreeView's own
					// key handling runs.
					e.Handled = try_execute(tvi);
				}
			}
		}

		private void treeViewItem_Selected(object sender, RoutedEventArgs e) {
			System.Windows.Controls.TreeViewItem tvi = e.OriginalSource as System.Windows.Controls.TreeViewItem;

			if ((tvi != null) && (tvi.DataContext is ToolInfoViewModel)) {
				ToolInfoViewModel vm = (tvi.DataContext as ToolInfoViewModel);

				if (vm != null) {
					// Scrolls into view only when the view model also reports the item as
					// selected.
					if (vm.IsSelected) {
						tvi.BringIntoView();
					}
				}
			}

			e.Handled = false;
		}
		public class SimpleCircleAdorner : Adorner {
			public SimpleCircleAdorner(UIElement adornedElement) : base(adornedElement) {

			}

			protected override void OnRender(DrawingContext drawingContext) {
				// The rectangle starts at the origin and takes the element's render size, so its
				// corners are the element's corners.
				Rect adornedElementRect = new Rect(this.AdornedElement.RenderSize);

				// Some arbitrary drawing implements.
				SolidColorBrush renderBrush = new SolidColorBrush(Colors.Green);
				renderBrush.Opacity = 0.2;

				Pen renderPen = new Pen(new SolidColorBrush(Colors.Navy), 1.5);
				double renderRadius = 5.0;

				// Just draw a circle at each corner.
				drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.TopLeft, renderRadius, renderRadius);
				drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.TopRight, renderRadius, renderRadius);
				drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.BottomLeft, renderRadius, renderRadius);
				drawingContext.DrawEllipse(renderBrush, renderPen, adornedElementRect.BottomRight, renderRadius, renderRadius);
			}
		}
	}
}
