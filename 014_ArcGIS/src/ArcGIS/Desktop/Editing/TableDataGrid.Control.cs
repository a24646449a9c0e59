using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Primitives;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using QuaneniaSoftware.Windows.Controls.DataGrid;
using FieldSortProperty = ArcGIS.Desktop.Internal.Framework.Controls.FieldSortProperty;
using Orientation = System.Windows.Controls.Orientation;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Customizations of the ListGrid for the table control.</summary>
  internal sealed class TableDataGrid : ThemedDataGrid, ITableGridController
  {
    // flag indicates that the interactive selection was cancelled due to a wayward rollover condition
    private bool _selectionCancelled;
    // holds the row under the mouse on the up click
    private VirtualItem<TableGridRow> _lastSelectionRowItem;
    // holds the current selection on down.
    private VirtualItem<TableGridRow> _preSelectionRowItem;
    // Preview down handler
    private MouseButtonEventHandler _previewMouseDownHandler;
    // mouse down handler
    private MouseButtonEventHandler _mouseDownHandler;
    // mouse up handler
    private MouseButtonEventHandler _mouseUpHandler;
    // tells whether event listeners are started
    private bool _listeningToEvents;
    // timer to commit interactive clicks to the server
    private DispatcherTimer _commitSelectionTimer;
    // is the mouse captured
    private bool _mouseCaptured;
    // cache of the rows host
    private Panel _itemsHost;
    // tells us whether shift key navigation is active
    private bool _shiftKeyNavigationActive;
    // mouse state when last mouse down occurs
    private bool _crtlKeyOnMouseDown;
    private bool _shiftKeyOnMouseDown;
    // are we handling a double click
    private bool _handlingDoubleClick;
    // has the commit been put on a delay.
    private bool _commitingSelection;
    // perfomance related
    private bool _isDeferredScrollingEnabled;
    private bool _isDeferredScrollingActive;
    private List<DataGridColumn> _horzScrollingColumns;
    // the column in which the selection was mode
    private DataGridColumn _selectionColumn;
    // the parent pop up in which we show the selection count.
    private Popup _selectionRolloverPopup;
    // are we setting the active field
    private bool _settingActiveField;
    // are we setting the current column
    private bool _activeFieldSettingCurrentColumn;

    static TableDataGrid()
    {
      Type ownerType = typeof(TableDataGrid);
      IsEnabledProperty.OverrideMetadata(ownerType, new FrameworkPropertyMetadata(new PropertyChangedCallback(OnIsEnabledChanged)));
      CommandManager.RegisterClassCommandBinding(ownerType, new CommandBinding(DataGrid.SelectAllCommand, new ExecutedRoutedEventHandler(OnSelectAll), new CanExecuteRoutedEventHandler(OnCanSelectAll)));
      CommandManager.RegisterClassCommandBinding(ownerType, new CommandBinding(ApplicationCommands.Paste, new ExecutedRoutedEventHandler(OnExecutedPaste), new CanExecuteRoutedEventHandler(OnCanExecutePaste)));
    }

    /// <summary>Identifies the IsShortColumnName dependency property.</summary>
    public static readonly DependencyProperty IsShortColumnNameProperty = DependencyProperty.Register(
        "IsShortColumnName", typeof(bool), typeof(TableDataGrid),
        new PropertyMetadata(true, OnIsShortColumnNameChanged));

    public bool IsShortColumnName
    {
      get { return (bool)GetValue(IsShortColumnNameProperty); }
      set { SetValue(IsShortColumnNameProperty, value); }
    }

    private static void OnIsShortColumnNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      TableDataGrid tableDataGrid = d as TableDataGrid;
      if (tableDataGrid == null || tableDataGrid.Columns == null || tableDataGrid.Columns.Count == 0)
        return;
      if ((bool) e.NewValue)
      {
        // Auto columns are set to zero width, laid out, and then set back to Auto. This forces
        // each of them to remeasure for the shorter header text; Auto alone would keep the wider
        // size that was already measured.
        List<DataGridColumn> dataGridColumnList = new List<DataGridColumn>();
        foreach (DataGridColumn column in tableDataGrid.Columns)
        {
          if (column.Width.UnitType == DataGridLengthUnitType.Auto)
          {
            column.Width = 0.0;
            dataGridColumnList.Add(column);
          }
        }
        if (dataGridColumnList.Count == 0)
          return;
        tableDataGrid.UpdateLayout();
        foreach (DataGridColumn dataGridColumn in dataGridColumnList)
          dataGridColumn.Width = DataGridLength.Auto;
      }
    }

    /// <summary>Identifies the ActiveField dependency property.</summary>
    public static readonly DependencyProperty ActiveFieldProperty = DependencyProperty.Register(
        "ActiveField", typeof(TablePaneField), typeof(TableDataGrid), new PropertyMetadata(OnActiveFieldChanged));

    public TablePaneField ActiveField
    {
      get { return (TablePaneField)GetValue(ActiveFieldProperty); }
      set { SetValue(ActiveFieldProperty, value); }
    }

    private Dictionary<DataGridColumn, TablePaneField> _columnToTableFieldLookup = new Dictionary<DataGridColumn, TablePaneField>();
    private ObservableCollection<TablePaneColumnHeader> _selectedColumns = new ObservableCollection<TablePaneColumnHeader>();
    private TableDelayedInvoker _loadDeferredScrollingPreviewInvoker = new TableDelayedInvoker(200);
    private DelayedInvoker _colResizeInvoker = new DelayedInvoker(200);

    private TablePaneColumnHeader GetColumnHeader(TablePaneField field)
    {
      if (field == null || field.GridColumn == null)
        return null;
      return field.GridColumn.Header as TablePaneColumnHeader;
    }
    private static void OnActiveFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is TableDataGrid tableDataGrid)
        tableDataGrid.OnActiveFieldChanged(e);
    }

    private void OnActiveFieldChanged(DependencyPropertyChangedEventArgs e)
    {
      // The selected-column set is reset only when the active field change did not come from a
      // header click; header clicks manage the column selection themselves in
      // SelectColumnsOnClick.
      if (_mouseDownColHeader == null)
      {
        // if new click didn't happen on a column header - clear selected columns.
        ClearSelectedColumns(true);
      }

      TablePaneColumnHeader oldHeader = GetColumnHeader(e.OldValue as TablePaneField);
      if (oldHeader != null)
        oldHeader.IsActive = false;

      TablePaneColumnHeader currentHeader = GetColumnHeader(e.NewValue as TablePaneField);
      if (currentHeader != null && currentHeader.TableField != null)
      {
        if (_mouseDownColHeader == null)
        {
          // if new click didn't happen on a column header - select header corresponding to new active field.
          currentHeader.IsSelected = true;
          _selectedColumns.Add(currentHeader);
          TableController?.AlterSelectedColumns(selectedColumns =>
          {
            // selectedColumns is the same as TableController.SelectedColumns
            // Update the selectedColumns based on the current selection in the grid
            selectedColumns[currentHeader.TableField.DisplayIndex] = currentHeader.TableField.Field.Name;
          });
        }
        TablePaneField field = (TablePaneField)e.NewValue;
        if (field.GridColumn.Visibility == Visibility.Visible)
        {
          currentHeader.IsActive = true;
        }
        else
        {
          // if this field was set active but is no longer visible, select another visible one.
          TablePaneField newActiveField = field.TableController.AccessFields((tableFields) =>
          {
            return tableFields.FirstOrDefault(tf => tf.GridColumn.Visibility == Visibility.Visible);
          });
          _settingActiveField = false;
          this.ActiveField = newActiveField;
          return;
        }
      }
      // During user navigation OnCurrentColumnChanged has already moved the current column, so
      // setting it again here would fight the click in progress.
      if (_settingActiveField)
        return; // while the user is simply navigating the grid, we are directly setting the current column. just return

      // setting the current column may interface with normal mouse clicks so only set it when 
      // the active field is changed programmatically.
      DataGridColumn currentColumn = null;
      if ((this.ActiveField != null) && (this.ActiveField.GridColumn != null) && (this.Columns.IndexOf(this.ActiveField.GridColumn) >= 0))
        currentColumn = this.ActiveField.GridColumn;
      TableUtilities.TraceLine("TableDataGrid.OnActiveFieldChanged()");
      // This flag makes OnCurrentColumnChanged ignore the change raised by the next line. Without
      // it, the grid would write ActiveField back while ActiveField is itself being applied.
      _activeFieldSettingCurrentColumn = true;
      this.CurrentColumn = currentColumn;
      SyncCurrentCell(currentColumn);
      _activeFieldSettingCurrentColumn = false;
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        InitSelectionTimer();

        SetupSelectionRolloverPopup();
    }

    private void InitSelectionTimer()
    {
      // timer to ensure interactive mouse clicks gets to the server
      _commitSelectionTimer = new DispatcherTimer();
      var doubleClickTime = GetDoubleClickTime();
      // The commit interval is the system double-click time plus twenty percent; for a 500 ms
      // double-click time this gives 600 ms. A second click can therefore arrive before the timer
      // fires, and OnPreviewMouseDown sees the double click before the selection is committed.
      var milliseconds = (int)(doubleClickTime * 1.2);
      _commitSelectionTimer.Interval = new TimeSpan(0, 0, 0, 0, milliseconds);
      _commitSelectionTimer.Tick += OnCommitSelectionTimerTick;
      // The timer is created stopped and is only started by StopSelection after a completed drag
      // or click selection.
      _commitSelectionTimer.Stop();
    }
    [DllImport("user32.dll")]
    private static extern uint GetDoubleClickTime();

    #region Selection RollOver text

    /// <summary>Identifies the RowSelectionRollOverPopupName dependency property.</summary>
    public static readonly DependencyProperty RowSelectionRollOverPopupNameProperty = DependencyProperty.Register(
        "RowSelectionRollOverPopupName", typeof(string), typeof(TableDataGrid));

    public string RowSelectionRollOverPopupName
    {
        get { return (string)GetValue(RowSelectionRollOverPopupNameProperty); }
        set { SetValue(RowSelectionRollOverPopupNameProperty, value); }
    }

    private void SetupSelectionRolloverPopup()
    {
        if (!string.IsNullOrEmpty(RowSelectionRollOverPopupName))
        {
            if (_selectionRolloverPopup == null || _selectionRolloverPopup.Name != RowSelectionRollOverPopupName)
            {
                // we need to search the parent since the quanenia grid virtualizes the templated content
                _selectionRolloverPopup = TableGridHelper.FindVisualChild<Popup>(Parent as UIElement, RowSelectionRollOverPopupName, false);
            }
        }
    }

    /// <summary>Identifies the InteractiveSelectionCount dependency property.</summary>
    public static readonly DependencyProperty InteractiveSelectionCountProperty = DependencyProperty.Register(
        "InteractiveSelectionCount", typeof(string), typeof(TableDataGrid), new PropertyMetadata("-1")); // -1 is no count

    public string InteractiveSelectionCount
    {
      get { return (string)GetValue(InteractiveSelectionCountProperty); }
      set { SetValue(InteractiveSelectionCountProperty, value); }
    }

    #endregion Selection RollOver text

    /// <summary>Identifies the UseTemplates dependency property.</summary>
    public static readonly DependencyProperty UseTemplatesProperty = DependencyProperty.Register(
        "UseTemplates", typeof(bool), typeof(TableDataGrid), new PropertyMetadata(false, OnUseTemplatesChanged));

    public bool UseTemplates
    {
      get { return (bool)GetValue(UseTemplatesProperty); }
      set { SetValue(UseTemplatesProperty, value); }
    }

    private static void OnUseTemplatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // nothing to do here we are waiting for the source to be bound.
    }

    /// <summary>Identifies the IsEditingCancelled dependency property.</summary>
    public static readonly DependencyProperty IsEditingCancelledProperty = DependencyProperty.Register(
        "IsEditingCancelled", typeof(bool), typeof(TableDataGrid), new PropertyMetadata(false, OnIsEditingCancelledChanged));

    public bool IsEditingCancelled
    {
      get { return (bool)GetValue(IsEditingCancelledProperty); }
      set { SetValue(IsEditingCancelledProperty, value); }
    }

    private static void OnIsEditingCancelledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      TableDataGrid dataGrid = d as TableDataGrid;
      if (dataGrid == null)
        return;
      if ((e.NewValue is bool && (bool)e.NewValue) && dataGrid._isEditingRow)
      {
        // cancel any current edit
        dataGrid.CancelEdit(DataGridEditingUnit.Row);
      }
    }

    /// <summary>Identifies the IsEditingRow dependency property.</summary>
    public static readonly DependencyProperty IsEditingRowProperty = DependencyProperty.Register(
        "IsEditingRow", typeof(bool), typeof(TableDataGrid), new PropertyMetadata(false, OnIsEdtingChanged));

    /// <summary>
    /// Gets or sets the IsEditingRow
    /// </summary>
    public bool IsEditingRow
    {
      get { return (bool)GetValue(IsEditingRowProperty); }
      set { SetValue(IsEditingRowProperty, value); }
    }

    private static void OnIsEdtingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // nothing to do here yet
    }

    /// <summary>Identifies the HasNewRow dependency property.</summary>
    public static readonly DependencyProperty HasNewRowProperty = DependencyProperty.Register(
        "HasNewRow", typeof(bool), typeof(TableDataGrid), new PropertyMetadata(OnHasNewRowChanged));

    /// <summary>
    /// Gets or sets the HasNewRow
    /// </summary>
    public bool HasNewRow
    {
      get { return (bool)GetValue(HasNewRowProperty); }
      set { SetValue(HasNewRowProperty, value); }
    }

    private static void OnHasNewRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is TableDataGrid dataGrid)
        dataGrid.HandleHasNewRowChanged();
    }

    private void HandleHasNewRowChanged()
    {
      // if data grid is not bound to a collection view then we are probably initializing.
      if (DataContext == null)
        return;

      ICollectionView collectionView = CollectionViewSource.GetDefaultView(Items);
      if (collectionView != null)
      {
        // we call CancelEdit because sometimes when the new row is added were
        // in a NewItemPlaceholder mode and this will prevent a call to EditAddedItem 
        // that results in a message "Cannot edit a row that was added with an uncommitted AddNew transaction"
        IEditableCollectionView editable = collectionView as IEditableCollectionView;
        // A pending edit or AddNew on the view is cancelled before Refresh. This avoids "Cannot
        // edit a row that was added with an uncommitted AddNew transaction" when the new row
        // appears.
        if (editable != null && (editable.IsEditingItem || editable.IsAddingNew))
          editable.CancelEdit();

        collectionView.Refresh();
      }
      UpdateLayout();
    }

    /// <summary>Identifies the VisibilityField dependency property.</summary>
    public static readonly DependencyProperty TableVisibilityFieldProperty = DependencyProperty.Register(
        "VisibilityField", typeof(TablePaneField), typeof(TableDataGrid), new PropertyMetadata(OnVisibilityFieldChanged));

    /// <summary>
    /// Gets or sets the VisibilityField
    /// </summary>
    public TablePaneField VisibilityField
    {
      get { return (TablePaneField)GetValue(TableVisibilityFieldProperty); }
      set { SetValue(TableVisibilityFieldProperty, value); }
    }

    /// <summary>Identifies the TableController dependency property.</summary>
    public static readonly DependencyProperty TableControllerProperty = DependencyProperty.Register(
        "TableController", typeof(ITableController), typeof(TableDataGrid), new PropertyMetadata(OnTableControllerChanged));

    /// <summary>
    /// Gets or sets the TableController
    /// </summary>
    public ITableController TableController
    {
      get { return (ITableController)GetValue(TableControllerProperty); }
      set { SetValue(TableControllerProperty, value); }
    }

    private static void OnVisibilityFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is TableDataGrid dataGrid)
        dataGrid.OnVisibilityFieldChangedInternal();
    }

    private void OnVisibilityFieldChangedInternal()
    {
      if ((this.VisibilityField != null) && (this.VisibilityField.GridColumn != null) && (this.Columns.IndexOf(this.VisibilityField.GridColumn) >= 0))
        this.VisibilityField.GridColumn.Visibility = (this.VisibilityField.FieldDescription.Visible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
    }

    private static void OnTableControllerChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
      TableDataGrid tableGrid = source as TableDataGrid;
      if (tableGrid == null)
        return;
      ITableController oldController = e.OldValue as ITableController;
      if (oldController != null)
      {
        // The old controller is detached before the new one is wired, so events from it no longer
        // reach this grid.
        oldController.SetGridController(null);
        oldController.AccessFields((tableFields) =>
        {
          if (tableFields != null)
            tableFields.CollectionChanged -= tableGrid.OnTableFieldsChanged;
        });
        oldController.ColumnsReordered -= tableGrid.OnTableFieldsReordered;
        oldController.ColumnsRegenerated -= tableGrid.OnTableFieldsRegenerated;
        (oldController as TableControlCoreViewModel)?.VisibleRowsContingentValueValidation(null);
      }
      tableGrid.TableController?.SetGridController(tableGrid);
      tableGrid.ListenToEvents(tableGrid.TableController != null);
      tableGrid.SetupColumns();
      if (tableGrid.TableController is TableControlCoreViewModel tableController)
        tableController.VisibleRowsContingentValueValidation(new Action(()=>tableGrid.ValidateContingentValuesOnVisibleRows()));
    }

    public bool IsCountKnown
    {
      get
      {
        ITableController controller = this.TableController;
        return (controller != null && controller.IsCountKnown);
      }
    }

    public bool IsControllerDeferredScrolling
    {
      get
      {
        var controller = this.TableController;
        return controller != null && controller.IsDeferredScrolling;
      }
    }

    public bool IsControllerDeferredColumnScrolling
    {
      get
      {
        var controller = this.TableController;
        return controller != null && controller.IsDeferredColumnScrolling;
      }
    }

    public bool CanInteractWithGrid
    {
      get
      {
        var controller = this.TableController;
        return controller != null && controller.CanInteractWithGrid;
      }
    }

    private void ClearColumns()
    {
      foreach (var column in this.Columns)
      {
        if (column != null)
        {
          TablePaneColumnHeader paneColumnHeader = column.Header as TablePaneColumnHeader;
          if(paneColumnHeader != null)
            paneColumnHeader.Dispose();
        }
      }
      this.Columns.Clear();
      _columnToTableFieldLookup.Clear();
    }

    private void SetupColumns()
    {
      ClearColumns();

      ITableController controller = this.TableController;
      if (controller == null)
        return;

      controller.AccessFields((tableFields) =>
      {
        if (tableFields == null)
          return;

        TableDataGrid grid = this.UseTemplates ? this : null;

        // Columns named in the controller's order are added first, matched by name without regard
        // to case. Any remaining fields are then appended in their own collection order.
        foreach (var fldName in EditUtil.Safe(controller.OrderedFields))
        {
          TablePaneField tableField = tableFields.FirstOrDefault(tf => tf.SafeFieldName.ToLower() == fldName.ToLower());
          if (tableField != null)
          {
            // We sent the initialVisibility flag so the grid won't get the Hide Column Event
            DataGridColumn collumn = tableField.CreateDataGridColumn(controller, grid, true);
            this.Columns.Add(collumn);

            _columnToTableFieldLookup.Add(collumn, tableField);
          }
        }

        foreach (var tableField in tableFields)
        {
          if (controller.OrderedFields == null || !controller.OrderedFields.Contains(tableField.SafeFieldName, StringComparer.OrdinalIgnoreCase))
          {
            DataGridColumn collumn = tableField.CreateDataGridColumn(controller, grid, true);
            this.Columns.Add(collumn);

            _columnToTableFieldLookup.Add(collumn, tableField);
          }
        }

        ClearSelectedColumns(true);

        // The collection and reorder events are subscribed inside AccessFields, after the columns
        // are built. The handlers are removed again in OnTableControllerChanged when this
        // controller is replaced.
        tableFields.CollectionChanged += new NotifyCollectionChangedEventHandler(OnTableFieldsChanged);
        controller.ColumnsReordered += OnTableFieldsReordered;
        controller.ColumnsRegenerated += OnTableFieldsRegenerated;
      });
    }

    private void OnTableFieldsReordered(object sender, EventArgs e)
    {
      // Update the DisplayIndex on the column headers and fields
      foreach (var item in _columnToTableFieldLookup)
        item.Key.DisplayIndex = item.Value.DisplayIndex;

      // Update positions in local collection - selectedColumns and current column header in the grid.
      SyncMovedColumns();

      // Make sure the grid knows where the active column is (typically when the control first loads)
      SyncActiveField();
    }

    private void OnTableFieldsRegenerated(object sender, EventArgs e)
    {
      var controller = TableController;
      if (controller == null)
        return;

      var orderedFields = EditUtil.Safe(controller.OrderedFields);
      var orderedFieldsSize = orderedFields.Count();
      // An empty ordered-field list means the controller has no saved order, so the existing
      // column layout is left as it is.
      if (orderedFieldsSize == 0)
        return; // if no ordered fields - don't do anything.

      controller.AccessFields((tableFields) =>
      {
        if (tableFields == null)
          return;
        // move grid columns to match the ordered fields.
        var pos = 0;
        foreach (var fldName in orderedFields)
        {
          var field = tableFields.FirstOrDefault(tf => tf.SafeFieldName.ToLower() == fldName.ToLower());
          if (field != null)
          {
            var column = field.GridColumn;
            if (column != null)
            {
              var currentPos = Columns.IndexOf(column);
              if (currentPos != -1)
              {
                // Only fields that still have a column in the grid advance pos, so columns without
                // a match keep their relative order after the ordered ones.
                Columns.Move(currentPos, pos);
                field.DisplayIndex = pos;
                column.DisplayIndex = pos;
                pos++;
              }
            }
          }
        }
      });

      // Clear selection and then recreate it
      // First store the preReorder values.
      ClearSelectedColumns(true);

      // Store the current column
      var preReorderCurrentColumn = CurrentColumn;
      // set the current column to each column and call OnColumnReordered
      // This will update the selection the same way as it was sorted.
      try
      {
        // Each of the first orderedFieldsSize columns is made current and passed through
        // OnColumnReordered, so the controller's order and the selection update as if the user had
        // dragged it. CurrentColumn is restored afterwards even if a replay throws.
        for (int index = 0; index < orderedFieldsSize; index++)
        {
          CurrentColumn = Columns[index];
          OnColumnReordered(null, new DataGridColumnEventArgs(CurrentColumn));
        }
      }
      finally
      {
        // restore the current column unlocking the ActiveField.
        CurrentColumn = preReorderCurrentColumn;
      }
    }

    private void OnTableFieldsChanged(object sender, NotifyCollectionChangedEventArgs changedArgs)
    {
      if (changedArgs == null)
        return;

      switch (changedArgs.Action)
      {
        case NotifyCollectionChangedAction.Add:
          TableDataGrid grid = this.UseTemplates ? this : null;
          ITableController controller = this.TableController;
          foreach (TablePaneField tableField in changedArgs.NewItems)
          {
            // We don't send the initialVisibility flag so the grid will get the Hide Column Event and act accordingly
            DataGridColumn column = tableField.CreateDataGridColumn(controller, grid);
            this.Columns.Add(column);

            _columnToTableFieldLookup.Add(column, tableField);
          }
          break;
        case NotifyCollectionChangedAction.Move:
          this.Columns.Move(changedArgs.OldStartingIndex, changedArgs.NewStartingIndex);
          break;
        case NotifyCollectionChangedAction.Remove:
          foreach (TablePaneField tableField in changedArgs.OldItems)
          {
            this.Columns.Remove(tableField.GridColumn);
            _columnToTableFieldLookup.Remove(tableField.GridColumn);
          }
          break;
        case NotifyCollectionChangedAction.Replace:
          // Replace only handles the first new item; the grid column already owned by that field
          // is swapped in at the same index.
          this.Columns[changedArgs.NewStartingIndex] = ((TablePaneField)changedArgs.NewItems[0]).GridColumn;
          break;
        case NotifyCollectionChangedAction.Reset:
          ClearColumns();
          break;
      }
    }

    private void OnCurrentColumnChanged(object sender, EventArgs e)
    {
      if (sender != this || _activeFieldSettingCurrentColumn)
        return;

      // while the user is simply navigating the grid, we are directly setting the current column. set the active field
      _settingActiveField = true;
      TablePaneField field = null;
      if ((this.CurrentColumn != null) && _columnToTableFieldLookup.TryGetValue(this.CurrentColumn, out field))
        this.ActiveField = field;
      _settingActiveField = false;
    }

    protected override void OnCurrentCellChanged(EventArgs e)
    {
      try
      {
        base.OnCurrentCellChanged(e);

        DataGridCell dataGridCell = TryGetDataGridCell(this.CurrentCell);
        if ((dataGridCell != null) && (!dataGridCell.IsReadOnly) && (!dataGridCell.IsEditing))
        {
          // Automatic BeginEdit only happens while the row that is already being edited stays
          // current. Moving to another row does not open an editor.
          if (this.GetElementRowItem(dataGridCell) != _editingRow)
            return;
          if (!dataGridCell.IsFocused)
            dataGridCell.Focus();
          if (!dataGridCell.IsSelected)
            dataGridCell.IsSelected = true;
          this.BeginEdit();
        }
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
        Utilities.LogWarning("TableGrid: Error setting the Current Cell. [" + ex.Message + "]", false);
      }
    }

    public static DataGridCell TryGetDataGridCell(DataGridCellInfo? dataGridCellInfo)
    {
      if (dataGridCellInfo.HasValue)
      {
        DataGridCellInfo cellInfo = dataGridCellInfo.Value;
        FrameworkElement contentForCell = cellInfo.Column?.GetCellContent(cellInfo.Item);
        if (contentForCell != null)
          return contentForCell.Parent as DataGridCell;
      }
      return null;
    }

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
      base.OnPreviewMouseDown(e);

      _crtlKeyOnMouseDown = EditUtil.IsControlDown();
      _shiftKeyOnMouseDown = EditUtil.IsShiftDown();

      var controller = TableController;
      if (controller == null)
        return;

      // can't change selection on double click
      _handlingDoubleClick = (e.ClickCount > 1);
      if (_handlingDoubleClick && !controller.CanSelectOnDoubleClick)
      {
        _selectionCancelled = true;
        controller.OnCancelSeletion();
        return;
      }

      // If a previous click is still waiting on the commit timer, it is committed immediately so
      // that the new mouse down starts from a settled selection rather than overlapping the
      // pending one.
      if (_commitSelectionTimer.IsEnabled)
      {
        OnCommitSelectionTimerTick(null, null);
      }

      DataGridRowHeader rowHeader = TableGridHelper.FindVisualParent<DataGridRowHeader>(Mouse.DirectlyOver as UIElement, false);
      if (rowHeader == null)
        return;

      // The anchor row is captured only when shift is held on a row header press; without shift it
      // is cleared, so the controller starts a new selection instead of extending one.
      _preSelectionRowItem = EditUtil.IsShiftDown() ? this.CurrentItem as VirtualItem<TableGridRow> : null;
    }

    private void OnPreviewMouseDownHandler(object sender, MouseButtonEventArgs e)
    {
      // Update deferred scrolling always
      UpdateDeferredScrollingEnabled();
    }

    private DataGridColumn _mouseDownPrevColumn;
    private DataGridColumnHeader _mouseDownColHeader;
    private bool _sizingColumn;
    private bool _isAutoResizeColumns;

    private bool _atBegin;
    private bool _atEnd;

    private void OnMouseDownHandler(object sender, MouseButtonEventArgs e)
    {
      if (_handlingDoubleClick)
      {
        return;
      }

      ClearWidthChanged();
      _isDeferredScrollingActive = false;

      // grid handles the complex deferred scrolling operation
      if (_isDeferredScrollingEnabled && (Mouse.LeftButton == MouseButtonState.Pressed))
      {
        // we verify that the correct size information has been obtained from grid before setting deffered scrolling state
        if (UpdateDeferredScrollingSize())
        {
          _isDeferredScrollingActive = true;
          return;
        }
      }

      // first capture the mouse location in column header
      _mouseDownPrevColumn = this.CurrentColumn;
      if (_mouseDownPrevColumn == null)
        _mouseDownPrevColumn = this.ActiveField?.GridColumn;
      _mouseDownColHeader = TableGridHelper.FindVisualParent<DataGridColumnHeader>(Mouse.DirectlyOver as UIElement, false);
      _sizingColumn = (_mouseDownColHeader != null && Mouse.DirectlyOver is Thumb);
      // A plain left click on a header body moves the current cell to that column right away.
      // Modifier clicks and presses on the sizing thumb are left to the mouse-up logic in
      // SelectColumnsOnClick.
      if (_mouseDownColHeader != null && _mouseDownColHeader.Column != null && !_crtlKeyOnMouseDown && !_shiftKeyOnMouseDown && !_sizingColumn)
      {
        if (IsKeyboardFocusWithinParent)
        {
          SyncCurrentCell(_mouseDownColHeader.Column);
        }
        else
        {
          // make sure the grid has keyboard focus before syncing the header.
          var column = _mouseDownColHeader.Column;
          // Without keyboard focus in the parent, the sync is posted to the dispatcher so that it
          // runs after the click has moved focus into the grid. Otherwise the cell highlight would
          // be set on an unfocused grid.
          EditUtil.NonAwaitCall(Application.Current.Dispatcher.BeginInvoke((Action)(() => { SyncCurrentCell(column); })));
        }
      }

      bool isPressed = (e.LeftButton == MouseButtonState.Pressed);

      ITableController controller = this.TableController;
      if (controller == null)
      {
        return;
      }

      DataGridRowHeader rowHeader = TableGridHelper.FindVisualParent<DataGridRowHeader>(Mouse.DirectlyOver as UIElement, false);
      if (rowHeader == null)
      {
        // give us focus if we haven't already been given focus
        var result = this.IsActivePane();
        bool isActive = result.Item1;
        if (!isActive)
          Focus();
        return;
      }

      DataGridRow dgRow = GetRowNearMouse(rowHeader, this.TableController, false);
      if (dgRow == null)
        return;

      VirtualItem<TableGridRow> item = dgRow.Item as VirtualItem<TableGridRow>;
      if (item == null)
        return;

      // When the button is no longer pressed, this is a release routed here, for example from a
      // click or from the keyboard context menu. The current row is only moved and no drag
      // selection is started.
      if (!isPressed) // if this is mouse up (only occurs with click and keyboard context menu use - ignore a drag up...)
      {
        MoveToRow(item);

        Focus();

        return;
      }

      // save the last selection item
      _lastSelectionRowItem = item;

      _selectionColumn = FindFirstVisibleColumn(dgRow, rowHeader.ActualWidth);

      // The capture uses SubTree mode so that drag moves keep reaching OnMouseMove after the
      // pointer leaves the rows. GetRowNearMouseOutsideGrid then maps the pointer back to a row by
      // its Y position.
      _mouseCaptured = Mouse.Capture(this, CaptureMode.SubTree);

      // The rows presenter is cached once, on the first press; it is needed to hit-test rows when
      // the pointer is outside the grid.
      FindItemsHost(this);

      // The controller returns the running selection count. That count is stored as a string
      // because the rollover popup binds to it, and "-1" means that no count is shown.
      this.InteractiveSelectionCount = controller.OnMouseRowSelectionStart(EditUtil.IsControlDown(), item, _preSelectionRowItem).ToString();
      MoveToRow(item, _selectionColumn);

      // show the selection count next to the row header
      ShowSelectionPopup(true, dgRow);
    }

    private void OnMouseUpHandler(object sender, MouseButtonEventArgs e)
    {
      // Stop deferred scrolling
      SimpleTrace("OnMouseUpHandler", $"Function Called. Handling Double Click: {_handlingDoubleClick}, is sizing column: {_sizingColumn}, Click count: {e.ClickCount}");

      _skipScrollInfo?.OnThumbMouseUp();
      if (this.UserIsDeferredScrolling)
        this.OnDeferredScrollingStop();

      // Column selection
      DataGridColumnHeader currentColHeader = TableGridHelper.FindVisualParent<DataGridColumnHeader>(Mouse.DirectlyOver as UIElement, false);
      // A column click counts only if the press and the release happened on the same header and
      // the press did not start on a sizing thumb. Dragging a header elsewhere is a reorder, not a
      // selection.
      if (currentColHeader != null && currentColHeader == _mouseDownColHeader && currentColHeader.Column != null && !_sizingColumn)
      {
        var isRightClick = e.ChangedButton == MouseButton.Right && e.RightButton == MouseButtonState.Released;
        if (SelectColumnsOnClick(_mouseDownPrevColumn, currentColHeader.Column, _crtlKeyOnMouseDown, _shiftKeyOnMouseDown, isRightClick))
        {
          SyncCurrentCell(currentColHeader.Column);
        }
      }
      // The header and previous-column snapshots are cleared on every release.
      // OnActiveFieldChanged treats a null _mouseDownColHeader as meaning the change did not come
      // from a header click.
      _mouseDownColHeader = null;
      _mouseDownPrevColumn = null;
      if (_sizingColumn)
      {
        SimpleTrace("OnMouseUpHandler", $"Initial click was on resizing thumb - Select columns have width change: {SelectedColWidthsChanged}");

        // We are done resizing a column
        // If there were selected columns - resize them all to match the one the user just resized - Unless this is a double click (auto resize)
        if (SelectedColWidthsChanged)
          DelayedApplyColumnWidthsOnResize(false);
        _sizingColumn = false;
      }
    }

    private void SimpleTrace(string function, string message)
    {
    }

    private bool SelectColumnsOnClick(DataGridColumn currentColumn, DataGridColumn newColumn, bool isCtrlDown, bool isShiftDown, bool isRightClick)
    {
      var newColumnHeader = newColumn?.Header as TablePaneColumnHeader;
      if (newColumnHeader?.TableField?.Field == null)
      {
        SimpleTrace("SelectColumnsOnClick", "Error: Click column is not valid. Don't do anything");
        return false;
      }

      SimpleTrace("SelectColumnsOnClick", $"Ctrl: {isCtrlDown}, Shift: {isShiftDown}, Right: {isRightClick}");

      // normal click - simply select column - unselect others.
      if (!isCtrlDown && !isShiftDown && !isRightClick)
      {
        SimpleTrace("SelectColumnsOnClick", "No Modifiers down - Normal selection");
        SelectColumn(newColumnHeader, true, true);
        return true;
      }

      var prevColumnHeader = currentColumn?.Header as TablePaneColumnHeader;

      // if ctrl is down
      if (isCtrlDown)
      {
        // if ctrl+shift down -> select consecutive columns - no unselect of new ones
        if (isShiftDown)
        {
          SimpleTrace("SelectColumnsOnClick", "Select consecutive columns - Ctrl+Shift");
          SelectConsecutiveColumns(prevColumnHeader, newColumnHeader, false);
          return true;
        }
        if (_selectedColumns.Count > 1 && !isRightClick) // if we have multiple selected toggle current selection - Not for Right button
        {
          SimpleTrace("SelectColumnsOnClick", "We have multiple selected column, toggle the selection of the clicked column");
          SelectColumn(newColumnHeader, !newColumnHeader.IsSelected, false);
          if (newColumnHeader.TableField == ActiveField)
            ActiveField = _selectedColumns[0].TableField;
          return newColumnHeader.IsSelected;
        }
        // ctrl down - only - add column to selected ones
        SimpleTrace("SelectColumnsOnClick", "Add clicked column to selected columns");
        SelectColumn(newColumnHeader, true, false);
        return true;
      }

      // shift down
      if (isShiftDown)
      {
        SimpleTrace("SelectColumnsOnClick", "Select consecutive columns");
        SelectConsecutiveColumns(prevColumnHeader, newColumnHeader, true);
        return true;
      }

      // A right click on an unselected column makes it the only selected column, but returns false
      // so that the current cell stays where it is for the context menu.
      if (isRightClick && !newColumnHeader.IsSelected)
      {
        SimpleTrace("SelectColumnsOnClick", "No Modifiers down - Right click on a non-selected column");
        SelectColumn(newColumnHeader, true, true);
      }
      return false;
    }

    private void SelectColumn(TablePaneColumnHeader columnHeader, bool select, bool clearAllSelected)
    {
      if (columnHeader?.TableField?.Field == null)
      {
        SimpleTrace("SelectColumn", "Error: Column to select is invalid");
        return;
      }
      if (clearAllSelected)
      {
        SimpleTrace("SelectColumn", "Clear selected columns");
        ClearSelectedColumns(true);
      }

      SimpleTrace("SelectColumn", $"Setting selection for {columnHeader.TableField.Field.Name} to {select}");

      columnHeader.IsSelected = select;
      if (select)
      {
        if (!_selectedColumns.Contains(columnHeader))
          _selectedColumns.Add(columnHeader);

        // Record the column at it's DisplayIndex only if another column is not already there.
        TableController?.AlterSelectedColumns(selectedColumns =>
        {
          if (selectedColumns != null && !selectedColumns.ContainsValue(columnHeader.TableField.Field.Name))
            selectedColumns[columnHeader.TableField.DisplayIndex] = columnHeader.TableField.Field.Name;
        });
      }
      else
      {
        if (_selectedColumns.Contains(columnHeader))
          _selectedColumns.Remove(columnHeader);

        TableController?.AlterSelectedColumns(selectedColumns =>
        {
          // Remove the column from selection only if this column is selected
          // If we had to clear it above - it would not be selected
          if (selectedColumns != null && selectedColumns.ContainsValue(columnHeader.TableField.Field.Name))
            selectedColumns.Remove(columnHeader.TableField.DisplayIndex);
        });
      }
    }

    private void SelectConsecutiveColumns(TablePaneColumnHeader startHeader, TablePaneColumnHeader endHeader, bool clearAllSelected)
    {
      var controller = TableController;
      if ((controller == null) || (endHeader.TableField?.Field == null))
      {
        SimpleTrace("SelectConsecutiveColumns", "Error: End Column to select is invalid");
        return;
      }
      if ((startHeader?.TableField?.Field == null) || (endHeader.TableField == startHeader.TableField))
      {
        SimpleTrace("SelectConsecutiveColumns", "Shift Clicking the same column, make sure it's selected.");
        SelectColumn(endHeader, true, true);
        return;
      }
      // The visible fields are ordered in the drag direction, and then the indexes are swapped so
      // that the loop always walks from low to high.
      var visibleFields = controller.GetVisibleFieldsByDisplayOrder(endHeader.TableField.DisplayIndex > startHeader.TableField.DisplayIndex);
      int startIndex = visibleFields.IndexOf(startHeader.TableField);
      int endIndex = visibleFields.IndexOf(endHeader.TableField);
      // if start index is larger than end index - switch them around - we want to always counter in the same direction
      if (startIndex > endIndex)
      {
        var tempIndex = startIndex;
        startIndex = endIndex;
        endIndex = tempIndex;
      }

      SimpleTrace("SelectConsecutiveColumns", $"Start index: {startIndex}, end index: {endIndex}, total visible columns: {visibleFields.Count}");

      // IndexOf returns -1 when either end is hidden, and in that case the range is abandoned.
      if (startIndex < 0 || startIndex >= visibleFields.Count || endIndex < 0 || endIndex >= visibleFields.Count)
      {
        SimpleTrace("SelectConsecutiveColumns", "Error: Start or end index is invalid.");
        return;
      }

      if (clearAllSelected)
      {
        SimpleTrace("SelectConsecutiveColumns", "Clear selected columns");
        ClearSelectedColumns(true);
      }

      for (var index = startIndex; index <= endIndex; index++)
      {
        var tableField = visibleFields[index];
        var columnHeader = tableField?.GridColumn?.Header as TablePaneColumnHeader;
        if (columnHeader == null)
        {
          SimpleTrace("SelectConsecutiveColumns", $"Error: column at index ({index}) is invalid continue to next index.");
          continue;
        }
        if (_selectedColumns.Contains(columnHeader))
        {
          SimpleTrace("SelectConsecutiveColumns", $"Column at index ({index}) is already in selected list do nothing and continue to next index.");
          continue;
        }

        if ((columnHeader != null) && (!_selectedColumns.Contains(columnHeader)))
        {
          SimpleTrace("SelectConsecutiveColumns", $"Selecting " + columnHeader.TableField.Field.Name);
          columnHeader.IsSelected = true;
          _selectedColumns.Add(columnHeader);
        }
      }

      if (_selectedColumns.Count > 0)
      {
        // The controller's collection is cleared and refilled directly inside the callback,
        // because the callback can be re-entrant and stale entries must not remain.
        controller.AlterSelectedColumns((selectedColumns) =>
        {
          var controllerSelectedColumns = controller.SelectedColumns;
          controllerSelectedColumns.Clear();

          // The way to update the contoller's selected columns is to update the (internal) collection directly.
          // Calling the AlterSelectedColumns may have been re-entrant and the controller's collection MUST be
          // cleared first!
          EditUtil.ForEach(_selectedColumns, column => controllerSelectedColumns[column.TableField.DisplayIndex] = column.TableField.Field.Name);
        });
      }
    }

    private void DelayedApplyColumnWidthsOnResize(bool isAutoResize)
    {
      SimpleTrace("DelayedApplyColumnWidthsOnResize", $"isAutoResize: {isAutoResize}");
      _isAutoResizeColumns = isAutoResize;
      EditUtil.BlindCatchNonAwait(async () =>
      {
        // The width is stored in a field so that repeated calls inside the 200 ms delay use the
        // latest auto or manual choice.
        await _colResizeInvoker.Invoke(() => { ApplyColumnWidthsOnResize(_isAutoResizeColumns); });
      });
    }

    private bool SelectedColWidthsChanged
    {
      get
      {
        return _selectedColumns.Where(col => ((col.TableField != null) && col.TableField.WidthChanged)).FirstOrDefault() != null;
      }
    }

    private void ClearWidthChanged()
    {
      this.TableController?.AccessFields((tableFields) =>
      {
        if (tableFields == null)
          return;
        EditUtil.ForEach(tableFields, field=>field.WidthChanged = false);
      });
    }

    private void ApplyColumnWidthsOnResize(bool isAutoResize)
    {
      if (_selectedColumns.Count > 1)
      {
        // Get the width changed from any field we find
        var newWidth = _selectedColumns.Where(col => ((col.TableField != null) && col.TableField.WidthChanged)).FirstOrDefault()?.TableField.GetActualWidth();
        // When no selected column reports a width change, the only case handled is an auto resize,
        // which sets every selected column to Auto.
        if (newWidth != null || isAutoResize)
        {
          DataGridLength newWidthLength = isAutoResize ? DataGridLength.Auto : (DataGridLength)newWidth.Value;

          foreach (TablePaneColumnHeader columnHeader in _selectedColumns)
          {
            var field = columnHeader.TableField;
            // Set all columns to match
            if (field != null)
            {
              if (field.GridColumn != null)
              {
                SimpleTrace("ApplyColumnWidthsOnResize", $"Setting width for {field.Field.Name}: {newWidthLength}");
                field.GridColumn.Width = newWidthLength;
              }
              else
              {
                SimpleTrace("ApplyColumnWidthsOnResize", $"Error: Null tableField.GridColumn encountered.");
              }
              field.WidthChanged = false;
            }
            else
            {
              SimpleTrace("ApplyColumnWidthsOnResize", $"Error: Null field encountered.");
            }
          }
        }
      }
      // We need to clear any existing WidthChanged flags
      foreach (var column in Columns)
      {
        TablePaneField field;
        if (_columnToTableFieldLookup.TryGetValue(column, out field) && (field != null))
          field.WidthChanged = false;
      }
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      StopSelection(this);
      base.OnMouseUp(e);
    }

    protected override void OnLostMouseCapture(MouseEventArgs e)
    {
      if (_mouseCaptured)
        StopSelection(this);
      base.OnLostMouseCapture(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // handle deferred scrolling enabled state
      if (_isDeferredScrollingActive)
      {
        if (Mouse.LeftButton == MouseButtonState.Pressed)
          this.UserIsDeferredScrolling = true;
        else
          this.OnDeferredScrollingStop();
      }
      else
      {
        if (_lastSelectionRowItem == null)
          return;

        var controller = TableController;
        if (controller == null)
          return;

        DataGridRow dgRow = GetRowNearMouse(null, controller);
        if (dgRow == null)
          return;
        VirtualItem<TableGridRow> item = dgRow.Item as VirtualItem<TableGridRow>;
        if ((item == null) || (item == _lastSelectionRowItem))
          return;

        this.InteractiveSelectionCount = controller.OnMouseRowSelect(item).ToString();

        _lastSelectionRowItem = item;

        MoveToRow(item, _selectionColumn); // move the current cell if needed

        ShowSelectionPopup(true, dgRow);
      }
    }

    private void StopSelection(object sender)
    {
      // set the timer to commit the interactive selection
      if ((_lastSelectionRowItem != null) && (!_handlingDoubleClick))
      {
        // The row anchors are cleared before the timer is started so that a mouse move after
        // release no longer extends the selection. During a double click nothing is committed,
        // because the controller may be cancelling the selection.
        _lastSelectionRowItem = null;
        _preSelectionRowItem = null;
        _commitSelectionTimer.Start();
      }

      // cancel the selection
      _selectionColumn = null;

      ShowSelectionPopup(false, null);

      // Mouse capture is released only if this grid took it in OnMouseDownHandler.
      // OnLostMouseCapture also calls StopSelection, so the flag is cleared immediately before
      // release to keep this block from running twice.
      if (_mouseCaptured)
      {
        _mouseCaptured = false;
        Mouse.Capture(null);
      }
    }

    private void OnCommitSelectionTimerTick(object o, EventArgs e)
    {
      // This is a reentrancy guard: the handler is called both by the timer and directly from
      // OnPreviewMouseDown, and it must not run OnMouseRowSelectionEnd twice for the same click.
      if (_commitingSelection)
        return;

      _commitingSelection = true;

      // The cancelled flag and the modifier snapshots are reset before the early return, so a
      // cancelled double click does not leak into the next click.
      var selectionCancelled = _selectionCancelled;

      _selectionCancelled = false;
      _crtlKeyOnMouseDown = false;
      _shiftKeyOnMouseDown = false;

      // stop the timer
      _commitSelectionTimer.Stop();

      var controller = TableController;
      if ((controller == null) || selectionCancelled)
      {
        _commitingSelection = false;
        return;
      }

      // fire the OnSelectionEnd event
      controller.OnMouseRowSelectionEnd();

      _commitingSelection = false;
    }

    private DataGridRow GetRowNearMouse(UIElement element, ITableController owner, bool checkOutsideGrid = true)
    {
      DataGridRow foundElement = GetRowNearMouseOverGrid(element, owner);

      if ((foundElement == null) && checkOutsideGrid)
        foundElement = GetRowNearMouseOutsideGrid();

      return foundElement;
    }

    private DataGridRow GetRowNearMouseOverGrid(UIElement element, ITableController owner)
    {
      DataGridRow dgRow = null;
      if (owner != null)
      {
        if (element == null)
          element = Mouse.DirectlyOver as UIElement;
        if (element != null)
        {
          // get the row if the mouse has stayed over this grid... When the user drags outside the grid we will be handling it differently
          // in OnMouseMove using the GetRowNearMouseOutsideGrid method since the quanenia grid stops checking for mouse move after
          // going outside.
          dgRow = TableGridHelper.FindVisualParent<DataGridRow>(element, false);
          if (dgRow != null)
          {
            VirtualItem<TableGridRow> virtualRow = dgRow.Item as VirtualItem<TableGridRow>;
            // Placeholder and new-row items are never picked during a drag, so drag selection
            // stops before the new row.
            if ((virtualRow != null) && ((virtualRow.Data == null) || IsNewRow(virtualRow)))
              dgRow = null;
          }
        }
      }
      return dgRow;
    }

    private bool IsNewRow(VirtualItem<TableGridRow> virtualItem)
    {
      return ((virtualItem != null) && (virtualItem.Data != null) && virtualItem.Data.IsNewRow);
    }

    private VirtualItem<TableGridRow> GetElementRowItem(UIElement element)
    {
      if (element != null)
      {
        var dataGridRow = TableGridHelper.FindVisualParent<DataGridRow>(element, false);
        if (dataGridRow != null)
          return dataGridRow.Item as VirtualItem<TableGridRow>;
      }
      return null;
    }

    private DataGridRow GetRowNearMouseOutsideGrid()
    {
      if (_itemsHost != null)
      {
        // extend the search to the mouse position when outside the grid...
        for (int index = _itemsHost.Children.Count - 1; index >= 0; index--)
        {
          DataGridRow dgRow = _itemsHost.Children[index] as DataGridRow;
          if ((dgRow == null) || (dgRow.Item == null))
            continue;
          var pos = Mouse.GetPosition(dgRow);
          var rect = new Rect(new Point(), dgRow.RenderSize);
          if (pos.Y < rect.Top)
            continue;
          if (pos.Y > rect.Bottom)
            continue;
          VirtualItem<TableGridRow> virtualRow = dgRow.Item as VirtualItem<TableGridRow>;
          if (virtualRow != null)
          {
            if ((virtualRow.Data == null) || (virtualRow.Data.IsNewRow))
              dgRow = null;
          }
          return dgRow;
        }
      }

      return null;
    }

    private void FindItemsHost(UIElement element)
    {
      if (_itemsHost == null)
        _itemsHost = TableGridHelper.FindVisualChild<DataGridRowsPresenter>(element, true, false);
    }
    private DataGridRowHeader FindRowHeader(DataGridRow dgRow)
    {
        if (dgRow == null)
            return null;

        Border rowPart = TableGridHelper.FindVisualChild<Border>(dgRow, false);
        if (rowPart == null)
            return null;
        var contentPart = TableGridHelper.FindVisualChild<SelectiveScrollingGrid>(rowPart, false);
        if (contentPart == null)
            return null;
        var rowHeader = TableGridHelper.FindVisualChild<DataGridRowHeader>(contentPart, false);
        return rowHeader;
    }

    private void ShowSelectionPopup(bool show, DataGridRow dgRow)
    {
      if (_selectionRolloverPopup == null)
        return;
      // The values are cleared before the popup is reopened, so it moves to the new row header
      // instead of staying anchored to the old one.
      _selectionRolloverPopup.ClearValue(Popup.PlacementTargetProperty);
      _selectionRolloverPopup.ClearValue(Popup.IsOpenProperty);
      if (show)
      {
        // The popup is not shown when the count is "-1", which marks an unknown count.
        DataGridRowHeader rowHeader = (this.InteractiveSelectionCount == "-1") ? null : this.FindRowHeader(dgRow);
        if (rowHeader == null)
          return;
        _selectionRolloverPopup.PlacementTarget = rowHeader;
      }
      _selectionRolloverPopup.IsOpen = show;
    }

    private DataGridColumn FindFirstVisibleColumn(DataGridRow dgRow, double leftMargin)
    {
      DataGridColumn foundColumn = null;
      EditUtil.BlindCatchHandler(() =>
      {
        if (!(((dgRow?.Item as VirtualItem<TableGridRow>)?.Data) is TableGridRow tableGridRow) ||
            !(TableGridHelper.GetRowCellGenerator(dgRow) is ItemContainerGenerator cellGenerator))
          return;
        var orderedColumnList = this.Columns.Where(c => (c?.Header as TablePaneColumnHeader)?.TableField != null)
                                            .OrderBy(c => (c.Header as TablePaneColumnHeader).TableField.DisplayIndex);
        foundColumn = FindFirstVisibleColumn(cellGenerator, orderedColumnList, leftMargin, false);
        // The first pass only accepts fully visible cells; the second pass accepts a partially
        // visible cell so that a narrow view still finds a column.
        if (foundColumn == null)
        {
          foundColumn = FindFirstVisibleColumn(cellGenerator, orderedColumnList, leftMargin, true); // try again with another condition
        }
      });
      return foundColumn;
    }

    private DataGridColumn FindFirstVisibleColumn(ItemContainerGenerator cellGenerator, IEnumerable<DataGridColumn> columns, double leftMargin, bool canBePartiallyVisible)
    {
      DataGridColumn foundColumn = null;
      if ((cellGenerator != null) && (columns != null))
      {
        foreach (DataGridColumn column in columns)
        {
          if ((column?.Header as TablePaneColumnHeader)?.TableField is TablePaneField paneField &&
              TableGridHelper.IsVisibleToUser(TableGridHelper.GetGridCell(cellGenerator, paneField.DisplayIndex), this, leftMargin, canBePartiallyVisible))
          {
            foundColumn = column;
            break;
          }
        }
      }
      return foundColumn;
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // While a new row exists or the count is still unknown, Enter on the last row and Ctrl+Down
      // or Ctrl+End are intercepted. Without this, keyboard movement would step into the new-row
      // placeholder or past rows that have not been counted.
      if (!_isEditingRow && (HasNewRow || !IsCountKnown))
      {
        // prevent movement actions (but not text input) while a new row is added to the database.
        switch (e.Key)
        {
          case Key.Return:
            if (IsOnLastRow() && !EditUtil.IsShiftDown())
            {
              e.Handled = true;
              return;
            }
            break;
          case Key.Down:
            if (EditUtil.IsControlDown()) // force ctrl+end 
            {
              e.Handled = true;
              // Ctrl+Down is treated like Ctrl+End but keeps the current column, because passing
              // true makes ScrollToLastRowImp use no target column.
              ScrollToLastRow(true);
            }
            break; // let the base handle anything that's not control
          case Key.End:
            if (EditUtil.IsControlDown()) // is this is ctrl+end
            {
              e.Handled = true;
              ScrollToLastRow(false);
            }
            break; // let the base handle anything that's not control
        }
      }

      base.OnPreviewKeyDown(e);
    }

    private async void ScrollToLastRow(bool currentColumn)
    {
      try
      {
        // Takes care of any tool specific logic and updates the count. 
        // However, in the case of a toggle editing tool, it may play in the case of a new row. If the tool state could 
        // not be set, we don't want to play along with the ctrl+end and just bail. Any kind of warning message is 
        // displayed in the tool.
        var (wasNewRowUsed, toolStateNotSet) = await TableController.UpdateTableCount(TableRes.GotoToLastRecordMessage);

        // if the tool state was not set, we'll just return
        if (toolStateNotSet)
          return;

        if (wasNewRowUsed)
        {
          var dispatcher = Application.Current.Dispatcher;
          // When a new row was used, the scroll is posted at ContextIdle so that the new row is
          // added to Items before the last index is computed.
          await dispatcher.BeginInvoke((Action)(() => ScrollToLastRowImp(currentColumn)), DispatcherPriority.ContextIdle);
        }
        else
        {
          ScrollToLastRowImp(currentColumn);
        }
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
      }
    }

    private bool ScrollToLastRowImp(bool currentColumn)
    {
      try
      {
        // With a new row present, the last real row is two from the end. For example, with 10
        // items including the placeholder, index 8 is used.
        var dec = this.HasNewRow ? 2 : 1; // skip the new row in the view (either the last row or two from last)
        if ((base.Items.Count < dec) || (base.Columns.Count < 1))
          return false;
        VirtualItem<TableGridRow> lastItem = base.Items[base.Items.Count - dec] as VirtualItem<TableGridRow>;
        DataGridColumn lastColumn = this.Columns.LastOrDefault(col => col.Visibility == System.Windows.Visibility.Visible);
        if ((lastItem == null) || (!IsValidColumn(lastColumn)))
          return false;
        // move the to last row and if ctrl was pressed last column
        return MoveToRow(lastItem, (currentColumn == true) ? null : lastColumn);
      }
      catch (Exception e)
      {
        EditUtil.BlindCatchHandler(e);
      }
      return false;
    }

    private bool IsOnLastRow()
    {
      if (IsFocusOnNewRowPlaceHolder())
        return false;
      VirtualItem<TableGridRow> atRow = base.CurrentItem as VirtualItem<TableGridRow>;
      if (atRow == null)
        return false;
      var dec = this.HasNewRow ? 2 : 1;
      // This is the same offset rule as in ScrollToLastRowImp: with HasNewRow and 10 items, the
      // last row is index 8.
      return (atRow.Index == (base.Items.Count - dec)); // last row or one before last if we have an extra new row
    }
    private bool IsOnFirstRow()
    {
      // On a new record, don't allow moving up
      if (IsFocusOnNewRowPlaceHolder())
        return true;
      VirtualItem<TableGridRow> atRow = base.CurrentItem as VirtualItem<TableGridRow>;
      return (atRow != null) && (atRow.Index == 0);
    }

    private bool IsFocusOnNewRowPlaceHolder()
    {
      UIElement focused = Keyboard.FocusedElement as UIElement;
      if (focused != null)
      {
        DataGridRow focusedRow = TableGridHelper.FindVisualParent<DataGridRow>(focused, false);
        if (focusedRow != null)
        {
          VirtualItem<TableGridRow> virtualItem = focusedRow.Item as VirtualItem<TableGridRow>;
          if ((virtualItem != null) && (virtualItem.Data != null) && virtualItem.Data.IsNewRow)
            return true;
        }
      }
      return false;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // This snapshot is taken before base handling, since an Enter that commits the edit clears
      // _isEditingRow and may move onto the new row.
      bool wasOnEditingRow = (_isEditingRow && (e.Key == System.Windows.Input.Key.Return));
      object atItem = base.CurrentItem;

      try
      {
        // prevent the tool from placing the cell on a new row
        if ((e.Key == Key.Down) && IsOnLastRow())
          return;

        base.OnKeyDown(e);
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
        return;
      }

      if (_isEditingRow)
        return;

      // if the row edit ended on a new row return to the original selection
      if (wasOnEditingRow && IsNewRow(base.CurrentItem as VirtualItem<TableGridRow>))
      {
        MoveToRow(atItem as VirtualItem<TableGridRow>);
        e.Handled = true;
        return;
      }

      switch (e.Key)
      {
        case Key.Up:
        case Key.Down:
          // shift selection behavior
          if (EditUtil.IsShiftDown())
          {
            HandleKeySelection(e.Key == Key.Down, false);
            return;
          }
          break;
        case Key.Return:
          // enter key selection behavior
          if (!_shiftKeyNavigationActive)
          {
            bool isCtrlDown = EditUtil.IsControlDown();
            bool isShiftDown = EditUtil.IsShiftDown();
            if (!isCtrlDown && !isShiftDown)
              break;
            HandleKeySelection(isCtrlDown, true);
            HandleKeySelectionStop();
          }
          break;
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      if (_isEditingRow)
        return;

      switch (e.Key)
      {
        // respond to escape key
        case Key.Escape:
            // don't allow keyboard deactivation of the tool while editing fields - the first escape gets used to remove field editing in the grid...
            if (!IsEditingRow)
                EditingModule.ToolManager.CurrentTool?.Deactivate();
            break;
        // shift released - stop keyboard selection
        case Key.LeftShift:
        case Key.RightShift:
          HandleKeySelectionStop();
          break;
      }
    }

    #region Shift key block selection

    private void HandleKeySelection(bool downDirection, bool enterNavigation)
    {
      var controller = TableController;
      VirtualItem<TableGridRow> atRow = this.CurrentItem as VirtualItem<TableGridRow>;
      if ((controller == null || !controller.CanSelect) || atRow == null)
        return;

      // our previous row is either the previous or next row index depending on which direction we heading.
      int tryIndex = (!enterNavigation && downDirection) ? atRow.Index - 1 : atRow.Index + 1;
      VirtualItem<TableGridRow> previousRow = null;

      try
      {
        if (tryIndex >= 0)
          previousRow = this.Items.GetItemAt(tryIndex) as VirtualItem<TableGridRow>;
      }
      catch (Exception e)
      {
        EditUtil.BlindCatchHandler(e);
      }
      if (previousRow == null)
        return;

      // ignore changes that would have no selection impact.
      if ((!_atBegin || downDirection) && !(_atEnd && downDirection))
      {
        if (!_shiftKeyNavigationActive)
        {
          // start block selection
          _shiftKeyNavigationActive = true; // set this to true so that subsequent moves will not come in here...
          // Ctrl+Enter anchors at the current row and moves the cursor down, because Enter has not
          // moved the cursor yet. Shift navigation anchors at the row it came from.
          if (enterNavigation && downDirection)
          {
            controller.OnKeyboardRowSelectionStart(atRow, previousRow, enterNavigation);
            MoveToRow(previousRow);
          }
          else
          {
            controller.OnKeyboardRowSelectionStart(previousRow, atRow, enterNavigation);
          }
        }
        else
        {
          controller.OnKeyboardRowSelectNext(previousRow, atRow);
        }
      }
      // The edge flags are recorded after this step, so only the next step is compared against the
      // edges.
      _atBegin = (atRow.Index == 0);
      _atEnd = IsOnLastRow();
    }

    private void HandleKeySelectionStop()
    {
      var controller = TableController;
      if ((controller == null || !controller.CanSelect) || !_shiftKeyNavigationActive)
        return;
      _shiftKeyNavigationActive = false;
      controller.OnKeyboardRowSelectionEnd();
    }

    #endregion Shift key block selection

    #region Command hookups

    private static void OnCanSelectAll(object sender, CanExecuteRoutedEventArgs e)
    {
      TableDataGrid dataGrid = sender as TableDataGrid;
      if (dataGrid == null)
        return;
      e.CanExecute = ((dataGrid.TableController != null) && (dataGrid.TableController.CanSelect));
      e.Handled = true;
    }

    private static void OnSelectAll(object sender, ExecutedRoutedEventArgs e)
    {
      TableDataGrid dataGrid = sender as TableDataGrid;
      if (dataGrid == null)
        return;
      if (dataGrid.TableController != null)
      {
        // set the select style based on the keys pressed
        TableSelectionType meth = TableSelectionType.eClear;
        if (EditUtil.IsControlDown())
          meth = TableSelectionType.eSwitch;
        else if (EditUtil.IsShiftDown())
          meth = TableSelectionType.eAll;
        dataGrid.TableController.OnSelectAll(meth);
        e.Handled = true;
      }
    }

    /// <summary>Identifies the MouseWheelHandlerCmd dependency property.</summary>
    public static readonly DependencyProperty MouseWheelHandlerCmdProperty = DependencyProperty.Register(
        "MouseWheelHandlerCmd", typeof(ICommand), typeof(TableDataGrid));

    /// <summary>
    /// Gets or sets the MouseWheelHandlerCmd
    /// </summary>
    public ICommand MouseWheelHandlerCmd
    {
      get { return (ICommand)GetValue(MouseWheelHandlerCmdProperty); }
      set { SetValue(MouseWheelHandlerCmdProperty, value); }
    }

    protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
    {
      if (MouseWheelHandlerCmd != null)
      {
        // if the command handles it we're done
        this.MouseWheelHandlerCmd.Execute(e);
        if (e.Handled)
          return;
      }

      if (ScrollHorizontal(e))
        return;

      base.OnPreviewMouseWheel(e);
    }

    private bool ScrollHorizontal(MouseWheelEventArgs e)
    {
      if (EditUtil.IsShiftDown())
      {
        ScrollViewer scroll = FindScrollViewer();
        if (scroll != null)
        {
          e.Handled = true;
          if (e.Delta > 0)
            scroll.LineLeft();
          else
            scroll.LineRight();
        }
      }
      return e.Handled;
    }

    internal ScrollViewer FindScrollViewer()
    {
      ElementChrome elementChrome = TableGridHelper.FindVisualChild<ElementChrome>(this, false, false);
      if (elementChrome == null)
        return null;
      return TableGridHelper.FindVisualChild<ScrollViewer>(elementChrome, false, false);
    }

    private void OnSortingColumn(object sender, DataGridSortingEventArgs e)
    {
      // prevent quanenia built in sort.
      e.Handled = true;
    }

    private async void SortColumn(DataGridColumn column, bool add)
    {
      ITableController controller = TableController;
      if (!IsValidColumn(column) || (controller == null) ||
          !column.CanUserSort || !controller.CanUserSort)
        return;

      // The sort cycles from no sort or descending to ascending, and from ascending to descending.
      // The new direction is shown right away and reverted if the controller makes no change.
      ListSortDirection sortDirection = ((column.SortDirection == null) || (column.SortDirection == ListSortDirection.Descending)) ? ListSortDirection.Ascending : ListSortDirection.Descending;
      ListSortDirection? prevSortDirection = column.SortDirection;
      // store sort direction until we know if it worked
      column.SortDirection = sortDirection;
      FieldSortProperty sortType = (sortDirection == ListSortDirection.Ascending) ? FieldSortProperty.eAsc : FieldSortProperty.eDesc;

      // tell the controller to sort this field. If the controller has a privilege on the column
      // indicating it's not sortable, it will return false indicating that the sort order
      // value has not been changed.
      bool changeMade = false;
      try
      {
        changeMade = await controller.Sort(column.SortMemberPath, sortType, add);
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
      }

      if (!changeMade)
        // restore previous sort direction in the grid when not changed
        column.SortDirection = prevSortDirection;

      // capture the sort state from the controller
      controller.SyncSortState();
    }

    private bool IsOverSelectedSizingBorder(TablePaneColumnHeader columnHeaderUnderMouse)
    {
        if(columnHeaderUnderMouse != null)
        {
            Thumb sizingBorder = TableGridHelper.FindVisualParent<Thumb>(Mouse.DirectlyOver as Border, false);
            if (sizingBorder != null)
            {
                // is the column on the edge of the mouse directly over selected?
                if (columnHeaderUnderMouse.IsSelected)
                    return true;

                // if there is a neighbor selected return true.
                if (columnHeaderUnderMouse.TableField != null)
                {
                    var fields = TableController.GetVisibleFieldsByDisplayOrder();
                    var pos = fields.IndexOf(columnHeaderUnderMouse.TableField);
                    // The gripper names come from the header template. The left gripper resizes
                    // the neighbour on the left, so that neighbour's selection also counts.
                    if (sizingBorder.Name == "PART_LeftHeaderGripper")
                    {
                        pos--;
                        if (pos >= 0 && pos < fields.Count)
                            if ((fields[pos].GridColumn?.Header as TablePaneColumnHeader)?.IsSelected ?? false)
                                return true;
                    }
                    else if (sizingBorder.Name == "PART_RightHeaderGripper")
                    {
                        // On the right gripper pos is at least one after the increment, so this
                        // bound matches the left-gripper check.
                        pos++;
                        if (pos > 0 && pos < fields.Count)
                            if ((fields[pos].GridColumn?.Header as TablePaneColumnHeader)?.IsSelected ?? false)
                                return true;
                    }
                }
            }
        }
        return false;
    }

    private bool ProcessResizeOnDoubleClick()
    {
      var columnHeader = TableGridHelper.FindVisualParent<DataGridColumnHeader>(Mouse.DirectlyOver as UIElement, false);
      var tablePaneColumnHeader = columnHeader?.Column?.Header as TablePaneColumnHeader;
      if (columnHeader != null && columnHeader.Column != null)
      {
        if (IsOverSelectedSizingBorder(tablePaneColumnHeader))
        {
          SimpleTrace("OnMouseDoubleClick", "Clicking auto resize border.");
          DelayedApplyColumnWidthsOnResize(true);
          return true; // don't select column header
        }
      }

      return false;
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
      SimpleTrace("OnMouseDoubleClick", $"Function Called. Handling Double Click: { _handlingDoubleClick}");
      base.OnMouseDoubleClick(e);

      // A double click on the gripper of a selected column auto-sizes all selected columns and
      // must not be treated as a sort.
      if (ProcessResizeOnDoubleClick())
        return; // don't select column header

      DataGridColumnHeader columnHeader = e.Device.Target as DataGridColumnHeader;
      if ((columnHeader != null) && (columnHeader.Column != null))
      {
        if (EditUtil.IsControlDown() && (TableController?.CanUserHideColumns ?? false))
        {
          SimpleTrace("OnMouseDoubleClick", "Control is down.");
          TablePaneColumnHeader tableColumnHeader = columnHeader.Column.Header as TablePaneColumnHeader;
          if (_selectedColumns.Contains(tableColumnHeader))
          {
            SimpleTrace("OnMouseDoubleClick", "Column is selected - Unselect it.");
            tableColumnHeader.IsSelected = false;
            _selectedColumns.Remove(tableColumnHeader);
            // remove from the selected list if it was there
            if (TableController.SelectedColumns.ContainsValue(tableColumnHeader.TableField.Field.Name))
            {
              TableController.AlterSelectedColumns(selectedColumns =>
              {
                selectedColumns.Remove(tableColumnHeader.TableField.DisplayIndex);
              });
            }
          }

          SimpleTrace("OnMouseDoubleClick", "Control is down. - Hide column");

          TableController?.HideColumns(false, tableColumnHeader.TableField);
        }
        else
        {
          SimpleTrace("OnMouseDoubleClick", "Normal Double click sort column.");
          SortColumn(columnHeader.Column, EditUtil.IsShiftDown());
        }
      }
      else
      {
        DataGridRowHeader rowHeader = TableGridHelper.FindVisualParent<DataGridRowHeader>(Mouse.DirectlyOver as UIElement, false);
        if (rowHeader != null)
        {
          // let the controller handle the double click event
          ITableController controller = TableController;
          if (controller != null)
          {
            // The flag blocks commit of the click selection in StopSelection, so the controller
            // can handle the double click on its own.
            _handlingDoubleClick = true; // indicate that we are handling double click to allow for the controller to cancel a selection.
            controller.GoToFeature(EditUtil.IsControlDown());
          }
        }
      }
    }

    private async void OnColumnReordered(object sender, DataGridColumnEventArgs e)
    {
      // The local header flags are cleared without clearing the controller's selection, because
      // that selection drives ReorderSelectedColumns and SyncMovedColumns rebuilds the headers
      // from it.
      ClearSelectedColumns(false);

      bool shouldUpdate = true;
      CIMFieldDescription[] fieldDescriptions = new CIMFieldDescription[this.Columns.Count];

      // A group move is done only when more than one column is selected; a missing controller
      // counts as a single selection and takes the simple path.
      if ((TableController?.SelectedColumns.Count ?? 1) > 1)
      {
        // A re-order is in order but other columns were selected before we started the reorder
        // we need to re-order the other columns simulaneously so that they all end up
        // next to each other.
        // The ReorderSelectedColumns() methods updates the layout info as well.
        shouldUpdate = ReorderSelectedColumns(fieldDescriptions, e.Column);
      }
      else
      {
        foreach (DataGridColumn column in this.Columns)
        {
          TablePaneField field = null;
          if (_columnToTableFieldLookup.TryGetValue(column, out field))
          {
            // fieldDescriptions is indexed by the new display index, so the array reflects the
            // order after the drag.
            fieldDescriptions[column.DisplayIndex] = field.FieldDescription;
            field.DisplayIndex = column.DisplayIndex;
          }
        }

        int oldIndex = ActiveField?.DisplayIndex ?? -1;
        int newIndex = e.Column?.DisplayIndex ?? -1;
        // The controller's field list is kept in step only for the active field's move, and only
        // when both indexes are known and actually differ.
        if ((oldIndex != -1) && (newIndex != -1) && (oldIndex != newIndex))
          TableController?.AccessFields((tableFields)=>tableFields?.Move(oldIndex, newIndex));
      }

      if (shouldUpdate)
      {
        var controller = TableController;
        try
        {
          await (controller?.UpdateColumnOrderAsync(fieldDescriptions, e.Column.DisplayIndex) ?? Task.CompletedTask);
        }
        catch (Exception ex)
        {
          EditUtil.BlindCatchHandler(ex);
        }
      }

      // Update the columns in the local selected columns collection - based on the updated display index
      SyncMovedColumns();
    }

    private bool ReorderSelectedColumns(CIMFieldDescription[] fieldDescriptions, DataGridColumn column)
    {
      var controller = TableController;
      if (controller == null || controller.SelectedColumns.Count <= 1)
        return false;
      TablePaneField field = null;
      if (!_columnToTableFieldLookup.TryGetValue(column, out field))
        return false;
      // The list is copied so that the loop below can change display indexes while still reading
      // the selection as it was before the drop.
      SortedList<int, string> selectedColumns = new SortedList<int, string>(controller.SelectedColumns);
      if (!selectedColumns.ContainsValue(field.Field.Name))
        return false;
      // store the field name so that we can find it after we update the selected columns
      string origFieldName = field.Field.Name;
      // This is the key of the dropped column within the selection, which is its display index
      // before the move.
      int visibleColumnsIndx = selectedColumns.FirstOrDefault(x => x.Value == origFieldName).Key;
      // The insertion target is the drop index when moving left and the drop index plus one when
      // moving right. For example, dragging a column from index 2 to index 5 gives a target of 6,
      // so the group is inserted before the column that was originally at 6.
      var targetIndex = ((column.DisplayIndex < visibleColumnsIndx) ? column.DisplayIndex : column.DisplayIndex + 1);
      // store the preliminary value for the current column's display index
      column.DisplayIndex = visibleColumnsIndx;
      var currentIndex = 0;
      bool changed = false;
      foreach (var gridColumn in this.Columns)
      {
        if ((currentIndex < 0) || (currentIndex > fieldDescriptions.Length))
          return false; // safety check - shouldn't happen
        TablePaneField colField = null;
        if (!_columnToTableFieldLookup.TryGetValue(gridColumn, out colField))
          continue;
        // if we ran past the target position then we need to add the columns that were selected
        if (targetIndex == gridColumn.DisplayIndex && !changed)
        {
          foreach (var sel in selectedColumns)
          {
            TablePaneField selField = null;
            if (_columnToTableFieldLookup.TryGetValue(this.Columns[sel.Key], out selField))
            {
              fieldDescriptions[currentIndex] = selField.FieldDescription;
              selField.DisplayIndex = currentIndex;
              // set the display index of the columns that were selected as we pass them on the way to the new position.
              this.Columns[sel.Key].DisplayIndex = currentIndex;
              currentIndex++;
            }
          }
          changed = true;
        }
        // ignore columns that were moved along with the currently selected group of columns
        if (selectedColumns.ContainsValue(colField.Field.Name))
          continue;
        fieldDescriptions[currentIndex] = colField.FieldDescription;
        colField.DisplayIndex = currentIndex;
        gridColumn.DisplayIndex = currentIndex;
        currentIndex++;
      }
      // if we've gone through all the columns then we end up at the end
      if (targetIndex == this.Columns.Count)
      {
        foreach (var sel in selectedColumns)
        {
          if ((currentIndex < 0) || (currentIndex > fieldDescriptions.Length))
            return false; // safety check - shouldn't happen
          TablePaneField selField = null;
          if (_columnToTableFieldLookup.TryGetValue(this.Columns[sel.Key], out selField))
          {
            fieldDescriptions[currentIndex] = selField.FieldDescription;
            selField.DisplayIndex = currentIndex;
            // set the display index of the columns that were selected as we pass them on the way to the new position.
            this.Columns[sel.Key].DisplayIndex = currentIndex;
            currentIndex++;
          }
        }
      }
      return true;
    }

    private void SyncMovedColumns()
    {
      var controller = TableController;
      // This will be called after the layout has been updated - 
      if (controller == null)
        return;
      controller.AccessFields((tableFields) =>
      {
        if (tableFields == null)
          return;

        // update the table fields back to the new display order
        var orderedFields = new List<TablePaneField>(tableFields);
        // sort the fields by display index.
        orderedFields.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
        for (var index = 0; index < orderedFields.Count; index++)
        {
          // ensure the fields are in the same order as the display index
          tableFields.Move(tableFields.IndexOf(orderedFields[index]), index);
        }

        // Update the selected columns collections with the new positional values 
        TableController.AlterSelectedColumns(selectedColumns =>
        {
          // The names are taken out before clearing because the keys are stale display indexes.
          // Each name is then re-keyed by its field's current DisplayIndex; a duplicate index
          // keeps only the first name.
          var controllerSelectedColumns = selectedColumns.Values.ToArray();
          selectedColumns.Clear();
          foreach (var field in controllerSelectedColumns)
          {
            var tableField = tableFields.FirstOrDefault(tf => tf.Field.Name == field); // use the name to find the new positional value
            var column = GetColumnHeader(tableField);
            if ((column != null) && (!selectedColumns.ContainsKey(column.TableField.DisplayIndex)))
            {
              column.IsSelected = true;
              _selectedColumns.Add(column);
              selectedColumns.Add(column.TableField.DisplayIndex, field);
            }
          }
        });
      });
    }

    #endregion Command hookups

    private void OnCurrentItemChanged(object sender, EventArgs e)
    {
      VirtualItem<TableGridRow> atRow = this.CurrentItem as VirtualItem<TableGridRow>;
      if (!_shiftKeyNavigationActive)
      {
        // keep track of whether we're at the begin or the end to ignore shift key navigation.
        _atBegin = ((atRow != null) && (atRow.Index == 0));
        _atEnd = IsOnLastRow();
      }
      if (base.CurrentItem == null)
        EditUtil.BlindCatchHandler(() => base.UnselectAllCells());

      // While an edit is active, the first current item seen is recorded as the editing row.
      if ((sender != this) || !_isEditingRow || (_editingRow != null))
        return;
      _editingRow = atRow;
    }

    private bool MoveToRow(VirtualItem<TableGridRow> targetRow, DataGridColumn targetColumn = null)
    {
      if (targetRow == null)
        return false;
      if (!IsValidColumn(targetColumn))
      {
        // try to get previous column keep it from moving to first column
        DataGridCellInfo? atCell = this.CurrentCell;
        if (atCell?.Column != null)
          targetColumn = atCell?.Column;
        else // other wise get first column (but don't move to new row)
          targetColumn = this.GetFirstColumn();
        if (!IsValidColumn(targetColumn))
          return false;
      }

      // The selected cells are replaced rather than added to, so a deleted row past the last index
      // is not left selected and cannot cause an exception.
      base.CurrentItem = targetRow;

      // don't leave old selections around! (e.g. deleting a row may result in another going past the last index and causing an exception)
      base.CurrentCell = new DataGridCellInfo(targetRow, targetColumn);
      base.ScrollIntoView(targetRow, targetColumn);
      base.SelectedCells.Clear();
      base.SelectedCells.Add(base.CurrentCell);

      return true;
    }

    public bool CanNavigateToNextRow(bool down)
    {
      return down ? !IsOnLastRow() : !IsOnFirstRow();
    }

    public void SendKeyDown(KeyEventArgs e)
    {
      OnKeyDown(e);
    }

    /// <summary>Attempts to focus the current cell if found in the UI.</summary>
    internal void FocusCurrentCell()
    {
      DataGridCell dataGridCell = TableGridHelper.FindGridCell(this, this.CurrentCell);
      if (dataGridCell != null)
      {
        dataGridCell.Focus();
        Keyboard.Focus(dataGridCell);
      }
    }

    internal void SyncActiveField(bool activatePane = false)
    {
      if (this.ActiveField != null)
        SyncCurrentCell(this.ActiveField.GridColumn, true, activatePane);
    }

    private bool IsValidColumn(DataGridColumn column)
    {
      int index = -1;
      if ((column != null) && (this.Columns != null))
        index = this.Columns.IndexOf(column);
      // A column is valid only if it is in this grid's Columns collection, so a null column or a
      // column from a rebuilt set is rejected.
      return !(index == -1);
    }

    internal void SyncCurrentCell(DataGridColumn column, bool focusCell = false, bool activatePane = false, bool IsForNewRow = false)
    {
      // don't call while committing the new row.
      if ((!IsValidColumn(column)) || ((!IsForNewRow) && IsNewRow(this.CurrentItem as VirtualItem<TableGridRow>)))
        return;

      // we only set the current row if it's a TableGridRow - if it's a new row - bail out.
      if ((this.CurrentItem != null) && (!(this.CurrentItem is VirtualItem<TableGridRow>)))
        return;

      // skip preserve the scroll info pending setting of the active field
      var scrollInfo = _skipScrollInfo;

      DataGridCellInfo? newCellInfo = null;
      // we set the CurrentItem prior to the cell so that it doesn't reset the active field when the item changes.
      // Also sometimes when there's a new row we get re-entrancy into this method so setting these in the correct order is important
      if (this.CurrentItem != null)
      {
        // the best way to see this working is to test it out with multiple rows selected
        // with a particular selection and then press ctrl-A - you should have everything selected
        // and if you press escape - the selection goes down to the selected cell - the row is no
        // longer selected.
        object currentItem = this.CurrentItem;
        // we set the cell after so that the row is not unselected :O
        newCellInfo = new DataGridCellInfo(this.CurrentItem, column);
        TableUtilities.TraceLine($"TableDataGrid.SyncCurrentCell(focusCell: {focusCell}, activatePane: {activatePane} - Setting current Item");
        this.CurrentItem = null;
        this.CurrentItem = currentItem;
      }
      else if ((this.Items != null) && (this.Items.Count > 0))
      {
        newCellInfo = new DataGridCellInfo(this.Items[0], column);
        TableUtilities.TraceLine($"TableDataGrid.SyncCurrentCell(focusCell: {focusCell}, activatePane: {activatePane} - Setting current Item - Current Item was null");
        this.CurrentItem = this.Items[0];
      }

      // then set the cell
      if (newCellInfo != null)
      {
        // get the Is Active State and Has Keyboard FOcus state
        var isActiveTuple = IsActivePane();
        bool isActive = isActiveTuple.Item1;
        bool hasKeyboardFocus = isActiveTuple.Item2;

        // if the grid is active then set the focus first (otherwise it changes the cell info)
        if (isActive && hasKeyboardFocus) //  ensure that the grid has keyboard focus so that the grid shows the correct cell highlight
        {
          TableUtilities.TraceLine($"TableDataGrid.SyncCurrentCell(focusCell: {focusCell}, activatePane: {activatePane} - Is Active Pane - Focus Grid");
          Focus();
        }
        else if (activatePane)
        {
          TableUtilities.TraceLine($"TableDataGrid.SyncCurrentCell(focusCell: {focusCell}, activatePane: {activatePane} - Is Not active pane - Seeing the active pane and setting focus to grid.");
          ActivatePane();
          Focus();
        }

        TableUtilities.TraceLine($"TableDataGrid.SyncCurrentCell(focusCell: {focusCell}, activatePane: {activatePane} - Setting current cell");
        // The selection is cleared, the cell is set, and the same cell is then added, so that
        // exactly one selected cell matches CurrentCell. Exceptions from stale cell containers are
        // swallowed.
        EditUtil.BlindCatchHandler(()=>
        {
          this.SelectedCells.Clear();
          this.CurrentCell = newCellInfo.Value;
          this.SelectedCells.Add(newCellInfo.Value);
        });

        // The cell element is focused only when the pane is active, so a tool-driven sync does not
        // take focus away from another pane.
        if (isActive && focusCell) // focus cell is description we use when syncing from a tool
        {
          DataGridCell dataGridCell = TableGridHelper.FindGridCell(this, this.CurrentCell);
          if (dataGridCell != null)
          {
            TableUtilities.TraceLine($"TableDataGrid.SyncCurrentCell(focusCell: {focusCell}, activatePane: {activatePane} - Setting FOCUS on current cell");
            // first set focus to the grid
            if (_syncFieldOnEnable)
                Focus();
            dataGridCell.Focus();
            Keyboard.Focus(dataGridCell);
          }
        }
      }
      if (scrollInfo != null)
      {
        // restore the scroll information now that the cell is set and the view won't scroll elsewhere (retry if needed)
        EditUtil.NonAwaitCall(Dispatcher.BeginInvoke((Action)(() => 
          { 
            if(_skipScrollInfo != null)
              scrollInfo = _skipScrollInfo;
            scrollInfo.RestoreScrollPosition(FindScrollViewer(), false);
          }), DispatcherPriority.ContextIdle));
      }
    }

    internal (bool, bool) IsActivePane()
    {
      // The pane counts as active only if it is the framework's active pane; keyboard focus is
      // checked only in that case.
      var activePane = TableController?.ParentCallback?.ParentPane;
      bool isActive = ((activePane != null) && (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane == activePane));
      bool hasKeyboardFocus = false;
      if (isActive)
        hasKeyboardFocus = IsKeyboardFocusWithinParent;
      return (isActive, hasKeyboardFocus);
    }

    /// <summary>
    /// Gets a value indicating whether the parent of this instance has keyboard focus.
    /// The checking happens where the pane is pinned - the pane is actually parented to a docking container and uses the current pane
    /// to position the correct AnchorableDock in the docking container.
    /// </summary>
    internal bool IsKeyboardFocusWithinParent
    {
      get
      {
        return (this.Parent as UIElement)?.IsKeyboardFocusWithin ?? false;
      }
    }

    private void ActivatePane()
    {
      EditUtil.ValidateUIThread();
      var pane = TableController?.ParentCallback?.ParentPane;
      if ((pane != null) && (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane != pane))
        pane.Activate();
    }

    private DataGridColumn GetFirstColumn()
    {
      var columns = this.Columns;
      if (columns != null)
      {
        foreach (DataGridColumn dataGridColumn in columns)
        {
          if (dataGridColumn != null && dataGridColumn.Visibility == Visibility.Visible)
            return dataGridColumn;
        }
      }
      return null;
    }

    private void ListenToEvents(bool start)
    {
      // This makes ListenToEvents idempotent: a controller swap that keeps the listening state
      // unchanged does not add or remove handlers twice.
      if (_listeningToEvents == start)
        return;
      _listeningToEvents = start;

      ScrollViewer viewer = null;
      if (start)
      {
        _previewMouseDownHandler = OnPreviewMouseDownHandler;
        // The handlers are registered with handledEventsToo set to true, because the underlying
        // grid marks mouse events as handled and these handlers must still run.
        this.AddHandler(UIElement.PreviewMouseDownEvent, _previewMouseDownHandler, true);

        _mouseDownHandler = OnMouseDownHandler;
        this.AddHandler(UIElement.MouseDownEvent, _mouseDownHandler, true);

        _mouseUpHandler = OnMouseUpHandler;
        this.AddHandler(UIElement.MouseUpEvent, _mouseUpHandler, true);

        this.Sorting += OnSortingColumn;
        this.ColumnReordered += OnColumnReordered;

        viewer = FindScrollViewer();
        if (viewer != null)
          viewer.ScrollChanged += ScrollViewer_ScrollChanged;
      }
      else
      {
        if (_previewMouseDownHandler != null)
        {
          this.RemoveHandler(UIElement.PreviewMouseDownEvent, _previewMouseDownHandler);
          _previewMouseDownHandler = null;
        }
        if (_mouseDownHandler != null)
        {
          this.RemoveHandler(UIElement.MouseDownEvent, _mouseDownHandler);
          _mouseDownHandler = null;
        }
        if (_mouseUpHandler != null)
        {
          this.RemoveHandler(UIElement.MouseUpEvent, _mouseUpHandler);
          _mouseUpHandler = null;
        }
        this.Sorting -= OnSortingColumn;
        this.ColumnReordered -= OnColumnReordered;

        viewer = FindScrollViewer();
        if (viewer != null)
          viewer.ScrollChanged -= ScrollViewer_ScrollChanged;
      }
      // CurrentColumn and CurrentItem have no change events to override here, so the shared
      // dependency property descriptors are used. They must be removed symmetrically, because the
      // descriptor keeps a reference to this grid.
      var dpd = DependencyPropertyDescriptor.FromProperty(DataGrid.CurrentColumnProperty, typeof(System.Windows.Controls.DataGrid));
      if (dpd != null)
      {
        if (start)
          dpd.AddValueChanged(this, OnCurrentColumnChanged);
        else
          dpd.RemoveValueChanged(this, OnCurrentColumnChanged);
      }
      var dpd2 = DependencyPropertyDescriptor.FromProperty(DataGrid.CurrentItemProperty, typeof(System.Windows.Controls.DataGrid));
      if (dpd2 != null)
      {
        if (start)
          dpd2.AddValueChanged(this, OnCurrentItemChanged);
        else
          dpd2.RemoveValueChanged(this, OnCurrentItemChanged);
      }
    }

    public bool HasKeyboardFocusWithin
    {
      get
      {
        // Fixes the bug where an editable combo's edit box losing focus doesn't grant the containing grid focus
        if (this.IsKeyboardFocusWithin)
          return true;

        return TableGridHelper.FindVisualParent<DataGrid>(Keyboard.FocusedElement as UIElement, true) == this;
      }
    }

    protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnIsKeyboardFocusWithinChanged(e);

      //Focus changes during a mouse down event will not commit as the current selection is still not the active cell
      if (_isEditingRow && (!HasKeyboardFocusWithin))
      {
        if ((TableController?.CanCommitEditOnFocusChange ?? false) && (!EditingModule.IsProjectClosed))
        {
          EditUtil.BlindCatchHandler(()=>
          {
            // special case for clicking on a cell while focussed is lost.
            if (Mouse.LeftButton == MouseButtonState.Pressed && TableGridHelper.ElementsOverlap(this, Mouse.DirectlyOver as FrameworkElement))
            {
              DataGridCell dataGridCell = TableGridHelper.FindGridCell(this, this.CurrentCell);
              if (dataGridCell != null)
              {
                dataGridCell.Focus();
                return;
              }
              Focus();
              return;
            }

            CommitEdit(DataGridEditingUnit.Row, true);
          });
        }
      }
    }

    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      VirtualItem<TableGridRow> editingItem;

      editingItem = item as VirtualItem<TableGridRow>;
      // When the edited row's container is recycled, the edit is cancelled first. If the grid
      // refuses, the row's binding group is cancelled directly, so that the edit does not carry
      // over to the next item.
      if ((editingItem != null) && (_editingRow == editingItem))
      {
        if (!CancelEdit(DataGridEditingUnit.Row))
        {
          if (element is DataGridRow dataGridRow)
          {
            if (dataGridRow.BindingGroup != null)
              dataGridRow.BindingGroup.CancelEdit();
          }
        }
      }
      base.ClearContainerForItemOverride(element, item);
    }

    private void ValidateContingentValuesOnVisibleRows()
    {
      if (_itemsHost == null)
        FindItemsHost(this);
      if (_itemsHost == null)
        return;

      // find the visible rows and call the ValidateContingentValue method
      for (int index = 0; index < _itemsHost.Children.Count; index++)
      {
        DataGridRow dgRow = _itemsHost.Children[index] as DataGridRow;
        if (dgRow?.Item != null)
        {
          VirtualItem<TableGridRow> item = dgRow.Item as VirtualItem<TableGridRow>;
          item?.Data?.ValidateContingentValues();
        }
      }
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      PrepareContainerForItemOverrideImpl(element, item, true);
    }

    private void PrepareContainerForItemOverrideImpl(DependencyObject element, object item, bool retry)
    {
      try
      {
        base.PrepareContainerForItemOverride(element, item);
      }
      catch (ArgumentOutOfRangeException ae)
      {
        // we are getting into a strange transition state where the grid hasn't updated its cell count completely
        // but the data collection has already is been updated.
        // simplest solution is to clear the selected cells and try again.
        if (retry)
        {
          // only clear the selected cells when being updated from a Database change
          // when the expanding a node reverting the selected cells impacts subsequent operations such as treeclick
          if (this.SelectedCells != null)
            this.SelectedCells.Clear();
          PrepareContainerForItemOverrideImpl(element, item, false);
        }
        else
          throw ae;
      }
      // structure table can try to change current column prior to the column being prepared....
      catch (ArgumentNullException ae)
      {
        TableUtilities.TraceLine(ae.Message);
      }
    }

    protected override void OnLoadingRow(DataGridRowEventArgs e)
    {
      base.OnLoadingRow(e);
      if (TableController?.IsFindActive ?? false)
        UpdateCellBackground(e.Row);
    }

    /// <summary>
    /// Called when an edit i.e. CellEditing is about to start
    /// </summary>
    /// <param name="e">
    /// The event data created by the base class that contains
    /// information pertaining to an executed command.
    /// </param>
    protected override void OnExecutedBeginEdit(ExecutedRoutedEventArgs e)
    {
      TableUtilities.TraceLine("TableGrid.OnExecutedBeginEdit() - top");

      _isEditingRow = true;
      this.IsEditingRow = true;
      _editingRow = this.CurrentItem as VirtualItem<TableGridRow>;

      base.OnExecutedBeginEdit(e);
    }

    /// <summary>
    /// Called when an edit i.e. CellEditing is about to Canceled
    /// </summary>
    /// <param name="e">
    /// The event data created by the base class that contains
    /// information pertaining to an executed command.
    /// </param>
    protected override void OnExecutedCancelEdit(ExecutedRoutedEventArgs e)
    {
      // because the grid is virtualized it may not be in edit mode if the grid has scrolled out of view
      // that would prevent the cancel edit and the tool wouldn't be fully notified of the editing changes 
      // to be cancelled.
      bool cancelEditingRow = true;
      DataGridCell dataGridCell = TableGridHelper.FindGridCell(this, this.CurrentCell);
      // A cell that is still editing cancels only its cell edit now; the row cancel is posted to
      // the dispatcher so that it does not run inside the cancel already in progress.
      if ((dataGridCell != null) && (dataGridCell.IsEditing))
      {
        cancelEditingRow = false; // don't cancel in case this is a cell edit
        // start the cancel on the context queue to prevent it from interferring with the cancel in progress on the dispatcher thread.
        // this may block a bit longer than the framework would have blocked but without this it could get messed up.
        // the FW can cancel a row edit with an active Save as the active edits. So need to do it in the right sync context.
        TableUtilities.TraceLine("TableDataGrid.OnExecutedCancelEdit() - BeginInvoke to cancel row.");
        EditUtil.NonAwaitCall(Dispatcher.BeginInvoke(new Action(CancelRowEdits), DispatcherPriority.Normal));
      }

      // reset our flags
      if (cancelEditingRow)
      {
        _isEditingRow = false;
        this.IsEditingRow = false;
        _editingRow = null;
      }
      try
      {
        // reset the editing actions (this must be done for a canceled edit)
        base.OnExecutedCancelEdit(e);
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
      }
    }

    private void CancelRowEdits()
    {
      if (this.SelectedCells != null)
        this.SelectedCells.Clear();
      base.CancelEdit(DataGridEditingUnit.Row);
    }

    /// <summary>
    /// Called when an edit i.e. CellEditing is about to committed
    /// </summary>
    /// <param name="e">
    /// The event data created by the base class that contains
    /// information pertaining to an executed command.
    /// </param>
    protected override void OnExecutedCommitEdit(ExecutedRoutedEventArgs e)
    {
      OnExecutedCommitEditImpl(e, null, 0);
    }

    private void OnExecutedCommitEditImpl(ExecutedRoutedEventArgs e, string exceptionMessage, int countOfTries)
    {
      if (countOfTries == 0)
        TableUtilities.TraceLine("TableGrid.OnExecutedCommitEdit() - Calling Base.");
      else
        TableUtilities.TraceLine(string.Format("TableGrid.OnExecutedCommitEdit() - {0} - Trying Again {1}.", exceptionMessage, countOfTries));

      try
      {
        base.OnExecutedCommitEdit(e);
      }
      catch (Exception catchException) when (EditUtil.ExceptionFilter(catchException))
      {
        var typeName = catchException.GetType().Name;
        TableUtilities.TraceLine($"TableGrid.OnExecutedCommitEdit() - {typeName} - BeginInvoke to Try Again.");
        Action action = () => OnExecutedCommitEditImpl(e, typeName, countOfTries + 1);
        // Commit failures that pass the filter are retried by re-posting to the dispatcher. After
        // 100 retries the exception is wrapped and thrown, so a permanently failing commit does
        // not loop forever.
        if (countOfTries > 100)
          throw new TableGridCellCantCommitException("TableDataGrid", catchException);
        EditUtil.NonAwaitCall(Application.Current.Dispatcher.BeginInvoke(action, DispatcherPriority.Normal));
      }
    }

    protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
    {
      TableUtilities.TraceLine("TableGrid.OnRowEditEnding()");
      _isEditingRow = false;
      this.IsEditingRow = false;
      _editingRow = null;
      base.OnRowEditEnding(e);
    }

    private bool _isEditingRow;
    private VirtualItem<TableGridRow> _editingRow;
    private bool? _hasFocusOnDisable;
    private bool _syncFieldOnEnable;

    /// <summary>
    /// The unchecked cast is needed because the HRESULT literal exceeds int.MaxValue; it is
    /// compared against COMException.HResult in OnExecutedCopy so that a busy clipboard is ignored
    /// rather than surfaced.
    /// </summary>
    private static int CLIPBRD_E_CANT_OPEN = unchecked((int)0x800401D0);

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      TableUtilities.TraceLine("TableGrid.OnIsEnabledChanged() - TOP");

      TableDataGrid dataGrid = d as TableDataGrid;
      if (dataGrid == null)
      {
        TableUtilities.TraceLine("TableGrid.OnIsEnabledChanged() - DependencyObject is not data grid");
        return;
      }

      EditUtil.BlindCatchHandler(() =>
      {
        if (!dataGrid.IsEnabled)
        {
          // prior to being disabled store the current focus state
          dataGrid._hasFocusOnDisable = dataGrid.IsKeyboardFocusWithin;
          dataGrid._syncFieldOnEnable = false;
        }
        else if (dataGrid._syncFieldOnEnable)
        {
          // special case where the field in the grid was changed to an invalid field (e.g. password) while the active pane happened to be another pane.
          EditUtil.NonAwaitCall(dataGrid.Dispatcher.BeginInvoke((Action)(() =>
              {
                dataGrid.SyncActiveField();
                dataGrid._syncFieldOnEnable = false;
              }), DispatcherPriority.ContextIdle));
        }
        if (dataGrid.IsEnabled)
          dataGrid._hasFocusOnDisable = null;
          
        // The rest of this handler only runs for a loaded, bound grid that has just been disabled;
        // an AddNew still pending in the view is cancelled then.
        if (dataGrid.IsEnabled || !dataGrid.IsLoaded || dataGrid.ItemsSource == null) 
          return;
        // re-enabling the data grid. If we are adding a row we need to cancel the editing
        IEditableCollectionView view = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource) as IEditableCollectionView;
        if (view != null && view.IsAddingNew)
        {
          TableUtilities.TraceLine("TableGrid.OnIsEnabledChanged() - table is adding new row. We need to cancel.");
          dataGrid.CancelEdit(DataGridEditingUnit.Row);
        }
      });
    }

    internal bool TryStartEdit(string text)
    {
        // Typing starts an edit only when no row is being edited, the placeholder is not focused,
        // and some text was typed.
        if (_isEditingRow || IsFocusOnNewRowPlaceHolder() || string.IsNullOrEmpty(text))
            return false;

        bool editing = false;
        EditUtil.BlindCatchHandler(() =>
        {
            DataGridCell dataGridCell = TryGetDataGridCell(this.CurrentCell);
            if ((dataGridCell != null) && (!dataGridCell.IsReadOnly) && (!dataGridCell.IsEditing))
            {
                var atRow = this.CurrentItem as VirtualItem<TableGridRow>;
                // The typed text is handed to the row first; if the row rejects it, no edit
                // starts.
                if (atRow?.Data == null || !atRow.Data.SetStartEditText(ActiveField, text))
                {
                    return;
                }

                if (!dataGridCell.IsFocused)
                    dataGridCell.Focus();
                if (!dataGridCell.IsSelected)
                    dataGridCell.IsSelected = true;
                editing = this.BeginEdit();
            }
        });

        return editing;
    }

    // If user starts typing while a cell is focused - start edit operation on the cell and enter the text.
    protected override void OnTextInput(TextCompositionEventArgs e)
    {
        base.OnTextInput(e);

        // if user pressed escape - don't start editing.   
        if (!Keyboard.IsKeyDown(Key.Escape))
            TryStartEdit(e.Text);
    }

    protected override void OnExecutedCopy(ExecutedRoutedEventArgs args)
    {
      try
      {
        if (!this.CanInteractWithGrid) // disable copy for tool if busy.
        {
          args.Handled = true;
          return;
        }

        // Extended selection or header copying uses the grid's own copy. Otherwise only the
        // current cell's text is copied, so that the row number does not end up on the clipboard.
        if ((this.SelectionMode == DataGridSelectionMode.Extended) || (this.ClipboardCopyMode == DataGridClipboardCopyMode.IncludeHeader))
        {
          base.OnExecutedCopy(args);
        }
        else
        {
          // there's no use for the user to copy the row number of the selection
          args.Handled = true;
          if (this.CurrentItem != null)
          {
            if (this.CurrentColumn != null)
            {
              string text = this.CurrentColumn.OnCopyingCellClipboardContent(this.CurrentItem) as string;
              if (!string.IsNullOrEmpty(text))
                EditingModule.Clipboard.SetText(text);
            }
          }
        }
      }
      catch (COMException comEx) when (comEx.HResult == CLIPBRD_E_CANT_OPEN)
      {
        // ignore - there are cases where the clipboard is busy and we can't interrupt it...
      }
    }

    private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
    {
      ((TableDataGrid)target).OnCanExecutePaste(args);
    }

    private void OnCanExecutePaste(CanExecuteRoutedEventArgs args)
    {
      // paste expects a current item and a current column
      args.CanExecute = this.CanPaste;
      args.Handled = true;
    }

    private bool CanPaste
    {
      get
      {
        if ((this.CurrentItem != null) && (this.CurrentColumn != null) && (!this.CurrentColumn.IsReadOnly))
        {
          // only allow paste to begin if there are items in the grid and we are not editing the row.
          if ((this.Items?.Count > 0) && !this.IsEditingRow && !IsNewRow(this.CurrentItem as VirtualItem<TableGridRow>))
          {
            // see if the clipboard actually has table content
            return TableGridClipboardHelper.HasTableContent;
          }
        }
        return false;
      }
    }

    private static void OnExecutedPaste(object target, ExecutedRoutedEventArgs args)
    {
      EditUtil.NonAwaitCall(((TableDataGrid)target).OnExecutedPaste(args));
    }

    private async Task OnExecutedPaste(ExecutedRoutedEventArgs args)
    {
      args.Handled = true;

      // bail out if the tool is busy (the computed flag takes in consideration of the tool's IsBusy)
      if (!this.CanInteractWithGrid)
        return;

      var controller = this.TableController;
      var activeFieldType = this.ActiveField?.Field?.Type;

      if (CanPaste && controller != null)
      {
        Tuple<string, bool> result = null;

        CancelableTaskMonitor monitor = null;

        try
        {
          // suspend the table refresh work
          controller.SetIsBusy(true);

          // perform work on a task
          monitor = new CancelableTaskMonitor(TableRes.PasteOperationProgress, TableRes.PasteOperationCancel);

          // Perform the default table work on the QB thread.
          await TableQueryManager.MakeCancelableTableServiceCallAsync(async () =>
          {
            // update the monitor
            monitor.Progressor.Status = TableRes.PasteOperationStatusClipboard;

            // read the clipboard content and paste it through the controller
            var (contentData, culture) = TableGridClipboardHelper.GetTableContent(activeFieldType);
            if (contentData != null)
              result = await controller.Paste(contentData, culture, monitor.Progressor);
          }, monitor.Progressor);
        }
        catch (Exception ex)
        {
          EditUtil.BlindCatchHandler(ex);
          // A cancelled paste shows no message; any other failure is reported as a paste error.
          if (!(ex is OperationCanceledException))
            result = Tuple.Create(TableRes.PasteOperationError, false);
        }
        finally
        {
          monitor?.Dispose();

          controller.SetIsBusy(false);
        }

        var activeCell = TableGridHelper.GetFocusedCell();

        if (result != null)
        {
          if (!String.IsNullOrEmpty(result.Item1))
            DialogManager.ShowMessageBox(result.Item1, TableRes.PasteOperationName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
          else if (result.Item2)
            DialogManager.ShowMessageBox(TableRes.PasteOperationWarning, TableRes.PasteOperationName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        // if the active cell wasn't read-only restore it's focus state (as long as the value hasn't changed).
        TableGridHelper.SetFocusSafe(activeCell, true, this);
      }
    }

    private void TryFocus()
    {
      EditUtil.BlindCatchHandler(() => Focus());
    }

    public bool UserIsDeferredScrolling
    {
      get { return (bool)GetValue(UserIsDeferredScrollingProperty); }
      set { SetValue(UserIsDeferredScrollingProperty, value); }
    }

    public double UserIsDeferredScrollingWidth
    {
      get { return (double)GetValue(UserIsDeferredScrollingWidthProperty); }
      set { SetValue(UserIsDeferredScrollingWidthProperty, value); }
    }

    public double UserIsDeferredScrollingHeight
    {
      get { return (double)GetValue(UserIsDeferredScrollingHeightProperty); }
      set { SetValue(UserIsDeferredScrollingHeightProperty, value); }
    }

    public string DeferredScrollingMessage
    {
      get { return (string)GetValue(DeferredScrollingMessageProperty); }
      set { SetValue(DeferredScrollingMessageProperty, value); }
    }

    public double DeferredVertScrollOffset
    {
      get { return (double)GetValue(DeferredVertScrollOffsetProperty); }
      set { SetValue(DeferredVertScrollOffsetProperty, value); }
    }

    private static void OnDeferredVertScrollOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is TableDataGrid dataGrid))
        return;
      if (dataGrid._isDeferredScrollingActive)
      {
        // update the deferred scroll message
        try
        {
          // The scroll offset counts from zero, so one is added to show a row number counting from
          // one. For example, an offset of 41.7 shows 42.
          int position = (int)dataGrid.DeferredVertScrollOffset + 1;
          dataGrid.DeferredScrollingMessage = String.Format(TableRes.ScrollbarScanningFmt, position);
          dataGrid.DelayLoadPreviewText();
        }
        catch
        {
          dataGrid.DeferredScrollingMessage = TableRes.ScrollbarScanning;
          EditUtil.NonAwaitCall(dataGrid.CancelLoadPreviewText);
        }
      }
    }

    public double DeferredHorzScrollOffset
    {
      get { return (double)GetValue(DeferredHorzScrollOffsetProperty); }
      set { SetValue(DeferredHorzScrollOffsetProperty, value); }
    }

    private static void OnDeferredHorzScrollOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is TableDataGrid dataGrid))
        return;
      if (dataGrid._isDeferredScrollingActive)
      {
        // update the field tooltip
        try
        {
          string fieldName = dataGrid.GetColumnNameFromPosition(dataGrid.DeferredHorzScrollOffset);
          if (!string.IsNullOrEmpty(fieldName))
            dataGrid.DeferredScrollingMessage = string.Format(TableRes.ScrollbarScanningHorzFmt, fieldName);
          else
            dataGrid.DeferredScrollingMessage = TableRes.ScrollbarScanning;
        }
        catch
        {
          dataGrid.DeferredScrollingMessage = TableRes.ScrollbarScanning;
        }
      }
    }

    public bool IsLoadingDeferredScrollingPreviewText
    {
      get { return (bool)GetValue(IsLoadingDeferredScrollingPreviewTextProperty); }
      set { SetValue(IsLoadingDeferredScrollingPreviewTextProperty, value); }
    }

    public bool HasDeferredScrollingPreviewText
    {
      get { return (bool)GetValue(HasDeferredScrollingPreviewTextProperty); }
      set { SetValue(HasDeferredScrollingPreviewTextProperty, value); }
    }

    public string DeferredScrollingPreviewText
    {
      get { return (string)GetValue(DeferredScrollingPreviewTextProperty); }
      set { SetValue(DeferredScrollingPreviewTextProperty, value); }
    }

    private static object OnCoerceDeferredScrollingPreviewText(DependencyObject sender, object value)
    {
      if (sender is TableDataGrid tableDataGrid)
        tableDataGrid.HasDeferredScrollingPreviewText = !string.IsNullOrEmpty(value as string);
      return value;
    }

    public static readonly DependencyProperty UserIsDeferredScrollingProperty = DependencyProperty.Register(nameof(UserIsDeferredScrolling), typeof(bool), typeof(TableDataGrid), new PropertyMetadata(false));

    public static readonly DependencyProperty UserIsDeferredScrollingWidthProperty = DependencyProperty.Register(nameof(UserIsDeferredScrollingWidth), typeof(double), typeof(TableDataGrid), new PropertyMetadata(100.0));

    public static readonly DependencyProperty UserIsDeferredScrollingHeightProperty = DependencyProperty.Register(nameof(UserIsDeferredScrollingHeight), typeof(double), typeof(TableDataGrid), new PropertyMetadata(100.0));

    public static readonly DependencyProperty DeferredScrollingMessageProperty = DependencyProperty.Register(nameof(DeferredScrollingMessage), typeof(string), typeof(TableDataGrid), new PropertyMetadata(String.Empty));

    public static readonly DependencyProperty DeferredVertScrollOffsetProperty = DependencyProperty.Register(nameof(DeferredVertScrollOffset), typeof(double), typeof(TableDataGrid), new PropertyMetadata(0.0, OnDeferredVertScrollOffsetChanged));

    public static readonly DependencyProperty DeferredHorzScrollOffsetProperty = DependencyProperty.Register(nameof(DeferredHorzScrollOffset), typeof(double), typeof(TableDataGrid), new PropertyMetadata(0.0, OnDeferredHorzScrollOffsetChanged));

    public static readonly DependencyProperty IsLoadingDeferredScrollingPreviewTextProperty = DependencyProperty.Register(nameof(IsLoadingDeferredScrollingPreviewText), typeof(bool), typeof(TableDataGrid), new PropertyMetadata(false));

    public static readonly DependencyProperty HasDeferredScrollingPreviewTextProperty = DependencyProperty.Register(nameof(HasDeferredScrollingPreviewText), typeof(bool), typeof(TableDataGrid), new PropertyMetadata(false));

    public static readonly DependencyProperty DeferredScrollingPreviewTextProperty = DependencyProperty.Register(nameof(DeferredScrollingPreviewText), typeof(string), typeof(TableDataGrid), new PropertyMetadata(""
        , null, OnCoerceDeferredScrollingPreviewText));

    private void UpdateDeferredScrollingEnabled()
    {
      _isDeferredScrollingEnabled = false;
      // Deferred scrolling is reset on every press and enabled only when the press is on a scroll
      // thumb whose orientation matches the controller's mode: vertical for rows, horizontal for
      // columns.
      if (IsControllerDeferredScrolling || IsControllerDeferredColumnScrolling || (_skipScrollInfo != null))
      {
        var thumbInfo = FindThumbInfo(Mouse.DirectlyOver as FrameworkElement);
        if (thumbInfo != null)
        {
          // let the stored scroll information know that the user grabbed a scroll thumb
          if ((_skipScrollInfo != null) && (Mouse.LeftButton == MouseButtonState.Pressed))
            _skipScrollInfo.OnThumbMouseDown(thumbInfo.Item1);

          if (IsControllerDeferredScrolling || IsControllerDeferredColumnScrolling)
          {
            Orientation orientation = thumbInfo.Item1.Orientation;
            _isDeferredScrollingEnabled = (IsControllerDeferredScrolling && (orientation == Orientation.Vertical)) ||
                                          (IsControllerDeferredColumnScrolling && (orientation == Orientation.Horizontal));
            ScrollViewer scrollViewer = FindScrollViewer();
            if (scrollViewer != null)
              scrollViewer.IsDeferredScrollingEnabled = _isDeferredScrollingEnabled;
          }
        }
      }
    }

    internal Tuple<ScrollBar, Thumb> FindThumbInfo(FrameworkElement thumbChild)
    {
      Thumb thumb = thumbChild as Thumb;
      if (thumb == null)
        thumb = TableGridHelper.FindVisualParent<Thumb>(thumbChild, false);
      if (thumb != null)
      {
        ScrollBar scrollBar = TableGridHelper.FindVisualParent<ScrollBar>(thumb, false);
        if (scrollBar != null)
          return Tuple.Create(scrollBar, thumb);
      }
      return null;
    }

    internal bool UpdateDeferredScrollingSize()
    {
      ScrollViewer scrollViewer = FindScrollViewer();
      if (scrollViewer != null)
      {
        Grid scrollTemplateGrid = TableGridHelper.FindVisualChild<Grid>(scrollViewer, false);
        if (scrollTemplateGrid != null)
        {
          ScrollContentPresenter presenter = TableGridHelper.FindVisualChild<ScrollContentPresenter>(scrollTemplateGrid, "PART_ScrollContentPresenter", false);
          Grid headerScrollTemplate = TableGridHelper.FindVisualChild<Grid>(scrollTemplateGrid, false);
          if (presenter != null)
          {
            // The overlay is one pixel wider than the content and, when a header grid is present,
            // covers the height without the header plus one.
            UserIsDeferredScrollingWidth = presenter.ActualWidth + 1;
            UserIsDeferredScrollingHeight = (headerScrollTemplate == null) ? scrollTemplateGrid.ActualHeight : scrollTemplateGrid.ActualHeight - headerScrollTemplate.ActualHeight + 1;

            DeferredScrollingMessage = TableRes.ScrollbarScanning;

            Grid outerGrd = TableGridHelper.FindVisualChild<Grid>(scrollTemplateGrid, false);
            var horzSB = TableGridHelper.FindVisualChild<ScrollBar>(outerGrd, "PART_HorizontalScrollBar", false);
            if (horzSB != null)
            {
              // The offsets are bound one way to the scroll bar values while the drag lasts, and
              // OnDeferredScrollingStop clears those bindings.
              var binding = new Binding("Value");
              binding.Mode = BindingMode.OneWay;
              binding.Source = horzSB;
              SetBinding(DeferredHorzScrollOffsetProperty, binding);
              UpdateHorzScrollingColumns();
            }

            var vertSB = TableGridHelper.FindVisualChild<ScrollBar>(scrollTemplateGrid, "PART_VerticalScrollBar", false);
            if (vertSB != null)
            {
              var binding = new Binding("Value");
              binding.Mode = BindingMode.OneWay;
              binding.Source = vertSB;
              SetBinding(DeferredVertScrollOffsetProperty, binding);
            }
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Method to update when normal scrolling is resumed...
    /// </summary>
    internal void OnDeferredScrollingStop()
    {
      UserIsDeferredScrolling = false;
      _isDeferredScrollingActive = false;
      _horzScrollingColumns = null;
      if (IsControllerDeferredColumnScrolling)  // column based
      {
        BindingOperations.ClearBinding(this, TableDataGrid.DeferredHorzScrollOffsetProperty);
      }
      else
      {
        BindingOperations.ClearBinding(this, TableDataGrid.DeferredVertScrollOffsetProperty);
        EditUtil.NonAwaitCall(CancelLoadPreviewText);
      }
    }

    internal void UpdateHorzScrollingColumns()
    {
      _horzScrollingColumns = null;
      if (IsControllerDeferredColumnScrolling)  // column based
      {
        try
        {
          _horzScrollingColumns = this.Columns?.Where((column) => column.Visibility == System.Windows.Visibility.Visible).ToList();
          _horzScrollingColumns?.Sort((column1, column2) => column1.DisplayIndex > column2.DisplayIndex ? 1 : -1);
        }
        catch (Exception ex)
        {
          EditUtil.BlindCatchHandler(ex);
          _horzScrollingColumns = null;
        }
      }
    }

    internal string GetColumnNameFromPosition(double position)
    {
      if (_horzScrollingColumns != null)
      {
        try
        {
          double fieldPosition = 0;
          // This walks the visible columns in display order, adding widths until the position
          // falls inside one. For example, with widths of 100 and 80, a position of 150 falls in
          // the second column because 100 <= 150 <= 180.
          var column = _horzScrollingColumns.Where((col) =>
           {
             double newFieldPosition = fieldPosition + col.ActualWidth;
             if (position >= fieldPosition && position <= newFieldPosition)
               return true;
             else
               fieldPosition = newFieldPosition;
             return false;
           }).FirstOrDefault() as TableDataGridTemplateColumn;
          var tablePaneColumnHeader = column?.Header as TablePaneColumnHeader;
          if (tablePaneColumnHeader != null)
            return tablePaneColumnHeader.DisplayName;
        }
        catch (Exception ex)
        {
          EditUtil.BlindCatchHandler(ex);
        }
      }
      return null;
    }

    private CancelableTaskMonitor<string> _loadDeferredScrollingPreviewMonitor;

    private async Task CancelLoadPreviewText()
    {
      try
      {
        if (_loadDeferredScrollingPreviewMonitor != null)
          await _loadDeferredScrollingPreviewMonitor.CancelTask();
      }
      catch (Exception ex)
      {
        EditUtil.BlindCatchHandler(ex);
      }
      finally
      {
        _loadDeferredScrollingPreviewMonitor = null;
        IsLoadingDeferredScrollingPreviewText = false;
        DeferredScrollingPreviewText = string.Empty;
      }
    }

    private async void DelayLoadPreviewText()
    {
      // An earlier preview load is cancelled first; the new load is delayed by 200 ms so that fast
      // thumb drags do not start a query for every offset.
      await CancelLoadPreviewText();
      _loadDeferredScrollingPreviewInvoker.DelayedInvokeTask(async () => await LoadPreviewText());
    }

    private async Task LoadPreviewText()
    {
      try
      {
        if (_isDeferredScrollingActive && (TableController?.CanLoadDeferredScrollingPreviewText ?? false))
        {
          await CancelLoadPreviewText();

          IsLoadingDeferredScrollingPreviewText = true;
          _loadDeferredScrollingPreviewMonitor = new CancelableTaskMonitor<string>();
          _loadDeferredScrollingPreviewMonitor.Task = TableController.LoadDeferredScrollingPreviewText((int)this.DeferredVertScrollOffset, _loadDeferredScrollingPreviewMonitor.Progressor);
          DeferredScrollingPreviewText = await _loadDeferredScrollingPreviewMonitor.Task;
        }
      }
      catch (Exception ex)
      {
        // probably ok - it happens when the store operation is cancelled by a new ExecuteSql request
        // typically by the act of scrolling the vertical scroll bar.
        EditUtil.BlindCatchHandler(ex);
        DeferredScrollingPreviewText = string.Empty;
      }
      finally
      {
        IsLoadingDeferredScrollingPreviewText = false;
      }
    }

    private void ClearSelectedColumns(bool clearController)
    {
      foreach (var columnHeader in _selectedColumns)
      {
        columnHeader.IsSelected = false;
      }
      _selectedColumns.Clear();
      if (clearController)
      {
        TableController?.AlterSelectedColumns(selectedColumns => selectedColumns.Clear());
      }
    }

    private ScrollInfoHelper _skipScrollInfo;
    /// <summary>
    /// called from the table control when it's losing focus. We are interested in storing the scroll position and
    /// preventing any scroll changes that may result from getting keyboard focus after the active field is set to the
    /// visible or active column.
    /// </summary>
    public void SetLostFocus()
    {
      _skipScrollInfo = null;
      // No scroll snapshot is taken while a row is being edited, so that refocusing the edit is
      // not pulled back to an old position.
      if (!_isEditingRow)
      {
        _skipScrollInfo = new ScrollInfoHelper();
        _skipScrollInfo.StoreScrollPosition(this.FindScrollViewer());
      }
    }

    private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      if (_skipScrollInfo != null)
      {
        // this next method will reset the scroll info to the desired position only if the scroll position has changed
        // and the user is not scrolling...but only once. The first method to call it resets the _skipScrollInfo
        // so that it doesn't execute again.
        if (_skipScrollInfo.HasOffsets)
          _skipScrollInfo.RestoreScrollPosition(this.FindScrollViewer(), TableGridHelper.IsMouseOverElement(this));
        _skipScrollInfo = null;
      }
    }

    #region ITableGridController methods
    bool ITableGridController.HasFocus
    {
      // While disabled, the focus state recorded at disable time is reported, because a disabled
      // grid has no keyboard focus.
      get { return (_hasFocusOnDisable == null) ? this.IsKeyboardFocusWithin : _hasFocusOnDisable.Value; }
    }

    void ITableGridController.FocusCell()
    {
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
        return;
      // if the grid does not have a focus then it would actually steal the focus from the calling pane/tool
      EditUtil.BlindCatchHandler(() =>
      {
        // The sync is deferred until the grid is enabled again only if it had focus when it was
        // disabled.
        _syncFieldOnEnable = (_hasFocusOnDisable != null) ? _hasFocusOnDisable.Value : false;
        SyncActiveField();
      });
    }

    void ITableGridController.RefreshActiveCellBackground()
    {
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
        return;

      // going to update all the visible row cells
      if (_itemsHost == null)
        FindItemsHost(this);

      if (_itemsHost == null || base.Columns.Count == 0) // -- The row cells comes from the columns for templated rows
        return;

      EditUtil.BlindCatchHandler(() =>
      {
        for (int index = 0; index < _itemsHost.Children.Count; index++)
        {
          UpdateCellBackground(_itemsHost.Children[index] as DataGridRow);
        }
      });
    }

    void ITableGridController.ScrollIntoView(VirtualItem<TableGridRow> virtualRow, int fieldIndex)
    {
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
        return;
      // A field index that is out of range scrolls only the row into view.
      DataGridColumn column = ((fieldIndex >= 0) && (fieldIndex < this.Columns.Count)) ? this.Columns[fieldIndex] : null;
      if (column != null)
        this.ScrollIntoView(virtualRow, column);
      else
        this.ScrollIntoView(virtualRow);
      SyncActiveField();
    }

    internal void UpdateCellBackground(DataGridRow dgRow)
    {
      EditUtil.BlindCatchHandler(() =>
      {
        var virtualRow = dgRow?.Item as VirtualItem<TableGridRow>;
        if (virtualRow?.Data == null)
          return;

        ItemContainerGenerator cellGenerator = TableGridHelper.GetRowCellGenerator(dgRow);
        if (cellGenerator == null)
          return;

        // verify that the cell exists...get the cell and check its parent (which may not be the cell...)
        foreach (DataGridColumn column in this.Columns)
        {
          TablePaneColumnHeader gridColumnHeader = column?.Header as TablePaneColumnHeader;
          if (gridColumnHeader?.TableField != null)
          {
            // show the find match state
            DataGridCell currentCell = TableGridHelper.GetGridCell(cellGenerator, gridColumnHeader.TableField.DisplayIndex);
            if (currentCell != null)
            {
              var isFindMatch = gridColumnHeader.IsFindMatch(virtualRow);
              TableDataGridTemplateColumn.UpdateFieldBackgroundColor(currentCell, gridColumnHeader.TableField, isFindMatch);
            }
          }
        }
      });
    }

    void ITableGridController.SetCurrentCell(int rowIndex, int columnIndex, bool scrollIntoView)
    {
    }
    System.Collections.Generic.Dictionary<string, object> ITableGridController.GetVisibleColumnWidths()
    {
      return null; // don't know how not to be resizable so it means all columns are resizable.
    }

    bool ITableGridController.SetColumnVisibility(string columnName, bool isVisible)
    {
      return false; // will be handled by the field property changed event order processing from the table view model
    }

    void ITableGridController.SyncColumnOrder(int frozenColumnCount)
    {
      // will be handled by the field property changed event order processing from the table view model
    }

    void ITableGridController.CopyToClipboard()
    {
      // no longer controls copy paste actions.
    }

    void ITableGridController.PasteFromClipboard()
    {
      // no longer controls copy paste actions.
    }

    void ITableGridController.ValidateVisibleContingentValueRows()
    {
      // Validations on the quanenia control occur when the row is loaded and row state can not be changed
      // after a row is visible.
    }

    void ITableGridController.RefreshView()
    {
      // the quanenia grid automatically refreshes the view when the collection source refreshes.
    }

    #endregion ITableGridController methods
  }
}
