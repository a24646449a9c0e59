using System.Collections.ObjectModel;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Scheduling
{
    /// <summary>
    /// A list of jobs (sharing jobs, batch processing jobs) and whether they run; each kind of job has
    /// its own scheduler (SharingJobScheduler).
    /// </summary>
    internal class JobScheduler : PropertyChangedBase
    {
        protected readonly ObservableCollection<Job> _jobs = new ObservableCollection<Job>();
        private bool _isRunning;

        public JobScheduler()
        {
            Jobs = new ReadOnlyObservableCollection<Job>(_jobs);
        }

        public ReadOnlyObservableCollection<Job> Jobs { get; }

        /// <summary>
        /// True while the jobs run.
        /// </summary>
        public bool IsRunning
        {
            get => _isRunning;
            protected set => SetProperty(ref _isRunning, value);
        }
    }
}
