/*
 * Implements drag and drop for a tree of categories and category groups. StartDrag decides whether
 * the current selection may be dragged and records the answer in _isValidDragSource. OnDragOver
 * reads that flag and the payload to choose the drop effect and adorner. OnDrop works out the
 * destination group and insert index, then moves the selected items. Both use TryDragToEnds when
 * the pointer is over empty space rather than over an item.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Indoors;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Acts as both the drag source and the drop target for the owning tree model.
	/// </summary>
	internal sealed class CategoriesDropHandler : DropHandlerBase, IDragSource
	{
		#region CategoriesDropHandler

		internal CategoriesDropHandler(CategoriesGroupTreeViewModel parent)
		{
			_parent = parent;
		}
		/// <summary>
		/// Reset on every StartDrag and read by OnDragOver, so a drag rejected at the start never
		/// shows a drop effect.
		/// </summary>
		private bool _isValidDragSource = default(bool);
		/// <summary>
		/// Owning tree model; supplies the selection and IndoorsGroups, whose first entry is used
		/// as the root group.
		/// </summary>
		private CategoriesGroupTreeViewModel _parent = default(CategoriesGroupTreeViewModel);

		public void StartDrag(DragInfo dragInfo)
		{
			this._isValidDragSource = false;
			TreeViewItemViewModel treeViewItem = dragInfo.SourceItem as TreeViewItemViewModel;
			// Rejects non-tree items, items being renamed and the root group itself.
			if (treeViewItem == null || treeViewItem.InEditMode || ((treeViewItem as CategoryGroupViewModel)?.IsRootItem == true))
			{
				dragInfo.Effects = DragDropEffects.None;
				this._isValidDragSource = false;
				return;
			}

			// The grabbed item is selected before the check below, so the rule applies to the
			// selection including it.
			this._parent.SelectItem(treeViewItem, true);
			// A selection can be dragged only if it holds all groups or all categories; a mixed
			// selection gets no effect.
			if (this._parent.ItemSelection.SelectedItems.All((TreeViewItemViewModel item) => (item as CategoryGroupViewModel) != null) ||
				this._parent.ItemSelection.SelectedItems.All((TreeViewItemViewModel item) => (item as CategoryViewModel) != null))
			{
				this._isValidDragSource = true;
				dragInfo.Effects = DragDropEffects.Move;
				dragInfo.Data = new CategoriesTreeDragPayload(this._parent.ItemSelection, treeViewItem);
			}
			else
			{
				dragInfo.Effects = DragDropEffects.None;
				this._isValidDragSource = false;
			}
		}

		/// <summary>
		/// Returns a target when the pointer is past the first or last item, with flags telling
		/// which. It sets InsertIndex to 0 or to Items.Count in those cases; otherwise it returns
		/// the last item with both flags false and leaves InsertIndex unchanged.
		/// </summary>
		private (CategoriesTreeViewItemViewModel, bool, bool) TryDragToEnds(DropInfo dropInfo)
		{
			CategoriesTreeViewItemViewModel vmTarget;

			bool above = false, below = false;

			UIElement c = dropInfo.VisualTarget;
			if (!(c is ItemsControl itemsControl))
			{
				return (null, false, false);
			}
			// Gives no target if the first or last container is not available as a
			// FrameworkElement.
			if (!(itemsControl.ItemContainerGenerator.ContainerFromIndex(0) is FrameworkElement firstChild) ||
			!(itemsControl.ItemContainerGenerator.ContainerFromIndex(itemsControl.Items.Count - 1) is FrameworkElement lastChild))
			{
				return (null, false, false);
			}

			Point loc = dropInfo.DragEventArgs.GetPosition(itemsControl);

			bool Above(System.Windows.FrameworkElement elem)
			{
				// The layout slot is mapped into the ItemsControl's coordinates. If the first slot
				// spans Y 0 to 20 and the pointer is at Y 15, the pointer counts as above.
				var bounds = elem.TransformToVisual(itemsControl).TransformBounds(LayoutInformation.GetLayoutSlot(elem));
				return (loc.Y < (bounds.Y + bounds.Height));
			}

			bool Below(System.Windows.FrameworkElement elem)
			{
				var bounds = elem.TransformToVisual(itemsControl).TransformBounds(LayoutInformation.GetLayoutSlot(elem));
				// True at or beneath the bottom edge of the last item's slot.
				return (loc.Y >= (bounds.Y + bounds.Height));
			}

			if (firstChild != null && lastChild != null)
			{
				if (Above(firstChild))
				{
					above = true;
					vmTarget = itemsControl.ItemContainerGenerator.ItemFromContainer(firstChild) as CategoriesTreeViewItemViewModel;
					dropInfo.InsertIndex = 0;

				}
				else if (Below(lastChild))
				{
					below = true;
					vmTarget = itemsControl.ItemContainerGenerator.ItemFromContainer(lastChild) as CategoriesTreeViewItemViewModel;
					dropInfo.InsertIndex = itemsControl.Items.Count;
				}
				else
				{
					vmTarget = itemsControl.ItemContainerGenerator.ItemFromContainer(lastChild) as CategoriesTreeViewItemViewModel;
				}
				return (vmTarget, above, below);
			}
			return (null, false, false);
		}


		public override void OnDragOver(DropInfo dropInfo)
		{
			if (dropInfo == null)
				return;

			// Cleared first so that every early return below means no drop is allowed.
			dropInfo.Effects = DragDropEffects.None;
			dropInfo.DropTargetAdorner = null;

			if (!(dropInfo.Data is CategoriesTreeDragPayload))
				return;
			if (!_isValidDragSource)
				return;

			CategoriesTreeViewItemViewModel target = dropInfo.TargetItem as CategoriesTreeViewItemViewModel;

			CategoriesTreeDragPayload proposedData = dropInfo.Data as CategoriesTreeDragPayload;
			if (proposedData == null)
				return;

			bool above = false, below = false;

			if (target == null)
			{
				(target, above, below) = TryDragToEnds(dropInfo);
			}

			if (target == null)
				return;
			// An item cannot be dropped onto something that is itself being dragged.
			if (proposedData.Selection.SelectedItems.Contains(target))
				return;
			var sources = proposedData.Selection.SelectedItems;
			// Dropping a single group below the end when it is already its parent's last child
			// would change nothing, so it is refused.
			if (below && sources.Count == 1 && sources[0] is CategoryGroupViewModel sourceGroup && sourceGroup.Parent is CategoryGroupViewModel sourceParent && sourceGroup.Index == sourceParent.Children.Count - 1)
				return;
			// only categories may be dropped at the top of the root level.
			if (target is CategoryGroupViewModel && (target as CategoryGroupViewModel).IsRootItem && dropInfo.InsertIndex == 0 && !sources.All((item => item is CategoryViewModel)))
				return;
			// Groups cannot be dropped onto a category that belongs to a group, meaning one whose
			// GroupID is non-empty.
			if (target is CategoryViewModel && (target as CategoryViewModel).GroupID != "" && sources.Count > 0 && sources.Any((item => item is CategoryGroupViewModel)))
				return;
			// An empty selection is treated as all categories.
			bool allElementsAreCategories = true;
			if (sources.Count > 0)
				allElementsAreCategories = sources.All(item => item is CategoryViewModel);

			bool isCategoryGroup = target is CategoryGroupViewModel;
			dropInfo.Effects = DragDropEffects.Move;
			dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;

			if (isCategoryGroup)
			{
				if (allElementsAreCategories)
				{
					// A highlight means the categories go into the group. An insert line means a
					// position beside it, used only when InsertIndex is right after the group or
					// the pointer is above it, and never for the root.
					if ((dropInfo.InsertIndex != target.Index + 1 && !above)
						|| (target as CategoryGroupViewModel).IsRootItem)
					{
						dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
					}
				}
			}
		}

		public override async void OnDrop(DropInfo dropInfo)
		{
			if (dropInfo == null)
				return;

			if (!(dropInfo.Data is CategoriesTreeDragPayload))
				return;

			CategoriesTreeViewItemViewModel targetItem = dropInfo.TargetItem as CategoriesTreeViewItemViewModel;
			bool above = false, below = false;

			if (targetItem == null)
			{
				(targetItem, above, below) = TryDragToEnds(dropInfo);
				if (targetItem == null)
				{
					// With no target at all, the drop goes to the root group.
					targetItem = _parent.IndoorsGroups[0];
				}
			}


			CategoryGroupViewModel parentVM;

			if (targetItem is CategoryGroupViewModel)
			{
				if (above && (targetItem as CategoryGroupViewModel).IsRootItem)
				{
					parentVM = targetItem as CategoryGroupViewModel;
					dropInfo.InsertIndex = 0;
				}
				else if (below && (targetItem as CategoryGroupViewModel).IsRootItem)
				{
					parentVM = targetItem as CategoryGroupViewModel;
					dropInfo.InsertIndex = (targetItem as CategoryGroupViewModel).Children.Count;
				}
				else
				{
					// This matches the highlight rule in OnDragOver. For a group with Index 2, an
					// InsertIndex of 5 appends the items to the group's children, while an
					// InsertIndex of 3 places them in the root at 3.
					var customDrop = dropInfo.InsertIndex != targetItem.Index + 1 && !above;
					parentVM = (customDrop ? targetItem : _parent.IndoorsGroups[0]) as CategoryGroupViewModel;
					if (customDrop)
						dropInfo.InsertIndex = (targetItem as CategoryGroupViewModel).Children.Count;
				}
			}
			else if (targetItem is CategoryViewModel && dropInfo.InsertIndex != targetItem.Index + 1 && !above)
			{
				// The category's GroupID selects its parent: the root if empty, otherwise the root
				// child with the same Id. InsertIndex is kept.
				if ((targetItem as CategoryViewModel).GroupID == "")
				{ // drop at the Root element
					parentVM = _parent.IndoorsGroups[0];
				}
				else
				{
					parentVM = _parent.IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList()
						.Where((x) => x.Id == (targetItem as CategoryViewModel).GroupID).FirstOrDefault() as CategoryGroupViewModel;
				}
			}
			else
			{
				if ((targetItem as CategoryViewModel).GroupID == "")
				{ // drop at the Root element
					parentVM = _parent.IndoorsGroups[0];
				}
				else
				{
					// If no root child matches, parentVM is null and nothing is moved.
					parentVM = _parent.IndoorsGroups[0].Children.Cast<CategoriesTreeViewItemViewModel>().ToList()
					   .Where((x) => x.Id == (targetItem as CategoryViewModel).GroupID).FirstOrDefault() as CategoryGroupViewModel;

				}
			}

			// Copies the selection into a new list, so MoveItems receives a fixed set of items
			// rather than the live selection collection.
			var itemsToMove = new List<object>();
			foreach (var src in _parent.ItemSelection.SelectedItems)
			{
				itemsToMove.Add(src);
			}

			if (parentVM != null)
				await parentVM.MoveItems(itemsToMove, parentVM.Id, dropInfo.InsertIndex);
		}

		/// <summary>
		/// Drag data that identifies the drag as coming from this tree; OnDragOver reads its
		/// Selection.
		/// </summary>
		private sealed class CategoriesTreeDragPayload
		{
			public CategoriesTreeDragPayload(TreeViewSelection selection, TreeViewItemViewModel item)
			{
				this.Selection = selection;
				this.Source = item;
			}
			public TreeViewSelection Selection { get; }
			public TreeViewItemViewModel Source { get; }
		}
		#endregion
	}
}
