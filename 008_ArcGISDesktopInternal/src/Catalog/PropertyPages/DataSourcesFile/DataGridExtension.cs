using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
  /// <summary>
  /// Extension for copying what a data grid currently shows as tab-separated rows, one line per
  /// item.
  /// </summary>
  internal static class DataGridExtension
  {
    /// <summary>
    /// Gets the content of the given datagrid elements as a string with cell contents separated by tabs
    /// </summary>
    /// <param name="dataGrid">The datagrid</param>
    /// <returns>The contents of the data grid as a string</returns>
    /// <remarks>
    /// This method has the limitation that it returns nothing for virtualized entries i.e. only visible entries will be returned
    /// </remarks>
    public static string GetContent(this DataGrid dataGrid)
    {
      if (dataGrid != null)
      {
        StringBuilder content = new StringBuilder();
        foreach (var row in dataGrid.ItemsSource)
        {
          foreach (DataGridColumn col in dataGrid.Columns)
          {
            FrameworkElement cellContent = col.GetCellContent(row);
            if (cellContent == null)
            {
              continue;
            }
            // Takes only the first visual child of the cell; a cell whose first child is neither a
            // TextBox nor a TextBlock adds nothing, not even its tab.
            DependencyObject visual = VisualTreeHelper.GetChild(cellContent, 0);
            TextBox textBox = visual as TextBox;
            if (textBox != null)
            {
              content.Append(textBox.Text);
              content.Append('\t');
            }
            else
            {
              TextBlock textBlock = visual as TextBlock;
              if (textBlock != null)
              {
                content.Append(textBlock.Text);
                content.Append('\t');
              }
            }
          }
          // Every row ends with a tab before the newline, and an item with no realized cells still
          // yields an empty line.
          content.Append('\n');
        }
        return content.ToString();
      }
      return string.Empty;
    }
  }
}
