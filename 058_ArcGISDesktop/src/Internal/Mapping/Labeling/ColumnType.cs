/*
 * Column kinds: checkbox, symbol, value and label.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal enum ColumnType
  {
    CheckboxColumn,
    SymbolColumn,
    ValueColumn,
    LabelColumn
  }
}
