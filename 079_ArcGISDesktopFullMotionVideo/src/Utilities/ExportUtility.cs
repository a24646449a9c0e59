/*
 * Base for the video export helpers: it holds the source video, a timer shared by subclasses and
 * the current export parameters, which CleanUp stops and clears.
 */
namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class ExportUtility
    {
        protected ExportParams _exportParams;
        protected readonly Video _video;
        protected readonly ExportTimer _exportTimer = new ExportTimer();

        public ExportUtility(Video video)
        {
            _video = video;
        }

        protected virtual void CleanUp()
        {
            _exportTimer.Stop();
            _exportParams = default(ExportParams);
        }
    }
}
