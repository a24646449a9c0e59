/*
 * Renders a laid-out report into an .xlsx workbook in two passes per subreport. The measure calls
 * (StartMeasureSubreport, MeasureSection, MeasureSkip) only record row and column boundaries in a
 * VirtualExcelSheet keyed by subreport index. The write calls then reuse that sheet to map twip
 * coordinates onto Excel rows, columns and merged ranges. StartSubreport creates the package on
 * its first call and otherwise finalizes the previous worksheet, then streams the new worksheet
 * through an OpenXmlWriter up to an open SheetData element. Rows are cached per section and
 * flushed in ascending order, while merges, hyperlinks, page breaks and drawings are collected and
 * written after SheetData; Close must come last to apply styles, finalize the last sheet and save
 * the package.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using A = DocumentFormat.OpenXml.Drawing;

namespace dalraRa.ReportingCore
{
  class WriterToExcel2007 : ReportingCoreBase.LayoutWriter
  {
    /// <summary>
    /// Format for relationship ids, filled both by the general counter and by the image counter;
    /// for example 3 gives "rId3".
    /// </summary>
    const string RelationshipIdFormat = "rId{0}";

    ReportingCoreBase.ChartRenderer chartRenderer;

    /// <summary>
    /// Filled by StartMeasureSubreport and read by StartSubreport; SortedList.Add throws on a
    /// repeated subreport index, so Close clears it before another run.
    /// </summary>
    SortedList<int, VirtualExcelSheet> m_virtualWorksheets = new SortedList<int, VirtualExcelSheet>();
    SpreadsheetDocument m_excelDoc;
    WorkbookPart m_workbookPart;
    
    ReportingCoreBase.PageSetup m_pageSetup;  
    WorksheetPart m_worksheetPart;    
    /// <summary>
    /// Created on the first accepted page break of a sheet and reset by InitNewSheet, so a sheet
    /// without breaks writes no RowBreaks element.
    /// </summary>
    RowBreaks m_rowBreaks = null;
    /// <summary>
    /// Number of breaks in m_rowBreaks for the current sheet; it caps StartNewPage and becomes
    /// ManualBreakCount when the sheet is finalized.
    /// </summary>
    uint m_pageBreaksCount;
    /// <summary>
    /// Created by CreateDrawingsPart on the first image of a sheet; while null, no Drawing element
    /// is written for the sheet.
    /// </summary>
    DrawingsPart m_drawingsPart;
    /// <summary>
    /// Created on the first hyperlink of a sheet; while null, no Hyperlinks element is written.
    /// </summary>
    Hyperlinks m_hyperlinks;
    Sheets m_sheets;

    /// <summary>
    /// Current vertical position of report
    /// </summary>
    int m_totalReportY;

    /// <summary>
    /// Boundaries of the subreport being measured or written; every coordinate-to-cell lookup goes
    /// through it.
    /// </summary>
    VirtualExcelSheet m_virtualWorksheet;
    /// <summary>
    /// Excel fuses cells that intersect the area specified by ranges
    /// </summary>
    MergeCells m_mergeCells;
    SharedStringTable m_sharedStringTable;
    /// <summary>
    /// Zero-based index for the next shared string; WriteTextObject uses its value before the
    /// increment as the cell value, so it has to follow the order in which items are appended to
    /// m_sharedStringTable.
    /// </summary>
    int m_sharedStringTableItemsCount;
    /// <summary>
    /// Rows touched by the section being written, keyed by zero-based row index; they are held back
    /// because cells arrive out of row order while SheetData must receive rows in ascending order.
    /// </summary>
    Dictionary<int, Row> m_rowIndexToRowForCurrentSection = new Dictionary<int, Row>(200);
    ExcelStyleSheetHelper m_styleHelper;
    
    Stream m_output;
    /// <summary>
    /// Index to identify unique image objects in excel output file
    /// </summary>
    uint m_imageObjectId;
    /// <summary>
    /// Counter for image relationship ids inside a drawings part; InitNewSheet does not reset it,
    /// so ids keep growing across sheets.
    /// </summary>
    uint m_imageSourceId;
    /// <summary>
    /// Sheet ids and sheet names start at 1; InitNewSheet takes the value and then increments it.
    /// </summary>
    uint m_curSheetID = 1;
    /// <summary>
    /// Shared by workbook parts, worksheet parts, drawings parts and hyperlink relationships, so
    /// ids stay distinct within each part.
    /// </summary>
    int m_curRelationshipID = 1;
    /// <summary>
    /// Maps an image source to the relationship id of its image part; it is rebuilt with each
    /// drawings part because cached ids point at image parts of the previous sheet's drawings part.
    /// </summary>
    Cache<ReportingCoreBase.FileSource, string> m_imageSourceCache;
    /// <summary>
    /// Streams the current worksheet XML; it is created in WriteWorksheetUptoSheetData and closed
    /// in FinalizeWorksheetPart, and SheetData stays open in between.
    /// </summary>
    DocumentFormat.OpenXml.OpenXmlWriter m_saxWriterOfCurSheet;

    /// <summary>
    /// Write this dictionary to border attribute of table cells when writing to excel.
    /// This is needed to make borders actually visible on the Excel sheet
    /// </summary>
    Dictionary<string, ReportingCoreBase.Thick> m_cell2Border = new Dictionary<string, ReportingCoreBase.Thick>();

    public WriterToExcel2007()
    {
      // AddImageSource is handed to the cache as the way to add image sources it does not yet
      // hold.
      m_imageSourceCache = new Cache<ReportingCoreBase.FileSource, string>(AddImageSource);
      m_firstSubreport = true;
    }

    /// <summary>
    /// It is necessary to call this method after document creation has finished.
    /// </summary>
    public override void Close()
    {
      // Styles collected while writing are put into the stylesheet before Dispose saves the
      // package.
      m_styleHelper.ApplyStyles();

      if (m_worksheetPart != null)
      {
        //it's necessary to finalize last added worksheet separately,
        //since there's no call to StartNewSheet after last sheet was written
        FinalizeWorksheetPart(m_worksheetPart);
      }

      // Disposing the SpreadsheetDocument saves its parts to m_output, so it has to come before
      // closing the stream.
      m_excelDoc.Dispose();
      m_excelDoc = null;

      m_output.Close();

      //reset state of this
      m_firstSubreport = true;
      // Emptying the list lets StartMeasureSubreport add the same subreport indices again for the
      // next report.
      m_virtualWorksheets.Clear();
    }

    /// <summary>
    /// Measurement pass for one section. It records row boundaries for the top line, the table
    /// rows, the end of the space after the table and the end of the bottom line, then advances
    /// m_totalReportY by the section height. WriteSection later steps through the same y positions,
    /// so both must stay in step.
    /// </summary>
    public override void MeasureSection(ReportingCoreBase.Section section)
    {
      if (section == null)
        return;

      // Running y of the section's parts in twips, starting at the section top.
      int sectionBottomBorderY = m_totalReportY;
      
      if (section.TopLine)
      {
        //Bottom border of my predecessor in the flow of sections
        m_virtualWorksheet.AddRowBoundary(m_totalReportY);
        sectionBottomBorderY += section.TopLineThickness;
      }

      ReportingCoreBase.Table table = section.Table;
      WriteTable(table, 0, sectionBottomBorderY, true);

      sectionBottomBorderY += CalculateTableHeight(table);

      int spaceAfter = CalculateSpaceAfter(section);
      // Gaps of one twip or less get no row boundary of their own.
      if (spaceAfter > 1)
      {
        m_virtualWorksheet.AddRowBoundary(sectionBottomBorderY + spaceAfter);
        sectionBottomBorderY += spaceAfter;
      }

      if (section.BottomLine)
      {
        m_virtualWorksheet.AddRowBoundary(sectionBottomBorderY + section.BottomLineThickness);
      }

      // The report position advances by the declared section height, not by the sum of the parts
      // measured above.
      m_totalReportY += section.Height;
    }

    /// <summary>
    /// A skip records only its start boundary; its end is the boundary of whatever follows it.
    /// </summary>
    public override void MeasureSkip(int height)
    {
      if (height <= 0)
        return;

      m_virtualWorksheet.AddRowBoundary(m_totalReportY);
      m_totalReportY += height;
    }

    /// <summary>
    /// Starts the measurement pass of a subreport with an empty VirtualExcelSheet; an index that
    /// was already added throws from SortedList.Add.
    /// </summary>
    public override void StartMeasureSubreport(ReportingCoreBase.PageSetup pageSetup, int subreportIndex)
    {
      m_virtualWorksheet = new VirtualExcelSheet();
      m_virtualWorksheets.Add(subreportIndex, m_virtualWorksheet);      

      m_totalReportY = 0;
    }

    /// <summary>
    /// Creates the cached row at the skip's position so it gets its measured height, and merges it
    /// across the full sheet width so the gap shows as one empty band.
    /// </summary>
    public override void WriteSkip(int height)
    {
      if (height <= 0)
        return;

      int rowIdx;
      GetExcelRow(m_totalReportY, out rowIdx);

      int rowBoundaryIndex = m_virtualWorksheet.GetRowIndex(m_totalReportY);
      MergeFullRow(rowBoundaryIndex);

      m_totalReportY += height;
    }

    bool m_firstSubreport = true;

    /// <summary>
    /// Begins writing a subreport as a new worksheet. The subreport must have been measured first,
    /// otherwise the lookup in m_virtualWorksheets throws KeyNotFoundException.
    /// </summary>
    public override void StartSubreport(ReportingCoreBase.PageSetup pageSetup, int subreportIndex)
    {
      if (m_firstSubreport)
      {
        //new excel file
        m_output = OpenOutput();

        // The package is written into the stream returned by OpenOutput and saved when Close
        // disposes it.
        m_excelDoc = SpreadsheetDocument.Create(m_output, SpreadsheetDocumentType.Workbook);

        m_workbookPart = m_excelDoc.AddWorkbookPart();

        // Styles and shared strings are created once per workbook and used by all sheets.
        WorkbookStylesPart workbookStylesPart1 = m_workbookPart.AddNewPart<WorkbookStylesPart>(CreateNewRelationshipID());
        GenerateWorkbookStylesPartContent(workbookStylesPart1);

        //add shared string table to workbook
        SharedStringTablePart sharedStringTablePart = m_workbookPart.AddNewPart<SharedStringTablePart>(CreateNewRelationshipID());
        GenerateSharedStringTablePart1Content(sharedStringTablePart);

        // The Sheets element is kept so InitNewSheet can append one Sheet per subreport.
        m_sheets = GenerateWorkbookPartContent(m_workbookPart);

        chartRenderer = new ReportingCoreBase.ChartRenderer();
        chartRenderer.Format = Data.ChartImageFormat;
        chartRenderer.Dpi = Data.ChartImageDpi;

        m_firstSubreport = false;
      }
      else
      {
        // The previous sheet's XML is completed and its writer closed before a new sheet begins;
        // the last sheet is completed in Close instead.
        FinalizeWorksheetPart(m_worksheetPart);
      }

      m_virtualWorksheet = m_virtualWorksheets[subreportIndex];
      // Boundaries must be final before InitNewSheet and the column definitions written in
      // WriteWorksheetUptoSheetData read them.
      m_virtualWorksheet.CalculateBoundaries();

      m_pageSetup = pageSetup;
      m_worksheetPart = InitNewSheet(string.Format("Sheet{0}", m_curSheetID)); //increments m_curSheetID
      WriteWorksheetUptoSheetData();
    }

    /// <summary>
    /// Adds a manual row break at the current row so printing starts a new page there.
    /// </summary>
    public override void StartNewPage()
    {
      //excel supports arbitrarily many row breaks, but each additional row break 
      //increases the size of resulting file. Limit the number of page breaks by an arbitrary number
      if (m_pageBreaksCount >= 1022)
      {
        return;
      }

      // Zero-based index of the row at the current report position; it is used directly as the
      // break's Id.
      int rowIdx = m_virtualWorksheet.GetRowIndex(m_totalReportY);
      if (rowIdx > 1)
      {
        if (m_rowBreaks == null)
        {
          m_rowBreaks = new RowBreaks();
        }
        //Excel doesn't start new page if page break refers to 1st or 2nd row
        Break rowBreak = new Break() { Id = (uint)rowIdx, Max = 16383U, ManualPageBreak = true };
        m_rowBreaks.Append(rowBreak);

        m_pageBreaksCount++;
      }
    }

    /// <summary>
    /// Writing pass for a section. It flushes the rows of the previous section, places floating
    /// images, writes the top line, the table cells, the bottom line and the pending border cells,
    /// and then advances m_totalReportY. Its y steps match MeasureSection, so each lookup hits a
    /// recorded boundary.
    /// </summary>
    public override void WriteSection(ReportingCoreBase.Section section, IBAReportingCancelTrackerManaged cancelTracker = null)
    {
      if (section == null)
        return;

      // Rows of the previous section are final at this point, so they are streamed into SheetData
      // before this section starts adding rows.
      WriteCachedRowsOfLastSection();
      // Floating images are placed relative to the section top, not to a table cell.
      WriteFloatingImages(section);

      int sectionBottomBorderY = m_totalReportY;

      if (section.TopLine)
      {
        WriteLine(sectionBottomBorderY, section.TopLineColor);
        sectionBottomBorderY += section.TopLineThickness;
      }

      ReportingCoreBase.Table table = section.Table;
      WriteTable(table, 0, sectionBottomBorderY, false, cancelTracker);

      sectionBottomBorderY += CalculateTableHeight(table);
      
      int spaceAfter = CalculateSpaceAfter(section);
      if (spaceAfter > 1)
      {
        int rowIdx;
        // Only makes sure a row with its measured height exists for the space after the table.
        GetExcelRow(sectionBottomBorderY, out rowIdx);

        sectionBottomBorderY += spaceAfter;
      }

      if (section.BottomLine)
      {
        WriteLine(sectionBottomBorderY, section.BottomLineColor);
        sectionBottomBorderY += section.BottomLineThickness;
      }

      // Must run before the next WriteSection flushes the cached rows, because it inserts cells
      // into those Row objects.
      WriteBorders();

      m_totalReportY += section.Height;
    }

    /// <summary>
    /// Adds a worksheet part and its Sheet entry under a fresh relationship id, and resets every
    /// per-sheet collector so merges, links, breaks and drawings do not carry over from the
    /// previous sheet.
    /// </summary>
    private WorksheetPart InitNewSheet(string sheetName)
    {
      string sheetRelId = CreateNewRelationshipID();
      WorksheetPart newWorksheetPart = m_workbookPart.AddNewPart<WorksheetPart>(sheetRelId);

      //create sheet and insert in in Excel document
      Sheet sheet = new Sheet() { Name = sheetName, SheetId = m_curSheetID++, Id = sheetRelId };
      m_sheets.Append(sheet);

      //mergeCells is written to xml document after sheetdata is written. 
      m_mergeCells = new MergeCells();
      m_hyperlinks = null;
      m_rowBreaks = null;
      m_drawingsPart = null;

      m_totalReportY = 0;
      m_pageBreaksCount = 0;

      return newWorksheetPart;
    }

    /// <summary>
    /// Draws a horizontal line as the row at y merged across the full sheet width, with one cell at
    /// the start of the range styled with the line color. Example: if GetRowRange gives "A5:H5",
    /// cell A5 carries the style.
    /// </summary>
    private void WriteLine(int y, System.Drawing.Color color)
    {
      int rowIdx;
      Row excelRow = GetExcelRow(y, out rowIdx);
      
      int rowBoundaryIndex = m_virtualWorksheet.GetRowIndex(y);
      string rangeReference = m_virtualWorksheet.GetRowRange(rowBoundaryIndex);

      MergeCell mergeCell = new MergeCell() { Reference = rangeReference };
      m_mergeCells.Append(mergeCell);
      
      string colRef = rangeReference.Split(':')[0];

      DocumentFormat.OpenXml.Spreadsheet.Cell cell = new Cell()
      {
        CellReference = colRef
      };
      m_styleHelper.SetCellStyle(cell, color);

      excelRow.Append(cell);
    }

    private void WriteFloatingImages(ReportingCoreBase.Section section)
    {
      var floatingImages = section.Objects.OfType<ReportingCoreBase.ImageObject>();      
      foreach (ReportingCoreBase.ImageObject img in floatingImages)
      {
        // No table cell is passed, so the image keeps its own size and gets no vertical alignment.
        WriteImageObject(img, img.Left, m_totalReportY + img.Top, null, true);
      }
    }

    /// <summary>
    /// Merges the row at the given index across the sheet's full column range; no cell is added to
    /// the row here.
    /// </summary>
    private void MergeFullRow(int rowIdx)
    {
      string rangeReference = m_virtualWorksheet.GetRowRange(rowIdx);

      MergeCell mergeCell = new MergeCell() { Reference = rangeReference };
      m_mergeCells.Append(mergeCell);
    }

    /// <summary>
    /// Table height in twips including its top offset; Top 40 with rows of 300 and 250 gives 590,
    /// and a missing table counts as 0.
    /// </summary>
    private int CalculateTableHeight(ReportingCoreBase.Table table)
    {
      if (table == null)
        return 0;

      int height = table.Top;

      foreach (ReportingCoreBase.TableRow row in table.Rows)
      {
        height += row.Height;
      }

      return height;
    }

    private int CalculateSpaceAfter(ReportingCoreBase.Section section)
    {
      int spaceAfter = section.Height;
      if (section.TopLine)
      {
        spaceAfter -= section.TopLineThickness;
      }

      if (section.Table != null)
      {
        spaceAfter -= section.Table.Top;
        foreach (ReportingCoreBase.TableRow row in section.Table.Rows)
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

    /// <summary>
    /// Walks a table row by row and column by column in twips, starting at tableX plus Left and at
    /// tableY. In the measure pass it records column boundaries, the table top, each row top and
    /// every cell's extent; in the write pass it stores borders and writes each cell. Subtables
    /// recurse with the cell's position as their origin, so nested cells land on the same sheet
    /// grid.
    /// </summary>
    private void WriteTable(ReportingCoreBase.Table table, int tableX, int tableY, 
      bool measurement, IBAReportingCancelTrackerManaged cancelTracker = null)
    {
      if (table == null)
        return;

      if (measurement)
      {
        m_virtualWorksheet.AddTableColumnsBoundaries(table, tableX);
        m_virtualWorksheet.AddRowBoundary(tableY);
      }

      int y = tableY;
      if (table.Top > 0)
      {
        // The gap above the table becomes one empty row merged across the full width.
        if (!measurement)
        {
          //Write empty cells and merge them
          int rowIdx;
          GetExcelRow(y, out rowIdx);
          MergeFullRow(m_virtualWorksheet.GetRowIndex(y));
        }

        y += table.Top;
        if (measurement)
          m_virtualWorksheet.AddRowBoundary(y);
      }

      int columnCount = table.ColumnCount;
      int rowCount = table.RowCount;

      for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
      {
        if (measurement)
          m_virtualWorksheet.AddRowBoundary(y);

        int x = tableX + table.Left;

        // Cancellation is checked once per table row.
        if (cancelTracker != null)
          cancelTracker.CheckCancelAndThrow();

        for (int columnIdx = 0; columnIdx < columnCount; columnIdx++)
        {
          ReportingCoreBase.TableCell tableCell = table[columnIdx, rowIdx];

          // Cells covered by a merge are skipped, but x still advances so the next cell starts in
          // the right column.
          if (table.GetMergeState(columnIdx, rowIdx) == ReportingCoreBase.MergeState.MergedTo)
          {
            x += table.Columns[columnIdx].Width;
            continue;
          }

          //Store borders of table cell
          bool isFirstCell;
          // Borders are stored before WriteCell runs, so WriteCell can pick up the entry stored
          // under its own cell reference.
          if (!measurement)
          {
            string estimatedMergedCellRange = m_virtualWorksheet.GetExcelCellRange(x, y, tableCell.Size, 
              out string _, out isFirstCell);
            if (isFirstCell && HasBorder(tableCell))
              StoreBorders(tableCell, estimatedMergedCellRange);
          }

          //write table cell content
          if (tableCell.Content is ReportingCoreBase.SubtableObject)
          {
            ReportingCoreBase.Table subtable = (tableCell.Content as ReportingCoreBase.SubtableObject).Subtable;
            WriteTable(subtable, x, y, measurement);
          }
          else if (measurement)
          {
            m_virtualWorksheet.AddCellBoundaries(x, y, tableCell.Size);
          }
          else
          {
            WriteCell(tableCell, x, y);
          }

          x += table.Columns[columnIdx].Width;

        }//columns


        y += table.Rows[rowIdx].Height;

      }

    }

    /// <summary>
    /// Writes one table cell at its twip position. A merge is registered only when
    /// GetExcelCellRange reports isFirstCell. A pending border entry for this cell reference is
    /// unioned into the table cell's border and removed, so WriteBorders does not emit a second
    /// cell for it. A text object with exactly one inline and no hyperlinks is written directly as
    /// a string or number value; all other content goes through WriteCellContent.
    /// </summary>
    private void WriteCell(ReportingCoreBase.TableCell tableCell, int colX, int rowY)
    {
      bool isFirstCell;
      string colRef;
      string rangeReference = m_virtualWorksheet.GetExcelCellRange(colX, rowY, tableCell.Size, out colRef, out isFirstCell);

      MergeCell mergeCell = null;
      if (isFirstCell)
      {
        //need to create mergeCell element for each cell
        mergeCell = new MergeCell() { Reference = rangeReference };
        m_mergeCells.Append(mergeCell);
      }

      Cell excelCell = new Cell()
      {
        CellReference = colRef
      };

      // The cell joins the cached row of its y position, which is created with the measured height
      // if it is missing.
      Row excelRow = GetExcelRow(rowY, out int _);
      excelRow.Append(excelCell);

      //set borders
      if(m_cell2Border.TryGetValue(colRef, out ReportingCoreBase.Thick border))
      {
        tableCell.Border = ReportingCoreBase.Thick.Union(tableCell.Border, border);
        m_cell2Border.Remove(colRef);
      }

      ReportingCoreBase.Content content = tableCell.Content;
      if (content is ReportingCoreBase.TextObject)
      {
        var textObj = (ReportingCoreBase.TextObject)content;
        var iterator = new ReportingCoreBase.InlineFlatIterator(textObj.Inlines);
        IEnumerator<ReportingCoreBase.TextInline> inlineEnumerator = iterator.GetEnumerator();
        // Text carrying a hyperlink has to take the shared-string path in WriteTextObject, which
        // adds the link.
        if(inlineEnumerator.MoveNext() && iterator.HypelinkUrls.Count == 0)
        {
          var firstInline = inlineEnumerator.Current;
          if(!inlineEnumerator.MoveNext())
          {
            //Since only one inline is available, textObject is pure text
            if(firstInline is ReportingCoreBase.TextRun)
            {            
              m_styleHelper.SetCellStyle(excelCell, tableCell);

              // A single text run becomes a plain string value with the cell style, avoiding
              // per-run formatting in the shared string table.
              CellValue txt = new CellValue((firstInline as ReportingCoreBase.TextRun).Text);
              excelCell.DataType = CellValues.String;              
              excelCell.Append(txt);
              return;
            }
            else if(firstInline is ReportingCoreBase.NumericRun)
            {
              ReportingCoreBase.NumericRun number = (ReportingCoreBase.NumericRun)firstInline;
              m_styleHelper.SetCellStyle(excelCell, tableCell, number.Format);

              // Invariant culture writes a period as decimal separator, so 1234.5 is stored as
              // "1234.5"; the displayed format comes from number.Format through the cell style.
              CellValue val = new CellValue(Convert.ToString(number.Value, CultureInfo.InvariantCulture));
              excelCell.DataType = CellValues.Number;
              excelCell.Append(val);
            }
            return;
          }//end only one inline
        } //if simple text object
      } //if text object

      m_styleHelper.SetCellStyle(excelCell, tableCell);
      WriteCellContent(content, excelCell, tableCell, colX, rowY);
    }

    /// <summary>
    /// Emits style-only cells for the border entries left after WriteCell took its own, which are
    /// cells inside merged ranges that no table cell writes. Each is inserted before the first
    /// existing cell in its row whose reference sorts after it, keeping the row's cells in column
    /// order.
    /// </summary>
    private void WriteBorders()
    {
      foreach(var entry in m_cell2Border)
      {
        DocumentFormat.OpenXml.Spreadsheet.Cell cell = new Cell
        {
          CellReference = entry.Key
        };
        ReportingCoreBase.Thick border = entry.Value;
        m_styleHelper.SetCellStyle(cell, border);

        //insert cell in proper position
        int rowBoundaryIndex = m_virtualWorksheet.GetExcelCellRowBoundary(entry.Key);
        Row excelRow = GetExcelRow(rowBoundaryIndex, out int _);

        bool wasInserted = false;
        foreach(OpenXmlElement childElement in excelRow)
        {
          if(childElement is Cell && VirtualExcelSheet.CompareCellReferences(GetExcelCellReference(childElement as Cell), entry.Key) > 0)
          {
            excelRow.InsertBefore(cell, childElement);
            wasInserted = true;
            break;
          }
        }
        if (!wasInserted)
          excelRow.Append(cell);
      }
      // Entries belong to the current section; clearing keeps them from being written again with
      // the next one.
      m_cell2Border.Clear();
    }

    /// <summary>
    /// A border counts when any side has a positive thickness.
    /// </summary>
    private bool HasBorder(ReportingCoreBase.TableCell tableCell)
    {
      return tableCell.Border.Left > 0 || tableCell.Border.Right > 0 ||
             tableCell.Border.Top > 0 || tableCell.Border.Bottom > 0;
    }

    /// <summary>
    /// Spreads the table cell's border over the edge cells of its merged range so the border shows
    /// along the whole merged area. Left and right sides go to every row of the first and last
    /// column, top and bottom to every column of the first and last row, and an existing entry is
    /// unioned with the new side. Example: B2:C3 with left and top borders gives B2 left and top,
    /// B3 left and C2 top.
    /// </summary>
    private void StoreBorders(ReportingCoreBase.TableCell tableCell, string rangeReference)
    {
      string[] refs = rangeReference.Split(':');
      // A single-cell range needs no extra entries because the cell's own style carries its
      // border.
      if (refs.Length <= 1)
        return;

      // Splits each end of the range into its column letters and row number.
      VirtualExcelSheet.ParceCellReference(refs[0], out string fromColRef, out int fromRowNum);
      VirtualExcelSheet.ParceCellReference(refs[1], out string toColRef, out int toRowNum);

      // Left border
      if (tableCell.Border.Left > 0)
      {
        ReportingCoreBase.Thick border = new ReportingCoreBase.Thick
        {
          Left = tableCell.Border.Left,
          Bottom = 0,
          Right = 0,
          Top = 0
        };
        for (int rowNum = fromRowNum; rowNum <= toRowNum; rowNum++)
        {
          string excelRef = $"{fromColRef}{rowNum}";
          if (m_cell2Border.TryGetValue(excelRef, out ReportingCoreBase.Thick cellBorder))
            m_cell2Border[excelRef] = ReportingCoreBase.Thick.Union(border, cellBorder);
          else
            m_cell2Border[excelRef] = border;
        }
      }

      // Right border
      if (tableCell.Border.Right > 0)
      {
        ReportingCoreBase.Thick border = new ReportingCoreBase.Thick
        {
          Left = 0,
          Bottom = 0,
          Right = tableCell.Border.Right,
          Top = 0
        };
        for (int rowNum = fromRowNum; rowNum <= toRowNum; rowNum++)
        {
          string excelRef = $"{toColRef}{rowNum}";
          if (m_cell2Border.TryGetValue(excelRef, out ReportingCoreBase.Thick cellBorder))
            m_cell2Border[excelRef] = ReportingCoreBase.Thick.Union(border, cellBorder);
          else
            m_cell2Border[excelRef] = border;
        }
      }

      // Top border
      if (tableCell.Border.Top > 0)
      {
        ReportingCoreBase.Thick border = new ReportingCoreBase.Thick
        {
          Left = 0,
          Bottom = 0,
          Right = 0,
          Top = tableCell.Border.Top
        };
        // The column after the last one is the loop's end marker, so the last column is included
        // while stepping through column letters.
        string colRefAfterLastColRef = VirtualExcelSheet.GetNextExcelColumnID(toColRef);
        for (string curColRef = fromColRef; curColRef != colRefAfterLastColRef; curColRef = VirtualExcelSheet.GetNextExcelColumnID(curColRef))
        {
          string excelRef = $"{curColRef}{fromRowNum}";
          if (m_cell2Border.TryGetValue(excelRef, out ReportingCoreBase.Thick cellBorder))
            m_cell2Border[excelRef] = ReportingCoreBase.Thick.Union(border, cellBorder);
          else
            m_cell2Border[excelRef] = border;
        }
      }

      // Bottom border
      if (tableCell.Border.Bottom > 0)
      {
        ReportingCoreBase.Thick border = new ReportingCoreBase.Thick
        {
          Left = 0,
          Bottom = tableCell.Border.Bottom,
          Right = 0,
          Top = 0
        };
        string colRefAfterLastColRef = VirtualExcelSheet.GetNextExcelColumnID(toColRef);
        for (string curColRef = fromColRef; curColRef != colRefAfterLastColRef; curColRef = VirtualExcelSheet.GetNextExcelColumnID(curColRef))
        {
          string excelRef = $"{curColRef}{toRowNum}";
          if (m_cell2Border.TryGetValue(excelRef, out ReportingCoreBase.Thick cellBorder))
            m_cell2Border[excelRef] = ReportingCoreBase.Thick.Union(border, cellBorder);
          else
            m_cell2Border[excelRef] = border;
        }
      }
    }

    /// <summary>
    /// Dispatches cell content that needs more than a plain value: rich or linked text goes to the
    /// shared string table, and images and rendered charts become drawings anchored at the cell.
    /// Other content types leave only the styled cell.
    /// </summary>
    private void WriteCellContent(ReportingCoreBase.Content content, Cell excelCell, ReportingCoreBase.TableCell tableCell, int colX, int rowY)
    {
      if (content is ReportingCoreBase.TextObject)
      {
        WriteTextObject(excelCell, (ReportingCoreBase.TextObject)content);
      }
      else if (content is ReportingCoreBase.ImageObject)
      {
        WriteImageObject((ReportingCoreBase.ImageObject)content, colX, rowY, tableCell, true);
      }
      else if (content is ReportingCoreBase.ChartObject)
      {
        ReportingCoreBase.ImageObject imgFromChart = chartRenderer.RenderChart((ReportingCoreBase.ChartObject)content);
        // Chart images bypass the cache, so each rendered chart gets its own image part.
        WriteImageObject(imgFromChart, colX, rowY, tableCell, false);
      }
    }

    /// <summary>
    /// Anchors an image at a cell plus offset derived from its twip position, converts its size to
    /// EMUs and adds it to the sheet's drawings part. The image part id comes from a PNG conversion
    /// for map layout and SVG sources, or from the source cache or a fresh part for other files.
    /// </summary>
    private void WriteImageObject(ReportingCoreBase.ImageObject imageObject, int x, int y, ReportingCoreBase.TableCell tableCell, bool useCache)
    {
      if (m_drawingsPart == null)
      {
        CreateDrawingsPart();
      }

      ReportingCoreBase.FileSource imgSource = imageObject.Source;

      //Find position and effective size of image
      m_virtualWorksheet.GetColumnIndex(x, out int colIdx, out int colOffset);
      // Both lookups give the zero-based index of the cell containing the point and the offset in
      // twips from that cell's start.
      m_virtualWorksheet.GetRowIndex(y, out int rowIdx, out int rowOffset);

      int widthOfImg = imageObject.Width;
      int heightOfImg = imageObject.Height;

      //If size is not set explicitly, use the cell size and align image vertically in the cell
      if(tableCell != null)
      {
        if(widthOfImg <= 0)
        {
          widthOfImg = tableCell.Size.Width;
        }

        if(heightOfImg <= 0)
        {
          heightOfImg = tableCell.Size.Height;
        }

        // Vertical alignment is applied only when the image starts on a column boundary. Example:
        // cell height 600, image height 200 and Middle give a row offset of 300 - 100 = 200 twips;
        // Bottom gives 400.
        if (colOffset == 0)
        {
          switch (tableCell.VAlign)
          {
            case ReportingCoreBase.VerticalAlignment.Top:
              rowOffset = 0;
              break;
            case ReportingCoreBase.VerticalAlignment.Middle:
              rowOffset = tableCell.Size.Height / 2 - heightOfImg / 2;
              break;
            case ReportingCoreBase.VerticalAlignment.Bottom:
              rowOffset = tableCell.Size.Height - heightOfImg;
              break;
          }
        }

      }

      string imagePartId = string.Empty;
      string ext = Path.GetExtension(imgSource.FileName);
      // Map layouts are converted on every use and not cached.
      if (ext.Equals(".json", StringComparison.InvariantCultureIgnoreCase))
      {
        //An image object with a map layout file as its source
        //Converts the map layout to png
        imagePartId = AddMapOrSvgSource(imageObject);
      }
      else if (ext.Equals(".svg", StringComparison.InvariantCultureIgnoreCase))
      {
        // Each SVG source is converted once; later uses reuse its image part id.
        if (!m_imageSourceCache.TryGetValue(imgSource, out imagePartId))
        {
          //Convert SVG into PNG image
          imagePartId = AddMapOrSvgSource(imageObject);
          m_imageSourceCache.Add(imgSource, imagePartId);
        }
      }
      else
      {
        // With useCache the id is looked up in the source cache instead of adding a fresh image
        // part.
        imagePartId = useCache == false ?
          AddImageSource(imgSource) : m_imageSourceCache[imgSource];
      }

      //Create image element and add to page
      OneCellAnchor imgForWorksheet=
        new OneCellAnchor( 
            //Marks the starting position: column&row in terms of cell index, X&Y in terms pixels
            //beginning of new cell in terms of pixels        
          new DocumentFormat.OpenXml.Drawing.Spreadsheet.FromMarker( new ColumnId(colIdx.ToString()), new ColumnOffset(TwipsToEMUs(colOffset).ToString()),
                          new RowId(rowIdx.ToString()), new RowOffset(TwipsToEMUs(rowOffset).ToString())),
        
          //Extent if an actual size of an image
          new Extent() { Cx = TwipsToEMUs(widthOfImg), Cy = TwipsToEMUs(heightOfImg) },

            //Contains picture data, like source and presentation style
            new DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture
            (
              new NonVisualPictureProperties 
              (
                //Non-visual props of the image, including common props like name and descr
                new NonVisualDrawingProperties() { Id = ++m_imageObjectId, Name = imageObject.Name, Description = imgSource.FileName }, 
                new NonVisualPictureDrawingProperties((new A.PictureLocks { NoChangeAspect = true }))
              ),
              
              //Image resizing properties
              new BlipFill
              (    
                new A.Blip() { Embed = imagePartId, CompressionState = A.BlipCompressionValues.Print },
                new A.Stretch( new A.FillRectangle())
              ),
              
              //Specifies how the current image is positioned and sized within a particular two-dimensional frame           
              new ShapeProperties
              (
                new A.PresetGeometry( new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }
              ) { BlackWhiteMode = A.BlackWhiteModeValues.Auto }
             ),
             
           new ClientData());  //additional optional data that belongs to an element
      
      // The anchor pins the image's top-left corner to a cell plus offset and gives its size as an
      // Extent in EMUs, so it does not resize with the cells; its drawing id is pre-incremented,
      // starting at 1.
      m_drawingsPart.WorksheetDrawing.Append(imgForWorksheet);
    }
    
    /// <summary>
    /// Converts the source to a temporary PNG, embeds it and deletes the file; an empty result path
    /// throws before any part is added.
    /// </summary>
    private string AddMapOrSvgSource(ReportingCoreBase.ImageObject imageObject)
    {
      string pngFile = ConvertMapOrSvgToPng(imageObject);
      string imagePartId;
      if (!string.IsNullOrEmpty(pngFile))
      {
        imagePartId = AddPngFile(pngFile);
      }
      else
        throw new Exception(string.Format("Cannot create PNG from {0}",imageObject.Source.FileName));

      File.Delete(pngFile);

      return imagePartId;
    }

    /// <summary>
    /// Embeds a PNG read from a file path as a new image part of the current drawings part and
    /// returns its relationship id.
    /// </summary>
    private string AddPngFile(string pngFileName)
    {
      string imageRelationshipId = string.Format(RelationshipIdFormat, ++m_imageSourceId);
      ImagePart imagePart = m_drawingsPart.AddNewPart<ImagePart>("image/png", imageRelationshipId);
      using (Stream fileStream = File.OpenRead(pngFileName))
      {
        imagePart.FeedData(fileStream);
      }
      return imageRelationshipId;
    }
    /// <summary>
    /// Embeds an image read through the source's directory, declared as image/png, and returns the
    /// new relationship id; it needs m_drawingsPart, which WriteImageObject creates first.
    /// </summary>
    private string AddImageSource(ReportingCoreBase.FileSource source)
    {
      string imgRelativePath = source.FileName;
      string imageRelationshipId = string.Format(RelationshipIdFormat, ++m_imageSourceId);
      ImagePart imagePart = m_drawingsPart.AddNewPart<ImagePart>("image/png", imageRelationshipId);
      using (Stream fileStream = source.Directory.OpenRead(imgRelativePath))
      {
        imagePart.FeedData(fileStream);
      }
      return imageRelationshipId;
    }  

    /// <summary>
    /// Adds the sheet's drawings part with an empty WorksheetDrawing that declares the xdr and a
    /// prefixes, and starts a new source cache because image ids belong to this drawings part.
    /// </summary>
    private void CreateDrawingsPart()
    {
      //Container of floating images
      WorksheetDrawing worksheetDrawing = new WorksheetDrawing();
      worksheetDrawing.AddNamespaceDeclaration("xdr", "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing");      
      worksheetDrawing.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main"); //neccessary namespace that is used by other namespaces      
      
      m_drawingsPart = m_worksheetPart.AddNewPart<DrawingsPart>(CreateNewRelationshipID());
      m_imageSourceCache = new Cache<ReportingCoreBase.FileSource, string>(AddImageSource);

      m_drawingsPart.WorksheetDrawing = worksheetDrawing;
    }

    /// <summary>
    /// Builds the workbook element once and returns its Sheets child, which keeps receiving sheets
    /// after the workbook is attached to the part.
    /// </summary>
    private Sheets GenerateWorkbookPartContent(WorkbookPart workbookPart)
    {
      //Create workbook that is used to create new worksheets and store file information
      Workbook workbook = new Workbook();
      workbook.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
      FileVersion fileVersion = new FileVersion() { ApplicationName = "xl", LastEdited = "4", LowestEdited = "4", BuildVersion = "4506" };
      WorkbookProperties workbookProperties = new WorkbookProperties() { DefaultThemeVersion = 124226U };

      //Workbook view that stores the position, size, color and font state of the host application window.
      BookViews bookViews = new BookViews();
      WorkbookView workbookView = new WorkbookView() { XWindow = 0, YWindow = 90, WindowWidth = 28755U, WindowHeight = 12585U };
      bookViews.Append(workbookView);

      //Stores the set of sheets that belong to this workbook
      Sheets sheets = new Sheets();
      CalculationProperties calculationProperties = new CalculationProperties() { CalculationId = 125725U };

      //try to insert everything in the right order
      workbook.Append(fileVersion);
      workbook.Append(workbookProperties);
      workbook.Append(bookViews);
      workbook.Append(sheets);
      workbook.Append(calculationProperties);
      
      workbookPart.Workbook = workbook;

      return sheets;
    }

    /// <summary>
    /// Opens the worksheet root with the r prefix declared, since Hyperlink and Drawing elements
    /// later use r:id, then writes sheet views, default row height and column widths and leaves
    /// SheetData open for rows. These elements precede SheetData as the worksheet schema requires.
    /// </summary>
    private void WriteWorksheetUptoSheetData()
    {
      m_saxWriterOfCurSheet = DocumentFormat.OpenXml.OpenXmlWriter.Create(m_worksheetPart);
      
      Worksheet worksheet = new Worksheet();
      
      OpenXmlAttribute attribute = new OpenXmlAttribute("xmlns", "r", null, "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
      m_saxWriterOfCurSheet.WriteStartElement(worksheet, new OpenXmlAttribute[] { attribute });

      //sheet views are used to change view attributes of this particular worksheet
      SheetViews sheetViews = new SheetViews();
      //Tab of first worksheet is default selected; multiple tabs can be selected
      SheetView sheetView = new SheetView() { TabSelected = m_sheets.ChildElements.Count == 1, WorkbookViewId = (UInt32)(0) } ;
      sheetViews.Append(sheetView);

      //sheet format properties specifies a set of sheet formatting attributes defaults for the current worksheet
      SheetFormatProperties sheetFormatProperties = new SheetFormatProperties() { DefaultRowHeight = 15D };
      // Column widths come from the boundaries of the current virtual sheet.
      Columns excelColumns = m_virtualWorksheet.CreateExcelColumns();

      //Write to document
      WriteElement(sheetViews);
      WriteElement(sheetFormatProperties);
      WriteElement(excelColumns);

      //Start of sheet data
      m_saxWriterOfCurSheet.WriteStartElement(new SheetData());
    }

    /// <summary>
    /// Streams the cached rows in ascending row index and empties the cache; rows written here can
    /// no longer be changed.
    /// </summary>
    private void WriteCachedRowsOfLastSection()
    {
      foreach (Row row in CashedRowsOfLastSectionInSortedOrder)
        m_saxWriterOfCurSheet.WriteElement(row);

      m_rowIndexToRowForCurrentSection.Clear();
    }

    /// <summary>
    /// Yields the cached rows sorted by zero-based index, since Dictionary enumeration order is not
    /// guaranteed.
    /// </summary>
    private IEnumerable<Row> CashedRowsOfLastSectionInSortedOrder
    {
      get
      {
        int[] rowIdxs = m_rowIndexToRowForCurrentSection.Keys.ToArray();
        Array.Sort(rowIdxs);
        foreach (int rowIdx in rowIdxs)
          yield return m_rowIndexToRowForCurrentSection[rowIdx];
      }
    }

    /// <summary>
    /// Flushes the remaining rows, closes SheetData and writes the trailing elements in the order
    /// the worksheet schema requires: mergeCells, hyperlinks, pageMargins, pageSetup, rowBreaks,
    /// drawing; then it closes the worksheet root.
    /// </summary>
    private void WriteWorksheetContentAfterSheetData()
    {
      WriteCachedRowsOfLastSection();
      
      //SheetData must be the last child element or Open XML error will be encountered
      m_saxWriterOfCurSheet.WriteEndElement();

      //All other child elements
      ReportingCoreBase.Thick margins = m_pageSetup.Margin;
      // Margins are in twips, 1440 per inch, while Excel page margins are in inches; with integer
      // margin values the division keeps whole hundredths, so 1000 twips gives 69 and then 0.69.
      PageMargins excelPageMargins = new PageMargins()
      {
        Left = (margins.Left * 100 / 1440) / 100.0,
        Right = (margins.Right * 100 / 1440) / 100.0 ,
        Top = (margins.Top * 100 / 1440) / 100.0 ,
        Bottom = (margins.Bottom * 100 / 1440) / 100.0,
        Header = 0,
        Footer = 0
      };

      PageSetup pageSetup = new PageSetup() { FitToHeight = 0U, Orientation = OrientationValues.Portrait, HorizontalDpi = 300U };

      //Merged cells fuse two or more Cell types together to create one large cell which takes up the size of all the other        
      if (m_mergeCells.ChildElements.Any())
      {
        WriteElement(m_mergeCells);        
      }

      if (m_hyperlinks != null)
      {
        WriteElement(m_hyperlinks);
      }

      //Margins                         
      WriteElement(excelPageMargins);

      //Specification for page margins and printed page size
      WriteElement(pageSetup);

      if (m_rowBreaks != null)
      {
        // The count is set only here, once all breaks of the sheet are known.
        m_rowBreaks.ManualBreakCount = m_pageBreaksCount;
        WriteElement(m_rowBreaks);
      }

      //floating images should be the last in the list of child elements; DrawingPart must reference a valid relationship id
      if (m_drawingsPart != null)
      {
        // The Drawing element refers to the drawings part through its relationship id within the
        // worksheet part.
        WriteElement(new Drawing() { Id = m_worksheetPart.GetIdOfPart(m_drawingsPart) });
      }

      m_saxWriterOfCurSheet.WriteEndElement();
    }

    /// <summary>
    /// Writes an element through the sheet writer: a composite element as start tag, each child
    /// recursively, end tag, and a leaf element in one call. Nothing is written when no sheet
    /// writer exists, and a null element throws ArgumentException.
    /// </summary>
    private void WriteElement(OpenXmlElement element)
    {
      if(m_saxWriterOfCurSheet == null)
        return;
      
      if (element == null)
        throw new System.ArgumentException("Unitialized argument 'element' was passed", "element");

      if (element is OpenXmlCompositeElement)
      {
        m_saxWriterOfCurSheet.WriteStartElement(element);

        foreach (OpenXmlElement childElement in (OpenXmlCompositeElement)element)
          WriteElement(childElement);

        m_saxWriterOfCurSheet.WriteEndElement();        
      }
      else
        m_saxWriterOfCurSheet.WriteElement(element);
    }
    
    /// <summary>
    /// Writes a start tag for compElem, then the given children in place of compElem's own, then
    /// the end tag.
    /// </summary>
    private void WriteCompositeElement<TCompositeElement, TChildElement>(TCompositeElement compElem, IEnumerable<TChildElement> children)
      where TCompositeElement : OpenXmlCompositeElement
      where TChildElement : OpenXmlElement
    {
      if (m_saxWriterOfCurSheet == null)
        return;
      
      if (compElem == null)
        throw new System.ArgumentException("Unitialized argument 'compElem' was passed", "compElem");

      if (children == null)
        throw new System.ArgumentException("Unitialized argument 'children' was passed", "children");
      m_saxWriterOfCurSheet.WriteStartElement(compElem);

      foreach (TChildElement childElem in children)
      {
        OpenXmlElement childElemAsElement = (OpenXmlElement)childElem;
        WriteElement(childElemAsElement);
      }

      m_saxWriterOfCurSheet.WriteEndElement();
    }

    /// <summary>
    /// Completes the current sheet's XML and closes its writer; this has to happen once per sheet
    /// before the package is disposed.
    /// </summary>
    private void FinalizeWorksheetPart(WorksheetPart worksheetPart)
    {
      WriteWorksheetContentAfterSheetData();
      if (m_saxWriterOfCurSheet != null)
      {
        m_saxWriterOfCurSheet.Close();
      }
    }
        
    /// <summary>
    /// Creates the empty stylesheet; ExcelStyleSheetHelper fills it during writing and applies it
    /// in Close.
    /// </summary>
    private void GenerateWorkbookStylesPartContent(WorkbookStylesPart workbookStylesPart1)
    {
      Stylesheet stylesheet = new Stylesheet();
      m_styleHelper = new ExcelStyleSheetHelper(stylesheet);
      
      workbookStylesPart1.Stylesheet = stylesheet;
    }

    /// <summary>
    /// Creates the shared string table and resets its index counter to 0.
    /// </summary>
    private void GenerateSharedStringTablePart1Content(SharedStringTablePart sharedStringTablePart1)
    {
      m_sharedStringTable = new SharedStringTable();
      m_sharedStringTableItemsCount = 0;
      sharedStringTablePart1.SharedStringTable = m_sharedStringTable;
    }
    
    private string CreateNewRelationshipID()
    {
      //there's no check for existing ids.
      return string.Format(RelationshipIdFormat, m_curRelationshipID++);
    }

    /// <summary>
    /// Excel rows are 1-based and heights are in points of 20 twips each, so a 300-twip row at
    /// index 4 becomes row 5 with height 15; CustomHeight keeps Excel from auto-fitting it.
    /// </summary>
    private Row CreateNewRow(int rowIdx)
    {
      double rowHeight = (m_virtualWorksheet.GetRowHeight(rowIdx) / 20.0);

      Row excelRow = new Row { RowIndex = (uint)(rowIdx + 1), Height = rowHeight, CustomHeight = true };
      return excelRow;
    }

    /// <summary>
    /// Maps a y coordinate in twips to a zero-based row index and returns the cached Row for it,
    /// creating it on first use within the current section.
    /// </summary>
    private Row GetExcelRow(int m_curSectionY, out int rowIdx)
    {
      rowIdx = m_virtualWorksheet.GetRowIndex(m_curSectionY);
        
      Row excelRow = null;
      if (!m_rowIndexToRowForCurrentSection.TryGetValue(rowIdx, out excelRow))
      {
        excelRow = CreateNewRow(rowIdx);
        m_rowIndexToRowForCurrentSection.Add(rowIdx, excelRow);
      }

      return excelRow;
    }

    /// <summary>
    /// Writes text as a rich shared string with one Run per text run, line break or formatted
    /// number, each carrying the object's font, size and color plus the inline's bold, italic and
    /// underline. The cell gets the zero-based index of the appended item. An object without
    /// inlines returns early and leaves the cell without a value, and only the first hyperlink URL
    /// is linked, to the whole cell.
    /// </summary>
    private void WriteTextObject(Cell excelCell, ReportingCoreBase.TextObject textObject)
    {
      var iterator = new ReportingCoreBase.InlineFlatIterator(textObject.Inlines);
      System.Collections.Generic.IEnumerator<ReportingCoreBase.TextInline> enumerator = iterator.GetEnumerator();
      if (!enumerator.MoveNext())
        return;

      // Add Text to text part
      SharedStringItem item = new SharedStringItem();
      RunProperties runProperties = CreateRunProperties(textObject);

      // checking for hyperlinks
      if (iterator.HypelinkUrls.Count > 0)
      {
        string url = iterator.HypelinkUrls.Peek();
        if (!string.IsNullOrWhiteSpace(url))
        {
          string relationshipId = CreateNewRelationshipID();
          m_worksheetPart.AddHyperlinkRelationship(new Uri(FixURL(url)), true, relationshipId);
          if (m_hyperlinks == null)
            m_hyperlinks = new Hyperlinks();
          string cellReference = GetExcelCellReference(excelCell);
          Hyperlink hyperlink = new Hyperlink()
          {
            Reference = cellReference,
            Id = relationshipId,
          };
          m_hyperlinks.Append(hyperlink);
        }
      }

      do
      {
        string runText;
        var inline = enumerator.Current;

        // Inlines of other types are skipped; continue inside a do-while jumps to the MoveNext
        // condition.
        if (inline is ReportingCoreBase.Br)
          runText = "\n";
        else if (inline is ReportingCoreBase.TextRun)
          runText = (inline as ReportingCoreBase.TextRun).Text;
        else if (inline is ReportingCoreBase.NumericRun)
        {
          // A rich string holds only text, so the number is turned into its display text here.
          runText = DynamicContentResolver.FormatNumber(inline as ReportingCoreBase.NumericRun, null);
        }
        else
          continue;

        bool isInlineBold = inline.IsBold;
        bool isInlineItalic = inline.IsItalic;
        bool isInlineUnderlined = inline.IsUnderlined;

        //append a clone of runProperties since append cannot be called twice for the same object
        var currentRunProperties = (RunProperties)runProperties.CloneNode(true);
        if (isInlineBold)
          currentRunProperties.Append(new Bold());
        if (isInlineItalic)
          currentRunProperties.Append(new Italic());
        if (isInlineUnderlined)
          currentRunProperties.Append(new Underline());

        var txt = new Text(runText) { Space = SpaceProcessingModeValues.Preserve };
        item.Append(new Run(currentRunProperties, txt));
      }
      while (enumerator.MoveNext());

      // The item's position in the table equals m_sharedStringTableItemsCount before the increment
      // below.
      m_sharedStringTable.Append(item);

      excelCell.DataType = CellValues.SharedString;

      CellValue cellValue = new CellValue() {
        Text = m_sharedStringTableItemsCount++.ToString()
      };

      excelCell.Append(cellValue);
    }

    /// <summary>
    /// Builds run properties from the text object's font size, fore color and font family; unboxing
    /// needs the exact stored type, so the font size is taken out as float before widening to
    /// double.
    /// </summary>
    private RunProperties CreateRunProperties(ReportingCoreBase.TextObject textObject)
    {
      //Use runproperties to control font style at character level
      //note: significally increases document size! It's better to apply cell style and use pure text in cells
      RunProperties runProperties = new RunProperties(
        new FontSize() { Val = (double)(float)textObject.GetValue(ReportingCoreBase.StyledElement.FontSizeProperty) },
        new Color()
        {
          Rgb = ExcelStyleSheetHelper.GetExcelColor((System.Drawing.Color)textObject.GetValue(dalraRa.ReportingCoreBase.StyledElement.ForeColorProperty))
        },
        new DocumentFormat.OpenXml.Spreadsheet.RunFont { Val = (string)textObject.GetValue(dalraRa.ReportingCoreBase.StyledElement.FontFamilyProperty) }
       );
      return runProperties;
    }

    /// <summary>
    /// Reads the r attribute, which holds the cell reference such as "B2".
    /// </summary>
    private string GetExcelCellReference(Cell cell)
    {
      return (cell.GetAttribute("r", string.Empty)).Value;
    }

    /// <summary>
    /// One twip is 635 EMUs (914400 EMUs per inch over 1440 twips); the long cast keeps large
    /// products from overflowing int.
    /// </summary>
    private static long TwipsToEMUs(int twips)
    {
      return (long)twips * 635;
    }

    /// <summary>
    /// Decodes a base64 string into a readable in-memory stream.
    /// </summary>
    private Stream GetBinaryDataStream(string base64String)
    {
      return new MemoryStream(Convert.FromBase64String(base64String));
    }
  }
}
