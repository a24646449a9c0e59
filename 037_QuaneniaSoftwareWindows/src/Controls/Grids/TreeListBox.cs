using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Grids
{
	/// <summary>
	/// A list box that shows a hierarchy as a flat list: the children of <see cref="RootItem"/>, and
	/// under each expanded item its own children, one level deeper. The <see cref="ItemAdapter"/>
	/// tells it the children and the expansion of each item; the children of an item are asked for
	/// when it is first shown expanded and kept until <see cref="InvalidateChildren"/> drops them.
	/// The Right and Left keys expand and collapse the selected item.
	/// </summary>
	public class TreeListBox : ListBox
	{
		/// <summary>Identifies the <see cref="ItemAdapter"/> dependency property.</summary>
		public static readonly DependencyProperty ItemAdapterProperty = DependencyProperty.Register(nameof(ItemAdapter), typeof(TreeListBoxItemAdapter), typeof(TreeListBox),
			new PropertyMetadata(null, OnHierarchyChanged));

		/// <summary>Identifies the <see cref="RootItem"/> dependency property.</summary>
		public static readonly DependencyProperty RootItemProperty = DependencyProperty.Register(nameof(RootItem), typeof(object), typeof(TreeListBox),
			new PropertyMetadata(null, OnHierarchyChanged));

		private const double LevelIndent = 16.0;

		private readonly ObservableCollection<object> _visibleItems = new ObservableCollection<object>();
		private readonly Dictionary<object, int> _depths = new Dictionary<object, int>();
		private readonly Dictionary<object, List<object>> _children = new Dictionary<object, List<object>>();
		private readonly List<object> _batchAddedItems = new List<object>();
		private readonly List<object> _batchRemovedItems = new List<object>();
		private int _selectionBatchDepth;

		/// <summary>Initializes a new instance.</summary>
		public TreeListBox()
		{
			this.ItemsSource = _visibleItems;
		}

		/// <summary>Gets or sets the adapter that tells the hierarchy of the items.</summary>
		public TreeListBoxItemAdapter ItemAdapter
		{
			get => (TreeListBoxItemAdapter)GetValue(ItemAdapterProperty);
			set => SetValue(ItemAdapterProperty, value);
		}

		/// <summary>Gets or sets the item whose children are the top level of the list.</summary>
		public object RootItem
		{
			get => GetValue(RootItemProperty);
			set => SetValue(RootItemProperty, value);
		}

		/// <summary>
		/// Drops the children kept for the item and its descendants (all of them for the root), asks
		/// for them again and shows the list anew.
		/// </summary>
		public void InvalidateChildren(object item)
		{
			if (item == null || Equals(item, RootItem))
				_children.Clear();
			else
				ForgetChildren(item);
			Refresh();
		}

		/// <summary>
		/// Opens a batch of selection changes: until the returned object is disposed (the outermost
		/// one, when batches nest) the changes are gathered and then told in one SelectionChanged.
		/// </summary>
		public IDisposable CreateSelectionBatch()
		{
			_selectionBatchDepth++;
			return new SelectionBatch(this);
		}

		/// <inheritdoc/>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			if (_selectionBatchDepth > 0)
			{
				_batchRemovedItems.AddRange(e.RemovedItems.Cast<object>());
				_batchAddedItems.AddRange(e.AddedItems.Cast<object>());
				return;
			}
			base.OnSelectionChanged(e);
		}

		private void EndSelectionBatch()
		{
			if (--_selectionBatchDepth > 0 || (_batchAddedItems.Count == 0 && _batchRemovedItems.Count == 0))
				return;
			var e = new SelectionChangedEventArgs(SelectionChangedEvent, _batchRemovedItems.ToList(), _batchAddedItems.ToList());
			_batchRemovedItems.Clear();
			_batchAddedItems.Clear();
			base.OnSelectionChanged(e);
		}

		private sealed class SelectionBatch : IDisposable
		{
			private TreeListBox _owner;

			public SelectionBatch(TreeListBox owner)
			{
				_owner = owner;
			}

			public void Dispose()
			{
				_owner?.EndSelectionBatch();
				_owner = null;
			}
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			object item = SelectedItem;
			if ((e.Key == Key.Right || e.Key == Key.Left) && item != null && _depths.TryGetValue(item, out int depth) && CanExpand(item, depth))
			{
				bool expand = e.Key == Key.Right;
				if (ItemAdapter.GetIsExpanded(this, item) != expand)
				{
					ItemAdapter.SetIsExpanded(this, item, expand);
					Refresh();
					SelectedItem = item;
				}
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}

		/// <inheritdoc/>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			// Each level is indented under its parent.
			if (element is ListBoxItem container && _depths.TryGetValue(item, out int depth))
				container.Padding = new Thickness(depth * LevelIndent, container.Padding.Top, container.Padding.Right, container.Padding.Bottom);
		}

		private static void OnHierarchyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var control = (TreeListBox)obj;
			control._children.Clear();
			control.Refresh();
		}

		private bool CanExpand(object item, int depth)
		{
			return ItemAdapter.GetExpandability(this, item, depth) != TreeItemExpandability.Never && ItemAdapter.CanHaveChildren(this, item);
		}

		private void ForgetChildren(object item)
		{
			if (_children.Remove(item, out List<object> children))
			{
				foreach (object child in children)
					ForgetChildren(child);
			}
		}

		private List<object> GetChildren(object item)
		{
			if (!_children.TryGetValue(item, out List<object> children))
			{
				children = ItemAdapter.GetChildren(this, item)?.Cast<object>().ToList() ?? new List<object>();
				_children[item] = children;
			}
			return children;
		}

		private void Refresh()
		{
			_visibleItems.Clear();
			_depths.Clear();
			if (ItemAdapter != null && RootItem != null)
				AddVisibleChildren(RootItem, 0);
		}

		private void AddVisibleChildren(object parent, int depth)
		{
			foreach (object child in GetChildren(parent))
			{
				_visibleItems.Add(child);
				_depths[child] = depth;
				if (CanExpand(child, depth) && ItemAdapter.GetIsExpanded(this, child))
					AddVisibleChildren(child, depth + 1);
			}
		}
	}
}
