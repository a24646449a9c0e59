/*
 * Sort order choice: keep the original order, ascending, or descending.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  public enum SortType
  {
    Original,
    Ascending,
    Descending,
  }
}
