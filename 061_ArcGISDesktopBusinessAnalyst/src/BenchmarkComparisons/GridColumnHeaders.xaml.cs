/*
 * Supplies the cell visuals for a C1 FlexGrid of benchmark comparison values, choosing a template
 * for each cell type and binding it to header view models or BCValue objects. The grid calls
 * GetCellContentType and CreateCellContent to build content, BindCellContent to attach data, and
 * PrepareCell to number row headers and set accessibility roles. Clicking the top-left corner
 * transposes the grid through its attached TableCoreFlexGridBehavior and then resizes its columns.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using C1.WPF.Grid;
using QuaneniaSoftware.Windows;


namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
  internal class TableCoreCellFactory : C1.WPF.Grid.GridCellFactory
  {
    private readonly DataTemplate _topLeftHeaderTemplate = TableResources.TopLeftHeaderTemplate;

    private readonly DataTemplate _rowHeaderTemplate = TableResources.RowHeaderTemplate;

    private readonly DataTemplate _columnHeaderTemplate =
      TableResources.BcColumnHeaderDataTemplate;

    private readonly DataTemplate _cellTemplate = TableResources.CellTemplate;

    private readonly DataTemplate _cellTemplateFirstColumn = TableResources.CellTemplateFirstColumn;

    private TableCoreFlexGridBehavior CoreFlexGridBehavior
    {
      get
      {
        return TableCoreFlexGridBehavior.GetTableCoreFlexGridBehavior(Grid);
      }
    }

    public override object GetCellContentType(GridCellType cellType, GridCellRange range)
    {
      if (cellType == GridCellType.RowHeader) return _rowHeaderTemplate;
      if (cellType == GridCellType.TopLeft) return _topLeftHeaderTemplate;
      if (cellType == GridCellType.ColumnHeader) return _columnHeaderTemplate;

      // Cells whose column Index is 0 get the first-column template. When the grid has no columns,
      // the index is taken as 0, and a null range falls back to column 0.
      if (cellType == GridCellType.Cell)
        return (Grid.Columns.Any() ? Grid.Columns[range?.Column ?? 0]?.Index : 0) == 0
          ? _cellTemplateFirstColumn
          : _cellTemplate;

      return base.GetCellContentType(cellType, range);
    }

    public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range,
      object cellContentType)
    {
      if (cellType == GridCellType.RowHeader)
        return (FrameworkElement) _rowHeaderTemplate.LoadContent();

      if (cellType == GridCellType.TopLeft)
        return CreateTopLeftContent();

      if (cellType == GridCellType.ColumnHeader)
        return (FrameworkElement) _columnHeaderTemplate.LoadContent();

      if (cellType == GridCellType.Cell)
      {
        // This uses the same test as GetCellContentType, so the content created matches the
        // content type reported for the cell.
        var columnIndex = Grid.Columns.Any() ? Grid.Columns[
                             range?.Column ?? 0]
                           ?.Index
                         : 0;
        var firstcolumn = 0;
        return (FrameworkElement) (columnIndex == firstcolumn ? _cellTemplateFirstColumn : _cellTemplate)
                             .LoadContent();
      }

      return base.CreateCellContent(cellType, range, cellContentType);
    }

    public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
    {
      if (cellContent == null)
        return;

      if (cellType == GridCellType.ColumnHeader || cellType == GridCellType.RowHeader)
      {
        var col = Grid.Columns[range.Column];
        // The header view model is found through the grid column's name in the DataTable behind
        // the DataView. When no header model exists, Tag becomes null and the content keeps its
        // existing data context.
        var dataColumn = (Grid?.ItemsSource as DataView)?.Table?.Columns[
          col.ColumnName];
        var header = dataColumn.GetColumnHeaderViewModel();
        cellContent.Tag = header?.Name;
        if (header != null)
          cellContent.DataContext = header;
      }
      else if (cellType == GridCellType.Cell)
      {
        var row = Grid.Rows[range.Row];

        var col = Grid.Columns[range.Column];
        // Only BCValue entries are bound, and any other cell value leaves the content's existing
        // data context in place.
        var value = Grid[row, col] as BCValue;
        if (value != null) cellContent.DataContext = value;
      }
      else
      {
        base.BindCellContent(cellType, range, cellContent);
      }
    }

    public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell,
      Thickness internalBorders)
    {
      base.PrepareCell(cellType, range, cell, internalBorders);

      switch (cellType)
      {
        case GridCellType.RowHeader: // Row headers
          PrepareRowHeaderStyle(range.Row, cell);

          // Item types and header flags expose each cell's role to UI Automation clients such as
          // screen readers.
          AutomationProperties.SetItemType(cell, "RowHeader");
          AutomationProperties.SetIsRowHeader(cell, true);
          break;
        case GridCellType.Cell: // Cells
          AutomationProperties.SetItemType(cell, "Cell");
          break;
        case GridCellType.ColumnHeader: // Column headers
          AutomationProperties.SetItemType(cell, "ColumnHeader");
          AutomationProperties.SetIsColumnHeader(cell, true);
          break;
      }
    }

    private void PrepareRowHeaderStyle(int rowIndex, GridCellView cell)
    {
      var (cellBorder, rectangle, label) = FindRowHeaderElements(cell?.Content);

      if (cellBorder == null || rectangle == null || label == null) return;

      // Row numbers are 1-based, so row index 0 shows "1".
      label.Text = (rowIndex + 1).ToString();

      cellBorder.Background = Brushes.Transparent;
      rectangle.Fill = Brushes.Transparent;
      label.Visibility = Visibility.Visible;

      // The header column width is measured with GDI+ from the total row count, the widest number
      // shown, in 11-point Segoe UI plus 5 units of padding. For example, with 250 rows the text
      // "250" is measured. This runs for every row header that is prepared.
      using var bitmap = new System.Drawing.Bitmap(1, 1);
      using var graphics = System.Drawing.Graphics.FromImage(bitmap);
      using var fontFamily = new System.Drawing.FontFamily("Segoe UI");
      using var font = new System.Drawing.Font(fontFamily, 11);
      var textsize = graphics.MeasureString(Grid.Rows.Count.ToString(), font);

      Grid.RowHeaders.Columns[0].Width = new GridLength(textsize.Width + 5);
    }

    private (Border border, Rectangle rectangle, TextBlock label) FindRowHeaderElements(FrameworkElement headerContent)
    {
      Border cellBorder = null;
      TextBlock textBlock = null;

      // Only direct children of the header content are scanned, and the last Border and last
      // TextBlock found are the ones kept.
      if (headerContent != null)
        for (int i = 0, c = VisualTreeHelper.GetChildrenCount(headerContent); i < c; i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(headerContent, i);

          if (child is Border border)
            cellBorder = border;

          if (child is TextBlock block)
            textBlock = block;
        }

      // The Rectangle is searched for beneath the Border found above rather than among the direct
      // children.
      var cellRect = cellBorder.FindVisualChild<Rectangle>();
      return (cellBorder, cellRect, textBlock);
    }

    private FrameworkElement CreateTopLeftContent()
    {
      FrameworkElement content = (FrameworkElement) _topLeftHeaderTemplate.LoadContent();

      // OnTopLeftHeaderClicked always returns true, so every mouse-down on the corner is marked
      // handled and goes no further in event routing.
      content.PreviewMouseDown += (sender, e) => { e.Handled = OnTopLeftHeaderClicked(); };

      return content;
    }

    private bool OnTopLeftHeaderClicked()
    {
      CoreFlexGridBehavior.Transpose();
      // Auto-sizing every column from cell content follows the transpose so that widths fit the
      // reshaped data.
      Grid.AutoSizeColumns(0, Grid.Columns.Count, GridRowColType.Cells);
      return true;
    }
  }
}
