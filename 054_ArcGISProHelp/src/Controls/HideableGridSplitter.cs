using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Pro.Help.Controls
{
  /// <summary>
  /// A row splitter that is shown only while the row below it holds something visible (the note
  /// under the browser).
  /// </summary>
  internal class HideableGridSplitter : GridSplitter
  {
    internal void Update()
    {
      var grid = Parent as Grid;
      if (grid == null)
        return;
      int row = Grid.GetRow(this) + 1;
      bool shown = grid.Children.OfType<UIElement>().Any(child => Grid.GetRow(child) == row && child.Visibility == Visibility.Visible);
      Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
    }
  }
}
