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

        /// <summary>
        /// The job's details shown under the row when it is expanded (name, type, creator, priority,
        /// assignee, status, percent complete and the open command), filled when the row is expanded.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> Details { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();
    }
}
