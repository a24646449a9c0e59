/*
 * Exercises the reporting base model without rendering: an in-memory data source, queries with a
 * key join and a row limit, parsing of field references, a template save and reload round trip,
 * loading of an older template format, triggers with default setters and cell cloning. MakeData
 * builds fresh tables on each call, so no test sees rows or settings left by another. The two
 * template tests write report.xml into a GUID-named temporary folder and delete it in finally.
 */
using System;
using System.IO;
using System.Linq;
using dalraRa.ReportingCoreBase;
using Xunit;

namespace Tests.dalraRaReportingCoreBase
{
    public class ReportDataAndTemplateTests
    {
        /// <summary>
        /// Three stores with IDs 1 to 3, but area rows only for stores 2 and 1, in that order, so
        /// store 3 (East) has no match and the area rows are out of key order.
        /// </summary>
        private static ReportDataSource MakeData()
        {
            var data = new ReportDataSource();
            var stores = new ReportDataTable("stores");
            stores.Columns.AddNew("ID", DataType.Integer);
            stores.Columns.AddNew("NAME", DataType.String);
            var areas = new ReportDataTable("areas");
            areas.Columns.AddNew("STORE", DataType.Integer);
            areas.Columns.AddNew("AREA", DataType.Double);
            foreach (var (id, name) in new[] { (1, "North"), (2, "South"), (3, "East") })
            {
                var row = stores.NewRow();
                row.SetValue("ID", id);
                row.SetValue("NAME", name);
                row.Store();
            }
            foreach (var (store, area) in new[] { (2, 20.5), (1, 10.5) })
            {
                var row = areas.NewRow();
                row.SetValue("STORE", store);
                row.SetValue("AREA", area);
                row.Store();
            }
            // Tables are registered under their own Name, which is the name a query's Table and
            // Joins refer to.
            data.Tables.Add(stores.Name, stores);
            data.Tables.Add(areas.Name, areas);
            return data;
        }

        [Fact]
        public void QueryJoinsRowsByKeyAndStopsAtTheLimit()
        {
            // The join matches stores.ID against areas.STORE.
            var query = new ReportDataQuery { Table = "stores" };
            query.Joins.Add(new DataJoin { Table = "areas" });
            query.Joins[0].Key.Add("ID");
            query.Joins[0].To.Add("STORE");

            var records = MakeData().QueryData(query).ToArray();

            // Records follow the stores order: North (1) gets 10.5, South (2) gets 20.5, and East
            // (3) has no area row and reads null, so unmatched rows are kept.
            Assert.Equal(new object[] { 10.5, 20.5, null }, records.Select(r => r.GetValue(FieldReference.Parse("areas.AREA"))));
            Assert.Equal("East", records[2].GetValue(new FieldReference("NAME")));
            // For the unmatched row the joined column is absent rather than present with a null
            // value.
            Assert.False(records[2].HasColumn(FieldReference.Parse("areas.AREA")));

            // MaxRowCount 2 cuts the three records to two.
            query.MaxRowCount = 2;
            Assert.Equal(2, MakeData().QueryData(query).Count());
        }

        [Fact]
        public void FieldReferencesParseTheirTable()
        {
            // Parse splits at the dot into table and field name; without a dot Table is null,
            // empty text gives an empty reference, and equality ignores case.
            Assert.Equal(new FieldReference("stores", "NAME"), FieldReference.Parse("stores.NAME"));
            Assert.Null(FieldReference.Parse("NAME").Table);
            Assert.True(FieldReference.Parse("").IsEmpty);
            Assert.Equal(FieldReference.Parse("Stores.name"), FieldReference.Parse("stores.NAME"));
        }

