using System.Linq;
using ArcGIS.Core.CIM;

// Written for this repo from its callers (the first commit lacks it): the sort of a chart's categories, kept in its
// series' order fields.
namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>
    /// Writes a sort into every series: the X sorts (and a custom sort, whose order the series' sorted category values
    /// give) order by the category field, the Y sorts by the value field; an order field's sort type is 0 ascending, 1
    /// descending. A null or empty categoryField or valueField means the series' own: its first field and its second
    /// (its first where it has one field only).
    /// </summary>
    internal static void UpdateOrderFields(CIMChart cimChart, SortType sortType, string categoryField, string valueField)
    {
      if (cimChart?.Series == null)
        return;
      foreach (CIMChartSeries series in cimChart.Series)
      {
        if (series.Fields == null || series.Fields.Length == 0)
          continue;
        string category = string.IsNullOrEmpty(categoryField) ? series.Fields[0] : categoryField;
        string value = string.IsNullOrEmpty(valueField) ? series.Fields.ElementAtOrDefault(1) ?? series.Fields[0] : valueField;
        switch (sortType)
        {
          case SortType.enumSortType_YASC:
          case SortType.enumSortType_YDSC:
            series.OrderFields = new[] { value };
            series.OrderFieldsSortTypes = new[] { sortType == SortType.enumSortType_YDSC ? 1 : 0 };
            break;
          case SortType.enumSortType_XDSC:
            series.OrderFields = new[] { category };
            series.OrderFieldsSortTypes = new[] { 1 };
            break;
          default:
            series.OrderFields = new[] { category };
            series.OrderFieldsSortTypes = new[] { 0 };
            break;
        }
      }
    }
  }
}
