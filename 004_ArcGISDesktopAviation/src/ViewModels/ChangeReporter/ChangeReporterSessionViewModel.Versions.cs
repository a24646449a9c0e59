namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal partial class ChangeReporterSessionViewModel
    {
        /// <summary>The version the changes are compared against (the base version).</summary>
        public string ParentVersion => BaseVersion;

        /// <summary>The version whose changes are reported (the comparison version).</summary>
        public string ChildVersion => ComparisonVersion;
    }
}
