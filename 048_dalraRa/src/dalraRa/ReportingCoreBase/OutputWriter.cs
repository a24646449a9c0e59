/*
 * Defines the base classes for report output writers, plus a writer that prints to the console.
 * OutputWriter keeps the IReportOutput passed to Init, along with the data source and template,
 * and opens the output stream on request. LayoutWriter adds page, section, skip and subreport
 * calls with optional measuring hooks, and RawDataWriter adds a single Write. WriterToConsole
 * prints table cells separated by tabs, waits for a key between pages and at Close, and records
 * font families while measuring.
 */
using System.IO;
using dalraRa.ReportingCore;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCoreBase
{
    internal abstract class OutputWriter
    {
        /// <summary>
        /// Must run before Output or OpenOutput is used, since OpenOutput dereferences the stored
        /// output and would otherwise throw NullReferenceException.
        /// </summary>
        public void Init(IReportOutput output)          => this.output = output;
        public ReportDataSource Data                    { get; set; }
        public ReportTemplate Template                  { get; set; }
        protected IReportOutput Output                  => output;
        protected System.IO.Stream OpenOutput()         => output.CreateOutput();

        private IReportOutput output;
    }

    internal abstract class LayoutWriter : OutputWriter
    {
        public abstract void StartNewPage();
        public abstract void WriteSection(Section section,IBAReportingCancelTrackerManaged cancelTracker = null);
        public abstract void WriteSkip(int height);
        public abstract void StartSubreport(PageSetup pageSetup, int subreportIndex);
        public abstract void Close();

        /// <summary>
        /// The measuring hooks default to doing nothing, so a writer that needs no measuring pass
        /// overrides none of them.
        /// </summary>
        public virtual void MeasureSection(Section section) {}
        public virtual void MeasureSkip(int height) {}
        public virtual void StartMeasureSubreport(PageSetup pageSetup, int subreportIndex) {}

        protected static string FixURL(string url) => url.Contains("://") ? url : ("http://" + url);

        /// <summary>
        /// Renders a .json or .svg source, matched case-insensitively, to a PNG in the temp folder
        /// under a random name. It returns that path on success and an empty string for other
        /// extensions or when conversion fails. The file is not deleted here.
        /// </summary>
        protected string ConvertMapOrSvgToPng(ImageObject imageObject)
        {
            var w = imageObject.Width;
            var h = imageObject.Height;
            var tableCell = imageObject.Parent as TableCell;
            // A size of zero or less falls back to the enclosing table cell, e.g. width 0 in a
            // 3000-wide cell becomes 3000 and is passed on as 150.
            if (w <= 0 && tableCell != null) w = tableCell.Size.Width;
            if (h <= 0 && tableCell != null) h = tableCell.Size.Height;
            var outputFile = Path.Combine(
                System.IO.Path.GetTempPath(),
                Path.GetRandomFileName()) + ".png";
            var ext = Path.GetExtension(imageObject.Source.FileName);
            if (ext.Equals(".json", System.StringComparison.InvariantCultureIgnoreCase))
            {
                if (BeagleExporter.WebJson2Png(
                    System.Text.Encoding.UTF8.GetString(imageObject.Source.Directory.ReadAllBytes(imageObject.Source.FileName)),
                    w / 20, h / 20, outputFile))
                {
                    return outputFile;
                }
            }
            else if (ext.Equals(".svg", System.StringComparison.InvariantCultureIgnoreCase))
            {
                if (BeagleExporter.Svg2Png(
                    System.Text.Encoding.UTF8.GetString(imageObject.Source.Directory.ReadAllBytes(imageObject.Source.FileName)),
                    w / 20, h / 20, outputFile))
                {
                    return outputFile;
                }
            }
            return "";
        }
    }

    internal class WriterToConsole : LayoutWriter
    {
        /// <summary>
        /// Blocks until a key is pressed, so the printed output stays visible.
        /// </summary>
        public override void Close()
        {
            System.Console.WriteLine("\nDone. Press any key to exit...");
            System.Console.ReadKey();
        }

        /// <summary>
        /// Collects each cell's font family into usedFonts, ignoring case differences.
        /// </summary>
        public override void MeasureSection(Section section)
        {
            var table = section.Table;
            if (table == null) return;
            foreach (TableCell cell in table)
            {
                var fontFamily = cell.FontFamily;
                if (!usedFonts.Contains(fontFamily))
                {
                    usedFonts.Add(fontFamily);
                }
            }
        }

        public override void MeasureSkip(int height) {}
        public override void StartMeasureSubreport(PageSetup pageSetup, int subreportIndex) {}
        public override void StartSubreport(PageSetup pageSetup, int subreportIndex) {}

        /// <summary>
        /// The first call only clears the flag, so no separator and pause come before the first
        /// page.
        /// </summary>
        public override void StartNewPage()
        {
            if ( firstPage )
            {
                firstPage = false;
                return;
            }
            WriteSeparator("Next page is reached. Press any key to print the page", '-');
            System.Console.ReadKey();
        }

        public override void WriteSection(Section section, IBAReportingCancelTrackerManaged cancelTracker = null)
        {
            if ( section.TopLine )
            {
                WriteSeparator("", '-');
            }
            WriteTable(section.Table);
            if ( section.BottomLine )
            {
                WriteSeparator("", '-');
            }
        }

        public override void WriteSkip(int height) {}

        /// <summary>
        /// A cell inside a merge prints nothing but still gets its tab, so later columns keep their
        /// positions. Subtable content is printed by recursing.
        /// </summary>
        private void WriteTable(Table table)
        {
            if (table == null)
            {
                return;
            }
            for (var r = 0; r < table.RowCount; ++r)
            {
                for (int c = 0; c < table.ColumnCount; ++c)
                {
                    if(c > 0)
                    {
                        System.Console.Write('\t');
                    }
                    if (table.GetMergeState(c, r) != MergeState.Inside)
                    {
                        var content = table[c, r].Content;
                        if (content is SubtableObject)
                        {
                            WriteTable(((SubtableObject)content).Subtable);
                        }
                        else
                        {
                            System.Console.Write(table[c, r].Content);
                        }
                    }
                }
                System.Console.WriteLine();
            }
        }

        /// <summary>
        /// Centres text in the console width with fill characters. With width 80 and text "abc",
        /// the padded " abc " is 5 long and 37 fill characters go on each side, making 79. One more
        /// character is then appended to reach 80.
        /// </summary>
        private void WriteSeparator(string text, char c)
        {
            var width = System.Console.WindowWidth;
            if(text != "")
            {
                text = (" " + text + " ");
            }
            var sweets = new string(c, (width - text.Length) / 2);
            text = sweets + text + sweets;
            if (text.Length < width)
            {
                text += c;
            }

            System.Console.WriteLine();
            System.Console.WriteLine(text);
            System.Console.WriteLine();
        }

        /// <summary>
        /// Font families recorded by MeasureSection, compared without regard to case.
        /// </summary>
        private System.Collections.Generic.HashSet<string> usedFonts = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Cleared by the first StartNewPage call.
        /// </summary>
        private bool firstPage = true;
    }

    internal abstract class RawDataWriter : OutputWriter
    {
        public abstract void Write();
    }
}
