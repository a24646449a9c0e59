using System;
using System.IO;
using System.Text;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Этот класс реализует абстрактный класс <see cref="LayoutWriter"/> таким образом, чтобы макет выводился
    /// в формат csv. (ONLY outputs the TABLES!)
    /// </summary>
    internal class WriterToCsv : LayoutWriter
    {
        private StreamWriter output;

        /// <summary>
        /// Собирает все составные части отчета.
        /// </summary>
        public override void Close()
        {
            if (output != null)
            {
                output.Close();
            }
        }

        /// <summary>
        /// Вызывается в тот момент, когда необходимо начать новую страницу. Позволяет закончить текущую.
        /// </summary>
        public override void StartNewPage()
        {
        }

        /// <summary>
        /// Вызывается в тот момент, когда необходимо начать вывод очередного подотчета.
        /// </summary>
        /// <param name="pageSetup"></param>
        /// <param name="subreportIndex"></param>
        public override void StartSubreport(PageSetup pageSetup, int subreportIndex)
        {
            // One stream serves all subreports; it is opened lazily on the first.
            if (output == null)
            {
                Stream stream = OpenOutput();
                output = new StreamWriter(stream, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Вывод секции.
        /// </summary>
        /// <param name="section"></param>
        public override void WriteSection(Section section, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            // Handle the table first.
            int sectionHeight = 0;
            Table table = section.Table;
            if (table != null)
            {
                // A positive table Top means content sits above the table, so a blank line
                // separates it.
                sectionHeight += table.Top;
                if (sectionHeight > 0)
                {  // Table title comes in a separate section so we add a new line between sections.
                    output.WriteLine();
                }

                for (int row = 0; row < table.RowCount; row++)
                {
                    if (cancelTracker != null) {
                        cancelTracker.CheckCancelAndThrow();
                    }
                    sectionHeight += table.Rows[row].Height;
                    // Write out the contents (not much is supported here yet)
                    for (int col = 0; col < table.ColumnCount; col++)
                    {
                        // Only text cells are written; merged-over, image and chart cells become
                        // empty quoted fields, and a null Text gives "".
                        if ((table.GetMergeState(col, row) != MergeState.Continued) && table[col, row].Content is TextObject)
                        {
                            // Quotes are doubled per CSV quoting; every field, including the last,
                            // ends with a comma.
                            output.Write("\"" + ((TextObject)table[col, row].Content).Text?.Replace("\"", "\"\"") + "\",");
                        }
                        else
                        {
                            output.Write("\"\",");
                        }
                    }
                    output.WriteLine();
                }
            }

            // Section taller than table offset plus rows means other content, marked with a
            // trailing blank line.
            if (section.Height > sectionHeight)
            {  // If there is anything other than the table on this section we add a trailing line.
                output.WriteLine();
            }
        }

        /// <summary>
        /// Вывод пропуска.
        /// </summary>
        /// <param name="height">Высота пропуска.</param>
        public override void WriteSkip(int height)
        {
        }
    }
}
