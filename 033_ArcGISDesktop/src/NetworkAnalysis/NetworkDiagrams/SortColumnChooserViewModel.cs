/*
 * Holds the column order and the sort direction that a user edits in a sort column dialog.
 * Assigning Columns copies it into the working list OrderedColumns. The move commands and drops
 * from ColumnItemDropHandler rearrange only that working list, each under _columnsLock. OnApply
 * copies the working list back into Columns and raises an ApplySort change. Setting SelectedColumn
 * reads that column's current direction and date flag into IsAscending, SortDirection and the two
 * labels. No move method inserts an item at index 0.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  #region SortColumnChooserViewModel class

  /// <summary>
  /// this dialogs ViewModel - binds the columns list
  /// </summary>
  internal class SortColumnChooserViewModel : ViewModelBase, IDisposable
  {
    private ListSortDirection _sortDirection;
    private DataGridColumnItem _selectedColumn;
    private ObservableCollection<SortedDataGridColumnItem> _columns;
    private SortedDataGridColumnItem _selectedItem;
    private string _ascendingLabel = string.Empty;
    private string _descendingLabel = string.Empty;
    private bool _isAscending = true;

    private RelayCommand _moveTopCmd;
    private RelayCommand _moveUpCmd;
    private RelayCommand _moveDownCmd;
    private RelayCommand _moveBottomCmd;
    private RelayCommand _applyCmd;
    private ColumnItemDropHandler _dropHandler;

    // lock object for thread sync on the list
    private object _columnsLock = new object();
    // temp list for reordering, lock before usage
    private ObservableCollection<SortedDataGridColumnItem> _orderedColumns = new ObservableCollection<SortedDataGridColumnItem>();
    /// <summary>
    /// Receives the working list and _columnsLock each time OrderedColumns is read.
    /// </summary>
    private CollectionBindingHelper _columnBindingHelper = new CollectionBindingHelper();

    internal SortColumnChooserViewModel()
      : base()
    {
      // Each command's availability comes from its Can* method, which the matching Move* method
      // checks again before moving.
      _moveTopCmd = new RelayCommand(() => MoveTop(), () => CanMoveTop());
      _moveUpCmd = new RelayCommand(() => MoveUp(), () => CanMoveUp());
      _moveDownCmd = new RelayCommand(() => MoveDown(), () => CanMoveDown());
      _moveBottomCmd = new RelayCommand(() => MoveBottom(), () => CanMoveBottom());
      _applyCmd = new RelayCommand(() => OnApply(), () => true);
      // Drops on the list reach MoveTo(source, target) through this handler.
      _dropHandler = new ColumnItemDropHandler(this);

    }

    public void Dispose()
    {
      // Columns is left as it is; only the commands and the working list are released.
      _moveTopCmd.Disconnect();
      _moveUpCmd.Disconnect();
      _moveDownCmd.Disconnect();
      _moveBottomCmd.Disconnect();
      _applyCmd.Disconnect();

      lock (_columnsLock)
      {
        _orderedColumns?.Clear();
      }
    }

    #region Bindings

    public DataGridColumnItem SelectedColumn
    {
      get { return _selectedColumn; }
      set
      {
        // InitializeSortDirection runs only when SetProperty reports a change, so reassigning the
        // same column keeps the direction the user chose.
        if (SetProperty(ref _selectedColumn, value, () => SelectedColumn))
        {
          InitializeSortDirection();
        }
      }
    }

    public ObservableCollection<SortedDataGridColumnItem> Columns
    {
      get
      {
        return _columns;
      }
      set
      {
        SetProperty(ref _columns, value, () => Columns);
        // Runs on every assignment, so a reordering not yet applied is replaced by the new
        // collection's order, unless the new one is null or empty (see FillOrderedColumns).
        FillOrderedColumns();
      }
    }

    public ColumnItemDropHandler DropHandler
    {
      get
      {
        return _dropHandler;
      }
    }

    public SortedDataGridColumnItem SelectedItem
    {
      get
      {
        return _selectedItem;
      }
      set
      {
        SetProperty(ref _selectedItem, value, () => SelectedItem);
      }
    }

    public ObservableCollection<SortedDataGridColumnItem> OrderedColumns
    {
      get
      {
        // Each read passes the list, together with the lock that every move holds, to the binding
        // helper.
        _columnBindingHelper.EnableCollectionSynchronization(_orderedColumns, _columnsLock);
        return _orderedColumns;
      }
    }

    private bool ApplySort { get; set; }

    public ListSortDirection SortDirection
    {
      get
      {
        return _sortDirection;
      }
      set
      {
        if (_sortDirection != value)
        {
          SetProperty(ref _sortDirection, value, () => SortDirection);
        }
      }
    }

    public bool IsAscending
    {
      get
      {
        return _isAscending;
      }
      set
      {
        SetProperty(ref _isAscending, value, () => IsAscending);
        // Keeps SortDirection in step with the flag: true gives Ascending, false gives Descending.
        SortDirection = _isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
      }
    }

    public string AscendingLabel
    {
      get
      {
        return _ascendingLabel;
      }
      set
      {
        SetProperty(ref _ascendingLabel, value, () => AscendingLabel);
      }
    }

    public string DescendingLabel
    {
      get
      {
        return _descendingLabel;
      }
      set
      {
        SetProperty(ref _descendingLabel, value, () => DescendingLabel);
      }
    }

    #endregion Bindings

    #region Commands

    public ICommand MoveTopCmd
    {
      get { return _moveTopCmd; }
    }

    public ICommand MoveUpCmd
    {
      get { return _moveUpCmd; }
    }

    public ICommand MoveDownCmd
    {
      get { return _moveDownCmd; }
    }

    public ICommand MoveBottomCmd
    {
      get { return _moveBottomCmd; }
    }

    public ICommand ApplyCmd
    {
      get { return _applyCmd; }
    }

    #endregion Commands

    #region Public methods

    /// <summary>
    /// Copies the working order into Columns in place, keeping the same collection when one exists.
    /// When _columns is null, a new collection is stored in the field without a Columns
    /// notification; only ApplySort is raised, after the lock is released.
    /// </summary>
    public void OnApply()
    {
      lock (_columnsLock)
      {
        if (_orderedColumns != null)
        {
          if (_columns == null)
            _columns = new ObservableCollection<SortedDataGridColumnItem>();
          else
            _columns.Clear();

          foreach (SortedDataGridColumnItem item in _orderedColumns)
          {
            _columns.Add(item);
          }
        }
      }

      this.NotifyPropertyChanged("ApplySort");
    }
    #endregion Public methods

    #region Command Methods

    /// <summary>
    /// False with nothing selected, with the item already first, or with fewer than two items.
    /// </summary>
    private bool CanMoveTop()
    {
      if (_selectedItem == null)
        return false;

      lock (_columnsLock)
      {
        if (_orderedColumns.IndexOf(_selectedItem) == 0)
          return false;

        if (_orderedColumns.Count < 2)
          return false;
      }

      return true;
    }

    private void MoveTop()
    {
      if (!CanMoveTop())
        return;

      // Top means index 1, since index 0 is never a move target. For an item already at index 1,
      // MoveTo inserts it at 1 and removes the old entry at 2, so the order stays the same.
      this.MoveTo(_selectedItem, 1);
    }

    private bool CanMoveUp()
    {
      if (_selectedItem == null)
        return false;

      lock (_columnsLock)
      {
        // An item at index 1 cannot go up, as that would target index 0.
        if (_orderedColumns.IndexOf(_selectedItem) <= 1)
          return false;

        if (_orderedColumns.Count < 2)
          return false;
      }

      return true;
    }

    private void MoveUp()
    {
      if (!CanMoveUp())
        return;

      this.MoveItem(_selectedItem, -1);
    }

    private bool CanMoveDown()
    {
      if (_selectedItem == null)
        return false;

      lock (_columnsLock)
      {
        int currIndex = _orderedColumns.IndexOf(_selectedItem);

        // The first item cannot move down, and the check below keeps the last item from moving
        // past the end.
        if (currIndex == 0)
          return false;

        if (_orderedColumns.Count < 2)
          return false;

        if (currIndex >= (_orderedColumns.Count - 1))
          return false;
      }

      return true;
    }

    private void MoveDown()
    {
      if (!CanMoveDown())
        return;

      this.MoveItem(_selectedItem, 1);
    }

    private bool CanMoveBottom()
    {
      if (_selectedItem == null)
        return false;

      lock (_columnsLock)
      {
        int currIndex = _orderedColumns.IndexOf(_selectedItem);

        // Same limits as CanMoveDown: not the first item and not the last.
        if (currIndex == 0)
          return false;

        if (_orderedColumns.Count < 2)
          return false;

        if (currIndex >= (_orderedColumns.Count - 1))
          return false;
      }

      return true;
    }

    private void MoveBottom()
    {
      if (!CanMoveBottom())
        return;

      int newLastIndex = 0;

      lock (_columnsLock)
      {
        // With Count items the target is the last index; MoveTo then inserts at Count, after the
        // last item, before removing the original.
        newLastIndex = _orderedColumns.Count - 1;
      }

      this.MoveTo(_selectedItem, newLastIndex);
    }

    #endregion Command Methods

    #region Internal Methods

    /// <summary>
    /// Moves source to the position of target. Moving forward inserts after target, then removes
    /// the original: B onto D in [A,B,C,D] gives [A,B,C,D,B], then [A,C,D,B]. Moving backward
    /// inserts at target, which shifts the original one place right, hence the removal at
    /// sourceIndex + 1: D onto B gives [A,D,B,C,D], then [A,D,B,C].
    /// </summary>
    internal void MoveTo(SortedDataGridColumnItem source, SortedDataGridColumnItem target)
    {
      if (source == null || target == null)
        return;

      lock (_columnsLock)
      {
        if (!ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.NetworkDiagramsUtil.IsEmpty(_orderedColumns))
        {
          int sourceIndex = _orderedColumns.IndexOf(source);
          int targetIndex = _orderedColumns.IndexOf(target);

          // Index 0 is never a drop destination.
          if (targetIndex == 0)
            return;

          if (sourceIndex < targetIndex)
          {
            _orderedColumns.Insert(targetIndex + 1, source);
            _orderedColumns.RemoveAt(sourceIndex);
          }
          else
          {
            int removeIndex = sourceIndex + 1;
            if (_orderedColumns.Count + 1 > removeIndex)
            {
              _orderedColumns.Insert(targetIndex, source);
              _orderedColumns.RemoveAt(removeIndex);
            }
          }
        }
      }
    }

    /// <summary>
    /// Same insert-then-remove step as MoveTo(source, target), but the destination is a number that
    /// must lie in 1..Count-1. Afterwards source becomes SelectedItem, so it stays selected at its
    /// new place.
    /// </summary>
    internal void MoveTo(SortedDataGridColumnItem source, int targetIndex)
    {
      if (source == null)
        return;

      lock (_columnsLock)
      {
        if (targetIndex <= 0 || targetIndex >= _orderedColumns.Count)
          return;

        if (!ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.NetworkDiagramsUtil.IsEmpty(_orderedColumns))
        {
          int sourceIndex = _orderedColumns.IndexOf(source);

          if (sourceIndex < targetIndex)
          {
            _orderedColumns.Insert(targetIndex + 1, source);
            _orderedColumns.RemoveAt(sourceIndex);
          }
          else
          {
            int removeIndex = sourceIndex + 1;
            if (_orderedColumns.Count + 1 > removeIndex)
            {
              _orderedColumns.Insert(targetIndex, source);
              _orderedColumns.RemoveAt(removeIndex);
            }
          }
        }
      }

      this.SelectedItem = source;
    }

    /// <summary>
    /// Moves source by increment places (-1 up, +1 down). MoveDown on C in [A,B,C,D] targets 3:
    /// inserting at 4 gives [A,B,C,D,C], and removing index 2 gives [A,B,D,C]. A target of 0 or
    /// past the end is refused.
    /// </summary>
    internal void MoveItem(SortedDataGridColumnItem source, int increment)
    {
      if (source == null)
        return;

      lock (_columnsLock)
      {
        if (!ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.NetworkDiagramsUtil.IsEmpty(_orderedColumns))
        {
          int sourceIndex = _orderedColumns.IndexOf(source);
          int targetIndex = sourceIndex + increment;

          if (targetIndex <= 0 || targetIndex >= _orderedColumns.Count)
            return;

          if (sourceIndex < targetIndex)
          {
            _orderedColumns.Insert(targetIndex + 1, source);
            _orderedColumns.RemoveAt(sourceIndex);
          }
          else
          {
            int removeIndex = sourceIndex + 1;
            if (_orderedColumns.Count + 1 > removeIndex)
            {
              _orderedColumns.Insert(targetIndex, source);
              _orderedColumns.RemoveAt(removeIndex);
            }
          }
        }
      }

      this.SelectedItem = source;
    }

    #endregion Internal Methods

    #region Private methods

    /// <summary>
    /// A null SortDirection on the column counts as ascending. The labels switch to the date
    /// wording when the column sorts by date, and to the plain ascending/descending wording
    /// otherwise.
    /// </summary>
    private void InitializeSortDirection()
    {
      if (_selectedColumn == null)
        return;

      // Default direction in none of the columns sorted
      IsAscending = _selectedColumn.SortDirection ?? true;

      this.DescendingLabel = _selectedColumn.SortByDate ? SortColumnChooserViewRes.DateDescending : SortColumnChooserViewRes.DescendingSort;
      this.AscendingLabel = _selectedColumn.SortByDate ? SortColumnChooserViewRes.DateAscending : SortColumnChooserViewRes.AscendingSort;

      _sortDirection = _isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
    }

    /// <summary>
    /// A null or empty Columns leaves the working list unchanged and raises nothing. Otherwise the
    /// list is refilled in Columns order, and OrderedColumns is announced while the lock is still
    /// held.
    /// </summary>
    private void FillOrderedColumns()
    {
      if ((_columns == null) || NetworkDiagramsUtil.IsEmpty(_columns))
        return;

      lock (_columnsLock)
      {
        if (_orderedColumns != null)
        {
          _orderedColumns.Clear();

          foreach (SortedDataGridColumnItem item in _columns)
          {
            _orderedColumns.Add(item);
          }
        }
        NotifyPropertyChanged("OrderedColumns");
      }
    }

    #endregion Private methods
  }

  #endregion SortColumnChooserViewModel class
}
