/*
 * Replaces the built-in column sorting of an EditSafeDataGrid with a three-state cycle kept in the
 * data context's ISortHelper. While IsEnabled is true, each header click works out the next
 * direction and writes a new SortInformation to that object. It then sets the sort arrow on every
 * column. Finally it marks the event handled, so the grid never sorts its own items.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class DetailsEditSafeDataGridSortBehavior
  {
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(DetailsEditSafeDataGridSortBehavior),
            new PropertyMetadata(false, OnIsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
      obj.SetValue(IsEnabledProperty, value);
    }

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is EditSafeDataGrid dataGrid))
        return;

      if ((bool)e.NewValue)
        dataGrid.Sorting += DataGrid_Sorting;
      else
        dataGrid.Sorting -= DataGrid_Sorting;
    }

    private static void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
    {
      if (sender is EditSafeDataGrid dataGrid && dataGrid.DataContext is ISortHelper sortHelper)
      {
        System.ComponentModel.ListSortDirection? direction = null;
        // For the same column the cycle runs from none to Ascending, then to Descending, then back
        // to none; for example, a stored Descending on "Name" gives null, which clears the sort.
        switch (sortHelper?.SortInformation?.SortDirection)
        {
          case System.ComponentModel.ListSortDirection.Ascending:
            direction = System.ComponentModel.ListSortDirection.Descending;
            break;
          case System.ComponentModel.ListSortDirection.Descending:
            direction = null;
            break;
          default:
            direction = System.ComponentModel.ListSortDirection.Ascending;
            break;
        }
        // A click on a different column always starts at Ascending: with "Name" Ascending stored,
        // clicking "Date" gives Ascending, not Descending. Columns are matched by their header
        // text.
        direction = (e.Column != null && e.Column.Header.ToString() == sortHelper?.SortInformation?.SortColumnName)
            ? direction : System.ComponentModel.ListSortDirection.Ascending;

        sortHelper.SortInformation = new SortInformation
        {
          SortColumnName = e.Column.Header.ToString(),
          SortDirection = direction,
          SortPath = e.Column.SortMemberPath
        };

        // Only the clicked column shows an arrow; every other column's arrow is cleared.
        foreach (DataGridColumn column in dataGrid.Columns)
        {
          if (!ReferenceEquals(column, e.Column))
            column.SortDirection = null;
          else
            column.SortDirection = direction;
        }
      }
      // This is set even when the DataContext is not an ISortHelper, so in that case a header
      // click sorts nothing.
      e.Handled = true;
    }
  }
}
