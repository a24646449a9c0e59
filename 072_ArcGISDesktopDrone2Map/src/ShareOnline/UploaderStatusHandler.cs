using ArcGIS.Desktop.Drone2Map.Events;

namespace ShareOnline
{
    /// <summary>
    /// Reports the upload of one file as the processing progress.
    /// </summary>
    internal class UploaderStatusHandler
    {
        public UploaderStatusHandler(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public void OnProgress(long sent, long total)
        {
            if (total > 0)
                DroneProcessingProgressChangedEvent.Publish(100.0 * sent / total);
        }
    }
}
