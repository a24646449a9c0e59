using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The shown value of a field with contingent values in a grid row, and whether it keeps to them
  /// (at the row's last check, see TableGridRow.ValidateContingentValues).
  /// </summary>
  internal sealed class TablePaneContingentValuesItem : PropertyChangedBase
  {
    private readonly VirtualItem<TableGridRow> _rowItem;
    private double _columnWidth;

    public TablePaneContingentValuesItem(TablePaneField field, VirtualItem<TableGridRow> rowItem)
    {
      Field = field;
      _rowItem = rowItem;
      if (_rowItem != null)
        _rowItem.PropertyChanged += OnRowItemPropertyChanged;
    }

    public TablePaneField Field { get; }

    public double ColumnWidth
    {
      get { return _columnWidth; }
      set { SetProperty(ref _columnWidth, value); }
    }

    public object Value
    {
      get
      {
        object[] values = _rowItem?.Data?.Values;
        int index = Field?.ValueIndex ?? -1;
        return (values != null && index >= 0 && index < values.Length) ? values[index] : null;
      }
    }

    public bool IsValid => !(_rowItem?.Data?.InvalidContingentValues.Contains(Field?.ValueIndex ?? -1) ?? false);

    private void OnRowItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(VirtualItem<TableGridRow>.Data))
        return;
      NotifyPropertyChanged(nameof(Value));
      NotifyPropertyChanged(nameof(IsValid));
    }
  }
}
