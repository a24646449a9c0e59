using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The value of one field of a grid row while its cell is edited: the editing template binds to
  /// Value, which reads and writes the row's value (an edit started by typing starts with the typed
  /// text). The grid disconnects it from the row once the edit is committed.
  /// </summary>
  internal sealed class TablePaneEditItem : PropertyChangedBase
  {
    private VirtualItem<TableGridRow> _rowItem;
    private double _columnWidth;

    public TablePaneEditItem(TablePaneField field, VirtualItem<TableGridRow> rowItem)
    {
      Field = field;
      _rowItem = rowItem;
      if (!IsValid)
        return;
      _rowItem.PropertyChanged += OnRowItemPropertyChanged;
      string startText = _rowItem.Data.TakeStartEditText(field);
      if (startText != null)
        Value = startText;
    }

    public TablePaneField Field { get; }

    /// <summary>Whether the item stands for a loaded row that has a value for the field.</summary>
    public bool IsValid
    {
      get
      {
        object[] values = _rowItem?.Data?.Values;
        return Field != null && values != null && Field.ValueIndex >= 0 && Field.ValueIndex < values.Length;
      }
    }

    public double ColumnWidth
    {
      get { return _columnWidth; }
      set { SetProperty(ref _columnWidth, value); }
    }

    /// <summary>The row's value of the field; setting it writes the row's value.</summary>
    public object Value
    {
      get { return IsValid ? _rowItem.Data.Values[Field.ValueIndex] : null; }
      set
      {
        if (!IsValid || Equals(_rowItem.Data.Values[Field.ValueIndex], value))
          return;
        _rowItem.Data.Values[Field.ValueIndex] = value;
        NotifyPropertyChanged(nameof(Value));
      }
    }

    /// <summary>Lets go of the row: the item no longer reads or writes its value.</summary>
    public void Disconnect()
    {
      if (_rowItem != null)
        _rowItem.PropertyChanged -= OnRowItemPropertyChanged;
      _rowItem = null;
    }

    private void OnRowItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(VirtualItem<TableGridRow>.Data))
        NotifyPropertyChanged(nameof(Value));
    }
  }
}
