/*
 * A DataGrid that routes mouse and keyboard input to bound objects: SelectionManager selects rows,
 * DetailsManager expands or collapses row details, and the RowDoubleClicked, RowRightClicked and
 * MouseUp commands are executed with the row's item. The grid's own column sorting is cancelled. A
 * header double-click instead edits the SortColumns collection, and that collection's change
 * handler writes the sort arrows back onto matching columns. BindableColumns mirrors a bound
 * column collection into Columns. TopItem is synced with the scroll position in both directions,
 * using the _internalscroll flag to break the feedback loop; it only works after OnLoaded has
 * found the ScrollViewer and rows presenter in the template.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.DataGrid;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	internal class ResultsDataGrid : ThemedDataGrid
	{
		/// <summary>
		/// Set just before a programmatic scroll in OnTopItemChanged so that the next ScrollChanged
		/// is consumed instead of writing TopItem back. Without it, property and scroll position
		/// would keep updating each other.
		/// </summary>
		private bool _internalscroll = false;

		public static readonly DependencyProperty SelectionManagerProperty = DependencyProperty.Register("SelectionManager", typeof(ISelectionManager), typeof(ResultsDataGrid), new PropertyMetadata(null));
		public static readonly DependencyProperty DetailsManagerProperty = DependencyProperty.Register("DetailsManager", typeof(IItemDetailsManager), typeof(ResultsDataGrid), new PropertyMetadata(null));
		/// <summary>
		/// The change callback moves the CollectionChanged subscription when the whole collection
		/// is replaced, so edits to the current collection keep reaching the columns.
		/// </summary>
		public static readonly DependencyProperty SortColumnsProperty = DependencyProperty.Register("SortColumns", typeof(ObservableCollection<SortDescription>), typeof(ResultsDataGrid), new PropertyMetadata(null, OnSortColumnsChanged));
		public static readonly DependencyProperty RowDoubleClickedProperty = DependencyProperty.Register("RowDoubleClicked", typeof(ICommand), typeof(ResultsDataGrid), new PropertyMetadata(null));
		public static readonly DependencyProperty RowRightClickedProperty = DependencyProperty.Register("RowRightClicked", typeof(ICommand), typeof(ResultsDataGrid), new PropertyMetadata(null));
		public static readonly DependencyProperty MouseUpProperty = DependencyProperty.Register("MouseUp", typeof(ICommand), typeof(ResultsDataGrid), new PropertyMetadata(null));
		/// <summary>
		/// The change callback copies the new collection into Columns and subscribes to its later
		/// edits.
		/// </summary>
		public static readonly DependencyProperty BindableColumnsProperty = DependencyProperty.Register("BindableColumns", typeof(ObservableCollection<System.Windows.Controls.DataGridColumn>), typeof(ResultsDataGrid), new PropertyMetadata(null, OnBindableColumnsChanged));
		/// <summary>
		/// The change callback scrolls the grid when TopItem is set from outside; OnScrollChanged
		/// sets it in the other direction.
		/// </summary>
		public static readonly DependencyProperty TopItemProperty = DependencyProperty.Register("TopItem", typeof(IListItem), typeof(ResultsDataGrid), new PropertyMetadata(null, OnTopItemChanged));

		//needed so we know where to scroll
		private DataGridRowsPresenter _rowPresenter;
		/// <summary>
		/// Both template parts stay null until OnLoaded runs. Until then GetTopItem returns null
		/// and OnTopItemChanged does not scroll.
		/// </summary>
		private ScrollViewer _scrollViewer;

		//used for shift+up/down
		private int _shiftAnchorIndex = -1;

		public ResultsDataGrid()
			: base()
		{
			// Registered with handledEventsToo set to true, so these handlers still run when the
			// DataGrid or a cell has already marked the mouse or key event handled.
			AddHandler(MouseDownEvent, new MouseButtonEventHandler(OnMouseDown), true);
			AddHandler(MouseUpEvent, new MouseButtonEventHandler(OnMouseUp), true);
			AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(HandleKeyDownEvent), true);
			AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(HandleKeyUpEvent), true);
			// The Sorting handler cancels the built-in sort; ordering comes only from SortColumns,
			// which SortColumn edits on a header double-click.
			Sorting += OnSortingColumn;
			Loaded += OnLoaded;
		}

		public ISelectionManager SelectionManager
		{
			get { return (ISelectionManager)GetValue(SelectionManagerProperty); }
			set { SetValue(SelectionManagerProperty, value); }
		}

		public IItemDetailsManager DetailsManager
		{
			get { return (IItemDetailsManager)GetValue(DetailsManagerProperty); }
			set { SetValue(DetailsManagerProperty, value); }
		}

		public ObservableCollection<SortDescription> SortColumns
		{
			get { return (ObservableCollection<SortDescription>)GetValue(SortColumnsProperty); }
			set { SetValue(SortColumnsProperty, value); }
		}

		public ICommand RowDoubleClicked
		{
			get { return (ICommand)GetValue(RowDoubleClickedProperty); }
			set { SetValue(RowDoubleClickedProperty, value); }
		}

		public ICommand RowRightClicked
		{
			get { return (ICommand)GetValue(RowRightClickedProperty); }
			set { SetValue(RowRightClickedProperty, value); }
		}

		public ICommand MouseUp
		{
			get { return (ICommand)GetValue(MouseUpProperty); }
			set { SetValue(MouseUpProperty, value); }
		}

		public ObservableCollection<System.Windows.Controls.DataGridColumn> BindableColumns
		{
			get { return (ObservableCollection<System.Windows.Controls.DataGridColumn>)GetValue(BindableColumnsProperty); }
			set { SetValue(BindableColumnsProperty, value); }
		}

		public IListItem TopItem
		{
			// Uses "as", so a value that is not an IListItem reads back as null.
			get { return GetValue(TopItemProperty) as IListItem; }
			set { SetValue(TopItemProperty, value); }
		}

		/// <summary>
		/// Loaded can fire more than once, for example when the control is re-parented, so the old
		/// ScrollChanged handler is removed before searching again to avoid a double subscription.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			//get scrollviewer to create ScrollChanged event handler
			if (_scrollViewer != null)
				_scrollViewer.ScrollChanged -= OnScrollChanged;
			_scrollViewer = this.FindVisualChild<ScrollViewer>(this, true);
			if (_scrollViewer != null)
				_scrollViewer.ScrollChanged += OnScrollChanged;

			//get rowspresenter for calculating TopItem
			_rowPresenter = this.FindVisualChild<DataGridRowsPresenter>(this, true);
		}

		/// <summary>
		/// When the flag is set, this event is taken to be the scroll that OnTopItemChanged
		/// started, and TopItem is left alone. SetCurrentValue changes the value without replacing
		/// a binding on TopItem, as SetValue would.
		/// </summary>
		private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			//get the ListItem for the topmost row if this was triggered by user
			if (_internalscroll)
				_internalscroll = false;
			else
				SetCurrentValue(TopItemProperty, GetTopItem());
		}

		private void OnSortingColumn(object sender, DataGridSortingEventArgs e)
		{
			// Marking the event handled stops the DataGrid from sorting its items view when a
			// header is clicked.
			e.Handled = true;
		}

		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			// On a header, Shift adds or moves the column within the existing sort; without Shift
			// the column becomes the only sort key.
			DataGridColumnHeader columnHeader = GetElementFromMouseCursor<DataGridColumnHeader>();
			if (columnHeader != null)
				SortColumn(columnHeader.Column, AreKeyModifiersDown(ModifierKeys.Shift));
			else
			{
				// Only a double-click on a row header finds a row here. A point inside a cell has
				// no DataGridRowHeader ancestor, so it returns early.
				DataGridRow row = GetRowFromMouseCursor<DataGridRowHeader>();
				if (row == null)
					return;
				IListItem rowItem = row.Item as IListItem;
				// rowItem is null when the row's item is not an IListItem; it is still passed to
				// CanExecute.
				if (RowDoubleClicked != null && RowDoubleClicked.CanExecute(rowItem))
					RowDoubleClicked.Execute(rowItem);
			}
		}

		private void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				DataGridCell cell = GetElementFromMouseCursor<DataGridCell>();
				if (cell != null)
				{
					// A left click on a cell of RowDetailsExpanderColumn toggles that row's
					// details; left clicks on other cells do nothing here.
					if (cell.Column is RowDetailsExpanderColumn)
					{
						DataGridRow row = this.GetRowFromMouseCursor<DataGridCell>();
						IListItem item = row != null ? row.Item as IListItem : null;
						ExpandCollapseItem(item);
					}
				}
				else
				{
					//row header
					DataGridRow row = this.GetRowFromMouseCursor<DataGridRowHeader>();
					// No cell was under the mouse, so the click is tested against a row header;
					// the current keyboard modifiers are passed on so the selection manager can
					// tell plain, Ctrl and Shift clicks apart.
					if (row != null)
					{
						IListItem item = row.Item as IListItem;
						if (item != null && SelectionManager != null)
							SelectionManager.Select(item, Keyboard.Modifiers);
						row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
				}
			}
			else if (e.RightButton == MouseButtonState.Pressed)
			{
				// A right click on a row header first selects the row if it is unselected, so the
				// command runs against a selection that includes it.
				DataGridRow row = this.GetRowFromMouseCursor<DataGridRowHeader>();
				if (row != null)
				{
					IListItem rowItem = row.Item as IListItem;

					//select the row if not currently selected
					if (rowItem != null && SelectionManager != null && !rowItem.Selected)
						SelectionManager.Select(rowItem, Keyboard.Modifiers);

					if (RowRightClicked == null)
						return;
					if (RowRightClicked.CanExecute(rowItem))
						RowRightClicked.Execute(rowItem);
				}
			}
		}

		private void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			// The MouseUp command gets a null parameter and runs for any mouse button.
			if (MouseUp == null)
				return;
			if (MouseUp.CanExecute(null))
				MouseUp.Execute(null);
		}

		/// <summary>
		/// Keys are only handled when the current cell's item is an IListItem. Each branch tests a
		/// different modifier set, so the order matters: Ctrl+Space must match exactly Control
		/// before plain Space is checked, and Shift+Space falls through to the plain Space branch.
		/// </summary>
		private void HandleKeyDownEvent(object sender, KeyEventArgs e)
		{
			DataGridCellInfo cell = CurrentCell;
			if (cell.Item != null)
			{
				if (cell.Item is IListItem)
				{
					//ctrl + spacebar
					if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control)
					{
						IListItem item = CurrentCell.Item as IListItem;
						if (item != null && SelectionManager != null)
							SelectionManager.Select(item, Keyboard.Modifiers);
					}
					//shift + up/down - need to keep track of anchor point
					else if ((e.Key == Key.Down || e.Key == Key.Up) && Keyboard.Modifiers == ModifierKeys.Shift)
					{
						IListItem item = CurrentCell.Item as IListItem;
						if (item != null && SelectionManager != null)
						{
							// Worked trace: with no anchor and the current row at index 5 after
							// Down, the anchor becomes 4 and is selected if it is not. Since 5 >
							// 4, row 5 is selected. Down to 6 selects 6. Up back to 5 is not below
							// 4, so the shrinking branch runs and row 6, being selected, is passed
							// to Select with Control.
							int topIndex = item.Index;
							// A negative Index means the item has no position in Items; the key is
							// ignored and the anchor is left as it was.
							if (topIndex < 0)
								return;

							//determine anchor point
							if (_shiftAnchorIndex == -1)
							{
								//if not the first or last item
								if (topIndex != 0 && topIndex != Items.Count - 1)
								{
									//use the item the selection came from as the anchor
									_shiftAnchorIndex = (e.Key == Key.Down) ? topIndex - 1 : topIndex + 1;
								}
								else
								{
									//use the top/bottom item as the anchor point
									_shiftAnchorIndex = topIndex;
								}
							}

							//selected anchor item
							IListItem anchorItem = Items[_shiftAnchorIndex] as IListItem;
							// The anchor uses ModifierKeys.Control, like every range step in this
							// branch, and is skipped when it is already selected.
							if (anchorItem != null && !SelectionManager.IsSelected(anchorItem))
								SelectionManager.Select(anchorItem, ModifierKeys.Control);

							//range is increasing
							if (((e.Key == Key.Down && topIndex > _shiftAnchorIndex) || (e.Key == Key.Up && topIndex < _shiftAnchorIndex)))
							{
								if (!SelectionManager.IsSelected(item))
									SelectionManager.Select(item, ModifierKeys.Control);
							}
							//range is decreasing
							else
							{
								//use index one row up for down
								if (e.Key == Key.Down && topIndex <= _shiftAnchorIndex && topIndex > 0)
								{
									IListItem itemBelow = Items[topIndex - 1] as IListItem;
									if (SelectionManager.IsSelected(itemBelow))
										SelectionManager.Select(itemBelow, ModifierKeys.Control);
								}
								else if (e.Key == Key.Up && topIndex >= _shiftAnchorIndex && topIndex < Items.Count - 1)
								{
									//use index one row down for up
									IListItem itemAbove = Items[topIndex + 1] as IListItem;
									if (SelectionManager.IsSelected(itemAbove))
										SelectionManager.Select(itemAbove, ModifierKeys.Control);
								}
							}

						}
					}

					//ctrl + shift + a
					else if (e.Key == Key.A && ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
						SelectionManager.ClearSelection();

					//ctrl + plus
					else if (e.Key == Key.OemPlus && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) && ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift))
					{
						IListItem item = CurrentCell.Item as IListItem;
						if (!SelectionManager.IsSelected(item))
							SelectionManager.Select(item, ModifierKeys.None);
						if (RowDoubleClicked != null && RowDoubleClicked.CanExecute(item))
							RowDoubleClicked.Execute(item);
					}

					//spacebar
					else if (e.Key == Key.Space)
					{
						if (CurrentCell.Column != null)
						{
							IListItem item = CurrentCell.Item as IListItem;
							ExpandCollapseItem(item);
						}
					}
				}
			}

			//if shift is not pressed reset the anchor index
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
				_shiftAnchorIndex = -1;
		}

		private void HandleKeyUpEvent(object sender, KeyEventArgs e)
		{
			//if shift is not pressed reset the anchor index
			if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
				_shiftAnchorIndex = -1;
		}

		#region events

		/// <summary>
		/// Columns is rebuilt as a copy of the new collection, in order. A null or non-matching new
		/// value unhooks the old collection but leaves the current Columns in place.
		/// </summary>
		private static void OnBindableColumnsChanged(DependencyObject dependentObject, DependencyPropertyChangedEventArgs args)
		{
			ResultsDataGrid owner = dependentObject as ResultsDataGrid;
			if (owner != null)
			{
				if (args.OldValue != null && args.OldValue is ObservableCollection<System.Windows.Controls.DataGridColumn>)
					(args.OldValue as ObservableCollection<System.Windows.Controls.DataGridColumn>).CollectionChanged -= owner.OnBindableColumnCollectionChanged;

				if (args.NewValue != null && args.NewValue is ObservableCollection<System.Windows.Controls.DataGridColumn>)
				{
					(args.NewValue as ObservableCollection<System.Windows.Controls.DataGridColumn>).CollectionChanged += owner.OnBindableColumnCollectionChanged;

					owner.Columns.Clear();
					ObservableCollection<System.Windows.Controls.DataGridColumn> col = args.NewValue as ObservableCollection<System.Windows.Controls.DataGridColumn>;
					for (int i = 0; i < col.Count; i++)
					{
						owner.Columns.Add(col[i]);
					}
				}
			}
		}

		private void OnBindableColumnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Added columns are appended to the end of Columns, whatever index they had in the
			// source collection.
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				for (int i = 0; i < e.NewItems.Count; i++)
				{
					this.Columns.Add(e.NewItems[i] as System.Windows.Controls.DataGridColumn);
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				for (int i = 0; i < e.OldItems.Count; i++)
				{
					this.Columns.Remove(e.OldItems[i] as System.Windows.Controls.DataGridColumn);
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Reset)
				this.Columns.Clear();
		}

		/// <summary>
		/// Only moves the CollectionChanged subscription; column arrows change only through later
		/// edits to the collection.
		/// </summary>
		private static void OnSortColumnsChanged(DependencyObject dependentObject, DependencyPropertyChangedEventArgs args)
		{
			ResultsDataGrid owner = dependentObject as ResultsDataGrid;
			if (owner != null)
			{
				if (args.OldValue != null && args.OldValue is ObservableCollection<SortDescription>)
					(args.OldValue as ObservableCollection<SortDescription>).CollectionChanged -= owner.OnSortColumnsCollectionChanged;

				if (args.NewValue != null && args.NewValue is ObservableCollection<SortDescription>)
					(args.NewValue as ObservableCollection<SortDescription>).CollectionChanged += owner.OnSortColumnsCollectionChanged;
			}
		}

		/// <summary>
		/// Translates sort edits into column arrows. For example, a Shift double-click on an
		/// already sorted column raises Remove, which clears its arrow, then Add, which sets the
		/// toggled direction.
		/// </summary>
		private void OnSortColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (SortDescription desc in e.NewItems)
					{
						System.Windows.Controls.DataGridColumn col = GetColumn(desc.PropertyName);
						if (col != null)
							col.SortDirection = desc.Direction;
					}

					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (SortDescription desc in e.OldItems)
					{
						System.Windows.Controls.DataGridColumn col = GetColumn(desc.PropertyName);
						if (col != null)
							col.SortDirection = null;
					}

					break;
				// For Replace, the new entries' directions are written to their columns.
				case NotifyCollectionChangedAction.Replace:
					foreach (SortDescription desc in e.NewItems)
					{
						System.Windows.Controls.DataGridColumn col = GetColumn(desc.PropertyName);
						if (col != null)
							col.SortDirection = desc.Direction;
					}

					break;
				// SortColumns.Clear raises Reset, which clears every arrow before SortColumn adds
				// the new entry.
				case NotifyCollectionChangedAction.Reset:
					foreach (System.Windows.Controls.DataGridColumn col in this.Columns)
					{
						col.SortDirection = null;
					}

					break;
			}
		}

		//only change scroll position if value was changed outside of ScrollChanged event
		private static void OnTopItemChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			// A null TopItem never scrolls the grid.
			if (args.NewValue == null)
				return;

			ResultsDataGrid owner = sender as ResultsDataGrid;
			// The current top row equals the requested one when the change came from
			// OnScrollChanged, which read it with GetTopItem; in that case no scroll is started.
			IListItem curItem = owner.GetTopItem();
			IListItem topItem = args.NewValue as IListItem;

			//make sure setting TopItem didn't trigger this somehow
			if (curItem != topItem && owner._scrollViewer != null)
			{
				// Set before the scroll so that the ScrollChanged it raises does not write TopItem
				// back.
				owner._internalscroll = true;
				owner._scrollViewer.ScrollToVerticalOffset(topItem.Index);
			}
		}

		#endregion

		#region private

		private void SortColumn(System.Windows.Controls.DataGridColumn column, bool add)
		{
			// Columns with CanUserSort off ignore the double-click.
			if (column == null || !column.CanUserSort)
				return;

			//get sort direction, which only toggles between ascending and descending
			ListSortDirection direction = (column.SortDirection.HasValue && column.SortDirection != ListSortDirection.Descending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
			string strPropertyName = column.SortMemberPath;

			if (add)
			{
				//determine if current sort contains column and remove if found
				SortDescription description = SortColumns.Where(sort => string.Equals(sort.PropertyName, strPropertyName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
				// FirstOrDefault on the SortDescription struct returns a default value whose
				// PropertyName is null, so an empty name means no entry exists for this column.
				if (!string.IsNullOrEmpty(description.PropertyName))
					SortColumns.Remove(description);

				//add sort description to list
				SortDescription newDescription = new SortDescription(strPropertyName, direction);
				// The re-sorted column is appended, so it moves to the end of the sort order.
				SortColumns.Add(newDescription);
			}
			else
			{
				SortColumns.Clear();
				SortColumns.Add(new SortDescription(strPropertyName, direction));
			}
		}

		/// <summary>
		/// Bound columns match on their binding path and template columns on SortMemberPath, both
		/// ignoring case; the first match wins and null means no column matches.
		/// </summary>
		private System.Windows.Controls.DataGridColumn GetColumn(string strPropertyName)
		{
			foreach (System.Windows.Controls.DataGridColumn item in Columns)
			{
				if (item is DataGridBoundColumn)
				{
					string strPath = ((item as DataGridBoundColumn).Binding as System.Windows.Data.Binding).Path.Path;
					if (!string.Equals(strPath, strPropertyName, StringComparison.OrdinalIgnoreCase))
						continue;

					return item;
				}
				else if (item is DataGridTemplateColumn)
				{
					if (string.Equals(item.SortMemberPath, strPropertyName, StringComparison.OrdinalIgnoreCase))
						return item;
				}
			}

			return null;
		}

		private T GetElementFromMouseCursor<T>() where T : UIElement
		{
			return this.FindVisualParent<T>(Mouse.DirectlyOver as UIElement);
		}

		/// <summary>
		/// An ancestor of type T must be under the mouse before the walk continues up to its row,
		/// so T limits which part of a row counts as a hit.
		/// </summary>
		private DataGridRow GetRowFromMouseCursor<T>() where T : UIElement
		{
			T element = this.FindVisualParent<T>(Mouse.DirectlyOver as UIElement);
			if (element == null)
				return null;

			DataGridRow row = this.FindVisualParent<DataGridRow>(element);
			return row;
		}

		private bool AreKeyModifiersDown(ModifierKeys modifierKeys)
		{
			// True when all the requested modifiers are down; extra modifiers do not stop a match.
			return (Keyboard.Modifiers & modifierKeys) == modifierKeys;
		}

		/// <summary>
		/// Walks up the visual tree starting with the element itself, so the element can be its own
		/// match.
		/// </summary>
		private T FindVisualParent<T>(UIElement element) where T : UIElement
		{
			while (element != null)
			{
				T correctlyTyped = element as T;
				if (correctlyTyped != null)
				{
					return correctlyTyped;
				}

				// A parent that is not a UIElement ends the walk, and null is returned.
				element = VisualTreeHelper.GetParent(element) as UIElement;
			}

			return null;
		}

		/// <summary>
		/// Depth-first: each child is tested before its own subtree is searched, and the first
		/// match found is returned.
		/// </summary>
		private T FindVisualChild<T>(UIElement element, bool recurse) where T : UIElement
		{
			if (element != null)
			{
				int nNumChildren = VisualTreeHelper.GetChildrenCount(element);
				for (int i = 0; i < nNumChildren; i++)
				{
					var child = VisualTreeHelper.GetChild(element, i);
					T correctlyTyped = child as T;
					if (correctlyTyped != null)
					{
						return correctlyTyped;
					}

					if (recurse)
					{
						child = VisualTreeHelper.GetChild(element, i) as UIElement;
						T recuseElement = FindVisualChild<T>(child as UIElement, true);
						if (recuseElement != null)
							return recuseElement;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// At offset 0 the first row in the presenter is returned. At any other offset the first
		/// child is skipped as the partly hidden row, and the second is returned. At a nonzero
		/// offset with fewer than two children the result is null.
		/// </summary>
		private IListItem GetTopItem()
		{
			if (_rowPresenter == null || _scrollViewer == null)
				return null;

			//handle first item/scrolled to top
			if (_rowPresenter.Children.Count > 0 && _scrollViewer.VerticalOffset == 0)
				return (_rowPresenter.Children[0] as DataGridRow).Item as IListItem;
			//not the first item or first row is too large
			else if (_rowPresenter.Children.Count > 1)
				return (_rowPresenter.Children[1] as DataGridRow).Item as IListItem;

			return null;
		}

		/// <summary>
		/// The item's own Expanded state picks the direction. If the item is selected, the whole
		/// selection follows it; for example, a selected, expanded item makes the call
		/// CollapseSelectedItems.
		/// </summary>
		private void ExpandCollapseItem(IListItem item)
		{
			if (item == null || DetailsManager == null)
				return;

			if (item.Expanded)
			{
				if (item.Selected)
					DetailsManager.CollapseSelectedItems();
				else
					DetailsManager.CollapseItem(item);
			}
			else
			{
				if (item.Selected)
					DetailsManager.ExpandSelectedItems();
				else
					DetailsManager.ExpandItem(item);
			}
		}

		#endregion
	}
}
