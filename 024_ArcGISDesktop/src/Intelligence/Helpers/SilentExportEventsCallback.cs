/*
 * Implements IExportEventsCallback with callbacks that do nothing, so an export can run without
 * start, completion or frame feedback. It reports that the export is not a map series.
 */
using ArcGIS.Desktop.Internal.Mapping;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal class SilentExportEventsCallback : IExportEventsCallback
    {
        public void OnExportStarted()
        {
        }

        public void OnExportCompleted(int hrCompletion)
        {
        }

        public bool IsMapSeriesExport()
        {
            return false;
        }

        public void OnMapSeriesExport(string fileName, AdvancedExportParams advancedExportParams,
                                      AdvancedMapSeriesParams advancedMapSeriesParams)
        {
        }

        public void OnAnimationExportFrame(double frameIndex)
        {
        }

        /// <summary>
        /// Returns true for every page regardless of pageNum and numPages.
        /// </summary>
        public bool UpdateProgressorStatus(int pageNum, int numPages)
        {
            return true;
        }
    }
}
