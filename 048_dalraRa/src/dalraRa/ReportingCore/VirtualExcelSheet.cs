using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using DocumentFormat.OpenXml.Spreadsheet;

namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Lays a page of twip positions onto a worksheet grid: every x where something starts or ends
    /// is a column boundary, every such y a row boundary, so each cell of the report covers a block
    /// of whole worksheet cells. Boundaries are added while measuring; CalculateBoundaries fixes
    /// them, and then positions map to rows, columns and references.
    /// </summary>
    internal class VirtualExcelSheet
    {
        /// <summary>
        /// The height of a row below the last boundary, 15 points.
        /// </summary>
        private const int DefaultRowHeight = 300;

        /// <summary>
        /// The width of a column right of the last boundary, about 9 characters.
        /// </summary>
        private const int DefaultColumnWidth = 1080;

        private readonly SortedSet<int> columnBoundaries = new SortedSet<int> { 0 };
        private readonly SortedSet<int> rowBoundaries = new SortedSet<int> { 0 };
        private readonly HashSet<string> returnedRanges = new HashSet<string>();
        private int[] columns = { 0 };
        private int[] rows = { 0 };

        public void AddColumnBoundary(int x)
        {
            columnBoundaries.Add(x);
        }

        public void AddRowBoundary(int y)
        {
            rowBoundaries.Add(y);
        }

        public void AddCellBoundaries(int x, int y, Size size)
        {
            AddColumnBoundary(x);
            AddColumnBoundary(x + size.Width);
            AddRowBoundary(y);
            AddRowBoundary(y + size.Height);
        }

        /// <summary>
        /// Adds the left edge of every column of a table that starts at tableX, and its right edge.
        /// </summary>
        public void AddTableColumnsBoundaries(ReportingCoreBase.Table table, int tableX)
        {
            int x = tableX + table.Left;
            AddColumnBoundary(x);
            foreach (ReportingCoreBase.TableColumn column in table.Columns)
            {
                x += column.Width;
                AddColumnBoundary(x);
            }
        }

        /// <summary>
        /// Fixes the boundaries added so far as the grid.
        /// </summary>
        public void CalculateBoundaries()
        {
            columns = new int[columnBoundaries.Count];
            columnBoundaries.CopyTo(columns);
            rows = new int[rowBoundaries.Count];
            rowBoundaries.CopyTo(rows);
            returnedRanges.Clear();
        }

        /// <summary>
        /// The 0-based row that holds y: the last row starting at or above it.
        /// </summary>
        public int GetRowIndex(int y)
        {
            return IndexOf(rows, y);
        }

        public void GetRowIndex(int y, out int rowIdx, out int rowOffset)
        {
            rowIdx = IndexOf(rows, y);
            rowOffset = y - rows[rowIdx];
        }

        public void GetColumnIndex(int x, out int colIdx, out int colOffset)
        {
            colIdx = IndexOf(columns, x);
            colOffset = x - columns[colIdx];
        }

        private static int IndexOf(int[] boundaries, int position)
        {
            int index = Array.BinarySearch(boundaries, position);
            if (index < 0)
                index = ~index - 1;
            return Math.Max(0, index);
        }

        public int GetRowHeight(int rowIdx)
        {
            return rowIdx + 1 < rows.Length ? rows[rowIdx + 1] - rows[rowIdx] : DefaultRowHeight;
        }

        private int GetColumnWidth(int colIdx)
        {
            return colIdx + 1 < columns.Length ? columns[colIdx + 1] - columns[colIdx] : DefaultColumnWidth;
        }

        /// <summary>
        /// The reference of the cell at a position, e.g. "B3".
        /// </summary>
        public string GetExcelCellReference(int x, int y)
        {
            return GetExcelColumnID(IndexOf(columns, x)) + (IndexOf(rows, y) + 1).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The range of worksheet cells that a report cell at (x, y) of the given size covers, e.g.
        /// "B3:D4", or "B3" for one cell. firstCellReference is its top left cell; isNewMergedRange
        /// is true the first time a range of more than one cell is asked for, when it is to be
        /// merged.
        /// </summary>
        public string GetExcelCellRange(int x, int y, Size size, out string firstCellReference, out bool isNewMergedRange)
        {
            int firstCol = IndexOf(columns, x);
            int firstRow = IndexOf(rows, y);
            int lastCol = Math.Max(firstCol, IndexOf(columns, x + size.Width - 1));
            int lastRow = Math.Max(firstRow, IndexOf(rows, y + size.Height - 1));
            firstCellReference = GetExcelColumnID(firstCol) + (firstRow + 1).ToString(CultureInfo.InvariantCulture);
            if (firstCol == lastCol && firstRow == lastRow)
            {
                isNewMergedRange = false;
                return firstCellReference;
            }
            string range = firstCellReference + ":" + GetExcelColumnID(lastCol) + (lastRow + 1).ToString(CultureInfo.InvariantCulture);
            isNewMergedRange = returnedRanges.Add(range);
            return range;
        }

        /// <summary>
        /// The whole width of a row, e.g. "A5:F5".
        /// </summary>
        public string GetRowRange(int rowIdx)
        {
            string row = (rowIdx + 1).ToString(CultureInfo.InvariantCulture);
            return "A" + row + ":" + GetExcelColumnID(Math.Max(0, columns.Length - 2)) + row;
        }

        /// <summary>
        /// The y where the row of a cell reference starts.
        /// </summary>
        public int GetExcelCellRowBoundary(string cellReference)
        {
            ParceCellReference(cellReference, out string _, out int rowNumber);
            return rows[Math.Min(rows.Length - 1, Math.Max(0, rowNumber - 1))];
        }

        /// <summary>
        /// One column element for each column of the grid, with its width in characters.
        /// </summary>
        public Columns CreateExcelColumns()
        {
            var result = new Columns();
            for (int i = 0; i < Math.Max(1, columns.Length - 1); i++)
            {
                // A character is 7 pixels wide plus 5 pixels of padding; a pixel is 15 twips.
                double pixels = GetColumnWidth(i) / 15.0;
                double width = Math.Max(0, Math.Truncate((pixels - 5) / 7 * 256) / 256);
                result.Append(new Column { Min = (uint)(i + 1), Max = (uint)(i + 1), Width = width, CustomWidth = true });
            }
            return result;
        }

        /// <summary>
        /// The letters of a 0-based column: 0 is "A", 25 "Z", 26 "AA".
        /// </summary>
        public static string GetExcelColumnID(int colIdx)
        {
            var name = new StringBuilder();
            for (int col = colIdx + 1; col > 0; col = (col - 1) / 26)
                name.Insert(0, (char)('A' + (col - 1) % 26));
            return name.ToString();
        }

        /// <summary>
        /// The column after the given one: "A" gives "B", "Z" gives "AA".
        /// </summary>
        public static string GetNextExcelColumnID(string colRef)
        {
            return GetExcelColumnID(GetColumnNumber(colRef));
        }

        /// <summary>
        /// The 1-based number of a column: "A" is 1, "AA" 27.
        /// </summary>
        private static int GetColumnNumber(string colRef)
        {
            int number = 0;
            foreach (char c in colRef)
                number = number * 26 + (char.ToUpperInvariant(c) - 'A' + 1);
            return number;
        }

        /// <summary>
        /// Splits a reference such as "AB12" into its column "AB" and its row 12.
        /// </summary>
        public static void ParceCellReference(string cellReference, out string colRef, out int rowNumber)
        {
            int i = 0;
            while (i < cellReference.Length && char.IsLetter(cellReference[i]))
                i++;
            colRef = cellReference.Substring(0, i);
            rowNumber = int.Parse(cellReference.Substring(i), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Orders references by row, then by column: "B2" comes before "A3" and after "A2".
        /// </summary>
        public static int CompareCellReferences(string a, string b)
        {
            ParceCellReference(a, out string colA, out int rowA);
            ParceCellReference(b, out string colB, out int rowB);
            int byRow = rowA.CompareTo(rowB);
            return byRow != 0 ? byRow : GetColumnNumber(colA).CompareTo(GetColumnNumber(colB));
        }
    }
}
