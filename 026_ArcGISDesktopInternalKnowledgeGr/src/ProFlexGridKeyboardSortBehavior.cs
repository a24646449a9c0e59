/*
 * Adds a keyboard sort to a ProFlexGrid through the attached IsEnabled property, which subscribes
 * or unsubscribes a PreviewKeyDown handler. On the OemQuestion key, when the data context supports
 * custom sort and item highlighting, the column at the highlighted item's index is sorted through
 * the context's PerformSortAsync. After the sort, the grid is scrolled to its end until the
 * position settles. The row that holds the highlighted item is then selected and scrolled into
 * view.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;
using Fw = ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

internal static class ProFlexGridKeyboardSortBehavior
{
  private static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled",
                                      typeof(bool),
                                      typeof(ProFlexGridKeyboardSortBehavior),
                                      new PropertyMetadata(false, OnIsEnabledPropertyChanged));

  internal static void SetIsEnabled(DependencyObject dp, bool value)
  {
    dp.SetValue(IsEnabledProperty, value);
  }
  internal static bool GetIsEnabled(DependencyObject dp)
  {
    return (bool)dp.GetValue(IsEnabledProperty);
  }

  private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
  {
    if (dp is Fw.Controls.ProFlexGrid dataGrid)
    {
      if (e.NewValue is bool val)
      {
        // The changed callback fires only on an actual value change, so setting true again does
        // not add a second subscription.
        if (val)
          dataGrid.PreviewKeyDown += ProFlexGrid_PreviewKeyDown;
        else
          dataGrid.PreviewKeyDown -= ProFlexGrid_PreviewKeyDown;
      }
    }
  }

  /// <summary>
  /// async void: exceptions from the sort are not observed by the caller; e.Handled is set before
  /// the await so routing sees it.
  /// </summary>
  private static async void ProFlexGrid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
  {
    if (sender is Fw.Controls.ProFlexGrid dataGrid)
    {
      if (dataGrid.DataContext is ISupportCustomSort context)
      {
        if (e.Key == Key.OemQuestion)
        {
          if (context is ISupportItemHighlighting highlightProvider)
          {
            var currentHighlightedItem = highlightProvider.CurrentHighlightedItem;
            if (currentHighlightedItem is ISupportPropertyHighlighting highlightedItem)
            {
              // A result of -1 means nothing is highlighted; any other value is used directly as
              // an index into dataGrid.Columns.
              var highlightedItemIndex = highlightedItem.GetHighlightedItemIndex();
              if (highlightedItemIndex > -1)
              {
                var currentColumn = dataGrid.Columns[highlightedItemIndex];
                // Sort the current highlight.
                if (currentColumn != null && currentColumn.AllowSorting && !string.IsNullOrEmpty(currentColumn.SortMemberPath))
                {
                  var selection = dataGrid.Selection;
                  e.Handled = true;

                  // The second argument is true unless Shift is held during the key press.
                  await context.PerformSortAsync(currentColumn.SortMemberPath, !KeyboardHelpers.IsShiftDown());

                  // Find the previously selected row.
                  if (selection != null)
                  {
                    // Scrolls the grid to its end before Rows is searched.
                    CalculateRowHeight(dataGrid);

                    var selectedRow = dataGrid.Rows.FirstOrDefault(row =>
                    {
                      if (row.DataItem is ISupportPropertyHighlighting propertyHighlighting)
                      {
                        // Matches the row whose data item is the same highlighted object that was
                        // sorted, wherever the sort moved it.
                        if (propertyHighlighting == highlightedItem)
                          return true;
                      }
                      return false;
                    });

                    if (selectedRow != null)
                    {
                      int selectedIndex = dataGrid.Rows.IndexOf(selectedRow);

                      dataGrid.Selection = new GridCellRange(selectedIndex, 0);
                      // Selects column 0 of the found row and scrolls it into view, as the
                      // current-item behavior does when it restores a selection.
                      dataGrid.ScrollIntoView(selectedIndex, 0, 8d, false);
                    }
                  }

                  e.Handled = true;
                }
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Starts from the current scroll position with Y set to int.MaxValue, then assigns it and forces
  /// layout until the assignment no longer changes ScrollPosition.Y; for example, if Y moves from 0
  /// to 500 and then stays at 500, the loop ends on the second pass.
  /// </summary>
  private static void CalculateRowHeight(Fw.Controls.ProFlexGrid flexGrid)
  {
    var pt = flexGrid.ScrollPosition;
    pt.Y = int.MaxValue;
    var bottomPt = pt;

    var currentScrollPositionY = 0d;
    double previousScrollPositionY;

    //Lets get to the bottom as fast as possible
    do
    {
      currentScrollPositionY = flexGrid.ScrollPosition.Y;
      flexGrid.ScrollPosition = bottomPt;
      flexGrid.UpdateLayout();
      previousScrollPositionY = currentScrollPositionY;
    }
    while (previousScrollPositionY != flexGrid.ScrollPosition.Y);
  }
}
