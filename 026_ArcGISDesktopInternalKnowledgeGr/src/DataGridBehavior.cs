using System.Collections;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Catalog.Behaviors
{
  /// <summary>The catalog's grid behaviour as this part's sorters name it: a grid view's custom sort of one column.</summary>
  internal static class DataGridBehavior
  {
    internal interface ICustomSorter : IComparer
    {
      ListSortDirection SortDirection { get; set; }
      string SortMemberPath { get; set; }
      bool CanSort { get; }
    }
  }
}
