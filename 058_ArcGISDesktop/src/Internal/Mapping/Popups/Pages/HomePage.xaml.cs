/*
 * Code-behind for a WPF page that lays popup items out on a grid and handles three pointer
 * gestures: selecting items, dragging an item or a new item-type preset onto other items, and
 * dragging a shared top or bottom edge to resize rows. Hit testing maps pointer positions to item
 * view models, and FindVisualItem maps a view model back to its button. Each button's "_outerGrid"
 * and "_innerGrid" template parts define a margin band that separates edge, insert and replace
 * zones. Drag state lives in _dragDropHandler and edge-resize state in _popupGridSnapVM: mouse
 * moves arm a mode, mouse-down starts it, and mouse-up or drop commits it through
 * HomePageViewModel and resets. Keyboard handlers add select-all, edit, delete and focus-driven
 * selection.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// Interaction logic for HomePage.xaml
	/// </summary>
	public partial class HomePage : UserControl
	{
		#region Fields

		/// <summary>
		/// Holds the drag source, which is either an item view model or a PopupItemTypePreset, plus
		/// the items highlighted as drop targets, the target row and the drop state;
		/// ResetDragDropHandler is where highlights are cleared wholesale.
		/// </summary>
		private DragDropHelper<object, List<IPageItemViewModel>> _dragDropHandler = new DragDropHelper<object, List<IPageItemViewModel>>();
		/// <summary>
		/// Edge-snap state shared across the gesture: hover arms it, mouse-down calls StartSnap,
		/// moves during a snap update it, and mouse-up commits it. It is also the DataContext of
		/// _snapCanvas.
		/// </summary>
		private PopupGridSnapViewModel _popupGridSnapVM = new PopupGridSnapViewModel();

		/// <summary>
		/// Set false while the split button's popup is open so the item-type presets do not start
		/// drags, and restored when the popup closes.
		/// </summary>
		private bool CanDragDrop = true;

		#endregion

		#region Constructors

		public HomePage()
		{
			this.InitializeComponent();
			// Only the snap canvas gets the snap view model; the rest of the page keeps its
			// inherited DataContext, which the handlers cast to HomePageViewModel.
			_snapCanvas.DataContext = _popupGridSnapVM;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns the view model of the first visual under pt (in _popupItemList coordinates)
		/// whose DataContext is an IPageItemViewModel, or null when none is hit. Because it reads
		/// the DataContext of any visual hit, a point in an item's margin band still resolves to
		/// that item.
		/// </summary>
		private IPageItemViewModel IdentifyElement(Point pt)
		{
			IPageItemViewModel element = null;

			// Hit test with current mouse position
			VisualTreeHelper.HitTest(_popupItemList, null, result =>
			{
				// Since hit test works on visual layer across multiple items, 
				// we manually access the visual element under cursor
				element = (result.VisualHit as FrameworkElement)?.DataContext as IPageItemViewModel;

				// If an item is found, stop the hit test sequence
				if (element != null)
					return HitTestResultBehavior.Stop;

				// Continue hit test and locate items, until all the element are located
				return HitTestResultBehavior.Continue;
			}, new PointHitTestParameters(pt));
			return element;
		}

		/// <summary>
		/// Utility function to search for ItemsControl's Containers for specific item.
		/// </summary>
		/// <param name="dataContext">The ViewModel</param>
		/// <returns>DependencyObject as a button</returns>
		private Button FindVisualItem(IPageItemViewModel dataContext)
		{
			// Walks every item container in order and matches on the button's DataContext by
			// reference. Items whose container is not generated (null) or has no template are
			// skipped, so an item that is not currently realized yields null. An exception during
			// the walk also yields null, so callers treat null as "no visible button".
			try
			{
				int count = _popupItemList.Items.Count;
				for (int i = 0; i < count; i++)
				{
					var contentPresenter = (ContentPresenter)_popupItemList.ItemContainerGenerator.ContainerFromItem(_popupItemList.Items[i]);
					if (contentPresenter is null || contentPresenter.ContentTemplate is null)
						continue;

					// The button is named "_popupElementButton" inside the item template, so
					// FindName has to be scoped to the presenter that owns that template instance.
					var button = contentPresenter.ContentTemplate.FindName("_popupElementButton", contentPresenter) as Button;
					if ((button?.DataContext as IPageItemViewModel) == dataContext)
						return button;
				}
			}

			catch (Exception)
			{
				return null;
			}

			return null;
		}

		/// <summary>
		/// Test if the mouse is near one of the 4 edges of an ItemControl.
		/// If it's near an edge, return the direction of the edge, and it's EdgeIndex
		/// </summary>
		private (bool, double, double, int, EdgeType) SnapEdgeExact(MouseEventArgs e, bool isVerticalSnapping, Button elementButton, bool ignoreBoundary = false)
		{
			// The tuple is (hit, start position of the edge in list coordinates, edge length, grid
			// edge index from CellExtent, edge type); a miss returns NaNs and index -1. Unless
			// ignoreBoundary is set, only points inside the inner grid that lie within
			// SnapTolerance of an edge count. Vertical snapping tests Top before Bottom, so Top
			// wins when both are within tolerance. Example: with SnapTolerance at 3 and an inner
			// height of 40, Y = 38 returns CellExtent.Bottom with EdgeType.Bottom.
			EdgeType type = EdgeType.Top;

			var itemModel = elementButton?.DataContext as IPageItemViewModel;

			if (itemModel == null)
				return (false, double.NaN, double.NaN, -1, type);

			var outerElement = Utilities.FindChild(elementButton, "_outerGrid") as FrameworkElement;
			var innerElement = Utilities.FindChild(elementButton, "_innerGrid") as FrameworkElement;

			if (outerElement is null || innerElement is null)
				return (false, double.NaN, double.NaN, -1, type);

			// Measured relative to the inner grid, so 0 and ActualWidth/ActualHeight are the
			// visible item's edges and not the edges of the margin band.
			var mousePt = e.GetPosition(innerElement);

			if (!ignoreBoundary && (mousePt.X < 0 || mousePt.Y < 0 || mousePt.X > innerElement.ActualWidth || mousePt.Y > innerElement.ActualHeight))
				return (false, double.NaN, double.NaN, -1, type);


			var snapLeft = Math.Abs(mousePt.X - 0) <= PopupGridSnapViewModel.SnapTolerance;
			var snapRight = Math.Abs(mousePt.X - innerElement.ActualWidth) <= PopupGridSnapViewModel.SnapTolerance;

			var snapTop = Math.Abs(mousePt.Y - 0) <= PopupGridSnapViewModel.SnapTolerance;
			var snapBottom = Math.Abs(mousePt.Y - innerElement.ActualHeight) <= PopupGridSnapViewModel.SnapTolerance;

			// Converted to _popupItemList coordinates, the same space as the
			// e.GetPosition(_popupItemList) values the callers compare against.
			var topLeftPt = innerElement.TransformToAncestor(_popupItemList).Transform(new Point(0, 0));
			var bottomRightPt = innerElement.TransformToAncestor(_popupItemList).Transform(new Point(innerElement.ActualWidth, this.ActualHeight));

			// Horizontal snapping reports a Y start and the item's height, a line on the left or
			// right side. Vertical snapping reports an X start and the width, a line on the top or
			// bottom.
			if (!isVerticalSnapping)
			{
				if (snapLeft)
					return (true, topLeftPt.Y, innerElement.ActualHeight, itemModel.CellExtent.Left, EdgeType.Left);
				if (snapRight)
					return (true, bottomRightPt.Y, innerElement.ActualHeight, itemModel.CellExtent.Right, EdgeType.Right);
			}

			else
			{
				if (snapTop)
					return (true, topLeftPt.X, innerElement.ActualWidth, itemModel.CellExtent.Top, EdgeType.Top);
				if (snapBottom)
					return (true, topLeftPt.X, innerElement.ActualWidth, itemModel.CellExtent.Bottom, EdgeType.Bottom);
			}

			return (false, double.NaN, double.NaN, -1, type);
		}

		/// <summary>
		/// Test if an element relative to the popup list
		/// </summary>
		private (bool, double, double, int, EdgeType) SnapEdge(MouseEventArgs e, bool isVerticalSnapping, Button elementButton)
		{
			// Returns the same tuple as SnapEdgeExact, but it measures against the outer grid and
			// accepts the margin band around the inner grid plus the tolerance beyond it. It also
			// has no boundary rejection, so the pointer can be in the gap between two items, or
			// outside this item, and still hit the edge. SnapElements uses it while a snap is in
			// progress.
			EdgeType type = EdgeType.Top;

			var itemModel = elementButton?.DataContext as IPageItemViewModel;

			if (itemModel == null)
				return (false, double.NaN, double.NaN, -1, type);

			var outerElement = Utilities.FindChild(elementButton, "_outerGrid") as FrameworkElement;
			var innerElement = Utilities.FindChild(elementButton, "_innerGrid") as FrameworkElement;

			if (outerElement is null || innerElement is null)
				return (false, double.NaN, double.NaN, -1, type);

			var mousePt = e.GetPosition(outerElement);
			var tolerance = PopupGridSnapViewModel.SnapTolerance;
			var spaceX = (outerElement.ActualHeight - innerElement.ActualHeight) / 2;
			var snapLeft = mousePt.X >= -spaceX && mousePt.X <= spaceX + tolerance;
			var snapRight = mousePt.X >= outerElement.ActualWidth && mousePt.X <= outerElement.ActualWidth + spaceX + tolerance;

			// The band is half the difference between outer and inner heights. Example: outer 50
			// and inner 40 give 5, so the top zone covers Y from -5 to 5 + tolerance.
			var spaceY = (outerElement.ActualHeight - innerElement.ActualHeight) / 2;
			var snapTop = mousePt.Y >= -spaceY && mousePt.Y <= spaceY + tolerance;
			// The bottom zone runs from the outer height minus the band to the outer height plus
			// the band and the tolerance; with outer 50 and inner 40 that is 45 to 55 + tolerance.
			var snapBottom = mousePt.Y >= outerElement.ActualHeight - spaceY && mousePt.Y <= outerElement.ActualHeight + spaceY + tolerance;


			var topLeftPt = innerElement.TransformToAncestor(_popupItemList).Transform(new Point(0, 0));
			var bottomRightPt = innerElement.TransformToAncestor(_popupItemList).Transform(new Point(innerElement.ActualWidth, this.ActualHeight));

			if (!isVerticalSnapping)
			{
				if (snapLeft)
					return (true, topLeftPt.Y, innerElement.ActualHeight, itemModel.CellExtent.Left, EdgeType.Left);
				if (snapRight)
					return (true, bottomRightPt.Y, innerElement.ActualHeight, itemModel.CellExtent.Right, EdgeType.Right);
			}

			else
			{
				if (snapTop)
					return (true, topLeftPt.X, innerElement.ActualWidth, itemModel.CellExtent.Top, EdgeType.Top);
				if (snapBottom)
					return (true, topLeftPt.X, innerElement.ActualWidth, itemModel.CellExtent.Bottom, EdgeType.Bottom);
			}

			return (false, double.NaN, double.NaN, -1, type);
		}

		/// <summary>
		/// Returns the item's inner rectangle in _popupItemList coordinates, shifted by 2 and
		/// shrunk by 1 in each dimension with a floor of 0. Example: an inner grid at (10,20) sized
		/// 100x40 gives Rect(12,22,99,39). An item with no realized button or template parts gives
		/// an empty Rect, which callers detect by a width or height under 1.
		/// </summary>
		private System.Windows.Rect GetElementExtent(MouseEventArgs e, IPageItemViewModel element)
		{
			var rect = new System.Windows.Rect();

			var elementButton = FindVisualItem(element);

			if (elementButton is not null)
			{
				var outerElement = Utilities.FindChild(elementButton, "_outerGrid") as FrameworkElement;
				var innerElement = Utilities.FindChild(elementButton, "_innerGrid") as FrameworkElement;

				if (outerElement != null && innerElement != null)
				{
					var topLeftPt = innerElement.TransformToAncestor(_popupItemList).Transform(new Point(0, 0));
					var width = double.Max(innerElement.ActualWidth - 1, 0);
					var height = double.Max(innerElement.ActualHeight - 1, 0);
					return new System.Windows.Rect(topLeftPt.X + 2, topLeftPt.Y + 2, width, height);
				}
			}

			return rect;
		}

		/// <summary>
		/// Finds how far the element's top edge (vertical) or left edge (horizontal) may move
		/// toward the start of the grid. The neighbours that sit exactly on that edge must together
		/// span exactly the element's range; otherwise false is returned. The bound is the largest
		/// start index and pixel start among those neighbours. Example: an element at rows 2..4 and
		/// columns 0..2 with neighbours A (rows 0..2, columns 0..1) and B (rows 1..2, columns 1..2)
		/// gives EdgeIndex 1.
		/// </summary>
		private (bool, SnapBound) GetLowerBound(MouseEventArgs e, IPageItemViewModel element, bool isVerticalSnapping = true)
		{
			var bound = new SnapBound { EdgeIndex = 0, EdgePosition = 0 };
			var pageVM = this.DataContext as HomePageViewModel;

			if (element == null || pageVM == null)
				return (false, bound);

			// When the CellExtent value checked here is 0, the zeroed bound is returned as found
			// without looking for neighbours.
			if ((isVerticalSnapping && element.CellExtent.Bottom == 0) || (!isVerticalSnapping && element.CellExtent.Left == 0))
				return (true, bound);


			double edgePosition = 0;
			int edgeIndex = 0;

			if (isVerticalSnapping)
			{
				var items = pageVM.PopupItems.Where(item =>
					item.CellExtent.Bottom == element.CellExtent.Top &&
					(item.CellExtent.Left >= element.CellExtent.Left && item.CellExtent.Right <= element.CellExtent.Right));

				// With no neighbour on that edge there is nothing to share the edge with, so the
				// edge cannot move.
				if (items.Count() == 0)
					return (false, bound);

				items = items.OrderBy(item => item.Column);

				// The neighbours must begin at the element's first column and end at its last.
				// Partial coverage fails.
				if (items.First().CellExtent.Left != element.CellExtent.Left ||
					items.Last().CellExtent.Right != element.CellExtent.Right)
					return (false, bound);

				// Taking the latest-starting neighbour stops the edge before it would shrink any
				// neighbour to zero size.
				foreach (var item in items)
				{
					var rect = GetElementExtent(e, item);
					edgePosition = Math.Max(edgePosition, rect.Top);
					edgeIndex = Math.Max(edgeIndex, item.CellExtent.Top);
				}
			}

			else
			{
				var items = pageVM.PopupItems.Where(item =>
					item.CellExtent.Right == element.CellExtent.Left &&
					(item.CellExtent.Top >= element.CellExtent.Top && item.CellExtent.Bottom <= element.CellExtent.Bottom));

				if (items.Count() == 0)
					return (false, bound);

				items = items.OrderBy(item => item.Row);

				if (items.First().CellExtent.Top != element.CellExtent.Top ||
					items.Last().CellExtent.Bottom != element.CellExtent.Bottom)
					return (false, bound);

				foreach (var item in items)
				{
					var rect = GetElementExtent(e, item);
					edgePosition = Math.Max(edgePosition, rect.Left);
					edgeIndex = Math.Max(edgeIndex, item.CellExtent.Left);
				}
			}

			bound.EdgePosition = edgePosition;
			bound.EdgeIndex = edgeIndex;

			return (true, bound);
		}

		/// <summary>
		/// Mirrors GetLowerBound for the bottom (vertical) or right (horizontal) edge. Neighbours
		/// whose start lies on the element's far edge must exactly span its range, and for vertical
		/// snapping the bound is the smallest bottom among them. Example: an element ending at row
		/// 4 with neighbours ending at rows 6 and 5 gives EdgeIndex 5. The defaults are the last
		/// grid row or column index and the element's own pixel bottom or right edge.
		/// </summary>
		private (bool, SnapBound) GetUpperBound(MouseEventArgs e, IPageItemViewModel element, bool isVerticalSnapping = true)
		{
			var bound = new SnapBound { EdgeIndex = 0, EdgePosition = 0 };
			var pageVM = this.DataContext as HomePageViewModel;

			if (element == null || pageVM == null)
				return (false, bound);


			var rect = GetElementExtent(e, element);
			double edgePosition = 0;
			int edgeIndex = 0;


			if (isVerticalSnapping)
			{
				bound.EdgeIndex = pageVM.Grid.Rows - 1;
				bound.EdgePosition = rect.Bottom;

				edgeIndex = pageVM.Grid.Rows - 1;
				edgePosition = rect.Bottom;

				// An element that already reaches the last grid row returns the defaults as found.
				if (element.CellExtent.Bottom >= pageVM.Grid.Rows)
					return (true, bound);
			}

			else
			{
				bound.EdgeIndex = pageVM.Grid.Columns - 1;
				bound.EdgePosition = rect.Right;

				edgeIndex = pageVM.Grid.Columns - 1;
				edgePosition = rect.Right;

				if (element.CellExtent.Left == 0)
					return (true, bound);
			}

			IEnumerable<IPageItemViewModel> items = null;

			if (isVerticalSnapping)
			{
				items = pageVM.PopupItems.Where(item =>
					item.CellExtent.Top == element.CellExtent.Bottom &&
					(item.CellExtent.Left >= element.CellExtent.Left && item.CellExtent.Right <= element.CellExtent.Right));

				if (items.Count() == 0)
					return (false, bound);

				items = items.OrderBy(item => item.Column);

				if (items.First().CellExtent.Left != element.CellExtent.Left ||
					items.Last().CellExtent.Right != element.CellExtent.Right)
					return (false, bound);

				// -1 marks "no neighbour seen yet", so the first neighbour seeds the minimum
				// instead of being compared with the defaults set above.
				edgeIndex = -1;

				foreach (var item in items)
				{
					rect = GetElementExtent(e, item);
					if (edgeIndex == -1)
					{
						edgePosition = rect.Bottom;
						edgeIndex = item.CellExtent.Bottom;
					}

					else
					{
						edgePosition = Math.Min(edgePosition, rect.Bottom);
						edgeIndex = Math.Min(edgeIndex, item.CellExtent.Bottom);
					}
				}
			}

			else
			{
				items = pageVM.PopupItems.Where(item =>
					item.CellExtent.Left == element.CellExtent.Right &&
					(item.CellExtent.Top >= element.CellExtent.Top && item.CellExtent.Bottom <= element.CellExtent.Bottom));

				if (items.Count() == 0)
					return (false, bound);

				items = items.OrderBy(item => item.Row);

				if (items.First().CellExtent.Top != element.CellExtent.Top ||
					items.Last().CellExtent.Bottom != element.CellExtent.Bottom)
					return (false, bound);

				foreach (var item in items)
				{
					rect = GetElementExtent(e, item);
					edgePosition = Math.Max(edgePosition, rect.Right);
					edgeIndex = Math.Max(edgeIndex, item.CellExtent.Right);
				}
			}

			bound.EdgePosition = edgePosition;
			bound.EdgeIndex = edgeIndex;

			return (true, bound);
		}

		/// <summary>
		/// Arms, but does not start, a vertical edge drag when the pointer hovers over an item's
		/// top or bottom edge. It records on _popupGridSnapVM the source item, its edge, the
		/// allowed range of edge indexes and the indicator geometry. Each early rejection sets
		/// CanStartSnap to false; HandleMouseMove then calls EndSnap.
		/// Element_PreviewMouseLeftButtonDown starts the snap only when CanStartSnap is true.
		/// </summary>
		private void CanStartEdgeSnapping(object sender, MouseEventArgs e, bool isVerticalSnapping)
		{
			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
			{
				_popupGridSnapVM.CanStartSnap = false;
				return;
			}

			var result = false;
			var sourceEdgeIndex = -1;

			var pt = e.GetPosition(_popupItemList);

			var element = IdentifyElement(pt);

			if (element is null)
			{
				_popupGridSnapVM.CanStartSnap = false;
				return;
			}

			var elementButton = FindVisualItem(element);

			var edgePosition = double.NaN;
			var edgeSize = double.NaN;
			var sourceEdge = EdgeType.Top;

			(result, edgePosition, edgeSize, sourceEdgeIndex, sourceEdge) = SnapEdgeExact(e, isVerticalSnapping, elementButton);

			// Left and right edges are rejected, and so are index 0 and an index equal to
			// pageVM.Rows, so those edges cannot be armed.
			if (!result || sourceEdgeIndex == 0 || sourceEdgeIndex == pageVM.Rows ||
				sourceEdge == EdgeType.Left || sourceEdge == EdgeType.Right)
			{
				_popupGridSnapVM.CanStartSnap = false;
				return;
			}

			// The source item is the sender's DataContext, which may differ from the element found
			// by hit testing above.
			var sourceData = (sender as FrameworkElement)?.DataContext as IPageItemViewModel;
			var sourceRect = GetElementExtent(e, sourceData);

			// An unmeasurable source, one that is not realized or has zero size, gives no
			// rectangle for the indicator, so snapping is refused.
			if (sourceRect.Width < 1 || sourceRect.Height < 1)
			{
				_popupGridSnapVM.CanStartSnap = false;
				return;
			}

			var found = false;

			// Any previous snap state is cleared before the new source fields are written.
			_popupGridSnapVM.EndSnap();

			_popupGridSnapVM.SouceEdgeIndex = sourceEdgeIndex;
			_popupGridSnapVM.SnapSource = (sender as FrameworkElement)?.DataContext as IPageItemViewModel;
			_popupGridSnapVM.SourceExtent = sourceRect;
			_popupGridSnapVM.SourceEdgeType = sourceEdge;

			var snapPos = e.GetPosition(_popupItemList);

			// A top edge may move between the lower bound from the neighbours above and the
			// source's own bottom. A bottom edge may move between the source's top and the upper
			// bound from the neighbours below.
			if (sourceEdge == EdgeType.Top)
			{
				SnapBound bound = new SnapBound();

				(found, bound) = GetLowerBound(e, sourceData);
				if (!found)
				{
					_popupGridSnapVM.CanStartSnap = false;
					return;
				}

				_popupGridSnapVM.MinEdgeIndex = bound.EdgeIndex;
				_popupGridSnapVM.MaxEdgeIndex = _popupGridSnapVM.SnapSource.CellExtent.Bottom;

				// At least one grid element must start strictly inside the range, giving a row
				// line the edge could land on. Example: a range of 1..4 is accepted if some
				// element starts at row 2 or 3.
				if (pageVM.Grid.GridElements.Where(item =>
					item.CellExtent.Top > _popupGridSnapVM.MinEdgeIndex && item.CellExtent.Top < _popupGridSnapVM.MaxEdgeIndex).ToList().Count < 1)
				{
					_popupGridSnapVM.CanStartSnap = false;
					return;
				}

				_popupGridSnapVM.MoveBound = bound;
				_popupGridSnapVM.SnapPosition = _popupGridSnapVM.SourceExtent.Top;
			}
			else
			{
				SnapBound bound = new SnapBound();

				(found, bound) = GetUpperBound(e, sourceData);
				if (!found)
				{
					_popupGridSnapVM.CanStartSnap = false;
					return;
				}

				_popupGridSnapVM.MinEdgeIndex = _popupGridSnapVM.SnapSource.CellExtent.Top;
				_popupGridSnapVM.MaxEdgeIndex = bound.EdgeIndex;

				// The same test for a bottom edge, using element bottoms strictly inside the
				// range.
				if (pageVM.Grid.GridElements.Where(item =>
					item.CellExtent.Bottom > _popupGridSnapVM.MinEdgeIndex && item.CellExtent.Bottom < _popupGridSnapVM.MaxEdgeIndex).ToList().Count < 1)
				{
					_popupGridSnapVM.CanStartSnap = false;
					return;
				}

				_popupGridSnapVM.MoveBound = bound;
				_popupGridSnapVM.SnapPosition = _popupGridSnapVM.SourceExtent.Bottom;
			}



			// Collects the same-kind edge indexes of every other item that lie strictly inside the
			// range and differ from the source edge. Their minimum and maximum then narrow the
			// range to edges that actually exist.
			var list = new List<int>();

			foreach (var item in pageVM.PopupItems)
			{
				if (item == _popupGridSnapVM.SnapSource)
					continue;

				var edgeIndex = PopupGridHelpers.GetEdgeIndex(item, _popupGridSnapVM.SourceEdgeType);

				if (edgeIndex != sourceEdgeIndex && edgeIndex > _popupGridSnapVM.MinEdgeIndex && edgeIndex < _popupGridSnapVM.MaxEdgeIndex)
				{
					list.Add(edgeIndex);
				}
			}

			// With no candidate edges it returns without touching CanStartSnap, leaving its
			// earlier value, although the source fields above have already been written.
			if (list.Count < 1)
				return;

			_popupGridSnapVM.MinEdgeIndex = list.Min();
			_popupGridSnapVM.MaxEdgeIndex = list.Max();

			// The hovered edge's start and length from SnapEdgeExact give the indicator's
			// geometry.
			_popupGridSnapVM.EdgePosition = edgePosition;
			_popupGridSnapVM.EdgeSize = edgeSize;

			_popupGridSnapVM.CanStartSnap = true;
		}

		/// <summary>
		/// During an active snap, returns the first item in list order that CanSnapEdge accepts for
		/// the source edge type and whose top or bottom edge is under the pointer by SnapEdge's
		/// relaxed test. The pointer's Y comes back with it. A horizontal request returns no item,
		/// only the pointer's X.
		/// </summary>
		private (IPageItemViewModel Element, double SnapPosition, double EdgePosition, double EdgeSize) SnapElements(MouseEventArgs e, bool isVerticalSnapping)
		{
			var snapPosition = e.GetPosition(_popupItemList);

			double pos = isVerticalSnapping ? snapPosition.Y : snapPosition.X;

			if (!isVerticalSnapping)
				return (null, pos, double.NaN, double.NaN);

			for (int i = 0; i < _popupItemList.Items.Count; i++)
			{
				var itemModel = _popupItemList.Items[i] as IPageItemViewModel;

				if (_popupGridSnapVM.CanSnapEdge(itemModel, _popupGridSnapVM.SourceEdgeType))
				{
					// A null container or missing template means the item is not realized, and it
					// is skipped.
					var container = (ContentPresenter)_popupItemList.ItemContainerGenerator.ContainerFromIndex(i);

					if (container is not null && container.ContentTemplate is not null)
					{
						var elementButton = container.ContentTemplate.FindName("_popupElementButton", container) as Button;

						var result = false;
						var edgePosition = double.NaN;
						var edgeSize = double.NaN;
						var edge = EdgeType.Top;

						(result, edgePosition, edgeSize, _, edge) = SnapEdge(e, isVerticalSnapping, elementButton);

						// Checked again with the edge actually hit, because the first CanSnapEdge
						// call only tested the source edge type.
						if (result && _popupGridSnapVM.CanSnapEdge(itemModel, edge))
						{
							return ((elementButton as FrameworkElement).DataContext as IPageItemViewModel,
								pos, edgePosition, edgeSize);
						}
					}
				}
			}

			return (null, pos, double.NaN, double.NaN);
		}

		/// <summary>
		///  Start drag and drop operation.
		/// </summary>
		private void HandleMouseMove(object sender, MouseEventArgs e)
		{
			// With the left button up, or with Shift or Ctrl held, no drag can begin, so the move
			// only arms or disarms edge snapping over the hovered edge. Otherwise the drag helper
			// decides whether a drag begins. Once one does, DoDragDrop runs WPF's synchronous drag
			// loop, which raises the DragEnter, DragOver, GiveFeedback and Drop handlers below
			// until the drag ends.
			if (e.LeftButton != MouseButtonState.Pressed ||
				Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) ||
				Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				this.CanStartEdgeSnapping(sender, e, true);

				if (!_popupGridSnapVM.CanStartSnap)
					_popupGridSnapVM.EndSnap();
				return;
			}

			// While a drag is running, pointer movement is handled by the drag loop and not here.
			if (_dragDropHandler.IsDragDropInProcess)
				return;

			// Clears any armed snap so that press-and-move becomes a drag instead of an edge move.
			_popupGridSnapVM.EndSnap();
			_dragDropHandler.HandleMouseMove(sender, e);

			if (_dragDropHandler.IsDragDropInProcess)
			{
				// Stop any previous indicators
				ResetDragDropHandler(true);

				// Set the source, and start dragging if needed
				_dragDropHandler.DragSource = (sender as FrameworkElement).DataContext;

				try
				{
					// Move is the only effect offered; UpdateDropTarget reports Move or None for
					// each position.
					DragDrop.DoDragDrop(sender as DependencyObject, _dragDropHandler.DragSource, DragDropEffects.Move);
				}
				catch (Exception)
				{
					// If DoDragDrop is called twice successively, ignore the second call.
					// If the drag-drop is still in progress with the first call
					ResetDragDropHandler(false);
				}
			}
		}

		/// <summary>
		/// Update the drop target during the drop operation. This is call by the Preview_DragEnter and Preview_DragOver event handlers
		/// </summary>
		/// <remarks>This is part of the drag-drop event that is registered to the item that the mouse cursor first enters, or re-enter</remarks>
		private void UpdateDropTarget(object sender, DragEventArgs e)
		{
			// Effects start as None so every early return refuses the drop. The target comes from
			// hit testing the pointer against the list, not from sender.
			e.Effects = DragDropEffects.None;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
			{
				e.Handled = true;
				return;
			}

			FrameworkElement elementButton = null;
			var pt = e.GetPosition(_popupItemList);
			var element = IdentifyElement(pt);

			if (element is not null)
				elementButton = FindVisualItem(element);

			if (element == null)
			{
				ResetDragDropHandler(true);
				e.Effects = DragDropEffects.None;
				e.Handled = true;

				return;
			}

			// The dragged item itself is still evaluated, so its top and bottom bands can insert
			// rows; with onSelf set, CanDrop never returns Replace for it.
			var onSelf = element == _dragDropHandler.DragSource;
			pt = e.GetPosition(elementButton);

			// Outside row 0, a pointer just above the button gets its negative Y clamped to 0 so
			// it falls in the top insert band. On row 0 it stays negative and CanDrop rejects it.
			if (element.Row != 0)
				pt.Y = Math.Max(0, pt.Y);

			var result = CanDrop(elementButton, pt, true, onSelf);

			// Special - if dragging a new item, we only accept Edit and Insert.  We don't replace with another new item
			bool isNewItem = _dragDropHandler.DragSource is PopupItemTypePreset;

			// A dragged preset keeps only a Replace state; any insert state becomes None.
			if (isNewItem && result.Item1 != DragDropState.Replace)
				result.Item1 = DragDropState.None;

			// For an existing item, the page view model has the final say. It may change the state
			// through the ref argument, and its return value replaces the target row.
			if (!isNewItem && result.Item1 != DragDropState.None)
				result.Item3 = pageVM.CanDropElement(_dragDropHandler.DragSource as IPageItemViewModel, result.Item2, ref result.Item1);

			if (result.Item1 == DragDropState.None)
			{
				ResetDragDropHandler(true);
				e.Effects = DragDropEffects.None;
				e.Handled = true;
				return;
			}

			DoUpdateDropTarget(result.Item1, result.Item2, result.Item3);
			e.Effects = DragDropEffects.Move;
			e.Handled = true;
		}

		/// <summary>
		/// Keeps _dragDropHandler.DropTarget and each item's DragDropState in step with the
		/// computed state. A changed state or a null target first clears all highlights. Replace
		/// highlights exactly one item. InsertBeforeRow highlights the items whose Row is
		/// targetRow, and InsertAfterRow the items ending on the target's bottom line; that list is
		/// rebuilt only when the target row changes.
		/// </summary>
		private void DoUpdateDropTarget(DragDropState state, IPageItemViewModel target, int targetRow)
		{
			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
			{
				return;
			}

			if (_dragDropHandler.State != state || target == null)
				ResetDragDropHandler(true);

			if (state == DragDropState.None || target == null)
				return;

			// Perform single element drop
			if (state == DragDropState.Replace)
			{
				// Coming from a row highlight, all previous entries are cleared so only the
				// replace target stays marked.
				if (_dragDropHandler.DropTarget.Count > 1)
				{
					_dragDropHandler.DropTarget.ForEach(item => item.DragDropState = DragDropState.None);
					_dragDropHandler.DropTarget.Clear();
				}

				target.DragDropState = state;

				if (_dragDropHandler.DropTarget.Count == 0)
					_dragDropHandler.DropTarget.Add(target);
				else
				{
					// Moving to a different single target unmarks the old one before slot 0 is
					// overwritten.
					if (_dragDropHandler.DropTarget.First() != target)
						_dragDropHandler.DropTarget.First().DragDropState = DragDropState.None;

					_dragDropHandler.DropTarget[0] = target;
				}

				_dragDropHandler.State = state;
			}

			// Perform row drop
			else
			{
				// On the same row as before, the existing list only gets its state re-applied. On
				// a different row it is cleared and rebuilt below.
				if (_dragDropHandler.DropTarget.Count > 0)
				{
					if (_dragDropHandler.TargetRow != targetRow)
					{
						_dragDropHandler.DropTarget.ForEach(item => item.DragDropState = DragDropState.None);
						_dragDropHandler.DropTarget.Clear();
					}
					else
						_dragDropHandler.DropTarget.ForEach(item => item.DragDropState = state);
				}

				if (_dragDropHandler.DropTarget.Count == 0)
				{
					if (state == DragDropState.InsertBeforeRow)
						_dragDropHandler.DropTarget = pageVM.PopupItems.Where(item => item.Row == targetRow).ToList();
					else
						_dragDropHandler.DropTarget = pageVM.PopupItems.Where(item => item.CellExtent.Bottom == target.CellExtent.Bottom).ToList();

					_dragDropHandler.DropTarget.ForEach(item => item.DragDropState = state);
				}

				_dragDropHandler.TargetRow = targetRow;
				_dragDropHandler.State = state;
			}
		}

		/// <summary>
		/// Clears the target row and every highlight, then sets IsDragDropInProcess to the
		/// argument. True means a drag is running but its target must be recomputed; false follows
		/// a drop, cancel or new click. Only the true path resets State and guarantees a non-null
		/// DropTarget list for DoUpdateDropTarget to use.
		/// </summary>
		private void ResetDragDropHandler(bool startDragDrop)
		{
			_dragDropHandler.TargetRow = -1;

			if (_dragDropHandler.DropTarget != null)
				_dragDropHandler.DropTarget.ForEach(item => item.DragDropState = DragDropState.None);

			_dragDropHandler.IsDragDropInProcess = startDragDrop;

			if (startDragDrop)
				_dragDropHandler.State = DragDropState.None;

			if (startDragDrop && _dragDropHandler.DropTarget == null)
				_dragDropHandler.DropTarget = new List<IPageItemViewModel>();
		}

		/// <summary>
		/// Classifies a point in the button's coordinates. Outside the outer grid, or in the left
		/// or right margin band, the result is None. Inside the inner grid it is Replace, or None
		/// on self. In the top band it is InsertBeforeRow and in the bottom band InsertAfterRow,
		/// both with targetRow set to the item's Row. Example: with an inner top margin of 5 and
		/// height 40, Y = 3 inserts before, Y = 20 replaces and Y = 46 inserts after. The element
		/// is returned even when the state is None.
		/// </summary>
		private (DragDropState, IPageItemViewModel, int) CanDrop(FrameworkElement elementButton, Point pt, bool canInsert, bool onSelf = false)
		{
			var state = DragDropState.None;
			IPageItemViewModel element = null;
			int targetRow = -1;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null || pageVM.Rows == 0 || pageVM.Columns == 0)
				return (state, element, targetRow);

			element = (elementButton.DataContext as IPageItemViewModel);

			// In case drop on self, quit from process.
			if (element == null || (element == _dragDropHandler.DragSource && !onSelf))
				return (state, element, targetRow);

			var outerElement = Utilities.FindChild(elementButton, "_outerGrid") as FrameworkElement;
			var innerElement = Utilities.FindChild(elementButton, "_innerGrid") as FrameworkElement;

			if (outerElement is null || innerElement is null)
				return (state, element, targetRow);

			if (pt.X < 0 || pt.Y < 0 || pt.X > outerElement.ActualWidth || pt.Y > outerElement.ActualHeight)
				return (state, element, targetRow);

			var isLeft = pt.X <= innerElement.Margin.Left;
			var isRight = pt.X >= innerElement.Margin.Left + innerElement.ActualWidth;
			var isTop = pt.Y <= innerElement.Margin.Top;
			var isBottom = pt.Y >= innerElement.Margin.Top + innerElement.ActualHeight;

			// The side bands have no drop action; only the top and bottom bands insert.
			if (isLeft || isRight)
				return (state, element, targetRow);

			if (!isTop && !isBottom)
			{
				if (!onSelf)
					state = DragDropState.Replace;

				return (state, element, targetRow);
			}

			if (!canInsert)
				return (state, element, targetRow);

			if (isTop)
			{
				state = DragDropState.InsertBeforeRow;
				targetRow = element.Row;
			}
			else if (isBottom)
			{
				state = DragDropState.InsertAfterRow;
				targetRow = element.Row;
			}

			return (state, element, targetRow);
		}

		/// <summary>
		/// Restores keyboard focus after the item set changes: to the selected item's button, or to
		/// the list when nothing is selected or the list is empty. It acts only when the active
		/// window is a PopupsDockPaneViewModel.
		/// </summary>
		private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
		{
			if (!(FrameworkApplication.ActiveWindow is PopupsDockPaneViewModel))
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			// Loaded is only called once (first time).  If an item is added, Loaded doesn't work, but the ItemsChanged handler is called.
			// This method is called after the item is added so the grid control with have the item already             
			if (pageVM.SelectedItem is null || _popupItemList.Items.Count == 0)
				Keyboard.Focus(_popupItemList);
			else
			{
				var selectedElement = FindVisualItem(pageVM.SelectedItem);

				if (selectedElement is not null)
					Keyboard.Focus(selectedElement);
			}
		}

		#endregion

		#region Event Handlers        

		private void PopupItemList_Loaded(object sender, RoutedEventArgs e)
		{
			// This event is needed if a new page is assigned to the dockpane
			_popupItemList.ItemContainerGenerator.ItemsChanged += ItemContainerGenerator_ItemsChanged;

			// Focus is restored only when the popups dock pane is active; the ItemsChanged
			// subscription above is made either way and is removed again in
			// PopupItemList_Unloaded.
			if (!(FrameworkApplication.ActiveWindow is PopupsDockPaneViewModel))
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			if (pageVM.SelectedItem is null)
				Keyboard.Focus(_popupItemList);
			else
			{
				var selectedElement = FindVisualItem(pageVM.SelectedItem);

				if (selectedElement is not null)
					Keyboard.Focus(selectedElement);
			}
		}

		private void PopupItemList_Unloaded(object sender, RoutedEventArgs e)
		{
			// This event is needed if a new page is assigned to the dockpane
			_popupItemList.ItemContainerGenerator.ItemsChanged -= ItemContainerGenerator_ItemsChanged;
		}

		private void PopupItemListScroll_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// This event is used to detect if a new item has been added, and scroll the display to it
			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;


			// if a new item is at the last row, and the list is not at bottom already, scroll to bottom
			var atBottom = false;

			// Every flagged item is reset even when no scroll is needed, so each new item is
			// considered only once; any one of them on the last row (Row == Rows - 1) triggers the
			// scroll.
			foreach (var item in pageVM.GridElements)
			{
				if (item.IsNewItem == true)
				{
					item.IsNewItem = false;
					if (item.Row == pageVM.Rows - 1)
						atBottom = true;
				}
			}

			if (atBottom)
				_popupItemListScroll.ScrollToBottom();
		}

		/// <summary>
		/// At list level, Ctrl+A selects everything and then focuses the selected item's button if
		/// it is realized.
		/// </summary>
		private void PopupItemList_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				if (e.Key == Key.A)
				{
					pageVM.SelectAll();
					var button = FindVisualItem(pageVM.SelectedItem);

					if (button != null)
						Keyboard.Focus(button);
				}
			}
		}

		private void Element_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// These handlers run only for a focused item button. F2 or Enter edits the page's
			// SelectedItem, which is not necessarily this button's item. Delete removes the
			// selection and moves focus to whatever is selected afterwards, or to the list. Ctrl+A
			// selects all.
			var element = (sender as Button)?.DataContext as IPageItemViewModel;

			if (element is null)
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			// These hotkeys should work when main popup list had focus, or when an element had focus

			if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
			{
				if (e.Key == Key.F2 || e.Key == Key.Enter)
				{
					pageVM.EditPopupItem(pageVM.SelectedItem);
					return;
				}

				if (e.Key == Key.Delete)
				{
					pageVM.DeleteSelectedItems();
					var button = FindVisualItem(pageVM.SelectedItem);

					if (button != null)
						Keyboard.Focus(button);
					else
						Keyboard.Focus(_popupItemList);
				}
			}
			else
			{
				if (e.Key == Key.A)
				{
					pageVM.SelectAll();
					var button = FindVisualItem(pageVM.SelectedItem);

					if (button != null)
						Keyboard.Focus(button);
					else
						Keyboard.Focus(_popupItemList);
				}
			}
		}

		private void Element_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The second press of a double click is skipped so Element_MouseDoubleClick handles it
			// alone; presses on elements named with "HoverOver" are also left alone.
			if (e.ClickCount > 1)
				return;

			if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).Name.Contains("HoverOver"))
				return;

			// Leftover drag state from an earlier gesture is cleared before deciding what this
			// press does.
			ResetDragDropHandler(false);

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;


			// If hovering armed an edge, this press starts the vertical edge drag and captures the
			// mouse so later moves and the release reach this button even off the item.
			if (_popupGridSnapVM.CanStartSnap && !_dragDropHandler.IsDragDropInProcess)
			{
				e.Handled = true;
				_popupGridSnapVM.StartSnap(Orientation.Vertical);
				(sender as FrameworkElement).CaptureMouse();
				return;
			}


			_popupGridSnapVM.EndSnap();
			var element = (sender as Button)?.DataContext as IPageItemViewModel;
			if (element == null)
				return;

			// A press in the margin band around the inner grid counts as a click on empty space
			// and clears the selection.
			if (!IsHitOnButton(element, e))
			{
				pageVM.ClearSelection();
				Keyboard.Focus(_popupItemList);
				_popupItemList.Focus();
				e.Handled = true;
				return;
			}

			Keyboard.Focus(sender as Button);

			// Shift selects the bounding rectangle of the current selection and this item's cells;
			// for example, extents (0,0,2,1) and (3,2,1,1) as x,y,w,h unite to (0,0,4,3). A plain
			// click selects only this item and hands the press to the drag helper so a following
			// move can start a drag. Ctrl toggles the item's membership.
			if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && pageVM.SelectedItems.Count > 0)
			{
				var rect = System.Drawing.Rectangle.Union(pageVM.SelectedExtent, element.CellExtent);
				pageVM.SelectRegion(rect);
			}
			else if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
			{
				pageVM.Select(element);
				_dragDropHandler.HandleLeftMouseDown(sender, e);
			}
			else
			{
				if (pageVM.SelectedItems.Contains(element))
					pageVM.RemoveFromSelection(element);
				else
					pageVM.AddToSelection(element);
			}

			// For a non-editable item the event is left unhandled and keeps routing; for an
			// editable one it is marked handled.
			if (!element.IsEditable)
				return;

			e.Handled = true;
		}

		/// <summary>
		/// Commits an active edge snap. If the snap ended on a vertical edge, the page view model
		/// moves the source edge by the snapped index minus the source index; for example, a source
		/// at 3 snapped to 5 moves it by +2. The finally block marks the event handled and releases
		/// the capture taken on mouse down, even if the move throws.
		/// </summary>
		private async void Element_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount > 1)
				return;

			if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).Name.Contains("HoverOver"))
				return;

			var data = (sender as Button)?.DataContext as IPageItemViewModel;

			// A release over a non-editable item returns early unless a snap is running.
			if (data != null && !data.IsEditable && !_popupGridSnapVM.IsSnapStarted)
				return;

			try
			{
				if (this.DataContext is HomePageViewModel pageVM)
				{
					if (_popupGridSnapVM.IsSnapStarted)
					{
						if (_popupGridSnapVM.IsSnappedVertical)
							await pageVM.MoveEdgeVertical(_popupGridSnapVM.SnapSource, _popupGridSnapVM.SourceEdgeType,
								_popupGridSnapVM.SnappedEdgeIndex - _popupGridSnapVM.SourceEdgeIndex);
					}
				}
				_popupGridSnapVM.EndSnap();
				ResetDragDropHandler(false);
			}
			finally
			{
				e.Handled = true;
				(sender as FrameworkElement).ReleaseMouseCapture();
			}
		}

		/// <summary>
		/// Right click selects the item under the pointer only when it is inside the inner grid and
		/// not already selected, so an existing multi-selection stays intact.
		/// </summary>
		private void Element_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).Name.Contains("HoverOver"))
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			var element = (sender as Button)?.DataContext as IPageItemViewModel;

			if (!IsHitOnButton(element, e))
				return;

			if (pageVM.SelectedItems.Contains(element))
				return;

			pageVM.Select(element);
		}

		/// <summary>
		/// A double click opens the editor only for an editable item and only when the pointer is
		/// inside its inner grid.
		/// </summary>
		private void Element_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).Name.Contains("HoverOver"))
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			var element = (sender as Button)?.DataContext as IPageItemViewModel;
			if (element == null)
				return;

			if (!element.IsEditable || !IsHitOnButton(element, e))
				return;

			Keyboard.Focus(sender as Button);

			pageVM.EditPopupItem(element);

			e.Handled = true;
		}

		/// <summary>
		/// Enter and over both recompute the target from the pointer position.
		/// </summary>
		private void Element_PreviewDragEnter(object sender, DragEventArgs e)
		{
			UpdateDropTarget(sender, e);
		}

		private void Element_PreviewDragOver(object sender, DragEventArgs e)
		{
			UpdateDropTarget(sender, e);
		}

		private void Element_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// During a snap, IsEdgePositionInBound receives the pointer's Y and reports whether it
			// lies in the allowed range; the position it returns is stored as SnapPosition.
			// SnapEdge is given the found item only when an item was found and the position was in
			// bound; otherwise it gets null.
			if (_popupGridSnapVM.IsSnapStarted)
			{
				IPageItemViewModel element = null;
				double pos = double.NaN;

				(element, pos, _, _) = SnapElements(e, true);

				bool result = false;

				var edgePosition = pos;

				if (_popupGridSnapVM.IsEdgePositionInBound(pos, out edgePosition))
					result = true;

				_popupGridSnapVM.SnapPosition = edgePosition;

				if (element != null & result)
				{
					_popupGridSnapVM.SnapEdge(element);
				}
				else
					_popupGridSnapVM.SnapEdge(null);
				return;
			}

			// Without a snap, moves reach HandleMouseMove only over an item's inner grid.
			if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).Name.Contains("HoverOver"))
				return;

			var el = IdentifyElement(e.GetPosition(_popupItemList));

			// A pointer in the margin band neither starts a drag nor arms a snap from this
			// handler.
			if (!IsHitOnButton(el, e))
				return;

			HandleMouseMove(sender, e);
		}

		/// <summary>
		/// When the current position refuses the drop (Effects None), stale highlights are cleared
		/// while the drag goes on.
		/// </summary>
		private void Element_PreviewGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// Reset the target
			if (_dragDropHandler.IsDragDropInProcess && e.Effects == DragDropEffects.None && _dragDropHandler.DropTarget.Count > 0)
				ResetDragDropHandler(true);
		}

		/// <summary>
		/// Acts only when a drag is running with a state other than None and at least one target.
		/// Replace either calls ReplaceElement on the target with the preset's Type or swaps the
		/// two items. An insert goes to TargetRow for InsertBeforeRow, or to the first target's
		/// bottom line for InsertAfterRow; a target spanning rows 2..4 inserts at row 4. Highlights
		/// are reset in finally even if the view model throws.
		/// </summary>
		private async void Element_PreviewDrop(object sender, DragEventArgs e)
		{
			var element = (sender as Button)?.DataContext as IPageItemViewModel;

			if (element is null)
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			if (!_dragDropHandler.IsDragDropInProcess || _dragDropHandler.State == DragDropState.None || _dragDropHandler.DropTarget.Count < 1)
				return;

			try
			{
				// Drop on row.  Replace elements of the same size.
				if (_dragDropHandler.State == DragDropState.Replace)
				{
					if (_dragDropHandler.DragSource is PopupItemTypePreset)
						await pageVM.ReplaceElement(_dragDropHandler.DropTarget.First(), (_dragDropHandler.DragSource as PopupItemTypePreset).Type);
					else
						await pageVM.SwapElements(_dragDropHandler.DragSource as IPageItemViewModel, _dragDropHandler.DropTarget.First());
				}

				// Drop on row.  Insert row
				else
				{
					int row = _dragDropHandler.TargetRow;

					if (_dragDropHandler.State == DragDropState.InsertAfterRow)
						row = _dragDropHandler.DropTarget.First().CellExtent.Bottom;

					if (_dragDropHandler.DragSource is PopupItemTypePreset)
						await pageVM.InsertNewElementAtRow((_dragDropHandler.DragSource as PopupItemTypePreset).Type, row);
					else
						await pageVM.InsertElementAtRow(_dragDropHandler.DragSource as IPageItemViewModel, row);
				}

			}
			finally
			{
				ResetDragDropHandler(false);
			}
		}

		/// <summary>
		/// Selection follows keyboard navigation. Focus that arrives while Tab or an arrow key is
		/// down selects the item; other focus changes, and the first focus with no previous owner,
		/// leave the selection alone.
		/// </summary>
		private void Element_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e.OldFocus is null)
				return;

			if (!Keyboard.IsKeyDown(Key.Tab) && !Keyboard.IsKeyDown(Key.Left) && !Keyboard.IsKeyDown(Key.Right) &&
				!Keyboard.IsKeyDown(Key.Up) && !Keyboard.IsKeyDown(Key.Down))
				return;

			var element = (sender as Button)?.DataContext as IPageItemViewModel;

			if (element is null)
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			pageVM.Select(element);
		}

		/// <summary>
		/// Leaving with Tab or an arrow key removes the item from the selection, so navigating
		/// moves the selection instead of growing it. Any other loss of focus sends focus back to
		/// the list when nothing is selected.
		/// </summary>
		private void Element_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e.OldFocus is null)
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null)
				return;

			var remove = Keyboard.IsKeyDown(Key.Tab) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right) ||
				Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down);

			var element = (sender as Button)?.DataContext as IPageItemViewModel;

			if (remove && element != null)
				pageVM.RemoveFromSelection(element);
			else
			{
				if (pageVM.SelectedItem is null)
					Keyboard.Focus(_popupItemList);
			}
		}

		#endregion

		#region Template Editing

		/// <summary>
		/// Presets in the type list use the same drag helper, so pressing one prepares a drag
		/// unless the split button's popup is open.
		/// </summary>
		private void ItemType_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (CanDragDrop)
			{
				_popupGridSnapVM.EndSnap();
				_dragDropHandler.HandleLeftMouseDown(sender, e);
			}
		}

		private void ItemType_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (CanDragDrop)
			{
				_popupGridSnapVM.EndSnap();
				this.HandleMouseMove(sender, e);
			}
		}

		/// <summary>
		/// A release before any drop clears a drag that was flagged as in process.
		/// </summary>
		private void ItemType_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (CanDragDrop)
			{
				_popupGridSnapVM.EndSnap();
				if (_dragDropHandler.IsDragDropInProcess)
					ResetDragDropHandler(false);
			}
		}

		/// <summary>
		/// Clears the selection when blank page area is clicked. Clicks on a visible vertical
		/// scroll bar (X beyond the list width), above the scroll viewer (negative Y) or inside an
		/// item's inner grid are ignored.
		/// </summary>
		private void EmptySpace_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (_dragDropHandler.IsDragDropInProcess)
				return;

			var pageVM = this.DataContext as HomePageViewModel;

			if (pageVM is null || !pageVM.HasSelection)
				return;

			var pt = e.GetPosition(_popupItemList);

			if (_popupItemListScroll.ComputedVerticalScrollBarVisibility == Visibility.Visible &&
				pt.X > _popupItemList.ActualWidth)
				return;

			var pt2 = e.GetPosition(_popupItemListScroll);

			if (pt2.Y < 0)
				return;

			var itemModel = IdentifyElement(e.GetPosition(_popupItemList));

			if (IsHitOnButton(itemModel, e))
				return;

			pageVM.ClearSelection();
			Keyboard.Focus(_popupItemList);
			_popupItemList.Focus();
			e.Handled = true;
		}

		#endregion

		#region Mouse Events Implementation

		/// <summary>
		/// True only when the pointer is inside the inner grid of the item's realized button, using
		/// the same margin-band geometry as CanDrop. Null items, items without a realized button
		/// and points in the band or on its boundary return false.
		/// </summary>
		private bool IsHitOnButton(IPageItemViewModel element, MouseEventArgs e)
		{
			if (element == null)
				return false;

			var elementButton = FindVisualItem(element);

			if (elementButton is null)
				return false;

			var outerElement = Utilities.FindChild(elementButton, "_outerGrid") as FrameworkElement;
			var innerElement = Utilities.FindChild(elementButton, "_innerGrid") as FrameworkElement;

			if (outerElement is null || innerElement is null)
				return false;

			var pt = e.GetPosition(elementButton);

			if (pt.X < 0 || pt.Y < 0 || pt.X > outerElement.ActualWidth || pt.Y > outerElement.ActualHeight)
				return false;

			var isLeft = pt.X <= innerElement.Margin.Left;
			var isRight = pt.X >= innerElement.Margin.Left + innerElement.ActualWidth;
			var isTop = pt.Y <= innerElement.Margin.Top;
			var isBottom = pt.Y >= innerElement.Margin.Top + innerElement.ActualHeight;

			if (isLeft || isRight || isTop || isBottom)
				return false;

			return true;
		}

		/// <summary>
		/// Leaving an item calls EndSnap, which clears any armed snap state.
		/// </summary>
		private void Element_MouseLeave(object sender, MouseEventArgs e)
		{
			_popupGridSnapVM.EndSnap();
		}

		/// <summary>
		/// While the popup is open, the preset handlers skip dragging; SplitButton_PopupClosed
		/// turns it back on.
		/// </summary>
		private void SplitButton_PopupOpening(object sender, QuaneniaSoftware.Windows.CancelRoutedEventArgs e)
		{
			CanDragDrop = false;
		}

		private void SplitButton_PopupClosed(object sender, RoutedEventArgs e)
		{
			CanDragDrop = true;
		}

		#endregion

	}
}
