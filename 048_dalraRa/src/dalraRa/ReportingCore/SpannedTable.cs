/*
 * Tracks where cells land in a table whose cells may span several rows and columns, so a caller
 * adding cells row by row learns each cell's column from Column. Spans larger than one cell are
 * kept as ExMerge ranges, and later positions covered by a range are skipped. AddRow must be
 * called before the first AddElement of each row.
 */
using System.Collections.Generic;
using HTMLext.Converters.Pdf;

namespace dalraRa.ReportingCore
{
    public class SpannedTable
    {
        public int ColCount { get; set; }

        public int Column { get; set; }

        private readonly List<ExMerge> mergeCells = new List<ExMerge>();

        /// <summary>
        /// Starts at -1 so that the first AddRow moves to row 0.
        /// </summary>
        private int curRowId = -1;
        private int curColId;

        public SpannedTable(int colCount)
        {
            ColCount = colCount;
        }

        public void AddRow()
        {
            curRowId++;
            curColId = GetFreeColId(0);
        }

        /// <summary>
        /// Example with ColCount 3: in row 0, AddElement(2, 1) lands in column 0 and records rows
        /// 0–1, column 0; after AddRow, the first free column of row 1 is 1.
        /// </summary>
        public void AddElement(int rowspan, int colspan)
        {
            Column = curColId = GetFreeColId(curColId);
            if (curColId == -1)
            {
                // Raised when every remaining column of the current row is taken by earlier cells
                // or spans.
                throw new System.Exception("All cells are described!");
            }

            if (rowspan > 1 || colspan > 1)
            {
                int rowBeg = curRowId;
                int colBeg = curColId;
                ExMerge merge = new ExMerge() {rowBeg = rowBeg, rowEnd = rowBeg + rowspan - 1, colBeg = colBeg, colEnd = colBeg + colspan - 1};
                mergeCells.Add(merge);
            }

            curColId++;
        }

        private int GetFreeColId(int start)
        {
            for (int i = start; i < ColCount; i++)
            {
                bool b = false;
                foreach (ExMerge merge in mergeCells)
                {
                    if (merge.Includes(curRowId, i))
                    {
                        b = true;
                        break;
                    }
                }
                if (!b)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
