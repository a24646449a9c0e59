namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// A sort field as the workflow pane offers it in its sort menu: its label, whether it is checked, and whether it
    /// is one of the two direction options (ascending, descending) rather than a field.
    /// </summary>
    public partial class SortField
    {
        public string DisplayName { get; set; }
        public bool IsChecked { get; set; }
        public bool IsDirectionalOption { get; set; }
    }
}
