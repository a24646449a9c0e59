using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// The export callback of the report's map images: it shows no progress and never stops an
    /// export (a single export, not a map series).
    /// </summary>
    internal class NullExportCallback : IExportEventsCallback
    {
        public void OnExportStarted()
        {
        }

        public void OnExportCompleted(int hrCompletion)
        {
        }

        public bool IsMapSeriesExport() => false;

        public void OnMapSeriesExport(string fileName, AdvancedExportParams advancedExportParams, AdvancedMapSeriesParams advancedMapSeriesParams)
        {
        }

        public void OnAnimationExportFrame(double frameIndex)
        {
        }

        public bool UpdateProgressorStatus(int pageNum, int numPages) => true;
    }
}
