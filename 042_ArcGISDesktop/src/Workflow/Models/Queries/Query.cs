namespace ArcGIS.Desktop.Workflow.Models.Queries
{
    /// <summary>
    /// A job query's definition as the job service runs it: the fields (comma separated, with
    /// their captions), the tables, the where clause and the order.
    /// </summary>
    internal class Query
    {
        public string FieldNames { get; set; }

        public string FieldDescriptions { get; set; }

        public string Tables { get; set; }

        public string WhereClause { get; set; }

        public string OrderBy { get; set; }
    }
}
