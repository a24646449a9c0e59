/*
 * Attached behavior for a DataGrid that shows a substitute template on the new-item row until the
 * user clicks that row or presses Enter or Space, and then switches back to the row's own template
 * and starts an edit. Setting Template from null to a value subscribes to the grid's LoadingRow,
 * RowEditEnding and UnloadingRow events, and setting it to null unsubscribes. When a new row
 * loads, its original template is saved in the read-only DefaultTemplate property on the grid and
 * the substitute is applied; unloading puts the original back. After an edit of the new row ends,
 * ResetNewItemTemplate is queued to reapply the substitute. IsEnabled decides whether a click or
 * key starts editing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Media;

namespace ArcGIS.Desktop.Editing
{
	internal static class TableNewRowTemplateBehavior
	{
		/// <summary>
		/// The key stays private, so only SetDefaultTemplate in this class can write
		/// DefaultTemplate; outside code can only read it.
		/// </summary>
		private static readonly DependencyPropertyKey DefaultTemplatePropertyKey;

		public static readonly DependencyProperty DefaultTemplateProperty;

		public static readonly DependencyProperty TemplateProperty;

		public static readonly DependencyProperty IsEnabledProperty;

		static TableNewRowTemplateBehavior()
		{
			DefaultTemplatePropertyKey = DependencyProperty.RegisterAttachedReadOnly("DefaultTemplate", typeof(ControlTemplate), typeof(TableNewRowTemplateBehavior), new FrameworkPropertyMetadata((object)null));
			DefaultTemplateProperty = DefaultTemplatePropertyKey.DependencyProperty;
			TemplateProperty = DependencyProperty.RegisterAttached("Template", typeof(ControlTemplate), typeof(TableNewRowTemplateBehavior), new FrameworkPropertyMetadata(null, OnTemplatePropertyValueChanged));
			// Defaults to false, so rows still show the substitute template but clicks and keys
			// start nothing until IsEnabled is set on the grid.
			IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(TableNewRowTemplateBehavior), new FrameworkPropertyMetadata(false));
		}

		public static void SetIsEnabled(FrameworkElement element, bool value)
		{
			element.SetValue(IsEnabledProperty, value);
		}

		public static bool GetIsEnabled(UIElement element)
		{
			return (bool)element.GetValue(IsEnabledProperty);
		}

		private static void OnDataGridLoadingRow(object sender, DataGridRowEventArgs e)
		{
			if (!(sender is DataGrid dataGrid))
			{
				return;
			}
			if (IsNewRow(e.Row.Item as VirtualItem<TableGridRow>))
			{
				// There is one saved value per grid, so each new row that loads overwrites it with
				// that row's current template.
				SetDefaultTemplate(dataGrid, e.Row.Template);
				e.Row.Template = GetTemplate(dataGrid);
				// A row that is already loaded is laid out again at once so that the swapped
				// template takes effect.
				if (e.Row.IsLoaded)
				{
					e.Row.UpdateLayout();
				}
				// These handlers go only on new rows; OnDataGridUnloadingRow removes them.
				e.Row.MouseLeftButtonUp += OnDataGridRowMouseLeftButtonUp;
				e.Row.KeyDown += OnDataGridRowKeyDown;
			}
		}

		private static void OnDataGridRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			if (!(sender is DataGrid dataGrid))
			{
				return;
			}
			VirtualItem<TableGridRow> newRowItem = GetNewRowItem(dataGrid as TableDataGrid);
			// Resetting is queued only while the new row item is being edited; an edit ending on
			// any other row leaves the template alone.
			if (newRowItem != null && newRowItem.IsEditing)
			{
				// Queued at ApplicationIdle, so the reset runs once the dispatcher is idle, after
				// this event handler has returned; the grid is passed as the callback argument.
				dataGrid.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(ResetNewItemTemplate), dataGrid);
			}
		}

		private static void OnDataGridRowKeyDown(object sender, KeyEventArgs e)
		{
			Key key = e.Key;
			// Only Return and Space can start an edit; any other key passes through unhandled.
			if (key != Key.Return && key != Key.Space)
				return;
			// The key is marked handled only when editing actually started.
			e.Handled = StartAddingRow(sender as DataGridRow);
		}

		private static void OnDataGridRowMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			StartAddingRow(sender as DataGridRow);
		}

		private static bool StartAddingRow(DataGridRow row)
		{
			if (row == null)
			{
				return false;
			}
			DataGrid dataGrid = row.GetAncestor(typeof(DataGrid)) as DataGrid;
			TableDataGrid tableDataGrid = dataGrid as TableDataGrid;
			if (dataGrid == null || tableDataGrid == null)
				return false;
			if (!GetIsEnabled(dataGrid))
				return false;
			// The first editable, visible column gets the focus; a grid with no such column never
			// starts an edit here.
			DataGridColumn dataGridColumn = dataGrid.Columns.FirstOrDefault((DataGridColumn col) => !col.IsReadOnly && col.Visibility == Visibility.Visible);
			if (dataGridColumn == null)
				return false;
			if (IsNewRow(row.Item as VirtualItem<TableGridRow>))
			{
				ControlTemplate template = GetTemplate(dataGrid);
				// Works only while the substitute is still applied, so a second click on a row
				// already showing its default template does nothing.
				if (row.Template == template)
				{
					try
					{
						row.Template = GetDefaultTemplate(dataGrid);
						// The layout pass builds the default template's cells before the current
						// item and current cell are set.
						row.UpdateLayout();
						dataGrid.CurrentItem = row.Item;
						if (tableDataGrid == null)
						{
							DataGridCell dataGridCell = dataGridColumn.GetCellContent(row).GetAncestor(typeof(DataGridCell)) as DataGridCell;
							dataGridCell?.Focus();
						}
						else
							tableDataGrid.SyncCurrentCell(dataGridColumn, true, IsForNewRow: true);
						dataGrid.BeginEdit();
						return true;
					}
					catch
					{
						//swallow
					}
				}
			}
			// Reached for rows that are not the new row, for rows not showing the substitute, and
			// whenever a step inside the try throws.
			return false;
		}

		private static void OnDataGridUnloadingRow(object sender, DataGridRowEventArgs e)
		{
			if (!(sender is DataGrid dataGrid))
			{
				return;
			}
			if (IsNewRow(e.Row.Item as VirtualItem<TableGridRow>))
			{
				ControlTemplate defaultTemplate = GetDefaultTemplate(dataGrid);
				// A row is reverted and its handlers removed only when a default template was
				// saved for this grid.
				if (defaultTemplate != null)
				{
					e.Row.Template = defaultTemplate;
					e.Row.MouseLeftButtonUp -= OnDataGridRowMouseLeftButtonUp;
					e.Row.KeyDown -= OnDataGridRowKeyDown;
				}
			}
		}

		private static bool IsNewRow(VirtualItem<TableGridRow> virtualRow)
		{
			// A null item or one with null Data counts as not new.
			if (virtualRow != null && virtualRow.Data != null)
			{
				return virtualRow.Data.IsNewRow;
			}
			return false;
		}

		private static VirtualItem<TableGridRow> GetNewRowItem(TableDataGrid tableGrid)
		{
			// Returns null when the grid is not a TableDataGrid or has no TableController.
			return tableGrid?.TableController?.GetNewRow();
		}

		private static void OnTemplatePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DataGrid dataGrid))
			{
				return;
			}
			// Subscribes only on the change from null to a value, so replacing one template with
			// another does not add the handlers a second time.
			if (e.NewValue != null && e.OldValue == null)
			{
				dataGrid.LoadingRow += OnDataGridLoadingRow;
				dataGrid.RowEditEnding += OnDataGridRowEditEnding;
				dataGrid.UnloadingRow += OnDataGridUnloadingRow;
			}
			else if (e.NewValue == null)
			{
				dataGrid.LoadingRow -= OnDataGridLoadingRow;
				dataGrid.RowEditEnding -= OnDataGridRowEditEnding;
				dataGrid.UnloadingRow -= OnDataGridUnloadingRow;
			}
			// A grid that is already loaded has its current new row updated at once instead of
			// waiting for rows to reload.
			if (dataGrid.IsLoaded)
			{
				ResetNewItemTemplate(dataGrid);
			}
		}

		/// <summary>
		/// Returns object to fit DispatcherOperationCallback; the result is null on every path.
		/// </summary>
		private static object ResetNewItemTemplate(object obj)
		{
			if (!(obj is TableDataGrid tableDataGrid))
			{
				return null;
			}
			VirtualItem<TableGridRow> newRowItem = GetNewRowItem(tableDataGrid);
			if (newRowItem == null)
				return null;
			// The new row is taken to be the last item: with 10 items it looks at index 9, and an
			// empty list gives -1 and stops here.
			int newRowIndex = ((tableDataGrid.Items != null) ? (tableDataGrid.Items.Count - 1) : (-1));
			if (newRowIndex < 0)
				return null;
			DataGridRow dataGridRow = GetSafeRow(tableDataGrid, newRowIndex);
			// Stops when no container exists at that index or when the row there holds a different
			// item.
			if (dataGridRow?.Item != newRowItem)
				return null;
			ControlTemplate controlTemplate = GetTemplate(tableDataGrid);
			// When Template has been cleared to null, the saved default is used, so removing the
			// behavior puts the original template back on the new row.
			if (controlTemplate == null)
			{
				controlTemplate = GetDefaultTemplate(tableDataGrid);
			}
			if (dataGridRow.Template != controlTemplate)
			{
				dataGridRow.Template = controlTemplate;
				dataGridRow.UpdateLayout();
			}
			return null;
		}

		private static DataGridRow GetSafeRow(DataGrid dataGrid, int index)
		{
			DataGridRow result = null;
			if (dataGrid != null)
			{
				// Yields null for an index whose row container has not been generated.
				result = dataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
			}
			return result;
		}

		private static void SetDefaultTemplate(DataGrid obj, ControlTemplate value)
		{
			if (obj == null)
			{
				throw new System.ArgumentNullException("obj");
			}
			obj.SetValue(DefaultTemplatePropertyKey, value);
		}

		public static ControlTemplate GetDefaultTemplate(DataGrid obj)
		{
			if (obj == null)
			{
				throw new System.ArgumentNullException("obj");
			}
			return (ControlTemplate)obj.GetValue(DefaultTemplateProperty);
		}

		public static ControlTemplate GetTemplate(DataGrid obj)
		{
			if (obj == null)
			{
				throw new System.ArgumentNullException("obj");
			}
			return (ControlTemplate)obj.GetValue(TemplateProperty);
		}

		public static void SetTemplate(DataGrid obj, ControlTemplate value)
		{
			if (obj == null)
			{
				throw new System.ArgumentNullException("obj");
			}
			obj.SetValue(TemplateProperty, value);
		}
	}
}
