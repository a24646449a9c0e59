using System;
using System.Data;
using System.IO;
using System.Linq;
using dalraRa.ReportingCore;
using dalraRa.ReportingCoreBase;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace Tests.dalraRa
{
    public class ReportRenderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "report_" + Guid.NewGuid().ToString("N"));

        public ReportRenderTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "in"));
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            File.WriteAllText(Path.Combine(folder, "in", "report.xml"),
                "<report version=\"10.1\" pagesize=\"letter\" mainTable=\"stores\">" +
                "<queries><query name=\"default\" table=\"stores\"/></queries>" +
                "<section type=\"DetailsHeader\"><table width=\"200\" widths=\"100;100\">" +
                "<tr height=\"15\"><td>Store</td><td>Sales</td></tr></table></section>" +
                "<section type=\"Details\"><table width=\"200\" widths=\"100;100\">" +
                "<tr height=\"15\"><td><d f=\"NAME\"/></td><td><d f=\"SALES\"/></td></tr></table></section>" +
                "</report>");
            var data = new DataSet("data");
            var stores = data.Tables.Add("stores");
            stores.Columns.Add("NAME", typeof(string));
            stores.Columns.Add("SALES", typeof(double));
            stores.Rows.Add("North", 120.5);
            stores.Rows.Add("South", 80.0);
            data.WriteXml(Path.Combine(folder, "in", ReportDataSource.DataFileName), XmlWriteMode.WriteSchema);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ReportWithTableIsWrittenToCsvHtmlAndWorkbook()
        {
            var template = new ReportTemplateInfo { DataDirectory = new FileBasedFileContainer(Path.Combine(folder, "in")) };
            string outDir = Path.Combine(folder, "out");
            foreach (var format in new[] { "csv", "html", "xlsx" })
            {
                Renderer.CreateReport(new[] { template }, new IReportOutput[] { ReportFileOutput.Create(outDir, "stores", format) });
            }

            var csv = File.ReadAllLines(Path.Combine(outDir, "stores.csv"));
            Assert.Equal(new[] { "\"Store\",\"Sales\",", "\"North\",\"120.5\",", "\"South\",\"80\"," }, csv);

            string html = File.ReadAllText(Path.Combine(outDir, "stores.html"));
            Assert.True(html.IndexOf("Store") < html.IndexOf("North") && html.IndexOf("North") < html.IndexOf("South"));

            using (var workbook = SpreadsheetDocument.Open(Path.Combine(outDir, "stores.xlsx"), false))
            {
                var sheet = workbook.WorkbookPart.WorksheetParts.Single().Worksheet;
                var cells = sheet.Descendants<Cell>().Where(c => c.CellValue != null).Select(c => c.CellValue.Text).ToArray();
                Assert.Equal(new[] { "Store", "Sales", "North", "120.5", "South", "80" }, cells);
            }
        }

        [Fact]
        public void SeveralTemplatesAreRefusedForAFormatWithoutPages()
        {
            var template = new ReportTemplateInfo { DataDirectory = new FileBasedFileContainer(Path.Combine(folder, "in")) };
            var output = ReportFileOutput.Create(Path.Combine(folder, "out"), "stores", "xml");
            Assert.Throws<NotSupportedException>(() => Renderer.CreateReport(new[] { template, template }, new IReportOutput[] { output }));
        }
    }
}
