using System;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// One parsed row; AndOr is empty for the first row, and Operator uses grid names such as
    /// CONTAINS.
    /// </summary>
    internal class QueryFilterArgs
    {
        public Guid ID { get; set;}
        public string AndOr { get; set; }
        public string Field { get; set;}    // format = TableName.FieldName
        public string Operator { get; set; }
        public string Value { get; set; }  // this is the VALUE - not necessarily the displayed text
    }
}
