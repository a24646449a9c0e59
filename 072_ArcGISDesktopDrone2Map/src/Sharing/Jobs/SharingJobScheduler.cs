using ArcGIS.Desktop.Drone2Map.Scheduling;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs
{
    /// <summary>
    /// The list of the sharing jobs.
    /// </summary>
    internal class SharingJobScheduler : JobScheduler
    {
        public static SharingJobScheduler Instance { get; } = new SharingJobScheduler();

        private SharingJobScheduler()
        {
        }
    }
}
