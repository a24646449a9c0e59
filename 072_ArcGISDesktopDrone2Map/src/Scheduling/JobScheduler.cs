using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Scheduling
{
    /// <summary>
    /// A queue of jobs (sharing jobs, batch processing jobs) that runs them one after another on the
    /// worker thread; the jobs stay in the list with their end states. Each kind of job has its own
    /// scheduler (SharingJobScheduler).
    /// </summary>
    internal class JobScheduler : PropertyChangedBase
    {
        private readonly ObservableCollection<Job> _jobs = new ObservableCollection<Job>();
        private CancellationTokenSource _cancellation;
        private bool _isRunning;

        public JobScheduler()
        {
            Jobs = new ReadOnlyObservableCollection<Job>(_jobs);
        }

        public ReadOnlyObservableCollection<Job> Jobs { get; }

        /// <summary>
        /// True while the queue runs.
        /// </summary>
        public bool IsRunning
        {
            get => _isRunning;
            private set => SetProperty(ref _isRunning, value);
        }

        /// <summary>
        /// Queues the job and starts the queue when it is idle; a job made from the same source as one
        /// still queued or running is not queued again (false).
        /// </summary>
        public bool AddJob(Job job)
        {
            if (job == null || _jobs.Any(x => (x.JobStatus == JobState.Queued || x.JobStatus == JobState.Processing) && x.HasSameJobSource(job)))
                return false;
            job.JobStatus = JobState.Queued;
            _jobs.Add(job);
            if (!IsRunning)
                _ = RunQueueAsync();
            return true;
        }

        /// <summary>
        /// Cancels the running job; the jobs still queued are cancelled with it.
        /// </summary>
        public void Cancel() => _cancellation?.Cancel();

        private async Task RunQueueAsync()
        {
            IsRunning = true;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            try
            {
                OnRunningChanged(true, false);
                Job job;
                while ((job = _jobs.FirstOrDefault(x => x.JobStatus == JobState.Queued)) != null)
                {
                    if (token.IsCancellationRequested)
                    {
                        job.JobStatus = JobState.Cancelled;
                        continue;
                    }
                    try
                    {
                        await QueuedTask.Run(() => job.RunAsync(token));
                    }
                    catch (Exception e)
                    {
                        Drone2MapLogger.Error(e, GetType().Name, nameof(RunQueueAsync));
                        job.JobStatus = JobState.Failed;
                    }
                    // A job that returned without an end state counts as done.
                    if (job.JobStatus == JobState.Queued || job.JobStatus == JobState.Processing)
                        job.JobStatus = token.IsCancellationRequested ? JobState.Cancelled : JobState.Completed;
                }
            }
            finally
            {
                _cancellation = null;
                IsRunning = false;
            }
            OnRunningChanged(false, token.IsCancellationRequested);
        }

        /// <summary>
        /// Called when the queue starts (true) and when it ends (false).
        /// </summary>
        protected virtual void OnRunningChanged(bool isRunning, bool wasCancelled)
        {
        }
    }
}
