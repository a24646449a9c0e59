using System.Collections.ObjectModel;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Scheduling
{
    /// <summary>
    /// View model of a scheduler's list of jobs: the jobs, and whether the running one may be cancelled.
    /// </summary>
    internal abstract class JobsViewModel : PropertyChangedBase
    {
        private JobScheduler _jobScheduler;

        public JobScheduler JobScheduler
        {
            get => _jobScheduler;
            protected set
            {
                SetProperty(ref _jobScheduler, value);
                NotifyPropertyChanged(nameof(Jobs));
                NotifyPropertyChanged(nameof(ShowCancel));
            }
        }

        public ReadOnlyObservableCollection<Job> Jobs => _jobScheduler?.Jobs;

        /// <summary>
        /// A running queue may be cancelled.
        /// </summary>
        public bool ShowCancel => _jobScheduler?.IsRunning == true;
    }
}
