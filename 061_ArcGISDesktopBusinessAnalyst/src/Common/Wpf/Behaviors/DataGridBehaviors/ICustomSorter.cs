/*
 * A non-generic IComparer whose cluster sort type and sort direction can be set before sorting.
 */
using ServiceContracts;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  public interface ICustomSorter : IComparer
  {
    ClustersSortType ClustersSortType { get; set; }
    ListSortDirection SortDirection { get; set; }
  }
}
