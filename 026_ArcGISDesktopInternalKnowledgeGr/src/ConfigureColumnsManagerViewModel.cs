using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using quaraRel;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The configure columns dialog of the provenance details: one row per provenance property of the
  /// data model and one for the Value column, in the order and with the visibility the user saved.
  /// The dialog's rows (<see cref="ItemsView"/>) give the saved order; rows of always visible
  /// properties cannot be hidden.
  /// </summary>
  public class ConfigureColumnsManagerViewModel : ViewModelBase, ISupportAdvancedSelection
  {
    private readonly ObservableCollection<ICustomColumn> _items = new ObservableCollection<ICustomColumn>();
    private readonly object _itemsLock = new object();
    private List<string> _alwaysVisibleProperties = new List<string>();
    private bool? _dialogResult;
    private bool _showConfigMessageOnDockpane;
    private bool _isDraggingSelection;
    private (int? RowIndex, int? ColumnIndex) _currentSelectionIndex;
    private (int? RowIndex, int? ColumnIndex) _lastSelectionIndex;
    private int _currentRowIndex;

    public ConfigureColumnsManagerViewModel()
    {
      BindingOperations.EnableCollectionSynchronization(_items, _itemsLock);
      ItemsView = new ListCollectionView(_items);
    }

    public ObservableCollection<ICustomColumn> Items => _items;

    /// <summary>The rows as the dialog lists them.</summary>
    public ICollectionView ItemsView { get; }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }

    /// <summary>Set when the columns were configured for the details dock pane.</summary>
    public bool ShowConfigMessageOnDockpane
    {
      get => _showConfigMessageOnDockpane;
      private set => SetProperty(ref _showConfigMessageOnDockpane, value);
    }

    /// <summary>
    /// True when every row is visible. Setting it shows or hides every row, except that always
    /// visible rows stay visible.
    /// </summary>
    public bool AllVisibleChecked
    {
      get => _items.Count > 0 && _items.All(i => i.IsVisible);
      set
      {
        foreach (var item in _items)
          item.IsVisible = value || item.IsAlwaysVisible;
        NotifyPropertyChanged(nameof(AllVisibleChecked));
      }
    }

    /// <summary>
    /// Builds the rows from the data model's provenance properties and the saved column settings
    /// (<paramref name="propertyInfos"/>, may be null). Saved rows come first in their saved order,
    /// the others after them in data model order. With <paramref name="useVisibleSetting"/> a row
    /// is visible as saved (a row the settings do not name is hidden); otherwise every row is.
    /// </summary>
    public void Configure(List<IGraphProperty> dataModelProperties, List<CIMKnowledgeGraphTypePropertyInfo> propertyInfos,
      Dictionary<string, object> timestampOffsetDefaultValues, List<string> alwaysVisibleProperties,
      bool showConfigMessageOnDockpane = false, bool useVisibleSetting = false)
    {
      _alwaysVisibleProperties = alwaysVisibleProperties ?? new List<string>();
      ShowConfigMessageOnDockpane = showConfigMessageOnDockpane;

      var rows = new List<ICustomColumn>();
      foreach (var property in dataModelProperties ?? new List<IGraphProperty>())
      {
        object defaultValue = null;
        if (timestampOffsetDefaultValues == null || !timestampOffsetDefaultValues.TryGetValue(property.Name, out defaultValue))
          defaultValue = property.DefaultValue;
        rows.Add(new CustomColumnDataHolder
        {
          Name = property.Name,
          Type = property.Type,
          IsNullAllowed = property.IsNullable,
          IsReadOnly = !property.Editable,
          DefaultValue = defaultValue,
          IsAlwaysVisible = _alwaysVisibleProperties.Contains(property.Name),
          IsVisible = true
        });
      }
      rows.Add(new CustomColumnDataHolder
      {
        Name = Resources.Value_HeaderString,
        Type = esriFieldType.esriFieldTypeString,
        IsValueColumn = true,
        IsReadOnly = true,
        IsNullAllowed = true,
        IsVisible = true
      });

      var ordered = new List<ICustomColumn>();
      if (propertyInfos != null)
      {
        foreach (var info in propertyInfos)
        {
          var row = rows.FirstOrDefault(r => !ordered.Contains(r) && string.Equals(r.Name, info.PropertyName));
          if (row == null)
            continue;
          if (useVisibleSetting)
            row.IsVisible = info.IsVisible || row.IsAlwaysVisible;
          ordered.Add(row);
        }
        foreach (var row in rows.Where(r => !ordered.Contains(r)))
        {
          if (useVisibleSetting)
            row.IsVisible = row.IsAlwaysVisible;
          ordered.Add(row);
        }
      }
      else
      {
        ordered = rows;
      }

      lock (_itemsLock)
      {
        _items.Clear();
        foreach (var row in ordered)
          _items.Add(row);
      }
      NotifyPropertyChanged(nameof(AllVisibleChecked));
    }

    /// <summary>
    /// Reads the data model's provenance properties again (after a data model change) and rebuilds
    /// the rows, keeping the current order and visibility.
    /// </summary>
    public async Task RefreshItems(CIMWorkspaceConnection dataConnection)
    {
      var current = ItemsView.Cast<ICustomColumn>()
        .Select(c => new CIMKnowledgeGraphTypePropertyInfo { PropertyName = c.Name, IsVisible = c.IsVisible })
        .ToList();
      var dataModelProperties = await DataModelHelper.GetProvenancePropertiesNameAndTypeAsync(dataConnection);
      var timestampOffsetDefaultValues = new Dictionary<string, object>();
      if (dataModelProperties.Any(p => p.Type == esriFieldType.esriFieldTypeTimestampOffset))
        timestampOffsetDefaultValues = await DataModelHelper.GetProvenancePropertiesTimestampDefaultValuesAsync(dataModelProperties);
      Configure(dataModelProperties, current, timestampOffsetDefaultValues, _alwaysVisibleProperties, _showConfigMessageOnDockpane, useVisibleSetting: true);
    }

    /// <summary>Copies of the rows, taken before the dialog opens (see <see cref="Restore"/>).</summary>
    public List<object> CloneItems() => _items.Select(i => i.Clone()).ToList();

    /// <summary>Puts back rows taken by <see cref="CloneItems"/> (the dialog was cancelled).</summary>
    public void Restore(List<object> items)
    {
      lock (_itemsLock)
      {
        _items.Clear();
        foreach (var item in items.OfType<ICustomColumn>())
          _items.Add(item);
      }
      NotifyPropertyChanged(nameof(AllVisibleChecked));
    }

    /// <summary>The row at a position of the dialog's list.</summary>
    public object GetElementAt(int index) => ((ListCollectionView)ItemsView).GetItemAt(index);

    /// <summary>The row gets the keyboard focus; every other row loses it.</summary>
    public void UpdateFocusedItem(object row)
    {
      foreach (var item in _items)
        item.IsFocused = ReferenceEquals(item, row);
    }

    /// <summary>
    /// Shows or hides the row and, when it is selected, every selected row with it (each takes the
    /// row's new state); always visible rows stay visible.
    /// </summary>
    public void UpdateIsVisibleOfSelection(ICustomColumn row)
    {
      bool isVisible = !row.IsVisible;
      var rows = row.IsSelected ? _items.Where(i => i.IsSelected).ToList() : new List<ICustomColumn> { row };
      foreach (var item in rows)
        item.IsVisible = isVisible || item.IsAlwaysVisible;
      NotifyPropertyChanged(nameof(AllVisibleChecked));
    }

    #region ISupportAdvancedSelection

    public void SelectAll()
    {
      foreach (var item in _items)
        item.IsSelected = true;
    }

    public void SwitchSelection()
    {
      foreach (var item in _items)
        item.IsSelected = !item.IsSelected;
    }

    public void ClearSelection()
    {
      foreach (var item in _items)
        item.IsSelected = false;
    }

    public void UpdateSelection(List<object> selectedKeys, SelectionOperation selectionOperation)
    {
      var rows = selectedKeys.OfType<ICustomColumn>().ToList();
      switch (selectionOperation)
      {
        case SelectionOperation.Replace:
          ClearSelection();
          rows.ForEach(r => r.IsSelected = true);
          break;
        case SelectionOperation.Add:
          rows.ForEach(r => r.IsSelected = true);
          break;
        case SelectionOperation.Remove:
          rows.ForEach(r => r.IsSelected = false);
          break;
        case SelectionOperation.Toggle:
          rows.ForEach(r => r.IsSelected = !r.IsSelected);
          break;
        case SelectionOperation.ClearSelection:
          ClearSelection();
          break;
      }
    }

    public List<object> GetCurrentSelectedKeys() => _items.Where(i => i.IsSelected).Cast<object>().ToList();

    /// <summary>The dialog always lists every row.</summary>
    public bool ShowAllRecords => true;

    public bool IsDraggingSelection
    {
      get => _isDraggingSelection;
      set => SetProperty(ref _isDraggingSelection, value);
    }

    public (int? RowIndex, int? ColumnIndex) CurrentSelectionIndex
    {
      get => _currentSelectionIndex;
      set => SetProperty(ref _currentSelectionIndex, value);
    }

    public (int? RowIndex, int? ColumnIndex) LastSelectionIndex
    {
      get => _lastSelectionIndex;
      set => SetProperty(ref _lastSelectionIndex, value);
    }

    public List<object> AllItems => ItemsView.Cast<object>().ToList();

    public int CurrentRowIndex
    {
      get => _currentRowIndex;
      set => SetProperty(ref _currentRowIndex, value);
    }

    #endregion
  }
}
