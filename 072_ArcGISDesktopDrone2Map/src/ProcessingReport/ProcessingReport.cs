/*
 * Holds the report contents passed in at construction; only this class can set them afterward.
 */
namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    public partial class ProcessingReport : ProcessingReportBase
    {
        internal ReportContents ReportContents { get; private set; }
        internal ProcessingReport(ReportContents reportContents) 
        {
            // A null argument is stored as is.
            ReportContents = reportContents;
        }
    }
}
