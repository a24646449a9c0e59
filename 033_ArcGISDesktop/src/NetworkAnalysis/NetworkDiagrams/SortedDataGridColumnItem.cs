/*
 * Represents one entry in the sort column list, built from a DataGridColumnItem's header name and
 * visibility plus its starting index. The column whose identifier is "Name" gets CanDragAndDrop
 * false, which makes the drop handler refuse it as a drag source or target; every other column can
 * be dragged.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using System;
using System.Windows;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  #region SortedDataGridColumnItem class

  /// <summary>
  /// A viewmodel for a DataGridColumnItem with sort order support
  /// </summary>
  internal class SortedDataGridColumnItem : ViewModelBase
  {
    #region private members

    private bool _isSelected = false;
    private int _index = default(int);
    private string _name = string.Empty;
    private bool _isVisible = true;
    private bool _canDragAndDrop = true;

    #endregion private members

    #region constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public SortedDataGridColumnItem(DataGridColumnItem columnVM, int index)
      : base()
    {
      // Keeps the starting position; the moves in SortColumnChooserViewModel do not change it.
      this.Index = index;
      this.Name = columnVM.HeaderName;
      this.IsVisible = columnVM.IsVisible;
      this.IsSelected = false;
      // string.Compare is case-sensitive, so only an identifier of exactly "Name" is excluded from
      // dragging.
      _canDragAndDrop = string.Compare(columnVM.ColumnIdentifier, "Name") != 0;
    }

    #endregion constructor

    #region public members

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        SetProperty(ref _name, value, () => Name);
      }
    }

    public bool CanDragAndDrop
    {
      get
      {
        return _canDragAndDrop;
      }
    }

    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }
      set
      {
        SetProperty(ref _isVisible, value, () => IsVisible);
        // Making an item visible also selects it; hiding it leaves IsSelected as it was.
        if (_isVisible && !_isSelected)
          this.IsSelected = true;
      }
    }

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        SetProperty(ref _index, value, () => Index);
      }
    }

    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        SetProperty(ref _isSelected, value, () => IsSelected);
      }
    }

    #endregion public members

  }

  #endregion SortedDataGridColumnItem class
}
