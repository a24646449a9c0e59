/*
 * Supplies the resource keys and the custom column a DataGrid uses to show and edit cells.
 * TableDataGridResourceKeys builds each ComponentResourceKey on first use, identified by its owner
 * type and a string id that XAML resources must match. TableDataGridTemplateColumn generates a
 * ContentPresenter per cell, bound to the row item, to a contingent-values wrapper or to an edit
 * item, and templated by CellTemplate or CellEditingTemplate. Each cell's DataContextChanged is
 * hooked so the presenter is rebound when the cell gets another row. Committing an edit
 * disconnects the edit item and clears its bindings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// TableDataGridResourceKeys
	/// </summary>
	internal static class TableDataGridResourceKeys
	{
		/// <summary>
		/// Each key below is created on first access and then reused; ComponentResourceKey compares
		/// equal by owner type and id, so the cache saves allocations without changing which
		/// resource is found.
		/// </summary>
		private static ComponentResourceKey _selectAllButtonStyleKey;
		public static ResourceKey SelectAllButtonStyleKey
		{
			get
			{
				if (_selectAllButtonStyleKey == null)
				{
					_selectAllButtonStyleKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "SelectAllButtonStyleKey");
				}
				return _selectAllButtonStyleKey;
			}
		}

		#region template keys

		#region read only (display) templates
		private static ComponentResourceKey _readOnlyCellTemplateKey;
		public static ResourceKey ReadOnlyCellTemplateKey
		{
			get
			{
				if (_readOnlyCellTemplateKey == null)
				{
					_readOnlyCellTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "ReadOnlyCellTemplateKey");
				}
				return _readOnlyCellTemplateKey;
			}
		}

		private static ComponentResourceKey _numericReadOnlyCellTemplateKey;
		public static ResourceKey NumericReadOnlyCellTemplateKey
		{
			get
			{
				if (_numericReadOnlyCellTemplateKey == null)
				{
					// The id differs from the property name, so resources for this key must be
					// declared with RightAlignedReadOnlyCellTemplateKey.
					_numericReadOnlyCellTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "RightAlignedReadOnlyCellTemplateKey");
				}
				return _numericReadOnlyCellTemplateKey;
			}
		}

		private static ComponentResourceKey _singleTemplateKey;
		public static ResourceKey SingleTemplateKey
		{
			get
			{
				if (_singleTemplateKey == null)
				{
					_singleTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "SingleTemplateKey");
				}
				return _singleTemplateKey;
			}
		}

		private static ComponentResourceKey _doubleTemplateKey;
		public static ResourceKey DoubleTemplateKey
		{
			get
			{
				if (_doubleTemplateKey == null)
				{
					_doubleTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "DoubleTemplateKey");
				}
				return _doubleTemplateKey;
			}
		}

		private static ComponentResourceKey _stringReadOnlyTemplateKey;
		public static ResourceKey StringReadOnlyTemplateKey
		{
			get
			{
				if (_stringReadOnlyTemplateKey == null)
				{
					_stringReadOnlyTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "StringReadOnlyTemplateKey");
				}
				return _stringReadOnlyTemplateKey;
			}
		}
		private static ComponentResourceKey _subtypeDomainKey;
		public static ResourceKey SubtypeDomainKey
		{
			get
			{
				if (_subtypeDomainKey == null)
				{
					_subtypeDomainKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "SubtypeDomainKey");
				}
				return _subtypeDomainKey;
			}
		}
		private static ComponentResourceKey _contingentValuesReadOnlyCellTemplateKey;
		public static ResourceKey ContingentValuesReadOnlyCellTemplateKey
		{
			get
			{
				if (_contingentValuesReadOnlyCellTemplateKey == null)
				{
					_contingentValuesReadOnlyCellTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "ContingentValuesReadOnlyCellTemplateKey");
				}
				return _contingentValuesReadOnlyCellTemplateKey;
			}
		}
		#endregion

		#region editing templates

		private static ComponentResourceKey _genericEditingCellTemplateKey;
		public static ResourceKey GenericEditingCellTemplateKey
		{
			get
			{
				if (_genericEditingCellTemplateKey == null)
				{
					_genericEditingCellTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "GenericEditingCellTemplateKey");
				}
				return _genericEditingCellTemplateKey;
			}
		}

		private static ComponentResourceKey _SmallIntegerTemplateKey;
		public static ResourceKey SmallIntegerTemplateKey
		{
			get
			{
				if (_SmallIntegerTemplateKey == null)
				{
					_SmallIntegerTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "SmallIntegerTemplateKey");
				}
				return _SmallIntegerTemplateKey;
			}
		}

		private static ComponentResourceKey _integerTemplateKey;
		public static ResourceKey IntegerTemplateKey
		{
			get
			{
				if (_integerTemplateKey == null)
				{
					_integerTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "IntegerTemplateKey");
				}
				return _integerTemplateKey;
			}
		}
		private static ComponentResourceKey _stringTemplateKey;
		public static ResourceKey StringTemplateKey
		{
			get
			{
				if (_stringTemplateKey == null)
				{
					_stringTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "StringTemplateKey");
				}
				return _stringTemplateKey;
			}
		}

		private static ComponentResourceKey _dateTemplateKey;
		public static ResourceKey DateTemplateKey
		{
			get
			{
				if (_dateTemplateKey == null)
				{
					_dateTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "DateTemplateKey");
				}
				return _dateTemplateKey;
			}
		}
		private static ComponentResourceKey _rasterTemplateKey;
		public static ResourceKey RasterTemplateKey
		{
			get
			{
				if (_rasterTemplateKey == null)
				{
					_rasterTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "RasterTemplateKey");
				}
				return _rasterTemplateKey;
			}
		}
		private static ComponentResourceKey _gUIDTemplateKey;
		public static ResourceKey GUIDTemplateKey
		{
			get
			{
				if (_gUIDTemplateKey == null)
				{
					_gUIDTemplateKey = new ComponentResourceKey(typeof(TableDataGridResourceKeys), "GUIDTemplateKey");
				}
				return _gUIDTemplateKey;
			}
		}
		#endregion

		#endregion
	}

	/// <summary>
	/// Header must be a TablePaneColumnHeader on every path, and Binding must be a
	/// System.Windows.Data.Binding for plain display cells, because both are cast and dereferenced
	/// without checks.
	/// </summary>
	internal sealed class TableDataGridTemplateColumn : DataGridBoundColumn
	{

		/// <summary>
		/// See comments for <see cref="EditableTextColumn.CellTemplate"/>
		/// </summary>
		public DataTemplate CellTemplate { get; set; }

		/// <summary>
		/// See comments for <see cref="EditableTextColumn.CellEditingTemplate"/>
		/// </summary>
		public DataTemplate CellEditingTemplate { get; set; }

		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			return GenerateElement(false, cell, dataItem);
		}

		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			return GenerateElement(true, cell, dataItem);
		}

		protected override bool CommitCellEdit(FrameworkElement editingElement)
		{
			// Cleanup runs only when the base commit succeeds; a failed commit leaves the edit
			// item connected and its bindings in place.
			bool commitEdit = base.CommitCellEdit(editingElement);

			if (commitEdit && editingElement != null)
			{
				//If pane is closed the template will be pulled off the visual tree
				//we have to clean up the binding to the edit item and disconnect it from the virtual row
                TablePaneEditItem tablePaneEditItem = null;
                // Externally templated fields wrap the edit item in a TableFieldValueEditInfo (see
                // GenerateElement), so it is unwrapped through EditItem; otherwise the DataContext
                // may be the edit item itself.
                TableFieldValueEditInfo fieldValueEditInfo = editingElement.DataContext as TableFieldValueEditInfo;
                if (fieldValueEditInfo != null)
                {
                    tablePaneEditItem = fieldValueEditInfo.EditItem;
                }
                else
                {
                    tablePaneEditItem = editingElement.DataContext as TablePaneEditItem;
                }

                if (tablePaneEditItem != null)
                {
                    tablePaneEditItem.Disconnect();
                    editingElement.DataContext = null;
                }

                // Runs even when no edit item was found, so the editing element is always detached
                // from its sources after a successful commit.
                BindingOperations.ClearAllBindings(editingElement);
			}

			return commitEdit;
		}

		/// <summary>
		/// Does nothing if either argument is null; otherwise the field picks the brush from
		/// whether the row matches the current find.
		/// </summary>
		public static void UpdateFieldBackgroundColor(DataGridCell cell, TablePaneField tablePaneField, bool isFindMatch)
		{
			if (cell == null || tablePaneField == null)
				return;
			cell.Background = tablePaneField.GetBackgroundBrush(isFindMatch);
		}

		private FrameworkElement GenerateElement(bool editingElement, DataGridCell cell, object dataItem)
		{
			Binding binding;
			if (editingElement)
			{
				binding = new Binding();

                TablePaneColumnHeader header = this.Header as TablePaneColumnHeader;
                // Each call makes a fresh edit item for this column's field and row; the row is
                // null if dataItem is not a VirtualItem<TableGridRow>.
                TablePaneEditItem item = new TablePaneEditItem(header.TableField, dataItem as VirtualItem<TableGridRow>);
                // When the item is not valid no Source is set, so the empty-path binding resolves
                // to the presenter's inherited DataContext instead.
                if (item.IsValid)
                {
                    item.ColumnWidth = this.ActualWidth;
                    //externally templated fields need to know the oid to cache the combined edit template model
                    if (header.TableField.UsesExtenalTemplate)
                    {
                        long oid = header.TableController.GetOid(dataItem as VirtualItem<TableGridRow>);
                        // The oid, the map member and the edit item travel together;
                        // CommitCellEdit later reaches the item through EditItem to disconnect it.
                        binding.Source = new TableFieldValueEditInfo(oid, true, header.TableController.GetMapMember(), item);
                    }
                    else
                    {
                        binding.Source = item;
                    }
                }
			}
			else
			{
				//Handle support for value vs subtype descritpions
				if ((Header as TablePaneColumnHeader).HasContingentValues && ((((Header as TablePaneColumnHeader).TableController) as TableControlCoreViewModel)?.ShowSubtypeDomainDescriptions ?? false))
				{
					// Reached only for columns with contingent values when the controller is a
					// TableControlCoreViewModel showing subtype or domain descriptions; any other
					// controller counts as not showing them.
					binding = new Binding();
					TablePaneColumnHeader header = this.Header as TablePaneColumnHeader;
					VirtualItem<TableGridRow> rowItem = dataItem as VirtualItem<TableGridRow>;
					TablePaneContingentValuesItem item = new TablePaneContingentValuesItem(header.TableField, rowItem);
					item.ColumnWidth = this.ActualWidth;
					binding.Source = item;

					// Validation needs the row's Data; if it is not loaded yet,
					// VirtualRow_PropertyChanged validates once Data is set.
					if (rowItem != null)
					{
						if (rowItem.Data != null)
						{
							rowItem.Data.ValidateContingentValues(true);
						}
						else
						{
							//We need to wait till the TableGridRow is hydrated before we can get a hold of contingent values
							rowItem.PropertyChanged += VirtualRow_PropertyChanged;
						}
					}

					//Get any context menu and assign it to the cell (not defined in the generic cell template for contingent values).
					if (cell.ContextMenu == null && header.CellContextMenu != null)
						cell.ContextMenu = header.CellContextMenu;
				}
				else
				{
					// Plain cells reuse the path of the column's Binding but bind straight to the
					// row item, and their background reflects whether the row is a find match.
					binding = new Binding((Binding as System.Windows.Data.Binding).Path.Path);
					binding.Source = dataItem;
					TablePaneColumnHeader tablePaneColumnHeader = this.Header as TablePaneColumnHeader;
					var match = tablePaneColumnHeader.IsFindMatch(dataItem as VirtualItem<TableGridRow>);
					UpdateFieldBackgroundColor(cell, tablePaneColumnHeader.TableField, match);

					if (cell.ContextMenu == null && tablePaneColumnHeader.CellContextMenu != null)
						cell.ContextMenu = tablePaneColumnHeader.CellContextMenu;
				}
			}

			ContentPresenter presenter = new ContentPresenter();
			BindingOperations.SetBinding(presenter, ContentPresenter.ContentProperty, binding);
			presenter.ContentTemplate = FindDataTemplate(editingElement, cell);
			// Removing before adding leaves one subscription from this column when the same cell
			// is generated again, for example on each switch between display and editing.
			cell.DataContextChanged -= Cell_DataContextChanged;
			cell.DataContextChanged += Cell_DataContextChanged;

			return presenter;
		}

		//contingent values require a fully hydrated table grid row
		//this handler is to do all the hook up  of contingent values once the datarow arrives
		private void VirtualRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            VirtualItem<TableGridRow> item = sender as VirtualItem<TableGridRow>;

            // Only a change of Data to a non-null value counts; unsubscribing first means each
            // subscription validates exactly once.
            if (item?.Data == null || e.PropertyName != "Data")
                return;

            item.PropertyChanged -= VirtualRow_PropertyChanged;
            item.Data.ValidateContingentValues(true);
        }

		/// <summary>
		/// Example: with CellEditingTemplate null and CellTemplate T, the first editing call stores
		/// T into CellEditingTemplate and returns it, and later calls keep returning T even if
		/// CellTemplate changes.
		/// </summary>
		private DataTemplate FindDataTemplate(bool editingTemplate, DataGridCell cell)
		{
			if (editingTemplate)
			{
				//if the editing template is not already set, fall back to the first read only
				//template we find for the column
				if (CellEditingTemplate == null)
				{
					CellEditingTemplate = FindDataTemplate(false, cell);
				}

				return CellEditingTemplate;
			}

			return CellTemplate;
		}

		/// <summary>
		/// A cell that gets a new DataContext keeps the presenter whose binding Source was fixed at
		/// generation, so it is rebound here.
		/// </summary>
		private void Cell_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			DataGridCell cell = sender as DataGridCell;
			if (cell != null)
			{
				ContentPresenter presenter = cell.Content as ContentPresenter;
				SyncDataContext(cell, presenter);
			}
		}

		private void SyncDataContext(DataGridCell cell, ContentPresenter presenter)
		{
			// Nothing to sync without a presenter or a row; a null DataContext leaves the old
			// binding untouched.
			if (presenter == null || cell == null || cell.DataContext == null)
				return;

			//Handle support for value vs subtype descriptions
			bool showSubtypeDomainDescriptions = (((Header as TablePaneColumnHeader).TableController) as TableControlCoreViewModel)?.ShowSubtypeDomainDescriptions ?? false;

			// If the presenter's Content has no binding, or its Source is an edit item, nothing is
			// rebound, so an edit in progress keeps its source.
			Binding binding = BindingOperations.GetBinding(presenter, ContentPresenter.ContentProperty);

			//This is a totally unexpected situation. The header row, editing rows and regular rows are all bound to the
			//same column and the cell data context should be set to the same type all the time.
			if (binding != null && !IsEditBindingSource(binding.Source))
			{
				// Rebinds when the cell now shows another row than the binding's Source, and
				// always in contingent mode, whose Source is a wrapper rather than the row.
				if ((cell.DataContext != binding.Source) || ((Header as TablePaneColumnHeader).HasContingentValues && showSubtypeDomainDescriptions))
				{
					Binding newBinding;

					//Handle support for value to subtype descritpions
					if ((Header as TablePaneColumnHeader).HasContingentValues && showSubtypeDomainDescriptions)
					{
						newBinding = new Binding();
						TablePaneColumnHeader header = this.Header as TablePaneColumnHeader;
						VirtualItem<TableGridRow> rowItem = cell.DataContext as VirtualItem<TableGridRow>;
						// A new wrapper is built for the cell's current row, with the same wait
						// for the row's Data as in GenerateElement.
						TablePaneContingentValuesItem item = new TablePaneContingentValuesItem(header.TableField, rowItem);
						item.ColumnWidth = this.ActualWidth;
						newBinding.Source = item;

						if (rowItem != null)
						{
							if (rowItem.Data != null)
							{
								rowItem.Data.ValidateContingentValues(true);
							}
							else
							{
								//We need to wait till the TableGridRow is hydrated before we can get a hold of contingent values
								rowItem.PropertyChanged += VirtualRow_PropertyChanged;
							}
						}
					}
					else
					{
						string path = (Binding as System.Windows.Data.Binding).Path.Path;

						//Support Serial number sorting
						if (cell.Column != this)
						{
							// Example: this column binds "A" but the cell belongs to another
							// TableDataGridTemplateColumn bound to "B", so the new binding uses
							// "B".
							if (cell.Column is TableDataGridTemplateColumn column)
								path = (column.Binding as System.Windows.Data.Binding).Path.Path;
						}

						newBinding = new Binding(path);
						newBinding.Source = cell.DataContext;
					}
					BindingOperations.SetBinding(presenter, ContentPresenter.ContentProperty, newBinding);
				}
			}
		}

		/// <summary>
		/// Null yields false; only the edit item and the field-value wrapper count as edit sources.
		/// </summary>
		private bool IsEditBindingSource(object source)
		{
			if (source == null)
				return false;

            return source is TablePaneEditItem || source is TableFieldValueEditInfo;
		}
	}
}
