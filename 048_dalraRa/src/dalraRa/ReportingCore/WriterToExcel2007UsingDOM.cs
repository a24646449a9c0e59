namespace dalraRa.ReportingCore
{
  using dalraRa.ReportingCoreBase;
  using DocumentFormat.OpenXml;
  using DocumentFormat.OpenXml.Packaging;
  using DocumentFormat.OpenXml.Drawing.Spreadsheet;
  using A = DocumentFormat.OpenXml.Drawing;
  using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;
  using Dxsc = DocumentFormat.OpenXml.Spreadsheet;
  using System;
  using System.IO;
  using System.Linq;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Globalization;

  /// <summary>
  /// This is the Excel 2007 writer.
  /// </summary>
  /// <remarks>This is the Writer for the Excel 2007 format that uses the DOM to write
  /// the Excel 2007 files, which are XML-based, using the Open XML SDK.</remarks>
  internal class WriterToExcel2007UsingDOM : LayoutWriter
  {
    #region Fields

    private const string RelationshipIdFormat = "rId{0}";

    private int m_curRelationshipID = 1;

    private int m_rowCount = 0;

    private SortedList<int, VirtualExcelSheet> m_virtualWorksheets = new SortedList<int, VirtualExcelSheet>();

    private SpreadsheetDocument m_excelDoc;

    private WorkbookPart m_workbookPart;

    private PageSetup m_pageSetup;

    private WorksheetPart m_worksheetPart;

    private Dxsc.SheetData m_sheetData;

    private Dxsc.RowBreaks m_rowBreaks;

    private uint m_pageBreaksCount = 0;

    private DrawingsPart m_drawingsPart;

    private Dxsc.Hyperlinks m_hyperlinks;

    private Dxsc.Sheets m_sheets;

    private uint m_curSheetID = 1;

    private int m_totalReportY = 0;

    private VirtualExcelSheet m_virtualWorksheet;

    private Dxsc.MergeCells m_mergeCells;

    private Dictionary<string/*ex.cell*/, Thick> m_cell2Border = new Dictionary<string, Thick>();

    private Dxsc.SharedStringTable m_sharedStringTable;

    private int m_sharedStringTableItemsCount = 0;

    private bool m_firstSubreport = true;

    private ExcelStyleSheetHelper m_styleHelper;

    private Stream m_output;

    private uint m_imageObjectId = 0;
    private uint m_imageSourceId = 0;

    private Cache<FileSource, string/*rId*/> m_imageSourceCache;
    private Cache<int, Dxsc.Row> m_excelRowCache;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Creates a new <see cref="WriterToExcel2007UsingDOM"/> instance.
    /// </summary>
    public WriterToExcel2007UsingDOM()
      : base()
    {
      m_imageSourceCache = new Cache<FileSource, string>(AddImageSource);

      m_firstSubreport = true;
    }

    #endregion Constructor

    #region Implementation of LayoutWriter

    /// <summary>
    /// The renderer used to turn charts into images.
    /// </summary>
    private ChartRenderer chartRenderer;

    /// <summary>
    /// Closes the report by flushing and closing the writer.
    /// </summary>
    public override void Close()
    {
      // Styles are applied once, after every sheet has asked for them.
      m_styleHelper.ApplyStyles();

      if (m_worksheetPart != null)
      {
        // The last sheet's content is assigned only here.
        FinalizeWorksheetPart(m_worksheetPart);
      }

      m_excelDoc.Dispose();
      m_excelDoc = null;

      m_output.Close();

      // These resets let the same writer begin a new report.
      m_firstSubreport = true;

      m_virtualWorksheets.Clear();
    }

    /// <summary>
    /// Just simulates the writting of a section in oder to mesure the boundaries
    /// of the sections.
    /// </summary>
    /// <remarks>
    /// Calculates the row boundaries for the excel sheet.
    /// </remarks>
    /// <param name="section">The section to measure.</param>
    public override void MeasureSection(Section section)
    {
      if (section == null)
        return;

      // Read the base position for the top-left corner of the section.
      int y = m_totalReportY;

      // Add the top line height.
      if (section.TopLine)
      {
        m_virtualWorksheet.AddRowBoundary(y);
        y += section.TopLineThickness;
      }

      // Do the measurement of the table.
      Table table = section.Table;
      WriteTable(table, 0, y, true);
      y += CalculateTableHeight(table);

      // Calculate blank space height.
      int whiteHeight = CalculateSpaceAfter(section);

      // A blank space of one twip or less gets no boundary, which keeps very thin rows out;
      // WriteSection applies the same threshold so that rows match.
      if (whiteHeight > 1)
      {
        m_virtualWorksheet.AddRowBoundary(y + whiteHeight);
        y += whiteHeight;
      }

      // Add the bottom line height.
      if (section.BottomLine)
      {
        m_virtualWorksheet.AddRowBoundary(y + section.BottomLineThickness);
      }

      // The section's declared height, not the accumulated y, advances the position, so
      // measurement and writing stay in step even when the parts do not add up to it.
      m_totalReportY += section.Height;
    }

    /// <summary>
    /// Measures a skip, which simply advances the write position.
    /// </summary>
    /// <param name="height">The measured height of the skip.</param>
    public override void MeasureSkip(int height)
    {
      if (height <= 0)
        return;

      m_virtualWorksheet.AddRowBoundary(m_totalReportY);

      m_totalReportY += height;
    }

    /// <summary>
    /// Starts the measurement of a new subreport on the page. Useful to calculate a common external grid.
    /// for several subreports.
    /// </summary>
    /// <param name="pageSetup">Pagesetup used by the subreport.</param>
    public override void StartMeasureSubreport(PageSetup pageSetup, int subreportIndex)
    {
      m_virtualWorksheet = new VirtualExcelSheet();
      m_virtualWorksheets.Add(subreportIndex, m_virtualWorksheet);

      // Reset local positions for each subreport
      m_totalReportY = 0;
    }

    #region WriteSkip

    public override void WriteSkip(int height)
    {
      if (height <= 0)
        return;

      // Read position of the row we want to write
      GetExcelRow(m_totalReportY);

      int idx = m_virtualWorksheet.GetRowIndex(m_totalReportY);
      MergeFullRow(idx);

      m_totalReportY += height;
    }

    #endregion WriteSkip

    /// <summary>
    /// Starts a new subreport on the page.
    /// </summary>
    /// <param name="pageSetup">Pagesetup used by the subreport.</param>
    public override void StartSubreport(PageSetup pageSetup, int subreportIndex)
    {
      // The package, styles, shared strings and workbook are created only once per report; each
      // later subreport first finishes the previous sheet, because its content is built only at
      // that point.
      if (m_firstSubreport)
      {
        m_output = OpenOutput();

        m_excelDoc = SpreadsheetDocument.Create(m_output, SpreadsheetDocumentType.Workbook);

        m_workbookPart = m_excelDoc.AddWorkbookPart();

        // Add a WorkbookStylesPart to hold cell format information and as the root node for style sheet markup
        WorkbookStylesPart wbStyleSheetPart = m_workbookPart.AddNewPart<WorkbookStylesPart>(CreateNewRelationshipID());
        GenerateWorkbookStylesPartContent(wbStyleSheetPart);

        // Create the shared string table part
        SharedStringTablePart shareStringTablePart = m_workbookPart.AddNewPart<SharedStringTablePart>(CreateNewRelationshipID());
        GenerateSharedStringTablePart1Content(shareStringTablePart);

        m_sheets = GenerateWorkbookPartContent(m_workbookPart);

        // Create a new instance of the chart renderer
        chartRenderer = new ChartRenderer();
        chartRenderer.Format = Data.ChartImageFormat;
        chartRenderer.Dpi = Data.ChartImageDpi;

        m_firstSubreport = false;
      }
      else
      {
        FinalizeWorksheetPart(m_worksheetPart);
      }

      // Read the virtual sheet for this subreport. We need it to calculate positions within a cell
      m_virtualWorksheet = m_virtualWorksheets[subreportIndex];
      // Boundaries are turned into rows and columns only after all measurement, before any cell is
      // written.
      m_virtualWorksheet.CalculateBoundaries();

      m_pageSetup = pageSetup;

      // Create the worksheet
      m_worksheetPart = InitNewSheet(string.Format("Sheet{0}", m_curSheetID));
    }

    /// <summary>
    /// Inserts a manual page break at the current position.
    /// </summary>
    /// <remarks>Parameters are read from the document/report specification.
    /// The writer is required to keep track of out of bounds situations.</remarks>
    public override void StartNewPage()
    {
      int idx = m_virtualWorksheet.GetRowIndex(m_totalReportY);

      // A break is added only after row one, so no break is placed ahead of the first row.
      if (idx > 1)
      {
        if (m_rowBreaks == null)
        {
          m_rowBreaks = new Dxsc.RowBreaks();
        }

        // Create a new row break and add it to the collection of page breaks
        Dxsc.Break rb = new Dxsc.Break()
        {
          Id = (UInt32)idx,
          Max = 16383,
          ManualPageBreak = true
        };

        m_rowBreaks.Append(rb);
        m_pageBreaksCount++;
      }
    }

    /// <summary>
    /// Main writer function that writes out the report created by the
    /// formatter.
    /// </summary>
    /// <remarks>Serialises the section into the cells of the current worksheet.</remarks>
    /// <param name="section">The section to write.</param>
    /// <param name="cancelTracker">Calback object to check for cancelling the writting operation.</param>
    public override void WriteSection(Section section, IBAReportingCancelTrackerManaged cancelTracker = null)
    {
      if (section == null)
        return;

      // Write any floating image objects that might be present in this section.
      WriteFloatingImages(section);

      // Read the base position for the top-left corner of the section.
      int y = m_totalReportY;

      // Write the top line.
      if (section.TopLine)
      {
        WriteLine(y, section.TopLineColor);
        y += section.TopLineThickness;
      }

      // Write the table contents.
      Table table = section.Table;
      WriteTable(table, 0, y, false);
      y += CalculateTableHeight(table);

      // Write any blank space.
      int whiteHeight = CalculateSpaceAfter(section);

      if (whiteHeight > 1)
      {
        GetExcelRow(y);
        y += whiteHeight;
      }

      // Write the bottom line.
      if (section.BottomLine)
      {
        WriteLine(y, section.BottomLineColor);
      }

      // Borders are flushed after every section, once all its cells exist, so cells the section
      // wrote can take in stored borders first.
      WriteBorders();

      // It has to advance by the same amount as MeasureSection, or the row indices looked up while
      // writing no longer match the measured boundaries.
      m_totalReportY += section.Height;
    }

    #endregion Methods

    #region Implementation

    private WorksheetPart InitNewSheet(string sheetName)
    {
      string relationshipID = CreateNewRelationshipID();

      // Create a new worksheet and add it to the workbook.
      WorksheetPart worksheetPart = m_workbookPart.AddNewPart<WorksheetPart>(relationshipID);

      Dxsc.Sheet sheet = new Dxsc.Sheet()
      {
        Name = sheetName,
        SheetId = (UInt32)m_curSheetID++,
        Id = relationshipID
      };

      m_sheets.Append(sheet);

      m_sheetData = new Dxsc.SheetData();

      m_mergeCells = new Dxsc.MergeCells();

      // Hyperlinks, breaks and drawings are parts of each sheet and get created on demand, so they
      // are reset to null for every new sheet.
      m_hyperlinks = null;

      m_rowBreaks = null;

      m_drawingsPart = null;

      m_rowCount = 0;
      m_totalReportY = 0;
      m_pageBreaksCount = 0;

      // Each sheet gets a fresh row cache, since y positions start again at zero for each
      // subreport.
      m_excelRowCache = new Cache<int, Dxsc.Row>(CreateNewRow);

      return worksheetPart;
    }

    private void WriteLine(int y, System.Drawing.Color color)
    {
      Dxsc.Row row = GetExcelRow(y);

      // Accumulate the region where the line is placed.
      int rowIdxSrc = m_virtualWorksheet.GetRowIndex(y);
      string mergeCellsRange = m_virtualWorksheet.GetRowRange(rowIdxSrc);

      // If we are going to merge 1 single cell that is OK, it won't affect the Excel output.
      Dxsc.MergeCell mergeCell = new Dxsc.MergeCell() { Reference = mergeCellsRange };
      m_mergeCells.Append(mergeCell);

      // Get cell references for the start and end point of the cell range.
      string[] startEndPoints = mergeCellsRange.Split(':');
      string startingPoint = startEndPoints[0];

      // Create the cell and set it's style.
      Dxsc.Cell excelCell = new Dxsc.Cell() { CellReference = startingPoint };
      m_styleHelper.SetCellStyle(excelCell, color);
      row.Append(excelCell);
    }

    private void WriteFloatingImages(Section section)
    {
      foreach (var imageObject in section.Objects.OfType<ImageObject>())
      {
        WriteImageObject(imageObject, imageObject.Left, m_totalReportY + imageObject.Top, null);
      }
    }

    private void MergeFullRow(int rowIdx)
    {
      string rowRange = m_virtualWorksheet.GetRowRange(rowIdx);

      Dxsc.MergeCell mergeCell = new Dxsc.MergeCell() { Reference = rowRange };
      m_mergeCells.Append(mergeCell);
    }

    private int CalculateTableHeight(Table table)
    {
      if (table == null)
      {
        return 0;
      }

      int height = table.Top;

      foreach (TableRow row in table.Rows)
      {
        height += row.Height;
      }

      return height;
    }

    private int CalculateSpaceAfter(Section section)
    {
      int spaceAfter = section.Height;

      if (section.TopLine)
      {
        spaceAfter -= section.TopLineThickness;
      }

      if (section.Table != null)
      {
        spaceAfter -= section.Table.Top;

        foreach (TableRow row in section.Table.Rows)
        {
          spaceAfter -= row.Height;
        }
      }

      if (section.BottomLine)
      {
        spaceAfter -= section.BottomLineThickness;
      }

      return spaceAfter;
    }

    private void WriteTable(Table table, int tableX, int tableY, bool measurement)
    {
      if (table == null)
      {
        return;
      }

      // Measurement and writing walk the same geometry; the measurement pass only records
      // boundaries, while the write pass turns them into Excel cells, so both passes have to
      // advance x and y the same way.
      if (measurement)
      {
        m_virtualWorksheet.AddTableColumnsBoundaries(table, tableX);
        m_virtualWorksheet.AddRowBoundary(tableY);
      }

      int rowY = tableY;

      // A top margin gets its own full-width merged row so the table body begins on its own
      // boundary.
      if (table.Top > 0)
      {
        // Create empty row next to the table row if has body, 
        // but table has a top margin.
        if (!measurement)
        {
          // Read position of the row we want to write
          GetExcelRow(rowY);

          int idx = m_virtualWorksheet.GetRowIndex(rowY);
          MergeFullRow(idx);
        }

        rowY += table.Top;

        if (measurement)
        {
          m_virtualWorksheet.AddRowBoundary(rowY);
        }
      }

      int columnCount = table.ColumnCount;
      int rowCount = table.RowCount;

      for (int row = 0; row < rowCount; row++)
      {
        if (measurement)
        {
          m_virtualWorksheet.AddRowBoundary(rowY);
        }

        int colX = tableX + table.Left;

        // Write cells.
        for (int col = 0; col < columnCount; col++)
        {
          TableCell tableCell = table[col, row];

          // Cells swallowed by a merge are skipped, though their width still moves colX, so the
          // columns that follow stay in place.
          if (table.GetMergeState(col, row) == MergeState.Merged)
          {
            colX += table.Columns[col].Width;
            continue;
          }

          if (!measurement)
          {
            bool newRawBoundary;
            string startingPoint;
            string rangeReference = m_virtualWorksheet.GetExcelCellRange(colX, rowY, tableCell.Size, out startingPoint, out newRawBoundary);

            // Borders are spread over every cell of a range only when that range opens a new
            // boundary, so edges of merged areas show on each covered cell.
            if (newRawBoundary && HasBorder(tableCell))
              StoreBorders(tableCell, rangeReference);
          }

          // Check Cell Content
          Content content = tableCell.Content;

          if (content is SubtableObject)
          {
            Table subtable = ((SubtableObject)(content)).Subtable;
            WriteTable(subtable, colX, rowY, measurement);
          }
          // Not a subtable.
          else
          {
            // Measurement
            if (measurement)
            {
              m_virtualWorksheet.AddCellBoundaries(colX, rowY, tableCell.Size);
            }
            // Writting
            else
            {
              WriteCell(tableCell, colX, rowY);
            }
          }

          colX += table.Columns[col].Width;
        }

        // Advance row
        rowY += table.Rows[row].Height;
      }
    }

    private void WriteCell(TableCell tableCell, int colX, int rowY)
    {
      bool mergeCellState;
      string startingPoint;
      string rangeReference = m_virtualWorksheet.GetExcelCellRange(colX, rowY, tableCell.Size, out startingPoint, out mergeCellState);

      if (mergeCellState)
      {
        // Creates a new mergeCell for your worksheet.
        Dxsc.MergeCell mergeCell = new Dxsc.MergeCell() { Reference = rangeReference };
        m_mergeCells.Append(mergeCell);
      }

      // Write the contents.
      Dxsc.Cell excelCell = new Dxsc.Cell() { CellReference = startingPoint };

      Dxsc.Row row = GetExcelRow(rowY);
      row.Append(excelCell);

      // Merge any borders stored for this cell into the cell's own border.
      Thick border;

      // Borders stored earlier for this cell reference are merged into the cell's own border and
      // then removed, so WriteBorders does not emit a second cell with the same reference.
      if (m_cell2Border.TryGetValue(startingPoint, out border))
      {
        tableCell.Border = UnionBorders(tableCell.Border, border);
        m_cell2Border.Remove(startingPoint);
      }

      Content content = tableCell.Content;

      // Optimization for plain text fields
      if (content is TextObject)
      {
        InlineFlatIterator inlineEnum = new InlineFlatIterator(((TextObject)content).Inlines);
        var enumerator = inlineEnum.GetEnumerator();

        // The shortcut applies only when there is at least one inline and no hyperlink; otherwise
        // the shared-string path runs so the hyperlink can be written.
        if (enumerator.MoveNext() && inlineEnum.HypelinkUrls.Count == 0)
        {
          TextInline textInline = enumerator.Current;

          // Only a single text element?
          if (!enumerator.MoveNext())
          {
            if (textInline is TextRun)
            {
              m_styleHelper.SetCellStyle(excelCell, tableCell, null);
              Dxsc.CellValue excelCellValue = new Dxsc.CellValue(((TextRun)textInline).Text);
              excelCell.DataType = Dxsc.CellValues.String;
              excelCell.Append(excelCellValue);
              return;
            }
            else if (textInline is NumericRun)
            {
              NumericRun numRun = (NumericRun)textInline;
              m_styleHelper.SetCellStyle(excelCell, tableCell, numRun.Format);
              // The invariant culture makes the decimal separator a period, which the stored
              // number value requires whatever the current culture.
              Dxsc.CellValue excelCellValue = new Dxsc.CellValue(Convert.ToString(numRun.Value, CultureInfo.InvariantCulture));
              excelCell.DataType = Dxsc.CellValues.Number;
              excelCell.Append(excelCellValue);
              return;
            }

            // A lone inline that is neither a text run nor a numeric run leaves the cell styled by
            // nothing and empty.
            return;
          }
        }
      }

      m_styleHelper.SetCellStyle(excelCell, tableCell, null);
      WriteCellContent(content, excelCell, tableCell, colX, rowY);
    }

    private void WriteBorders()
    {
      // Only references that no written cell claimed reach this point; each becomes an empty,
      // border-styled cell.
      foreach (string cellRef in m_cell2Border.Keys)
      {
        Dxsc.Cell excelCell = new Dxsc.Cell() { CellReference = cellRef };

        Thick border = m_cell2Border[cellRef];

        m_styleHelper.SetCellStyle(excelCell, border);

        int rowY = m_virtualWorksheet.GetExcelCellRowBoundary(cellRef);
        Dxsc.Row row = GetExcelRow(rowY);

        // Find the correct place in the Excel file to add the cell with correct style.
        bool inserted = false;

        // Cells in a row have to be in column order, so the new cell goes in front of the first
        // cell whose reference compares greater, or at the end when none does.
        foreach (OpenXmlElement element in row)
        {
          if (element is Dxsc.Cell)
          {
            if (VirtualExcelSheet.CompareCellReferences(GetExcelCellReference(element as Dxsc.Cell), cellRef) > 0)
            {
              row.InsertBefore(excelCell, element);
              inserted = true;
              break;
            }
          }
        }
        
        if (!inserted)
        {
          // That means cell should be added to the end of row.
          row.Append(excelCell);
        }
      }

      // Stored borders last for one section only; clearing here keeps them out of the sections
      // that follow.
      m_cell2Border.Clear();
    }

    private Thick UnionBorders(Thick border1, Thick border2)
    {
      // Each side takes the thicker of the two, so overlapping borders from neighbouring cells
      // never get thinner.
      return new Thick( Math.Max(border1.Left, border2.Left),
                        Math.Max(border1.Top, border2.Top),
                        Math.Max(border1.Right, border2.Right),
                        Math.Max(border1.Bottom, border2.Bottom));
    }

    private bool HasBorder(TableCell tableCell)
    {
      return ((tableCell.Border.Left > 0) || (tableCell.Border.Right > 0) || (tableCell.Border.Top > 0) || (tableCell.Border.Bottom > 0));
    }

    private void StoreBorders(TableCell tableCell, string rangeReference)
    {
      // Get cell references for the start and end point of the cell range.
      string[] startEndPoints = rangeReference.Split(':');

      // A reference without a colon covers a single cell, so it stores no spread-out borders.
      if (startEndPoints.Length <= 1)
        return;

      string strColStart;
      int rowStart;
      VirtualExcelSheet.ParceCellReference(startEndPoints[0], out strColStart, out rowStart);

      string strColEnd;
      int rowEnd;
      VirtualExcelSheet.ParceCellReference(startEndPoints[1], out strColEnd, out rowEnd);

      if (tableCell.Border.Left > 0)
      {
        Thick border = new Thick(tableCell.Border.Left, 0, 0, 0);

        for (int r = rowStart; r <= rowEnd; r++)
        {
          string cellRef = string.Format("{0}{1}", strColStart, r);

          Thick border1;
          if (m_cell2Border.TryGetValue(cellRef, out border1))
            m_cell2Border[cellRef] = UnionBorders(border, border1);
          else
            m_cell2Border[cellRef] = border;
        }
      }

      if (tableCell.Border.Right > 0)
      {
        Thick border = new Thick(0, 0, tableCell.Border.Right, 0);

        for (int r = rowStart; r <= rowEnd; r++)
        {
          string cellRef = string.Format("{0}{1}", strColEnd, r);

          Thick border1;
          if (m_cell2Border.TryGetValue(cellRef, out border1))
            m_cell2Border[cellRef] = UnionBorders(border, border1);
          else
            m_cell2Border[cellRef] = border;
        }
      }

      if (tableCell.Border.Top > 0)
      {
        Thick border = new Thick(0, tableCell.Border.Top, 0, 0);

        // The loop goes from the start column up to the column after the end column, so both ends
        // are included; A:C visits A, B and C.
        for (string c = VirtualExcelSheet.GetNextExcelColumnID(strColEnd), s = strColStart; s != c; s = VirtualExcelSheet.GetNextExcelColumnID(s))
        {
          string cellRef = string.Format("{0}{1}", s, rowStart);

          Thick border1;
          if (m_cell2Border.TryGetValue(cellRef, out border1))
            m_cell2Border[cellRef] = UnionBorders(border, border1);
          else
            m_cell2Border[cellRef] = border;
        }
      }

      if (tableCell.Border.Bottom > 0)
      {
        Thick border = new Thick(0, 0, 0, tableCell.Border.Bottom);

        for (string c = VirtualExcelSheet.GetNextExcelColumnID(strColEnd), s = strColStart; s != c; s = VirtualExcelSheet.GetNextExcelColumnID(s))
        {
          string cellRef = string.Format("{0}{1}", s, rowEnd);

          Thick border1;
          if (m_cell2Border.TryGetValue(cellRef, out border1))
            m_cell2Border[cellRef] = UnionBorders(border, border1);
          else
            m_cell2Border[cellRef] = border;
        }
      }
    }

    private void WriteCellContent(Content content, Dxsc.Cell excelCell, TableCell tableCell, int colX, int rowY)
    {
      if (content is TextObject)
      {
        WriteTextObject(excelCell, (TextObject)content);
      }
      else if (content is ImageObject)
      {
        WriteImageObject((ImageObject)content, colX, rowY, tableCell);
      }
      else if (content is ChartObject)
      {
        ImageObject renderedChart = this.chartRenderer.RenderChart((ChartObject)content);
        WriteImageObject(renderedChart, colX, rowY, tableCell);
      }
    }

    private void WriteImageObject(ImageObject imageObject, int x, int y, TableCell tableCell)
    {
      if (m_drawingsPart == null)
      {
        CreateDrawingsPart();
      }

      FileSource source = imageObject.Source;

      int colIdx;
      int colOffset;
      m_virtualWorksheet.GetColumnIndex(x, out colIdx, out colOffset);

      int rowIdx;
      int rowOffset;
      m_virtualWorksheet.GetRowIndex(y, out rowIdx, out rowOffset);

      // Vertical alignment inside the cell applies only when the image starts exactly on a column
      // boundary; otherwise the measured row offset is kept.
      if (tableCell != null && colOffset == 0)
      {
        switch (tableCell.VAlign)
        {
          case VerticalAlignment.Top:
            rowOffset = 0;
            break;
          case VerticalAlignment.Middle:
            // For example, with a cell 600 twips high and an image 200 high, the offset is 300 -
            // 100 = 200 twips.
            rowOffset = tableCell.Size.Height / 2 - imageObject.Height / 2;
            break;
          case VerticalAlignment.Bottom:
            rowOffset = tableCell.Size.Height          - imageObject.Height;
            break;
          default:
            break;
        }
      }

      OneCellAnchor oneCellAnchor = new OneCellAnchor(
        new FromMarker(
          new ColumnId((colIdx).ToString()),
          new ColumnOffset(TwipsToEMUs(colOffset).ToString()),
          new RowId(rowIdx.ToString()),
          new RowOffset(TwipsToEMUs(rowOffset).ToString())),
        new Extent()
        {
          Cx = TwipsToEMUs(imageObject.Width),
          Cy = TwipsToEMUs(imageObject.Height)
        },

        new Xdr.Picture(
          new Xdr.NonVisualPictureProperties(
            new Xdr.NonVisualDrawingProperties()
            {
              Id = ++m_imageObjectId,
              Name = imageObject.Name,
              Description = source.FileName
            },
            new Xdr.NonVisualPictureDrawingProperties(
              new A.PictureLocks() { NoChangeAspect = true })),

          new Xdr.BlipFill(
            new A.Blip()
            {
              Embed = m_imageSourceCache[source],
              CompressionState = A.BlipCompressionValues.Print
            },
            new A.Stretch(
              new A.FillRectangle())),

          new Xdr.ShapeProperties(
            new A.PresetGeometry(new A.AdjustValueList())
            {
              Preset = A.ShapeTypeValues.Rectangle
            })
            {
              BlackWhiteMode = A.BlackWhiteModeValues.Auto
            }
        ),

        new ClientData());

      // append the OneCellAnchor to the Worksheet Drawing instance
      m_drawingsPart.WorksheetDrawing.Append(oneCellAnchor);
    }

    private String AddImageSource(FileSource source)
    {
      // Image ids are counted apart from the workbook counter because they belong to the drawings
      // part, which has its own relationships.
      String rId = string.Format(RelationshipIdFormat, ++m_imageSourceId);

      // Every image is stored with the PNG content type, whatever its source file holds.
      ImagePart imagePart = m_drawingsPart.AddNewPart<ImagePart>("image/png", rId);

      // Feed target image with data
      using (Stream sourceStream = source.Directory.OpenRead(source.FileName))
      {
        imagePart.FeedData(sourceStream);
      }

      return rId;
    }

    private void CreateDrawingsPart()
    {
      DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing
        worksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing();

      // Add drawing namespaces
      worksheetDrawing.AddNamespaceDeclaration("xdr", "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing");
      worksheetDrawing.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");

      m_drawingsPart = m_worksheetPart.AddNewPart<DrawingsPart>(CreateNewRelationshipID());

      // Image relationship ids belong to one drawings part, so each new part starts a fresh cache.
      m_imageSourceCache = new Cache<FileSource, string>(AddImageSource);

      m_drawingsPart.WorksheetDrawing = worksheetDrawing;
    }

    private Dxsc.Sheets GenerateWorkbookPartContent(WorkbookPart workbookPart)
    {
      Dxsc.Workbook wb1 = new Dxsc.Workbook();
      wb1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

      Dxsc.FileVersion fileVersion1 = new Dxsc.FileVersion() { ApplicationName = "xl", LastEdited = "4", LowestEdited = "4", BuildVersion = "4506" };

      Dxsc.WorkbookProperties workbookProperties1 = new Dxsc.WorkbookProperties() { DefaultThemeVersion = 124226U };

      Dxsc.BookViews bookViews1 = new Dxsc.BookViews();
      Dxsc.WorkbookView workbookView1 = new Dxsc.WorkbookView() { XWindow = 0, YWindow = 90, WindowWidth = (UInt32)28755U, WindowHeight = (UInt32)12585U };

      bookViews1.Append(workbookView1);

      Dxsc.Sheets sheets1 = new Dxsc.Sheets();

      Dxsc.CalculationProperties calculationProperties1 =
        new Dxsc.CalculationProperties() { CalculationId = 125725U };

      wb1.Append(fileVersion1);
      wb1.Append(workbookProperties1);
      wb1.Append(bookViews1);
      wb1.Append(sheets1);
      wb1.Append(calculationProperties1);

      workbookPart.Workbook = wb1;

      return sheets1;
    }

    /// <summary>
    /// Builds the worksheet content and assigns it to the worksheet part.
    /// </summary>
    /// <param name="worksheetPart">Worksheet Part object.</param>
    private Dxsc.Worksheet FinalizeWorksheetPart(WorksheetPart worksheetPart)
    {
      Dxsc.Worksheet ws = new Dxsc.Worksheet();
      ws.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

      Dxsc.SheetViews sheetViews1 = new Dxsc.SheetViews();
      Dxsc.SheetView sheetView1 = new Dxsc.SheetView() { TabSelected = m_sheets.ChildElements.Count == 1, WorkbookViewId = (UInt32)0U };
      sheetViews1.Append(sheetView1);

      Dxsc.SheetFormatProperties sheetFormatProperties1 = new Dxsc.SheetFormatProperties() { DefaultRowHeight = 15D };

      Dxsc.Columns columns = m_virtualWorksheet.CreateExcelColumns();

      Thick margin = m_pageSetup.Margin;

      // NOTE: Output file is inconsistent if double values are saved with full precision
      Dxsc.PageMargins pageMargins1 = new Dxsc.PageMargins()
      {
        Left = margin.Left * 100 / 1440 / 100.0,   // inches
        Right = margin.Right * 100 / 1440 / 100.0,
        Top = margin.Top * 100 / 1440 / 100.0,
        Bottom = margin.Bottom * 100 / 1440 / 100.0,
        Header = 0.0,
        Footer = 0.0
      };

      Dxsc.PageSetup pageSetup1 = new Dxsc.PageSetup() { FitToHeight = (UInt32)0U, Orientation = Dxsc.OrientationValues.Portrait, HorizontalDpi = 300U };

      ws.Append(sheetViews1);
      ws.Append(sheetFormatProperties1);
      ws.Append(columns);
      // The child order matches what the worksheet schema requires: views, format, columns, data,
      // merges, hyperlinks, margins, setup, breaks, drawing.
      ws.Append(m_sheetData);
      ws.Append(m_mergeCells);

      if (m_hyperlinks != null)
      {
        ws.Append(m_hyperlinks);
      }

      ws.Append(pageMargins1);
      ws.Append(pageSetup1);

      if (m_rowBreaks != null)
      {
        // The break count has to match how many breaks were appended.
        m_rowBreaks.ManualBreakCount = m_pageBreaksCount;
        ws.Append(m_rowBreaks);
      }

      if (m_drawingsPart != null)
      {
        // Append a DocumentFormat.OpenXml.Spreadsheet.Drawing to a Worksheet.
        ws.Append(new Dxsc.Drawing() { Id = m_worksheetPart.GetIdOfPart(m_drawingsPart) });
      }

      worksheetPart.Worksheet = ws;

      return ws;
    }

    /// <summary>
    /// Generates a new WorkbookStylesPart1 Content.
    /// </summary>
    /// <param name="workbookStylesPart1">Sets the Workbook Stylesheet Part.
    /// (Stylesheet object) object.</param>
    private void GenerateWorkbookStylesPartContent(WorkbookStylesPart workbookStylesPart1)
    {
      Dxsc.Stylesheet stylesheet = new Dxsc.Stylesheet();
      m_styleHelper = new ExcelStyleSheetHelper(stylesheet);

      workbookStylesPart1.Stylesheet = stylesheet;
    }

    /// <summary>
    /// Generates the shared string table part content.
    /// </summary>
    /// <param name="sharedStringTablePart1">Sets the shared string table part.</param>
    private void GenerateSharedStringTablePart1Content(SharedStringTablePart sharedStringTablePart1)
    {
      m_sharedStringTable = new Dxsc.SharedStringTable();
      m_sharedStringTableItemsCount = 0;
      sharedStringTablePart1.SharedStringTable = m_sharedStringTable;
    }

    /// <summary>
    /// Creates an unique relationship ID.
    /// </summary>
    /// <returns>Returns a string holding the unique relationship ID.</returns>
    private string CreateNewRelationshipID()
    {
      return string.Format(RelationshipIdFormat, m_curRelationshipID++);
    }

    private Dxsc.Row CreateNewRow(int y)
    {
      int rowIndex = m_virtualWorksheet.GetRowIndex(y);
      // Row heights are kept in twips, while the row Height attribute is in points (20 twips
      // each), so 300 twips becomes 15.0 points.
      double height = m_virtualWorksheet.GetRowHeight(rowIndex) / 20.0;

      Dxsc.Row row = new Dxsc.Row()
      {
        RowIndex = (uint)(rowIndex + 1),
        Height = height,
        CustomHeight = true
      };

      // Insert rows as order dictates
      bool insertionDone = false;

      // A row index below the count of rows created so far may belong before rows already written,
      // so it is placed ahead of the first row with a higher index to keep SheetData in ascending
      // order. Otherwise it is appended at the end.
      if (rowIndex < m_rowCount)
      {
        foreach (OpenXmlElement element in m_sheetData)
        {
          if (element is Dxsc.Row)
          {
            // The "r" attribute is the one-based row number, which is why it is compared against
            // rowIndex + 1.
            int elmRowIdx = Int32.Parse(element.GetAttribute("r", "").Value);
            if (elmRowIdx > (rowIndex + 1))
            {
              m_sheetData.InsertBefore(row, element);
              insertionDone = true;
              break;
            }
          }
        }
      }

      if (!insertionDone)
      {
        m_sheetData.Append(row);
      }

      // This counts created rows, not the highest index, so the ordered-insert scan runs whenever
      // a new index is below that count.
      ++m_rowCount;

      return row;
    }

    private Dxsc.Row GetExcelRow(int m_curSectionY)
    {
      // Each distinct y value makes exactly one Row through CreateNewRow; later calls with the
      // same y return the same Row, so cells for one position share one row element.
      return m_excelRowCache[m_curSectionY];
    }

    private void WriteTextObject(Dxsc.Cell excelCell, TextObject textObject)
    {
      Dxsc.CellValue excelCellValue;

      // Create the shared string item.
      Dxsc.SharedStringItem sharedString = new Dxsc.SharedStringItem();
      Dxsc.RunProperties singleRunProps = CreateRunProperties(textObject);

      InlineFlatIterator inlineEnum = new InlineFlatIterator(textObject.Inlines);
      var inlineIterator = inlineEnum.GetEnumerator();

      if (!inlineIterator.MoveNext())
        return;

      if (inlineEnum.HypelinkUrls.Count > 0)
      {
        // Only the first URL found becomes the cell's hyperlink, and a whole cell links to one
        // target.
        String hyperLinkUrl = inlineEnum.HypelinkUrls.Peek();
        String relId = CreateNewRelationshipID();
        m_worksheetPart.AddHyperlinkRelationship(new Uri(LayoutWriter.FixURL(hyperLinkUrl)), true, relId);
        if (m_hyperlinks == null)
        {
          // Create new hyperlink collection
          m_hyperlinks = new Dxsc.Hyperlinks();
        }

        // The cell reference has to be set before this point, because the hyperlink ranges over
        // that reference.
        string cellReference = GetExcelCellReference(excelCell);

        Dxsc.Hyperlink hyperlink = new Dxsc.Hyperlink() { Reference = cellReference, Id = relId };
        m_hyperlinks.Append(hyperlink);
      }

      do
      {
        TextInline inline = inlineIterator.Current;

        String text;

        if (inline is Br)
        {
          text = "\n";
        }
        else if (inline is TextRun)
        {
          text = ((TextRun)inline).Text;
        }
        else
        {
          // Inlines that are neither breaks nor text runs add no run, but "continue" in a do-while
          // still evaluates MoveNext, so iteration goes on.
          continue;
        }

        bool isBold = inline.IsBold;
        bool isItalic = inline.IsItalic;
        bool isUnderlined = inline.IsUnderlined;
        // Every run starts from a deep copy of the object-level font size, color and family, so
        // bold, italic or underline added to one run never reaches another.
        Dxsc.RunProperties runProperties = (Dxsc.RunProperties)singleRunProps.CloneNode(true);
        if (isBold)
        {
          runProperties.Append(new Dxsc.Bold());
        }
        if (isItalic)
        {
          runProperties.Append(new Dxsc.Italic());
        }
        if (isUnderlined)
        {
          runProperties.Append(new Dxsc.Underline());
        }

        Dxsc.Text excelText = new Dxsc.Text(text);

        if (inline is Br)
        {
          // Without Preserve, the lone newline run could be dropped as insignificant whitespace,
          // merging the lines on either side.
          excelText.Space = SpaceProcessingModeValues.Preserve;
        }

        sharedString.Append(new Dxsc.Run(
          runProperties,
          excelText));

      }
      while (inlineIterator.MoveNext());

      // The item is added only after at least one inline was read; an empty inline list returns
      // earlier, leaving the cell with no value and the counter unchanged.
      m_sharedStringTable.Append(sharedString);

      excelCell.DataType = Dxsc.CellValues.SharedString;
      // The cell value is the zero-based position of the item just appended, so this counter has
      // to move in step with every append to the shared string table.
      excelCellValue = new Dxsc.CellValue() { Text = m_sharedStringTableItemsCount++.ToString() };
      excelCell.Append(excelCellValue);
    }

    private Dxsc.RunProperties CreateRunProperties(TextObject textObject)
    {
      return new Dxsc.RunProperties(
                            new Dxsc.FontSize() { Val = (float)textObject.GetValue(StyledElement.FontSizeProperty) },
                            new Dxsc.Color() { Rgb = ExcelStyleSheetHelper.GetExcelColor((System.Drawing.Color)textObject.GetValue(StyledElement.ForeColorProperty)) },
                            new Dxsc.RunFont() { Val = (string)textObject.GetValue(StyledElement.FontFamilyProperty) });
    }

    private String GetExcelCellReference(Dxsc.Cell cell)
    {
      return cell.GetAttribute("r", "").Value;
    }

    /// <summary>
    /// Transform twips to EMUs
    /// </summary>
    /// <param name="twips">The length in twips.</param>
    /// <returns>The length in EMUs.</returns>
    private static long TwipsToEMUs(int twips)
    {
      // One twip is 1/1440 inch and one EMU is 1/914400 inch, so each twip is 635 EMUs; 100 twips
      // gives 63500 EMUs.
      return twips * 635L;
    }

    private Stream GetBinaryDataStream(string base64String)
    {
      return new MemoryStream(System.Convert.FromBase64String(base64String));
    }

    #endregion Implementation
  }
}
