global using TableGridHelper = ArcGIS.Desktop.LocationReferencing.TableGridHelper;
using ArcGIS.Desktop.Editing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The table grid's forms of the tree searches and its cell lookups (the editing part's callers reach
  /// the helper through the global alias above).
  /// </summary>
  internal static partial class TableGridHelper
  {
    /// <summary>
    /// The element itself or its first visual ancestor of type T; with followLogicalParent an element
    /// out of the visual tree (a popup's content) goes on through its logical parent.
    /// </summary>
    public static T FindVisualParent<T>(UIElement element, bool followLogicalParent) where T : UIElement
    {
      DependencyObject parent = element;
      while (parent != null)
      {
        if (parent is T correctlyTyped)
          return correctlyTyped;
        DependencyObject next = (parent is Visual) ? VisualTreeHelper.GetParent(parent) : null;
        if (next == null && followLogicalParent)
          next = LogicalTreeHelper.GetParent(parent);
        parent = next;
      }
      return null;
    }

    /// <summary>The first visual child of type T (depth first with recurse); includeSelf tests the element first.</summary>
    public static T FindVisualChild<T>(UIElement element, bool recurse, bool includeSelf) where T : UIElement
    {
      return includeSelf && element is T self ? self : FindVisualChild<T>(element, recurse);
    }

    /// <summary>The first visual child of type T with the name in the whole subtree.</summary>
    public static T FindVisualChild<T>(UIElement element, string name) where T : UIElement
    {
      return FindVisualChild<T>(element, name, true);
    }

    /// <summary>The generator of the row's cells (the cells presenter's).</summary>
    public static ItemContainerGenerator GetRowCellGenerator(DataGridRow row)
    {
      if (row == null)
        return null;
      var presenter = FindVisualChild<DataGridCellsPresenter>(row, true);
      return presenter?.ItemContainerGenerator;
    }

    /// <summary>The cell of the column index from a row's cell generator; null where it is not generated.</summary>
    public static DataGridCell GetGridCell(ItemContainerGenerator cellGenerator, int columnIndex)
    {
      if (cellGenerator == null || columnIndex < 0)
        return null;
      return cellGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
    }

    /// <summary>The cell of the grid shown for the cell info; null where it is not generated.</summary>
    public static DataGridCell FindGridCell(DataGrid dataGrid, DataGridCellInfo cellInfo)
    {
      if (dataGrid == null || cellInfo.Column == null || cellInfo.Item == null)
        return null;
      FrameworkElement content = cellInfo.Column.GetCellContent(cellInfo.Item);
      return content?.Parent as DataGridCell ?? FindVisualParent<DataGridCell>(content);
    }

    /// <summary>
    /// Whether the element is shown in the container right of the left margin (the row headers):
    /// wholly, or in part with canBePartiallyVisible.
    /// </summary>
    public static bool IsVisibleToUser(FrameworkElement element, FrameworkElement container, double leftMargin, bool canBePartiallyVisible)
    {
      if (element?.IsVisible != true || container?.IsVisible != true)
        return false;
      try
      {
        Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
        Rect rect = new Rect(leftMargin, 0.0, System.Math.Max(0.0, container.ActualWidth - leftMargin), container.ActualHeight);
        return canBePartiallyVisible ? rect.IntersectsWith(bounds) : rect.Contains(bounds);
      }
      catch
      {
        return false;
      }
    }

    /// <summary>Whether the two elements' screen areas overlap (false where either is missing or not shown).</summary>
    public static bool ElementsOverlap(FrameworkElement element1, FrameworkElement element2)
    {
      if (element1 == null || element2 == null || !element1.IsVisible || !element2.IsVisible)
        return false;
      try
      {
        Rect rect1 = new Rect(element1.PointToScreen(new Point()), element1.PointToScreen(new Point(element1.ActualWidth, element1.ActualHeight)));
        Rect rect2 = new Rect(element2.PointToScreen(new Point()), element2.PointToScreen(new Point(element2.ActualWidth, element2.ActualHeight)));
        return rect1.IntersectsWith(rect2);
      }
      catch
      {
        return false;
      }
    }

    /// <summary>Whether the mouse is over the element.</summary>
    public static bool IsMouseOverElement(FrameworkElement element)
    {
      if (element == null || !element.IsVisible)
        return false;
      Point position = Mouse.GetPosition(element);
      return new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight).Contains(position);
    }

    /// <summary>The grid cell that has the keyboard focus or holds it; null where none does.</summary>
    public static DataGridCell GetFocusedCell()
    {
      return FindVisualParent<DataGridCell>(Keyboard.FocusedElement as UIElement);
    }

    /// <summary>Focuses the cell where it is still in the grid (and editable, with skipReadOnly); otherwise the grid.</summary>
    public static void SetFocusSafe(DataGridCell cell, bool skipReadOnly, DataGrid dataGrid)
    {
      EditUtil.BlindCatchHandler(() =>
      {
        if (cell != null && cell.IsLoaded && !(skipReadOnly && cell.IsReadOnly) && FindVisualParent<DataGrid>(cell) == dataGrid)
          cell.Focus();
        else
          dataGrid?.Focus();
      });
    }
  }
}
