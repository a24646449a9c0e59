using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Scheduling;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs
{
    /// <summary>
    /// The queue of the sharing jobs; it tells when sharing starts and stops (SharingStartStopEvent).
    /// </summary>
    internal class SharingJobScheduler : JobScheduler
    {
        public static SharingJobScheduler Instance { get; } = new SharingJobScheduler();

        private SharingJobScheduler()
        {
        }

        protected override void OnRunningChanged(bool isRunning, bool wasCancelled) =>
            SharingStartStopEvent.Publish(new SharingStartStopEventArgs(isRunning, wasCancelled));
    }
}
