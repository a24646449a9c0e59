using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Scheduling;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs
{
    /// <summary>
    /// View model class for a queue of active or complete Sharing Jobs.
    /// </summary>
    internal class SharingJobsViewModel : JobsViewModel
    {
        private SubscriptionToken _sharingRunningSubscriptionToken;

        /// <summary>
        /// Constructor
        /// </summary>
        internal SharingJobsViewModel()
        {
            // Must be set before listeners start, since ShowCancel notifications depend on this
            // scheduler.
            JobScheduler = SharingJobScheduler.Instance;
            InitListeners();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~SharingJobsViewModel()
        {
            // Runs only when the collector finalizes this object, so listeners stay attached until
            // then unless ClearListeners is called earlier.
            ClearListeners();
            JobScheduler = null;
        }

        /// <summary>
        /// Clear Listeners
        /// </summary>
        protected void ClearListeners()
        {
            //The Subscription token is prevents the observer from being prematurely garbage collected
            //Unsubscribe after this instance is not longer needed in order to prevent garbage collection
            if (_sharingRunningSubscriptionToken != null)
            {
                // Unsubscribe once, then null the token so a second call does nothing.
                SharingStartStopEvent.Unsubscribe(_sharingRunningSubscriptionToken);
                _sharingRunningSubscriptionToken = null;
            }

        }

        /// <summary>
        /// Init Listeners
        /// </summary>
        private void InitListeners()
        {
            //The Subscription token is stored to prevent the observer from being prematurely garbage collected
            //Unsubscribe after this instance is not longer needed in order to prevent garbage collection

            _sharingRunningSubscriptionToken = SharingStartStopEvent.Subscribe((args) =>
            {
                // Any start or stop of sharing can change whether a running job may be cancelled,
                // so bindings on ShowCancel are told to re-read it.
                NotifyPropertyChanged("ShowCancel");
            }, false);
        }

    }
}
