namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    /// <summary>
    /// Which of a job's properties the properties tab is editing: its basic properties, an extended property
    /// table, a related table's entry, or a new related entry.
    /// </summary>
    internal enum PropertyEditMode { Basic, Extended, Related, AddNewRelated }
}
