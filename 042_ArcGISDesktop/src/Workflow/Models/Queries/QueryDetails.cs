namespace ArcGIS.Desktop.Workflow.Models.Queries
{
    /// <summary>
    /// A saved job query: its definition with its id, name, the system's part of the where clause
    /// and whether it was written as SQL.
    /// </summary>
    internal class QueryDetails : Query
    {
        public int QueryID { get; set; }

        public string QueryName { get; set; }

        public string SysWhereClause { get; set; }

        public JTXQueryEditMode EditMode { get; set; }
    }
}
