/*
 * Renders a one-table report template over a small store data set through ReportingWrapper into
 * CSV, HTML and Excel files, then reads the files back. Each test instance works in its own
 * temporary folder, which Dispose deletes. Create adds each report, attaches the template and the
 * serialized data under their expected file names, then asks the wrapper for the output paths. The
 * remaining tests cover file naming on repeated output, a refused two-report XML run, recovery
 * after a failed table of contents, region deletion, a number formatting edge case and a private
 * assembly resolve handler reached by reflection.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using dalraRa.ReportingCore;
using dalraRa.ReportingCoreBase;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Tests.dalraRa
{
    public class ReportRenderTests : IDisposable
    {
        /// <summary>
        /// A GUID names the folder, and xUnit builds one instance per test, so the output of one
        /// test never collides with another's.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "report_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The template has a header section with two column titles and a details section that
        /// binds the NAME and SALES fields of the stores table, each column 100 wide.
        /// </summary>
        private static readonly byte[] Template = Encoding.UTF8.GetBytes(
            "<report version=\"10.1\" pagesize=\"letter\" mainTable=\"stores\">" +
            "<queries><query name=\"default\" table=\"stores\"/></queries>" +
            "<section type=\"DetailsHeader\"><table width=\"200\" widths=\"100;100\">" +
            "<tr height=\"15\"><td>Store</td><td>Sales</td></tr></table></section>" +
            "<section type=\"Details\"><table width=\"200\" widths=\"100;100\">" +
            "<tr height=\"15\"><td><d f=\"NAME\"/></td><td><d f=\"SALES\"/></td></tr></table></section>" +
            "</report>");

        public ReportRenderTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The data set is written with its schema, so the reader gets the column types: SALES
        /// stays a double, which is why 80.0 comes out as "80" below.
        /// </summary>
        private static byte[] Data()
        {
            var data = new DataSet("data");
            var stores = data.Tables.Add("stores");
            stores.Columns.Add("NAME", typeof(string));
            stores.Columns.Add("SALES", typeof(double));
            stores.Rows.Add("North", 120.5);
            stores.Rows.Add("South", 80.0);
            using var stream = new MemoryStream();
            data.WriteXml(stream, XmlWriteMode.WriteSchema);
            return stream.ToArray();
        }

        /// <summary>
        /// Index i addresses the report just added in this loop; the data file must carry
        /// ReportDataSource.DataFileName for the renderer to find it.
        /// </summary>
        private string[] Create(ReportingWrapper wrapper, string format, int reports = 1)
        {
            for (int i = 0; i < reports; i++)
            {
                wrapper.AddReport();
                wrapper.AddFileAt(i, "report.xml", Template);
                wrapper.AddFileAt(i, ReportDataSource.DataFileName, Data());
            }
            return wrapper.CreateReport(format);
        }

        [Fact]
        public void ReportWithTableIsWrittenToCsvHtmlAndWorkbook()
        {
            var wrapper = new ReportingWrapper(folder, "stores");

            var csv = File.ReadAllLines(Create(wrapper, "csv").Single());
            // Every cell is quoted and followed by a comma, so each line ends with a trailing
            // comma.
            Assert.Equal(new[] { "\"Store\",\"Sales\",", "\"North\",\"120.5\",", "\"South\",\"80\"," }, csv);

            string html = File.ReadAllText(Create(wrapper, "html").Single());
            // Only the order of the texts is checked, not the HTML markup around them.
            Assert.True(html.IndexOf("Store") < html.IndexOf("North") && html.IndexOf("North") < html.IndexOf("South"));

            string book = Create(wrapper, "xlsx").Single();
            // The workbook is named after the table given to the constructor, in the wrapper's
            // folder.
            Assert.Equal(Path.Combine(folder, "stores.xlsx"), book);
            using (var workbook = SpreadsheetDocument.Open(book, false))
            {
                var sheet = workbook.WorkbookPart.WorksheetParts.Single().Worksheet;
                // Cells without a value are skipped, so the list holds just the six filled cells
                // in row order.
                var cells = sheet.Descendants<Cell>().Where(c => c.CellValue != null).Select(c => c.CellValue.Text).ToArray();
                Assert.Equal(new[] { "Store", "Sales", "North", "120.5", "South", "80" }, cells);
            }
        }

        [Fact]
        public void ReportsKeepEarlierFilesAndRefuseStitchingWithoutPages()
        {
            var wrapper = new ReportingWrapper(folder, "stores");
            Create(wrapper, "csv");
            // The first stores.csv is still in the folder, so the second CSV run gets the name
            // stores1.csv.
            Assert.Equal(Path.Combine(folder, "stores1.csv"), Create(wrapper, "csv").Single());

            Assert.Throws<NotSupportedException>(() => Create(wrapper, "xml", 2));
        }

        [Fact]
        public void ReportIsCreatedAfterAFailedReportWithTableOfContents()
        {
            var wrapper = new ReportingWrapper(folder, "stores");
            // A table of contents path to a folder that does not exist makes the next creation
            // throw.
            wrapper.AddTOC(Path.Combine(folder, "missing"));
            Assert.ThrowsAny<Exception>(() => Create(wrapper, "csv"));

            // CreateReport is called again without adding files, and still yields 3 lines (header
            // plus two rows), so the reports added before the failure stay in the wrapper.
            wrapper.AddTOC("");
            Assert.Equal(3, File.ReadAllLines(wrapper.CreateReport("csv").Single()).Length);
        }

        [Fact]
        public void DeletingACellRemovesEveryRegionThatHoldsIt()
        {
            // Both regions cover the cell (1,1), so deleting that one cell leaves the list empty.
            var regions = new global::dalraRa.ReportingCore.Excel.Subtables.Regions();
            regions.AddRegion(new global::dalraRa.ReportingCore.Excel.Subtables.Region(0, 0, 2, 2));
            regions.AddRegion(new global::dalraRa.ReportingCore.Excel.Subtables.Region(1, 1, 3, 3));
            regions.Delete(1, 1);
            Assert.Empty(regions.AllRegions);
        }

        [Fact]
        public void FormatNumberKeepsTextThatOnlyLooksNumeric()
        {
            // The navigator is positioned on an empty td element; FormatNumber must hand back "."
            // unchanged rather than treating it as a number.
            var nav = new System.Xml.XPath.XPathDocument(new StringReader("<td/>")).CreateNavigator();
            nav.MoveToFirstChild();
            Assert.Equal(".", global::HTMLext.Converters.XParser.UParser.FormatNumber(".", nav, false));
        }

        [Fact]
        public void ProxyAssemblyResolveAnswersFromLoadedAssemblies()
        {
            var assembly = typeof(RendererProxy).Assembly;
            // The handler is private and static, so it is fetched by reflection and invoked with a
            // null sender.
            var resolve = assembly.GetType("dalraRa.ReportingCore.RemoteLoader")
                .GetMethod("CurrentDomain_AssemblyResolve", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // A loaded assembly's full name resolves to that same assembly object; an unknown name
            // gives null.
            Assert.Same(assembly, resolve.Invoke(null, new object[] { null, new ResolveEventArgs(assembly.FullName) }));
            Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Missing.Reports, Version=1.0.0.0") }));
        }
    }
}
