using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// Layout help for the route and event edit views, whose grids hold a column of labels and a
  /// column of input controls that follow the width of the dock pane.
  /// </summary>
  internal static class ResourceUtilities
  {
    /// <summary>
    /// Fits the input controls of the grid to the width it has now. The given column width is split
    /// into numberFractionalColumns equal parts; a control stretches over the columns it spans but is
    /// never narrower than one part, so it stays usable when the pane is narrow, and never wider than
    /// the grid. Labels and text blocks keep the width of their text.
    /// </summary>
    internal static void ResizeChildControls(this Grid grid, double columnWidth, double numberFractionalColumns)
    {
      if (grid == null || numberFractionalColumns <= 0 || double.IsNaN(columnWidth) || columnWidth <= 0)
        return;

      double part = columnWidth / numberFractionalColumns;
      double gridWidth = grid.ActualWidth;

      foreach (UIElement child in grid.Children)
      {
        if (child is not Control control || control is Label)
          continue;

        control.MinWidth = part;
        control.MaxWidth = Math.Max(part, gridWidth);
      }
    }
  }
}
