namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal partial class ChangeReporterPaneViewModel
    {
        /// <summary>The connection of the workspace that holds the changes table.</summary>
        public string WorkspaceConnectionString => _cimworkspaceConnectionString;

        /// <summary>Whether the selected session's comparison (child) version exists.</summary>
        public bool ChildVersionExists => SelectedSession?.ComparisonVersionExists ?? false;
    }
}
