namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// The tag of a link chart's graph and of the GraphML written from it: the chart it belongs to
    /// and the build that wrote it, by which older files are recognised and upgraded on load.
    /// </summary>
    internal sealed class LinkChartDocumentInfo
    {
        public LinkChartDocumentInfo(string linkChartUri, int buildNumber)
        {
            LinkChartUri = linkChartUri;
            BuildNumber = buildNumber;
        }

        public string LinkChartUri { get; }

        public int BuildNumber { get; }
    }
}
