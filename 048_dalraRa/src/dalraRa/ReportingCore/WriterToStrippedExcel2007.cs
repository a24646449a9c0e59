/*
 * Writes each report data table, except those named FakeMainTable or images, as a plain worksheet
 * of an .xlsx package built with the Open XML SDK. Write creates the workbook, a stylesheet part
 * and a shared string table part, then for each table adds a named sheet, measures column and row
 * sizes into a VirtualExcelSheet, writes cells and attaches the sheet data to its part. Each sheet
 * holds a row of column names, a row of aliases, an empty row, then one row per data row.
 * InitNewSheet replaces m_sheetData and m_virtualWorksheet per sheet, so MeasureTable, WriteTable
 * and FinalizeWorksheetPart must follow it in that order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using DocumentFormat.OpenXml;
using DocOpenXmlPackaging = DocumentFormat.OpenXml.Packaging;
using DocOpenXmlSpreadsheet = DocumentFormat.OpenXml.Spreadsheet;
using DocCore = dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{

    class WriterToStrippedExcel2007 : dalraRa.ReportingCoreBase.RawDataWriter
    {
        #region Config
        
        private static Color c_colTextColor = Color.Black;
        private const string c_colFontName = "Arial";
        private const int c_colFontSize = 10;
        private const bool c_colBold = true;
        private const bool c_colItalic = false;
        private const bool c_colUnderlined = false;
        private const DocCore.TextAlignment c_colHAlign = DocCore.TextAlignment.Left;
        /// <summary>
        /// Not assigned in this class, so it keeps the enum's default value, as does c_rowVAlign.
        /// </summary>
        private DocCore.VerticalAlignment c_colVAlign;
        
        private static Color c_rowTextColor = Color.Black;
        private const string c_rowFontName = "Arial";
        private const int c_rowFontSize = 10; 
        private const bool c_rowBold = false;
        private const bool c_rowItalic = false;
        private const bool c_rowUnderlined = false;
        private const DocCore.TextAlignment c_rowHAlignStr = DocCore.TextAlignment.Left;
        private const DocCore.TextAlignment c_rowHAlignNum = DocCore.TextAlignment.Right;
        private DocCore.VerticalAlignment c_rowVAlign;
        /// <summary>
        /// Row height in the units given to the virtual sheet; CreateNewRow divides by 20, so 300
        /// becomes a Height of 15.
        /// </summary>
        private const int c_rowDefaultHeight = 300;

        #endregion

        private const string RelationshipIdFormat = "rId{0}";

        /// <summary>
        /// Counter for relationship ids "rId0", "rId1" and so on; it is not reset by Write.
        /// </summary>
        private int m_curRelationshipID = 0;

        private ExcelStyleSheetHelper m_styleHelper = null;

        /// <summary>
        /// Replaced by real indexes in GenerateWorkbookStylesPartContent before any cell is styled.
        /// </summary>
        private uint m_columnCellsStyleIdx = 0xdeadbeef;
        private uint m_tableStringCellsStyleIdx = 0xdeadbeef;
        private uint m_tableNumericCellsStyleIdx = 0xdeadbeef;

        private VirtualExcelSheet m_virtualWorksheet = null;

        private Stream m_output;

        /// <summary>
        /// Index the next shared string gets; it equals the number of items appended, since
        /// WriteText adds one item per call.
        /// </summary>
        private int m_sharedStringTableItemsCount;

        private DocOpenXmlSpreadsheet.SharedStringTable m_sharedStringTable;
        private DocOpenXmlSpreadsheet.SheetData m_sheetData = null;
        private DocOpenXmlPackaging.WorkbookPart m_workbookPart = null;
        private DocOpenXmlSpreadsheet.Sheets m_sheets = null;
        private UInt32 m_curSheetId = 1;

        private int[] m_columnBoundaries;

        /// <summary>
        /// Sheet names already used in this workbook, checked by CreateWorksheetName.
        /// </summary>
        HashSet<string> m_sheetNames = new HashSet<string>();
        
        public override void Write()
        {            
            m_output = OpenOutput();

            DocOpenXmlPackaging.SpreadsheetDocument document = DocOpenXmlPackaging.SpreadsheetDocument.Create(m_output, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook);

            m_workbookPart = document.AddWorkbookPart();

            // The stylesheet part comes first so that m_styleHelper and the style indexes exist
            // before any cell is written.
            DocOpenXmlPackaging.WorkbookStylesPart wbsp = m_workbookPart.AddNewPart<DocOpenXmlPackaging.WorkbookStylesPart>(CreateNewRelationshipID());
            GenerateWorkbookStylesPartContent(wbsp);            

            DocOpenXmlPackaging.SharedStringTablePart shareStringPart = m_workbookPart.AddNewPart<DocOpenXmlPackaging.SharedStringTablePart>(CreateNewRelationshipID());
            GenerateSharedStringTablePart1Content(shareStringPart);

            // Keeps the Sheets element so InitNewSheet can append one entry per table.
            m_sheets = GenerateWorkbookPartContent(m_workbookPart);

            m_curSheetId = 1;

            m_sheetNames.Clear();

            foreach (DocCore.ReportDataTable table in Data.Tables.Values)
            {             
                if ((table.Name == "FakeMainTable") || (table.Name == "images"))
                {
                    continue;
                }

                DocOpenXmlPackaging.WorksheetPart workSheetPart = InitNewSheet(CreateWorksheetName(table.Name));

                // Measuring must come before writing, because WriteTable reads m_columnBoundaries
                // and row positions from the virtual sheet.
                MeasureTable(table);
                WriteTable(table);

                FinalizeWorksheetPart(workSheetPart);                
            }

            // Runs once, after cells on all sheets have had their style indexes set.
            m_styleHelper.ApplyStyles();

            // Disposing the document saves the package into the stream, so it must happen before
            // the stream is closed.
            document.Dispose();
            m_output.Close();
        }

        /// <summary>
        /// Excel limits sheet names to 31 characters. On a clash the name is cut to 28 characters
        /// plus "_" and a counter: two tables named Orders give Orders and Orders_0.
        /// </summary>
        private string CreateWorksheetName(string tableName)
        {
            string result = tableName;
            result = result.Substring(0, Math.Min(31, result.Length));

            if (m_sheetNames.Contains(result))
            {
                int tableNum = 0;
                string resultName = result.Substring(0, Math.Min(28, result.Length)) + "_";
                result = resultName + tableNum.ToString();

                while (m_sheetNames.Contains(result))
                {
                    tableNum++;
                    result = resultName + tableNum.ToString();
                }
            }

            m_sheetNames.Add(result);

            return result;
        }

        private DocOpenXmlPackaging.WorksheetPart InitNewSheet(string sheetName)
        {
            // The same id names the part's relationship and the Sheet's Id, which links the sheet
            // entry to its part.
            string wbsID = CreateNewRelationshipID();
            DocOpenXmlPackaging.WorksheetPart worksheetPart = m_workbookPart.AddNewPart<DocOpenXmlPackaging.WorksheetPart>(wbsID);

            DocOpenXmlSpreadsheet.Sheet sheet = new DocOpenXmlSpreadsheet.Sheet()
            {
                Name = sheetName,
                SheetId = m_curSheetId++,
                Id = wbsID
            };

            m_sheets.Append(sheet);

            // Each sheet starts with empty data and an empty virtual layout.
            m_sheetData = new DocOpenXmlSpreadsheet.SheetData();
            m_virtualWorksheet = new VirtualExcelSheet();

            return worksheetPart;
        }

        /// <summary>
        /// Rows are placed by y position: column names at 0, aliases at 300, an empty row at 600
        /// and data rows from 900 in steps of 300, matching the boundaries MeasureTable records.
        /// </summary>
        private void WriteTable(dalraRa.ReportingCoreBase.ReportDataTable table)
        {
            int curColPos = 0;
            int curRowPos = 0;

            DocOpenXmlSpreadsheet.Row excelRow = CreateNewRow(curRowPos);

            for (int colId = 0; colId < table.Columns.Count; colId++)
            {
                DocCore.ReportDataColumn col = table.Columns[colId];

                curColPos = m_columnBoundaries[colId];

                string cellAddress = m_virtualWorksheet.GetExcelCellReference(curColPos, curRowPos);
                DocOpenXmlSpreadsheet.Cell excelCell = new DocOpenXmlSpreadsheet.Cell() { CellReference = cellAddress };
                excelRow.Append(excelCell);

                WriteText(excelCell, col.Name);
                m_styleHelper.SetCellStyle(excelCell, m_columnCellsStyleIdx);
            }

            curRowPos += c_rowDefaultHeight;
            excelRow = CreateNewRow(curRowPos);

            for (int colId = 0; colId < table.Columns.Count; colId++)
            {
                DocCore.ReportDataColumn col = table.Columns[colId];

                curColPos = m_columnBoundaries[colId];

                string cellAddress = m_virtualWorksheet.GetExcelCellReference(curColPos, curRowPos);
                DocOpenXmlSpreadsheet.Cell excelCell = new DocOpenXmlSpreadsheet.Cell() { CellReference = cellAddress };
                excelRow.Append(excelCell);

                // Falls back to the column name when the alias is null or empty.
                WriteText(excelCell, string.IsNullOrEmpty(col.Alias) ? col.Name : col.Alias);
                m_styleHelper.SetCellStyle(excelCell, m_columnCellsStyleIdx);
            }

            curRowPos += c_rowDefaultHeight;
            // Creates the empty spacer row between the headers and the data.
            excelRow = CreateNewRow(curRowPos);

            curRowPos += c_rowDefaultHeight;

            curColPos = 0;

            for (int rowId = 0; rowId < table.Rows.Count; rowId++)
            {
                DocCore.ReportDataRow row = table.Rows[rowId];

                excelRow = CreateNewRow(curRowPos);

                for (int colId = 0; colId < table.Columns.Count; colId++)
                {
                    DocCore.ReportDataColumn col = table.Columns[colId];

                    curColPos = m_columnBoundaries[colId];

                    string cellAddress = m_virtualWorksheet.GetExcelCellReference(curColPos, curRowPos);
                    DocOpenXmlSpreadsheet.Cell excelCell = new DocOpenXmlSpreadsheet.Cell() { CellReference = cellAddress };
                    excelRow.Append(excelCell);

                    // A null value leaves the cell without a value but still styled; any value
                    // that is not a string, null included, gets the right-aligned style even
                    // though its text is stored as a shared string.
                    object value = row.GetValue(col.Name);
                    if (value != null)
                    {
                        WriteText(excelCell, value.ToString());
                    }

                    if (value is string)
                    {
                        m_styleHelper.SetCellStyle(excelCell, m_tableStringCellsStyleIdx);
                    }
                    else
                    {
                        m_styleHelper.SetCellStyle(excelCell, m_tableNumericCellsStyleIdx);
                    }
                }

                curRowPos += c_rowDefaultHeight;
            }
        }

        /// <summary>
        /// Each call appends a new shared item, duplicates included, and the cell stores that
        /// item's index.
        /// </summary>
        private void WriteText(DocOpenXmlSpreadsheet.Cell excelCell, string text)
        {
            DocOpenXmlSpreadsheet.SharedStringItem sharedStringItem = new DocOpenXmlSpreadsheet.SharedStringItem();
            sharedStringItem.Append(new DocOpenXmlSpreadsheet.Text(text));
            m_sharedStringTable.Append(sharedStringItem);

            excelCell.DataType = DocOpenXmlSpreadsheet.CellValues.SharedString;
            DocOpenXmlSpreadsheet.CellValue excelCellValue = new DocOpenXmlSpreadsheet.CellValue() { Text = m_sharedStringTableItemsCount++.ToString() };
            excelCell.Append(excelCellValue);
        }

        private DocOpenXmlSpreadsheet.Row CreateNewRow(int y)
        {
            int rowIdx = m_virtualWorksheet.GetRowIndex(y);
            // Turns the virtual row height into the row's Height by dividing by 20; for example,
            // 300 gives 15.
            double rowHeight = ((double)m_virtualWorksheet.GetRowHeight(rowIdx)) / 20.0;

            // Open XML row indexes are 1-based, while the virtual sheet's are 0-based.
            DocOpenXmlSpreadsheet.Row row = new DocOpenXmlSpreadsheet.Row() { RowIndex = (uint)rowIdx + 1, Height = rowHeight, CustomHeight = true };
            m_sheetData.Append(row);
            
            return row;
        }

        /// <summary>
        /// Width estimate: at least minVal, at least 200 per character of the alias or the name,
        /// and at least 100 per character of any value's text. For a column named Amount (6 × 200 =
        /// 1200) with a 20-character value, 2000 is returned; with only short values, 1440 is
        /// returned.
        /// </summary>
        private int GetColumnWidthAutoFit(int minVal, DocCore.ReportDataTable table, int colIdx)
        {
            int colWidth = minVal;

            string fieldName = table.Columns[colIdx].Name;
            
            int letterHeaderWidth = 200;
            int aliasLen = table.Columns[colIdx].Alias.Length * letterHeaderWidth;
            if (colWidth < aliasLen)
            {
                colWidth = aliasLen;
            }

            int headerLen = fieldName.Length * letterHeaderWidth;
            if (colWidth < headerLen)
            {
                colWidth = headerLen;
            }

            int letterWidth = 100;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                object val = table.Rows[i].GetValue(fieldName);
                if (val != null)
                {
                    int valLen = val.ToString().Length * letterWidth;
                    if (valLen > colWidth)
                    {
                        colWidth = valLen;
                    }
                }
            }

            return colWidth;
        }

        /// <summary>
        /// Records column count + 1 x boundaries and row count + 4 y boundaries: three header rows,
        /// one per data row and a closing one. These must match the layout WriteTable uses.
        /// </summary>
        private void MeasureTable(dalraRa.ReportingCoreBase.ReportDataTable table)
        {
            int curPos = 0;
            List<int> columnBoundaries = new List<int>();

            for (int colIdx = 0; colIdx < table.Columns.Count; colIdx++)
            {
                m_virtualWorksheet.AddColumnBoundary(curPos);
                columnBoundaries.Add(curPos);
                // 1440 is the minimum width passed to GetColumnWidthAutoFit.
                curPos += GetColumnWidthAutoFit(1440, table, colIdx);
            }
            m_virtualWorksheet.AddColumnBoundary(curPos);

            m_columnBoundaries = columnBoundaries.ToArray();

            int curYPos = 0;
            m_virtualWorksheet.AddRowBoundary(curYPos);
            curYPos += c_rowDefaultHeight;

            m_virtualWorksheet.AddRowBoundary(curYPos);
            curYPos += c_rowDefaultHeight;

            m_virtualWorksheet.AddRowBoundary(curYPos);
            curYPos += c_rowDefaultHeight;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                m_virtualWorksheet.AddRowBoundary(curYPos);
                curYPos += c_rowDefaultHeight;
            }

            m_virtualWorksheet.AddRowBoundary(curYPos);

            //Освежаем информацию о размерах строк и столбцов
            m_virtualWorksheet.CalculateBoundaries();
        }

        private string CreateNewRelationshipID()
        {
            return string.Format(RelationshipIdFormat, m_curRelationshipID++);
        }

        /// <summary>
        /// Child elements are appended in the order the worksheet schema requires (sheet views,
        /// format properties, columns, sheet data); another order would give an invalid file.
        /// </summary>
        private void FinalizeWorksheetPart(DocOpenXmlPackaging.WorksheetPart worksheetPart)
        {
            DocOpenXmlSpreadsheet.Worksheet worksheet1 = new DocOpenXmlSpreadsheet.Worksheet();
            worksheet1.AddNamespaceDeclaration("r", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships");

            DocOpenXmlSpreadsheet.SheetViews sheetViews1 = new DocOpenXmlSpreadsheet.SheetViews();

            // Only the first sheet is marked TabSelected, so the sheets do not open grouped.
            DocOpenXmlSpreadsheet.SheetView sheetView1 = new DocOpenXmlSpreadsheet.SheetView() { TabSelected = m_sheets.ChildElements.Count == 1, WorkbookViewId = (UInt32Value)0U };

            sheetViews1.Append(sheetView1);
            
            DocOpenXmlSpreadsheet.SheetFormatProperties sheetFormatProperties1 = new DocOpenXmlSpreadsheet.SheetFormatProperties() { DefaultRowHeight = 15D };

            // Column widths come from the boundaries measured for this sheet.
            DocOpenXmlSpreadsheet.Columns columns = m_virtualWorksheet.CreateExcelColumns();

            worksheet1.Append(sheetViews1);
            worksheet1.Append(sheetFormatProperties1);
            worksheet1.Append(columns);
            worksheet1.Append(m_sheetData);
            
            worksheetPart.Worksheet = worksheet1;
        }

        /// <summary>
        /// Builds the workbook element with fixed view and calculation settings and returns its
        /// empty Sheets list for later entries.
        /// </summary>
        private DocOpenXmlSpreadsheet.Sheets GenerateWorkbookPartContent(DocOpenXmlPackaging.WorkbookPart workbookPart)
        {
            DocOpenXmlSpreadsheet.Workbook workbook1 = new DocOpenXmlSpreadsheet.Workbook();
            workbook1.AddNamespaceDeclaration("r", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            DocOpenXmlSpreadsheet.FileVersion fileVersion1 = new DocOpenXmlSpreadsheet.FileVersion() { ApplicationName = "xl", LastEdited = "4", LowestEdited = "4", BuildVersion = "4506" };
            DocOpenXmlSpreadsheet.WorkbookProperties workbookProperties1 = new DocOpenXmlSpreadsheet.WorkbookProperties() { DefaultThemeVersion = (UInt32Value)124226U };

            DocOpenXmlSpreadsheet.BookViews bookViews1 = new DocOpenXmlSpreadsheet.BookViews();
            DocOpenXmlSpreadsheet.WorkbookView workbookView1 = new DocOpenXmlSpreadsheet.WorkbookView() { XWindow = 0, YWindow = 90, WindowWidth = (UInt32Value)28755U, WindowHeight = (UInt32Value)12585U };

            bookViews1.Append(workbookView1);

            DocOpenXmlSpreadsheet.Sheets sheets1 = new DocOpenXmlSpreadsheet.Sheets();

            DocOpenXmlSpreadsheet.CalculationProperties calculationProperties1 = new DocOpenXmlSpreadsheet.CalculationProperties() { CalculationId = (UInt32Value)125725U };

            workbook1.Append(fileVersion1);
            workbook1.Append(workbookProperties1);
            workbook1.Append(bookViews1);
            workbook1.Append(sheets1);
            workbook1.Append(calculationProperties1);

            workbookPart.Workbook = workbook1;
            
            return sheets1;
        }


        /// <summary>
        /// Creates three styles: bold left-aligned headers, left-aligned string cells and
        /// right-aligned other cells. All use Arial 10 in black.
        /// </summary>
        private void GenerateWorkbookStylesPartContent(DocOpenXmlPackaging.WorkbookStylesPart workbookStylesPart1)
        {
            DocOpenXmlSpreadsheet.Stylesheet stylesheet1 = new DocOpenXmlSpreadsheet.Stylesheet();

            m_styleHelper = new ExcelStyleSheetHelper(stylesheet1);

            workbookStylesPart1.Stylesheet = stylesheet1;

            m_columnCellsStyleIdx = m_styleHelper.GetStyleIdx(new ExcelStyleSheetHelper.ExcelStyleParameters()
            {
                FontName = c_colFontName,
                FontSize = c_colFontSize,
                TextColor = c_colTextColor,
                IsBold = c_colBold,
                IsItalic = c_colItalic,
                IsUnderlined = c_colUnderlined,
                HAlign = c_colHAlign,
                VAlign = c_colVAlign
            });

            m_tableStringCellsStyleIdx = m_styleHelper.GetStyleIdx(new ExcelStyleSheetHelper.ExcelStyleParameters()
            {
                FontName = c_rowFontName,
                FontSize = c_rowFontSize,
                TextColor = c_rowTextColor,
                IsBold = c_rowBold,
                IsItalic = c_rowItalic,
                IsUnderlined = c_rowUnderlined,
                HAlign = c_rowHAlignStr,
                VAlign = c_rowVAlign
            });

            m_tableNumericCellsStyleIdx = m_styleHelper.GetStyleIdx(new ExcelStyleSheetHelper.ExcelStyleParameters()
            {
                FontName = c_rowFontName,
                FontSize = c_rowFontSize,
                TextColor = c_rowTextColor,
                IsBold = c_rowBold,
                IsItalic = c_rowItalic,
                IsUnderlined = c_rowUnderlined,
                HAlign = c_rowHAlignNum,
                VAlign = c_rowVAlign
            });
        }

        /// <summary>
        /// Resets the counter so that the first shared string gets index 0, matching its position
        /// in the new table.
        /// </summary>
        private void GenerateSharedStringTablePart1Content(DocOpenXmlPackaging.SharedStringTablePart sharedStringTablePart1)
        {
            m_sharedStringTable = new DocOpenXmlSpreadsheet.SharedStringTable();
            m_sharedStringTableItemsCount = 0;

            sharedStringTablePart1.SharedStringTable = m_sharedStringTable;
        }
    }
}
