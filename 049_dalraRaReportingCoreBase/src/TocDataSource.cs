/*
 * Builds a data source holding one table named TOC, with a string title column and an integer page
 * column, registered in Tables under the table's name.
 */
using System;


namespace dalraRa.ReportingCoreBase
{
    public class TocDataSource : ReportDataSource
    {
        public const string TitleColumn = "TITLE";

        public const string PageColumn = "PAGE";

        public TocDataSource()
        {
            this.Table = new ReportDataTable("TOC");
            Table.Columns.AddNew(TitleColumn, DataType.String);
            Table.Columns.AddNew(PageColumn, DataType.Integer);
            Tables.Add(Table.Name, Table);
        }

        public ReportDataTable Table { get; private set; }
    }
}
