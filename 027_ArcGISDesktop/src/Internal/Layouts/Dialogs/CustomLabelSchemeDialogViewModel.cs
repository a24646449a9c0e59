/*
 * Backs a dialog that edits a custom scheme's name and its ordered list of string values, shown as
 * rows. The constructor copies the scheme into an observable row collection. The delete and move
 * commands then act on every row whose IsSelected flag is set, and each change to SelectedIndex
 * refreshes which of those buttons are enabled. The scheme itself is not touched until OnOK copies
 * the name and the rows back in order and sets DialogResult.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class CustomLabelSchemeDialogViewModel : ViewModelBase
  {
    public CustomLabelSchemeDialogViewModel(CustomScheme scheme)
    {
      DeleteRowCmd = new RelayCommand(() => OnDeleteRow());
      MoveUpCmd = new RelayCommand(() => OnMoveUp());
      MoveDownCmd = new RelayCommand(() => OnMoveDown());

      _customScheme = scheme;
      if (scheme != null)
      {
        Name = scheme.Name;
        foreach (string v in scheme.Values)
          _rows.Add(new SchemeRow { ItemValue = v });
      }

      // The handler is subscribed only after the initial rows are added, so the constructor sets
      // IsApplyEnabled itself just below. From then on, any add, remove or move keeps Apply
      // enabled only while at least one row exists.
      _rows.CollectionChanged += _rows_CollectionChanged;

      IsApplyEnabled = _rows.Count() > 0;
    }

    void _rows_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      IsApplyEnabled = _rows.Count() > 0;
    }



    #region Bindings

    /// <summary>
    /// This default stays in place when no scheme is passed to the constructor.
    /// </summary>
    private string _name = "Custom Scheme";

    private int _selectedIndex = -1;

    private bool _isApplyEnabled;

    private bool? _dialogResult;

    private CustomScheme _customScheme;

    private bool _isDeleteEnabled = false;
    private bool _isUpEnabled = false;
    private bool _isDownEnabled = false;


    public string Name
    {
      get { return _name; }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }

    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set
      {
        // The setter ignores the index value and instead rescans IsSelected on every row, so it
        // covers multi-selection. For example, with three rows and only row 0 selected, Delete and
        // Down become enabled and Up stays disabled.
        SetProperty(ref _selectedIndex, value, () => SelectedIndex);

        bool enableDelete = false;
        bool enableUp = false;
        bool enableDown = false;

        for (int i = 0; i < _rows.Count; ++i)
        {
          if (_rows[i].IsSelected)
          {
            enableDelete = true;
            if (i > 0)
              enableUp = true;
            if (i < _rows.Count - 1)
              enableDown = true;
          }
        }
        IsDeleteEnabled = enableDelete;
        IsUpEnabled = enableUp;
        IsDownEnabled = enableDown;
      }
    }

    public bool IsApplyEnabled
    {
      get { return _isApplyEnabled; }
      set
      {
        SetProperty(ref _isApplyEnabled, value, () => IsApplyEnabled);
      }
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set 
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);     
      }
    }

    private ObservableCollection<SchemeRow> _rows = new ObservableCollection<SchemeRow>();
    public ObservableCollection<SchemeRow> Rows
    {
      get { return _rows; }
    }

    public bool IsDeleteEnabled
    {
      get { return _isDeleteEnabled; }
      set
      {
        SetProperty(ref _isDeleteEnabled, value, () => IsDeleteEnabled);
      }
    }

    public bool IsUpEnabled
    {
      get { return _isUpEnabled; }
      set
      {
        SetProperty(ref _isUpEnabled, value, () => IsUpEnabled);
      }
    }
    public bool IsDownEnabled
    {
      get { return _isDownEnabled; }
      set
      {
        SetProperty(ref _isDownEnabled, value, () => IsDownEnabled);
      }
    }

    public RelayCommand DeleteRowCmd { get; private set; }
    internal void OnDeleteRow()
    {
      // Selected rows are gathered into a separate list first, because removing items from _rows
      // while enumerating it would throw.
      List<SchemeRow> items = new List<SchemeRow>();
      foreach (SchemeRow r in _rows)
      {
        if (r.IsSelected)
          items.Add(r);
      }
      foreach (SchemeRow r in items)
      {
        _rows.Remove(r);
      }
      IsApplyEnabled = _rows.Count() > 0;
    }

    public RelayCommand MoveUpCmd { get; private set; }
    internal void OnMoveUp()
    {
      // Scans top to bottom from index 1, so each selected row moves up one place, unless the row
      // above it is also selected, and is visited only once.
      for (int i = 1; i < _rows.Count; ++i)
      {
        if (_rows[i].IsSelected && !_rows[i - 1].IsSelected)
          _rows.Move(i, (i - 1));
      }
    }

    public RelayCommand MoveDownCmd { get; private set; }
    internal void OnMoveDown()
    {
      // This mirrors OnMoveUp: scanning bottom to top from the second-last row lets a block of
      // selected rows shift down together. With rows A, B, C and A and B selected, i=1 gives A, C,
      // B and then i=0 gives C, A, B. A selected last row never moves.
      for (int i = _rows.Count - 2; i >= 0; --i)
      {
        if (_rows[i].IsSelected && !_rows[i + 1].IsSelected)
          _rows.Move(i, (i + 1));
      }
    }
    internal void DeleteRow(SchemeRow row)
    {
      // Removes one row, and the CollectionChanged handler updates Apply.
      _rows.Remove(row);
    }

    public void OnOK()
    {
      // Without a scheme, only DialogResult is set. Otherwise the scheme's values are cleared and
      // refilled in the current row order, so reordering and deletions are written back to the
      // same scheme object.
      if (_customScheme != null)
      {
        _customScheme.SetName(_name);
        _customScheme.Values.Clear();
        foreach (SchemeRow r in _rows)
        {
          _customScheme.Values.Add(r.ItemValue);
        }
      }
      DialogResult = true;
    }
    #endregion

  }
}
