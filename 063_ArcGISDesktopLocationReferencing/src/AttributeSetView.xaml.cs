/*
 * Code-behind for a window that edits attribute values shown in data grids nested inside a
 * multi-select tree of attribute sets. Each editor control (text box, date-time picker, combo box,
 * numeric and GUID boxes, clear button) writes its value into the row's
 * DetailedAttributeViewModel, and UpdateEditedCells then pushes that row to the window's
 * AttributeSetViewModel through UpdateCurrentValues. Grid cell selection is tracked by hand in
 * _selectedCells: the cell mouse-down handler decides the selection and raises
 * _selectionChangeHandled, and the SelectedCellsChanged handler then either restores that
 * selection or forwards the grid's selection to the view model. Drag and drop and mouse events on
 * the tree are passed to the framework DragDrop helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Framework.Controls;

using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Controls;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.LocationReferencing
{
	using ComboBox = System.Windows.Controls.ComboBox;
	using DragDrop = ArcGIS.Desktop.Framework.DragDrop.DragDrop;

	/// <summary>
	/// Interaction logic for AttributeSetView.xaml
	/// </summary>
	internal partial class AttributeSetView : ProWindow
	{
		#region Fields

		// This option is used to load the data so we do not load the data every time the view is loaded.
		// Clearing or editing the attribute set grid causes the view to reload for the grid to be redisplayed.
		private bool isInitialized = false;
		/// <summary>
		/// Rows edited since the last push to the view model, at most one per layer name and field
		/// name pair; UpdateEditedCells fills it and ProcessEditedCells empties it right after a
		/// successful push.
		/// </summary>
		private readonly List<DetailedAttributeViewModel> _editedCells;
		/// <summary>
		/// Grid cells chosen by DataGridCell_PreviewMouseLeftButtonDown; Grid_SelectedCellsChanged
		/// reselects any of them the grid's own selection logic has deselected.
		/// </summary>
		private List<DataGridCell> _selectedCells;

		/// <summary>
		/// Cleared at the start of the cell mouse-down handler and set at its end; while set,
		/// SelectedCellsChanged only restores _selectedCells and does not forward anything to the
		/// view model.
		/// </summary>
		private bool _selectionChangeHandled;
		#endregion Fields

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeSetView" /> class.
		/// </summary>
		public AttributeSetView()
		{
			InitializeComponent();

			_editedCells = new List<DetailedAttributeViewModel>();
			_selectedCells = new List<DataGridCell>();

		}
		#endregion

		#region View Events

		private void AttributeSetView_Loaded(object sender, RoutedEventArgs e)
		{
			if (!isInitialized)
			{
				// LoadView runs once per window instance, so the DataContext must already be an
				// AttributeSetViewModel when Loaded first fires.
				AttributeSetViewModel viewModel = DataContext as AttributeSetViewModel;
				viewModel.LoadView();

				isInitialized = true;
			}
		}
		#endregion View Events

		#region Grid Selection
		private void Grid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			// Once the mouse-down handler has fixed the selection, any change the grid makes
			// afterwards is undone by reselecting every tracked cell, and the view model is not
			// updated.
			if (_selectionChangeHandled)
			{
				foreach (var cell in _selectedCells)
				{
					if (!cell.IsSelected)
						cell.IsSelected = true;
				}

				return;
			}


			if (!(DataContext is AttributeSetViewModel) || !(sender is DataGrid))
				return;

			DataGrid dataGrid = sender as DataGrid;
			AttributeSetViewModel viewModel = DataContext as AttributeSetViewModel;
			// A selection in a child grid replaces one made at the tree level: the tree's selected
			// items and the view model's chosen attributes are cleared, so the two levels are not
			// selected together.
			if (viewModel.IsParentGridSelection)
			{
				TableGridHelper.FindVisualParent<MultiSelectTreeView>(dataGrid).ClearSelected();
				viewModel.SelectedChosenGridAttributes.Clear();
				viewModel.IsParentGridSelection = false;
			}
			// Starts from the view model's selected rows; when no cell is tracked locally the list
			// is emptied, so only the grid's current cells are counted.
			List<DetailedAttributeViewModel> selected = viewModel.GetSelectedGridItems();

			if (_selectedCells.Count == 0)
			{
				selected.Clear();
			}

			// Ignore the cells that are being removed from the selected cells
			foreach (DataGridCellInfo cell in dataGrid.SelectedCells)
			{
				var item = cell.Item;
				// Rows are matched by layer name plus field name, so a row is added once even when
				// several of its cells are selected.
				if (item is DetailedAttributeViewModel cellItem && !selected.Any(prop => prop.LayerName == cellItem.LayerName && prop.FieldName == cellItem.FieldName))
					selected.Add(cellItem);


			}

			viewModel.UpdatedSelectedItems(selected, false);
			// Marks the selection as coming from a grid, the counterpart of the
			// IsParentGridSelection flag checked above.
			viewModel.IsChildGridSelection = true;
		}

		/// <summary>
		/// Read from the live keyboard state at event time; together with IsShiftPressed it lets a
		/// first-column click add to the tracked selection instead of replacing it.
		/// </summary>
		private static bool IsCtrlPressed
		{
			get
			{
				return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
			}
		}

		private static bool IsShiftPressed
		{
			get
			{
				return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
			}
		}

		/// <summary>
		/// Repaints the first column of each visible row with the row or alternating background; a
		/// grid with AlternationCount 0 has no alternation and is skipped.
		/// </summary>
		private void Grid_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			if (!(sender is DataGrid))
				return;

			var datagrid = sender as DataGrid;
			if (datagrid.AlternationCount == 0)
				return;

			// get the scroll viewer of the grid
			ScrollViewer scrollViewer = VisualHelper.FindChild<ScrollViewer>(datagrid) as ScrollViewer;
			if (scrollViewer != null && scrollViewer.CanContentScroll)
			{
				// the scroll viewer can be scrolled only if we can content scroll
				int beginRow = (int)scrollViewer.ContentVerticalOffset;
				// With content scrolling the viewer scrolls by item, so offset and viewport height
				// count rows; e.g. offset 12.0 and height 8 visit rows 12 through 19.
				int endRow = beginRow + (int)scrollViewer.ViewportHeight;

				// check for each row that was visible, if we changed the state
				for (int i = beginRow; i < endRow; i++)
				{
					// Rows not realized by virtualization give null and are skipped.
					var currentRow = datagrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
					if (currentRow != null)
					{
						// first column
						var cell = VisualHelper.GetCell(datagrid, currentRow, 0) as Control;
						// The remainder picks the brush; e.g. with AlternationCount 2, index 0
						// gets RowBackground and index 1 AlternatingRowBackground.
						cell.Background = currentRow.AlternationIndex % datagrid.AlternationCount == 0 ? datagrid.RowBackground : datagrid.AlternatingRowBackground;
					}
				}
			}

		}
		#endregion Grid Selection

		#region Drag and Drop
		/// <summary>
		/// Handles preview drag enter.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		private void AttributeSetTree_PreviewDragEnter(object sender, DragEventArgs e)
		{
			// Drag enter is routed to the helper's drag-over handler, so entering the tree and
			// moving over it are treated the same.
			DragDrop.DropTarget_PreviewDragOver(sender, e);
		}

		/// <summary>
		/// Handles preview drag leave.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		private void AttributeSetTree_PreviewDragLeave(object sender, DragEventArgs e)
		{
			DragDrop.DropTarget_PreviewDragLeave(sender, e);
		}

		/// <summary>
		/// Handles preview drag over.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		private void AttributeSetTree_PreviewDragOver(object sender, DragEventArgs e)
		{
			DragDrop.DropTarget_PreviewDragOver(sender, e);
		}

		/// <summary>
		/// Handles preview drop.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		private void AttributeSetTree_PreviewDrop(object sender, DragEventArgs e)
		{
			DragDrop.DropTarget_PreviewDrop(sender, e);
		}

		/// <summary>
		/// Respond when the mouse button is pressed while over the surface.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">The event data.</param>
		private void AttributeSetTree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The centerline selection manager's moved-chosen-centerlines list is cleared before
			// the helper can start a drag from the tree.
			LRDockPaneViewModel.CenterlineSelectionManager.MovedChosenCenterlines.Clear();
			DragDrop.DragSource_PreviewMouseLeftButtonDown(sender, e);
		}

		/// <summary>
		/// Handles preview mouse move.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		private void AttributeSetTree_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			DragDrop.DragSource_PreviewMouseMove(sender, e);
		}

		/// <summary>
		/// Handles preview mouse up.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
		private void AttributeSetTree_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			DragDrop.DragSource_PreviewMouseLeftButtonUp(sender, e);
		}

		#endregion

		#region Attribute Values

		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) || !(sender is TextBox))
				return;
			var textbox = sender as TextBox;
			DetailedAttributeViewModel attributeItemViewModel = textbox.DataContext as DetailedAttributeViewModel;
			if (attributeItemViewModel != null)
			{
				// Text longer than the field is cut to the field length before it is stored; e.g.
				// FieldLength 5 and text "abcdefg" leaves "abcde" in both the box and the row.
				if (textbox.Text.Length > attributeItemViewModel.FieldLength)
					textbox.Text = textbox.Text.Substring(0, attributeItemViewModel.FieldLength);
			}

			DetailedAttributeViewModel value = textbox.DataContext as DetailedAttributeViewModel;
			if (value != null)
			{
				value.CurrentValue = textbox.Text;
				UpdateEditedCells(attributeItemViewModel);
			}

		}

		/// <summary>
		/// Validates the picked date against the field's range domain, converts it to the form the
		/// picker shows, stores it on the row and pushes the edit.
		/// </summary>
		private void DateTimePicker_DateChanged(object sender, EventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) ||
				!(sender is DateTimePicker))
				return;

			DateTimePicker val = sender as DateTimePicker;
			DetailedAttributeViewModel attributeItemViewModel = val.DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null)
			{
				// Only fields with a range domain are checked; a date outside it clears the
				// picker, and that null is then stored as the value below.
				if (attributeItemViewModel.RangeDomain != null &&
					!FieldUtilities.IsFieldValueValidRange(attributeItemViewModel.RangeDomain, attributeItemViewModel.Type, attributeItemViewModel.FieldName, val.Date, true, AttributeSetViewRes.AttributeSetTitle))
					val.Date = null;
			}

			if (val.DataContext is DetailedAttributeViewModel value)
			{
				if (val.Date != null)
				{
					// The picker's visible parts decide the stored form: date only keeps year,
					// month and day; time only keeps hour, minute and second; date, time and
					// offset stores the date, sets HasOffset and stores the offset; any other mix
					// stores the picker's date unchanged.
					if (val.ShowDate && !val.ShowTime && !val.ShowOffset)
					{
						var date = new DateOnly(val.Date.Value.Year, val.Date.Value.Month, val.Date.Value.Day);
						value.CurrentValue = date.ToDateTime();
					}
					else if (!val.ShowDate && val.ShowTime && !val.ShowOffset)
					{
						var time = new TimeOnly(val.Date.Value.Hour, val.Date.Value.Minute, val.Date.Value.Second);
						value.CurrentValue = time.ToDateTime();
					}
					else if (val.ShowDate && val.ShowTime && val.ShowOffset)
					{
						value.HasOffset = true;
						value.CurrentValue = val.Date;
						// A missing offset is stored as a zero TimeSpan.
						value.CurrentOffset = val.Offset.HasValue ? val.Offset.Value : new TimeSpan();
					}
					else
						value.CurrentValue = val.Date;

				}
				else
					value.CurrentValue = val.Date;

				UpdateEditedCells(attributeItemViewModel);
			}
		}

		/// <summary>
		/// Replaces or appends the row by layer and field name, then pushes at once; a second edit
		/// to the same field before a push replaces the first instead of adding another entry.
		/// </summary>
		private void UpdateEditedCells(DetailedAttributeViewModel attributeItemViewModel)
		{
			int i = _editedCells.FindIndex(prop => prop.LayerName == attributeItemViewModel.LayerName && prop.FieldName == attributeItemViewModel.FieldName);

			if (i == -1)
			{
				_editedCells.Add(attributeItemViewModel);
			}
			else
			{
				_editedCells[i] = attributeItemViewModel;
			}

			ProcessEditedCells();
		}

		private void ProcessEditedCells()
		{
			// Without an AttributeSetViewModel nothing is pushed and the edits stay queued for the
			// next call.
			if (DataContext is not AttributeSetViewModel viewModel)
				return;

			if (_editedCells.Count > 0)
			{
				viewModel.UpdateCurrentValues(_editedCells);
				_editedCells.Clear();
			}
		}

		/// <summary>
		/// The combo box's SelectedValue is committed when the drop-down closes.
		/// </summary>
		private void ComboBox_DropDownClosed(object sender, EventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) || !(sender is ComboBox))
				return;

			ComboBox comboBox = sender as ComboBox;
			DetailedAttributeViewModel attributeItemViewModel = (comboBox as FrameworkElement).DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null)
			{
				DetailedAttributeViewModel item = (comboBox as FrameworkElement).DataContext as DetailedAttributeViewModel;
				if (item != null)
				{
					item.CurrentValue = comboBox.SelectedValue;
					UpdateEditedCells(attributeItemViewModel);
				}
			}

		}

		/// <summary>
		/// Updates the date to today's date if the field value is not set on Double Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DateTimePicker_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			DateTimePicker source = sender as DateTimePicker;
			if (source == null)
				return;

			// DateTime.Today carries a zero time of day; a picker that already has a date is left
			// as it is.
			if (source.Date == null)
				source.Date = DateTime.Today;
		}

		/// <summary>
		/// An out-of-range value is cleared in the box and this call returns without storing it;
		/// without a range domain any value is stored and pushed.
		/// </summary>
		private void IntegerEditBox_ValueChanged(object sender, EventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) ||
				!(sender is QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox))
				return;

			var integerEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox;
			DetailedAttributeViewModel attributeItemViewModel = integerEditBox.DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null && attributeItemViewModel.RangeDomain != null &&
				!FieldUtilities.IsFieldValueValidRange(attributeItemViewModel.RangeDomain, attributeItemViewModel.Type, attributeItemViewModel.FieldName, integerEditBox.Value, true, AttributeSetViewRes.AttributeSetTitle))
			{
				integerEditBox.Value = null;
				return;
			}

			DetailedAttributeViewModel viewModel = integerEditBox.DataContext as DetailedAttributeViewModel;
			if (viewModel != null)
			{
				viewModel.CurrentValue = integerEditBox.Value;
				UpdateEditedCells(attributeItemViewModel);
			}
		}

		/// <summary>
		/// Same flow as the 32-bit handler, applied to the 64-bit integer box.
		/// </summary>
		private void BigIntegerEditBox_ValueChanged(object sender, EventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) ||
				!(sender is QuaneniaSoftware.Windows.Controls.Editors.Int64EditBox))
				return;

			var bigIntegerEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.Int64EditBox;
			DetailedAttributeViewModel attributeItemViewModel = bigIntegerEditBox.DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null && attributeItemViewModel.RangeDomain != null &&
				!FieldUtilities.IsFieldValueValidRange(attributeItemViewModel.RangeDomain, attributeItemViewModel.Type, attributeItemViewModel.FieldName, bigIntegerEditBox.Value, true, AttributeSetViewRes.AttributeSetTitle))
			{
				bigIntegerEditBox.Value = null;
				return;
			}

			DetailedAttributeViewModel viewModel = bigIntegerEditBox.DataContext as DetailedAttributeViewModel;
			if (viewModel != null)
			{
				viewModel.CurrentValue = bigIntegerEditBox.Value;
				UpdateEditedCells(attributeItemViewModel);
			}
		}

		/// <summary>
		/// Same flow as the integer handlers, applied to the double box.
		/// </summary>
		private void DoubleEditBox_ValueChanged(object sender, EventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) ||
				!(sender is QuaneniaSoftware.Windows.Controls.Editors.DoubleEditBox))
				return;

			var doubleEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.DoubleEditBox;
			DetailedAttributeViewModel attributeItemViewModel = doubleEditBox.DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null && attributeItemViewModel.RangeDomain != null &&
				!FieldUtilities.IsFieldValueValidRange(attributeItemViewModel.RangeDomain, attributeItemViewModel.Type, attributeItemViewModel.FieldName, doubleEditBox.Value, true, AttributeSetViewRes.AttributeSetTitle))
			{
				doubleEditBox.Value = null;
				return;
			}

			DetailedAttributeViewModel viewModel = doubleEditBox.DataContext as DetailedAttributeViewModel;
			if (viewModel != null)
			{
				viewModel.CurrentValue = doubleEditBox.Value;
				UpdateEditedCells(attributeItemViewModel);
			}
		}

		/// <summary>
		/// GUID values get no range check; the box's value is stored and pushed directly.
		/// </summary>
		private void Guid_ValueChanged(object sender, EventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel) ||
				!(sender is QuaneniaSoftware.Windows.Controls.Editors.GuidEditBox))
				return;

			var guidEditbox = sender as QuaneniaSoftware.Windows.Controls.Editors.GuidEditBox;
			DetailedAttributeViewModel attributeItemViewModel = guidEditbox.DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null)
			{
				DetailedAttributeViewModel viewModel = guidEditbox.DataContext as DetailedAttributeViewModel;
				if (viewModel != null)
				{
					viewModel.CurrentValue = guidEditbox.Value;
					UpdateEditedCells(attributeItemViewModel);
				}
			}
		}

		/// <summary>
		/// The wheel event is marked handled and a copy is raised on the grid's logical parent, so
		/// the wheel scrolls the surrounding container rather than the grid; an already handled
		/// event is left alone.
		/// </summary>
		private void EditSafeDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (e.Handled)
				return;

			e.Handled = true;
			var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
			{
				RoutedEvent = MouseWheelEvent,
				Source = sender
			};
			// When the grid's parent is not a UIElement the copy is not raised and the wheel event
			// ends here.
			if (((Control)sender).Parent is UIElement parent)
				parent.RaiseEvent(eventArg);
		}
		#endregion Attribute Values

		#region Multi-select Tree
		/// <summary>
		/// Recurses depth first through generated containers only; items whose container has not
		/// been generated are skipped along with their children.
		/// </summary>
		private void ExpandCollapseAll(ItemsControl items, bool expand)
		{
			foreach (var item in items.Items)
			{
				var childControl = items.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
				if (childControl != null)
					ExpandCollapseAll(childControl, expand);
				if (childControl is TreeViewItem treeViewItem)
					treeViewItem.IsExpanded = expand;
			}
		}

		private void MultiSelectTreeView_Collapsed(object sender, RoutedEventArgs e)
		{
			if (!(sender is MultiSelectTreeView multiSelectTree))
				return;

			// Only the left Shift key turns one expand or collapse into one for the whole tree,
			// giving each top-level item and its generated descendants the same state.
			if (Keyboard.IsKeyDown(Key.LeftShift))
			{
				foreach (var item in multiSelectTree.Items)
				{
					if (multiSelectTree.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
					{
						ExpandCollapseAll(treeViewItem, false);
						treeViewItem.IsExpanded = false;
					}
				}
			}
		}

		/// <summary>
		/// Mirror of the collapse handler: left Shift expands every top-level item and its
		/// generated descendants.
		/// </summary>
		private void MultiSelectTreeView_Expanded(object sender, RoutedEventArgs e)
		{
			if (!(sender is MultiSelectTreeView multiSelectTree))
				return;

			if (Keyboard.IsKeyDown(Key.LeftShift))
			{
				foreach (var item in multiSelectTree.Items)
				{
					if (multiSelectTree.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
					{
						ExpandCollapseAll(treeViewItem, true);
						treeViewItem.IsExpanded = true;
					}
				}
			}
		}
		#endregion Multi-select Tree

		#region Methods - Handlers
		private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var dataGridCell = sender as DataGridCell;
			if (dataGridCell == null)
				return;

			// Clearing the flag first lets the SelectedCellsChanged events raised by the
			// IsSelected changes below reach the view model; setting it at the end makes later
			// changes by the grid restore _selectedCells.
			_selectionChangeHandled = false;

			// A click on an editable column's cell that is not in edit mode focuses it and, unless
			// it is already selected, makes it the only tracked cell; clicking an already selected
			// cell keeps the current set.
			if (dataGridCell.Column.DisplayIndex != 0 && !dataGridCell.IsEditing)
			{
				if (!dataGridCell.IsFocused)
					dataGridCell.Focus();

				if (!dataGridCell.IsSelected)
				{
					foreach (var cell in _selectedCells)
					{
						cell.IsSelected = false;
					}

					_selectedCells.Clear();

					dataGridCell.IsSelected = true;
					_selectedCells.Add(dataGridCell);
				}
			}
			else if (dataGridCell.Column.DisplayIndex == 0)
			{
				// In the first column, Ctrl or Shift adds the clicked cell to the set; a plain
				// click starts a new set with only that cell.
				if (_selectedCells.Count > 0 && !IsCtrlPressed && !IsShiftPressed)
				{
					foreach (var cell in _selectedCells)
					{
						cell.IsSelected = false;
					}

					_selectedCells.Clear();
				}


				dataGridCell.IsSelected = true;
				_selectedCells.Add(dataGridCell);
			}

			_selectionChangeHandled = true;
		}
		#endregion Methods - Handlers

		#region Focus Handler - LoadedEventHandler
		private void FocusOnLoaded(object sender, RoutedEventArgs e)
		{
			var element = sender as UIElement;
			if (element == null)
				return;

			// The work is queued on the dispatcher instead of running inside the Loaded handler,
			// and the control is checked for IsLoaded again when it runs.
			this.Dispatcher.BeginInvoke((Action)(() =>
			{
				if (sender is QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox)
				{
					var integerEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox;
					AttributeViewModel attributeItemViewModel = integerEditBox.DataContext as AttributeViewModel;
					if (integerEditBox.IsLoaded && attributeItemViewModel != null)
					{
						// An empty integer box is filled from the row's current value only when
						// that value is a 16-bit or 32-bit integer; other types leave the box
						// empty.
						if (integerEditBox.Value == null)
						{
							if (attributeItemViewModel.CurrentValue is System.Int16 ||
								 attributeItemViewModel.CurrentValue is System.Int32)
								integerEditBox.Value = attributeItemViewModel.CurrentValue.ToInt();
						}
					}
				}

				// Every element wired to this handler becomes the focused element of its focus
				// scope, not only integer boxes.
				element.SetValue(FocusManager.FocusedElementProperty, element);
			}));
		}
		#endregion Focus Handler - LoadedEventHandler

		#region Clear Attribute values
		/// <summary>
		/// Sets the row's value to null and pushes it through UpdateEditedCells like any other
		/// edit.
		/// </summary>
		private void ClearClicked(object sender, RoutedEventArgs e)
		{
			if (!(DataContext is AttributeSetViewModel))
				return;
			var feButton = sender as Button;
			if (feButton == null)
				return;

			DetailedAttributeViewModel attributeItemViewModel = feButton.DataContext as DetailedAttributeViewModel;

			if (attributeItemViewModel != null)
			{
				var item = feButton.DataContext as DetailedAttributeViewModel;
				if (item != null)
				{
					item.CurrentValue = null;
					UpdateEditedCells(attributeItemViewModel);
				}
			}
		}
		#endregion Clear

		#region Attribute Grid Context Menu Methods
		/// <summary>
		/// The drop-down item's Tooltip text is what goes to the clipboard.
		/// </summary>
		private void CopyToClipboard_Click(object sender, RoutedEventArgs e)
		{
			var button = sender as Button;
			if (button != null && DataContext is AttributeSetViewModel)
			{
				var dropDownItem = button.DataContext as ConfigurationDropDownItem;
				if (dropDownItem != null)
					Clipboard.SetText(dropDownItem.Tooltip);
			}
		}

		private void RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			var button = sender as Button;
			if (button != null)
			{
				var viewModel = DataContext as AttributeSetViewModel;
				if (viewModel != null)
				{
					var feature = button.DataContext as ConfigurationDropDownItem;
					if (feature != null)
					{
						// The attribute set is identified by its name and event type together.
						viewModel.RemoveAttributeSet(feature.Name, feature.EventType);
					}
				}
			}
		}

		#region Subtract Value

		/// <summary>
		/// Handles the minus key on the numeric keypad. In a text box it writes a literal "-" at
		/// the caret, except for date and time fields. In numeric boxes it swallows the key.
		/// </summary>
		private void Subtract_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			//the keyboard "-"
			if (e.Key == Key.Subtract)
			{
				var field = sender as TextBox;
				var integerEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox;
				var bigIntegerEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.Int64EditBox;
				var doubleEditBox = sender as QuaneniaSoftware.Windows.Controls.Editors.DoubleEditBox;
				if (field != null)
				{
					DetailedAttributeViewModel viewmodel = field.DataContext as DetailedAttributeViewModel;
					// Date-only, time-only and timestamp-with-offset fields drop the key without
					// inserting anything.
					if (viewmodel.Type == FieldType.DateOnly || viewmodel.Type == FieldType.TimeOnly || viewmodel.Type == FieldType.TimestampOffset)
					{
						e.Handled = true;
						return;
					}

					// The text is split at the caret and the minus inserted without replacing any
					// selected text; e.g. text "12" with the caret at 1 becomes "1-2" and the
					// caret moves to 2.
					int carPos = field.SelectionStart;
					string left = field.Text[..carPos];
					string right = field.Text[left.Length..];
					field.Text = left + "-" + right;
					field.SelectionStart = left.Length + 1;
					e.Handled = true;
				}
				else if (integerEditBox != null)
					e.Handled = true;
				else if (bigIntegerEditBox != null)
					e.Handled = true;
				else if (doubleEditBox != null)
					e.Handled = true;
			}
		}

		#endregion
		#endregion
	}
}
