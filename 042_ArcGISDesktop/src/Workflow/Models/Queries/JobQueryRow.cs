namespace ArcGIS.Desktop.Workflow.Models.Queries
{
    /// <summary>
    /// One row of a job query's result: the job's id and the values of the query's fields, in the
    /// order of the result's fields (the grid's columns bind to Values[index]).
    /// </summary>
    public sealed class JobQueryRow
    {
        internal JobQueryRow(string jobID, object[] values)
        {
            JobID = jobID;
            Values = values;
        }

        public string JobID { get; }

        public object[] Values { get; }
    }
}
