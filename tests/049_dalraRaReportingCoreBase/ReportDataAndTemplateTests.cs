using System;
using System.IO;
using System.Linq;
using dalraRa.ReportingCoreBase;
using Xunit;

namespace Tests.dalraRaReportingCoreBase
{
    public class ReportDataAndTemplateTests
    {
        [Fact]
        public void SavedTemplateLoadsAgain()
        {
            string folder = Path.Combine(Path.GetTempPath(), "template_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "report.xml"),
                    "<report version=\"10.1\" pagesize=\"a4\" mainTable=\"stores\">" +
                    "<queries><query name=\"default\" table=\"stores\" max=\"5\"><sort><field name=\"NAME\" order=\"descending\"/></sort></query></queries>" +
                    "<section type=\"Group\" level=\"1\"><table width=\"100\" widths=\"60;40\">" +
                    "<tr height=\"12\"><td colspan=\"2\" align=\"center\"><b>Sales</b> of <d f=\"NAME\" m=\"0.0\"/></td></tr>" +
                    "<tr height=\"12\"><td>A</td><td><currPage/></td></tr></table></section></report>");
                var template = new ReportTemplate();
                template.Load(folder);

                string copy = Path.Combine(folder, "copy");
                template.Save(copy);
                var loaded = new ReportTemplate();
                loaded.Load(copy);

                var section = loaded.Sections.Single();
                Assert.Equal(SectionType.Group, section.Type);
                Assert.Equal(1, section.Level);
                Assert.Equal(new[] { 1200, 800 }, section.Table.Columns.Select(c => c.Width));
                var title = section.Table[0, 0];
                Assert.Equal(2, title.ColumnSpan);
                Assert.Equal(TextAlignment.Center, title.Align);
                var text = (TextObject)title.Content;
                Assert.True(text.Inlines[0].IsBold);
                var field = (FieldObject)((InlineContainer)text.Inlines[2]).Content;
                Assert.Equal("0.0", field.Format);
                Assert.Equal("NAME", field.Field.Name);
                Assert.IsType<PageNumber>(section.Table[1, 1].Content);
                var query = loaded.Queries.Single();
                Assert.Equal(5, query.MaxRowCount);
                Assert.Equal(SortOrder.Descending, query.Sortings.Single().Order);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
