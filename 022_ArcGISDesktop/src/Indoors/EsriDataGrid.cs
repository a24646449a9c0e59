/*
 * Extends the edit-safe data grid with a bindable selected-items list, cell and row lookup
 * helpers, and keyboard handling for editing. Clicking a text block or column header border, or
 * pressing Up or Down on one, turns UpdateSelectedListsFromGridSelectedItems on; after that every
 * selection change assigns the grid's SelectedItems to SelectedItemsList. Generated rows are
 * EsriDataGridRow, and the lookups cast container results to that type. Row and cell lookups use
 * the item container generators, scrolling an item into view when its container has not been
 * generated.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Indoors
{
  class EsriDataGrid : EditSafeDataGrid
  {
    public EsriDataGrid() : base()
    {

    }

    /// <summary>
    /// Binds two-way by default, so assigning SelectedItems here hands the grid's selection
    /// collection to the bound source.
    /// </summary>
    public IList SelectedItemsList
    {
      get
      {
        return (IList)GetValue(SelectedItemsListProperty);
      }
      set
      {
        SetValue(SelectedItemsListProperty, value);
      }
    }
    public static readonly DependencyProperty SelectedItemsListProperty =
      DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(EsriDataGrid),
        new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });


    /// <summary>
    /// Starts false; the preview mouse and key handlers set it true, and nothing in this class sets
    /// it back to false.
    /// </summary>
    public bool UpdateSelectedListsFromGridSelectedItems
    {
      get
      {
        return (bool)GetValue(UpdateSelectedListsFromGridSelectedItemsProperty);
      }
      set
      {
        SetValue(UpdateSelectedListsFromGridSelectedItemsProperty, value);
      }
    }

    public static readonly DependencyProperty UpdateSelectedListsFromGridSelectedItemsProperty =
      DependencyProperty.Register("UpdateSelectedListsFromGridSelectedItems", typeof(bool), typeof(EsriDataGrid),
        new FrameworkPropertyMetadata((bool)false) { BindsTwoWayByDefault = true });

    public TableViewMode ViewMode
    {
      get
      {
        return (TableViewMode)GetValue(ViewModeProperty);
      }
      set
      {
        SetValue(ViewModeProperty, value);
      }
    }

    public static readonly DependencyProperty ViewModeProperty =
      DependencyProperty.Register("ViewMode", typeof(TableViewMode), typeof(EsriDataGrid),
        new FrameworkPropertyMetadata(default(TableViewMode)) { BindsTwoWayByDefault = true });

    public bool ColumnHeaderClicked
    {
      get
      {
        return (bool)GetValue(ColumnHeaderClickedProperty);
      }
      set
      {
        SetValue(ColumnHeaderClickedProperty, value);
      }
    }

    public static readonly DependencyProperty ColumnHeaderClickedProperty =
      DependencyProperty.Register("ColumnHeaderClicked", typeof(bool), typeof(EsriDataGrid),
        new FrameworkPropertyMetadata((bool)false) { BindsTwoWayByDefault = true });

    /// <summary>
    /// Replaces the grid selection with the items of SelectedItemsList inside a begin/end
    /// selected-items update, then enables row virtualization; does nothing while syncing is off.
    /// </summary>
    private static void OnSelectedItemsListValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      EsriDataGrid control = (EsriDataGrid)d;
      if (control.UpdateSelectedListsFromGridSelectedItems)
      {
        control.BeginUpdateSelectedItems();
        control.SelectedItems.Clear();
        if (control.SelectedItemsList.Count > 0)
        {
          foreach (var item in control.SelectedItemsList)
          {
            control.SelectedItems.Add(item);
          }
        }
        control.EndUpdateSelectedItems();
        control.EnableRowVirtualization = true;
      }
    }

    //It only works for binding sources that are .net generic Lists.
    public int GetRowIndex(DataGridCell dataGridCell)
    {
      //Reflection to get the parameter we need...
      PropertyInfo propertyInfo = dataGridCell.GetType().GetProperty("RowDataItem", BindingFlags.Instance | BindingFlags.NonPublic);
      // Reads the cell's non-public RowDataItem and returns its position in Items; if the property
      // is not found the result is 0, and an item not in Items gives -1.
      if (propertyInfo == null)
        return 0;

      //Invoking above parameter
      object rowInstance = propertyInfo.GetValue(dataGridCell, null);

      //returning the index..thank you
      return this.Items.IndexOf(rowInstance);
    }

    /// <summary>
    /// Recurses up visual parents until one is a DataGrid; reaching a part with no visual parent,
    /// including when no DataGrid encloses it, throws NullReferenceException.
    /// </summary>
    public static DataGrid GetDataGridFromChild(DependencyObject dataGridPart)
    {
      if (VisualTreeHelper.GetParent(dataGridPart) == null)
      {
        throw new NullReferenceException("Control is null.");
      }

      if (VisualTreeHelper.GetParent(dataGridPart) is DataGrid)
      {
        return (DataGrid)VisualTreeHelper.GetParent(dataGridPart);
      }

      return GetDataGridFromChild(VisualTreeHelper.GetParent(dataGridPart));
    }

    /// <summary>
    /// Takes the cell at a column index from the row's DataGridCellsPresenter. If the presenter is
    /// not built yet, scrolls that row and column into view and tries once more; returns null if it
    /// is still missing or the row is null.
    /// </summary>
    public DataGridCell GetCell(EsriDataGridRow row, int column)
    {
      if (row != null)
      {
        DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row); 

        if (presenter == null)
        {
          this.ScrollIntoView(row, Columns[column]);
          presenter = GetVisualChild<DataGridCellsPresenter>(row);
          if (presenter == null)
          {
            return null;
          }
        }

        return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
      }

      return null;
    }

    public DataGridCell GetCell(int row, int column)
    {
      return GetCell(GetRow(row), column);
    }

    //We need this to ensure we return the row...The UpdateLayout and Items[index] are to fix an issue with the default method if the 
    //this row isn't visible because of the scrollviewer
    public EsriDataGridRow GetRow(int index)
    {
      // ContainerFromIndex gives null for rows that are not generated, such as those virtualized
      // out of view. Then layout is updated, an in-range item is scrolled into view, and the
      // lookup is retried; an out-of-range index stays null.
      EsriDataGridRow row = (EsriDataGridRow)ItemContainerGenerator.ContainerFromIndex(index);
      if (row == null)
      {
        this.UpdateLayout();
        if (index >= 0 && index < this.Items.Count)
        {
          this.ScrollIntoView(this.Items[index]);
        }
        row = (EsriDataGridRow)ItemContainerGenerator.ContainerFromIndex(index);
      }

      return row;
    }

    public EsriDataGridRow GetSelectedRow()
    {
      return (EsriDataGridRow)ItemContainerGenerator.ContainerFromItem(SelectedItem);
    }

    public DataGridCell GetSelectedCell()
    {
      // Uses the selected item's row and the current cell's column position in the Columns collection.
      DataGridColumn currentColumn = CurrentCell.Column;
      if (currentColumn == null)
        return null;
      // The column position comes from Columns.IndexOf, which is collection order, not
      // DisplayIndex.
      return GetCell(GetSelectedRow(), Columns.IndexOf(currentColumn));
    }

    /// <summary>
    /// Like GetCell but never scrolls: returns null when the item's row or its cell presenter is
    /// not generated, or the column is not in the grid.
    /// </summary>
    public static DataGridCell TryToFindGridCell(DataGrid grid, DataGridCellInfo cellInfo)
    {
      DataGridCell resultCell = null;
      EsriDataGridRow row = (EsriDataGridRow)grid.ItemContainerGenerator.ContainerFromItem(cellInfo.Item);
      if (row != null)
      {
        int columnIndex = grid.Columns.IndexOf(cellInfo.Column);
        if (columnIndex > -1)
        {
          DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);

          if (presenter != null)
          {
            resultCell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
          }
        }
      }
      return resultCell;
    }

    /// <summary>
    /// Depth-first, pre-order search: each child is tested, then its subtree, before the next
    /// sibling. The first match is returned, or default(T) when there is none.
    /// </summary>
    public static T GetVisualChild<T>(Visual parent) where T : Visual
    {
      T child = default(T);
      int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < numVisuals; i++)
      {
        var v = (Visual)VisualTreeHelper.GetChild(parent, i);
        child = v as T;
        if (child == null)
        {
          child = GetVisualChild<T>(v);
        }
        if (child != null)
        {
          break;
        }
      }
      return child;
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      // A digit on a cell that is not editing starts edit mode and skips the base handler, leaving
      // the event unhandled.
      if (e.Key == Key.D0 || e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4 || e.Key == Key.D4 || e.Key == Key.D5 || e.Key == Key.D6 || e.Key == Key.D7 || e.Key == Key.D8 || e.Key == Key.D9)
      {
        System.Diagnostics.Debug.WriteLine("Edit - Numeric Key");
        var cell = TryToFindGridCell(this, CurrentCell);
        if (cell != null)
        {
          if (!cell.IsEditing)
          {
            if (BeginEdit())
              return;
          }
        }
      }
      else if (e.Key == Key.Return)
      {
        // Return on a cell that is not editing starts edit and is consumed, so the base handler
        // never sees it.
        System.Diagnostics.Debug.WriteLine("Edit - Return Key");
        var cell = TryToFindGridCell(this, CurrentCell);
        if (cell != null)
        {
          if (!cell.IsEditing)
          {
            if (BeginEdit())
            {
              e.Handled = true;
              return;
            }
          }
        }
      }
      else if (e.Key == Key.Escape)
      {
        // Escape on a cell that is not editing is swallowed before the base handler; while
        // editing, Escape reaches the base handler.
        System.Diagnostics.Debug.WriteLine("Edit - Escape Key");
        var cell = TryToFindGridCell(this, CurrentCell);
        if (cell != null)
        {
          if (!cell.IsEditing)
          {
            e.Handled = true;
            return;
          }
        }
      }
      base.OnKeyDown(e);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      // The header border is matched by type name, so any type sharing that name also qualifies;
      // Up or Down on such a source turns syncing on.
      if (e.OriginalSource is TextBlock || e.OriginalSource.GetType().Name ==
        typeof(Microsoft.Windows.Themes.DataGridHeaderBorder).Name)
      {
        if (e.Key == Key.Up || e.Key == Key.Down)
        {
          UpdateSelectedListsFromGridSelectedItems = true;
        }
      }

      base.OnPreviewKeyDown(e);
    }

    protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      // Turns syncing on and pushes the current selection before the base handler changes it; the
      // resulting selection change pushes again.
      if (e.OriginalSource is TextBlock || e.OriginalSource.GetType().Name ==
        typeof(Microsoft.Windows.Themes.DataGridHeaderBorder).Name)
      {
        UpdateSelectedListsFromGridSelectedItems = true;
        SelectedItemsList = SelectedItems;
      }
      base.OnPreviewMouseLeftButtonDown(e);
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      if (UpdateSelectedListsFromGridSelectedItems)
      {
        SelectedItemsList = SelectedItems;
      }

      base.OnSelectionChanged(e);
    }

    /// <summary>
    /// Every generated row is an EsriDataGridRow, which the casts in GetRow, GetSelectedRow and
    /// TryToFindGridCell depend on.
    /// </summary>
    protected override DependencyObject GetContainerForItemOverride()
    {
      var row = new EsriDataGridRow();
      return row;
    }
  }

  public class EsriDataGridRow : DataGridRow
  {
    public bool IsHighlighted
    {
      get
      {
        return (bool)GetValue(IsHighlightedProperty);
      }
      set
      {
        SetValue(IsHighlightedProperty, value);
      }
    }

    /// <summary>
    /// Binds two-way by default; the row class itself only stores the value.
    /// </summary>
    public static readonly DependencyProperty IsHighlightedProperty =
      DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(EsriDataGridRow),
        new FrameworkPropertyMetadata((bool)false) { BindsTwoWayByDefault = true });
  }

}