        [Fact]
        public void SavedTemplateLoadsAgain()
        {
            string folder = Path.Combine(Path.GetTempPath(), "template_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The template uses a4 paper and a query limited to 5 rows sorted by NAME
                // descending; its table is 100 wide split 60;40, with a centered bold title
                // spanning two columns followed by a field formatted 0.0, and a current page
                // marker in the second row.
                File.WriteAllText(Path.Combine(folder, "report.xml"),
                    "<report version=\"10.1\" pagesize=\"a4\" mainTable=\"stores\">" +
                    "<queries><query name=\"default\" table=\"stores\" max=\"5\"><sort><field name=\"NAME\" order=\"descending\"/></sort></query></queries>" +
                    "<section type=\"Group\" level=\"1\"><table width=\"100\" widths=\"60;40\">" +
                    "<tr height=\"12\"><td colspan=\"2\" align=\"center\"><b>Sales</b> of <d f=\"NAME\" m=\"0.0\"/></td></tr>" +
                    "<tr height=\"12\"><td>A</td><td><currPage/></td></tr></table></section></report>");
                var template = new ReportTemplate();
                template.Load(folder);

                string copy = Path.Combine(folder, "copy");
                // Saving to a subfolder and loading the copy means the asserts check what survived
                // a round trip, not just the first load.
                template.Save(copy);
                var loaded = new ReportTemplate();
                loaded.Load(copy);

                var section = loaded.Sections.Single();
                Assert.Equal(SectionType.Group, section.Type);
                Assert.Equal(1, section.Level);
                // The widths 60 and 40 come back multiplied by 20: 60 × 20 = 1200 and 40 × 20 =
                // 800.
                Assert.Equal(new[] { 1200, 800 }, section.Table.Columns.Select(c => c.Width));
                var title = section.Table[0, 0];
                Assert.Equal(2, title.ColumnSpan);
                Assert.Equal(TextAlignment.Center, title.Align);
                var text = (TextObject)title.Content;
                Assert.True(text.Inlines[0].IsBold);
                // The third inline, after the bold run and the plain " of ", wraps the field in an
                // InlineContainer.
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

        [Fact]
        public void OldTemplateWithoutGroupLoads()
        {
            string folder = Path.Combine(Path.GetTempPath(), "template_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // A version 9.3 template has no queries element and keeps its sort as an attribute
                // on report; loading still yields one query, with that sort and no GroupBy.
                File.WriteAllText(Path.Combine(folder, "report.xml"),
                    "<report version=\"9.3\" mainTable=\"stores\" sort=\"NAME\"><section type=\"Group\" level=\"1\">" +
                    "<table width=\"100\" widths=\"100\"><tr height=\"12\"><td>A</td></tr></table></section></report>");
                var template = new ReportTemplate();
                template.Load(folder);

                var query = template.Queries.Single();
                Assert.Empty(query.GroupBy);
                Assert.Equal("NAME", query.Sortings.Single().Field.Name);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TriggerWithOnlyDefaultSettersAppliesThem()
        {
            // The trigger on NAME has only a default setter, Align = Right, and applying it over
            // the stores records must still set the cell's alignment.
            var trigger = new OneFieldTrigger { Field = new FieldReference("NAME") };
            trigger.AddDefaultSetter(TableCell.AlignProperty, new Setter(TableCell.AlignProperty, TextAlignment.Right));
            var cell = new TableCell { Trigger = trigger };

            var data = MakeData();
            cell.ApplyDynamicSetters(data, data.QueryData(new ReportDataQuery { Table = "stores" }).ToArray());

            Assert.Equal(TextAlignment.Right, cell.Align);
        }

        [Fact]
        public void CellWithFieldBindingIsCloned()
        {
            var cell = new TableCell();
            cell.Bindings.Add(new FieldBinding { Property = TableCell.AlignProperty });

            // The clone must keep the binding's FieldBinding type and hold its own instance, not
            // share the original's.
            var copy = cell.Clone();

            Assert.IsType<FieldBinding>(copy.Bindings.Single());
            Assert.NotSame(cell.Bindings[0], copy.Bindings[0]);
        }
    }
}
