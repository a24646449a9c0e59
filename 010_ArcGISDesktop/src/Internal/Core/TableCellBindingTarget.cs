/*
 * Chooses whether a table cell binds to its value or to its row.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public enum TableCellBindingTarget
  {
    Value,
    Row
  }
}
