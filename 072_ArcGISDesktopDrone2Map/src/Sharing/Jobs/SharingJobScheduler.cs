using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Scheduling;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;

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

        /// <summary>
        /// Adds the jobs to the list and, unless jobs are already running, runs the queued ones one
        /// after another on the worker thread; a single job that publishes is then shared (a
        /// composite job shares its own items).
        /// </summary>
        public async Task QueueAsync(IEnumerable<SharingJob> jobs)
        {
            Drone2MapModule.RunOnUIThread(() =>
            {
                foreach (var job in jobs)
                    _jobs.Add(job);
            });
            if (IsRunning)
                return;

            IsRunning = true;
            try
            {
                SharingJob next;
                while ((next = _jobs.OfType<SharingJob>().FirstOrDefault(x => x.JobStatus == JobState.Queued)) != null)
                {
                    var job = next;
                    try
                    {
                        var result = await QueuedTask.Run(() => job.RunAsync(CancellationToken.None)) as PublishServiceResult;
                        if (job is not CompositeSharingJob && result is { IsError: false, WasCancelled: false })
                            await job.ShareAsync(result.ItemId);
                    }
                    catch (Exception e)
                    {
                        // A job that throws fails alone; the jobs queued after it still run.
                        Drone2MapLogger.Error(e, nameof(SharingJobScheduler), nameof(QueueAsync), ServiceContracts.ApplicationLoggerType.Main);
                        job.JobStatus = JobState.Failed;
                    }
                }
            }
            finally
            {
                IsRunning = false;
            }
        }
    }
}
