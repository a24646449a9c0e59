using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Scheduling.Model
{
    /// <summary>
    /// A job that a scheduler runs: it keeps its state and tells whether another job is made from
    /// the same source.
    /// </summary>
    internal abstract class Job : PropertyChangedBase
    {
        private JobState _jobStatus = JobState.Queued;

        public JobState JobStatus
        {
            get => _jobStatus;
            set => SetProperty(ref _jobStatus, value);
        }

        /// <summary>
        /// Runs the job; the result tells how it went (null when it could not run).
        /// </summary>
        public abstract Task<ISchedulerResult> RunAsync(CancellationToken token);

        /// <summary>
        /// True while the job is being processed.
        /// </summary>
        public bool IsRunning => JobStatus == JobState.Processing;

        /// <summary>
        /// True when the job is made from the same source as this one, so the two are not both
        /// scheduled.
        /// </summary>
        public virtual bool HasSameJobSource(Job job) => ReferenceEquals(job, this);

        /// <summary>
        /// Writes a message of the job to the application's log.
        /// </summary>
        public virtual void Log(string message, MessageType type = MessageType.Info)
        {
            if (type == MessageType.Error)
                Drone2MapLogger.Error(message, GetType().Name, nameof(Log));
            else
                Drone2MapLogger.Info(message, GetType().Name, nameof(Log));
        }
    }
}
