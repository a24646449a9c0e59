/*
 * Keeps a map-control view of one job's location current for the job details panel. The
 * constructor stores the job and project helper, then subscribes to job location messages. Each
 * qualifying message, or a direct call to UpdateMapControlContent, asks the helper for a map
 * holding the job's locations layer plus an extent, and publishes a new MapContent built from
 * them. The returned map is kept and handed back on the next refresh, and Dispose removes the
 * subscription.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    /// <summary>
    /// JobLocationTabViewModel is the view model for the JobExtent tab.
    /// </summary>
    internal class JobLocationTabViewModel : ViewModelBase, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Token from the subscription made in the constructor; Dispose uses it to unsubscribe.
        /// </summary>
        private ArcGIS.Core.Events.SubscriptionToken jobUpdatedToken;
        /// <summary>
        /// Null until the first refresh; afterwards the map from the last refresh, passed back to
        /// the helper as src_map.
        /// </summary>
        private ArcGIS.Desktop.Mapping.Map map;
        private Job selectedJob;
        private MapControlContent mapContent;

        #endregion Member Variables

        /// <summary>
        /// Initializes a new instance of the <see cref="JobLocationTabViewModel"/> class.
        /// </summary>
        /// <param name="job">The job object associted with the job details panel.</param>
        public JobLocationTabViewModel(Job job, IProjectHelper helper)
        {
            SelectedJob = job;
            this.projectHelper = helper;

            // Subscribing last means the handler can only run once SelectedJob and projectHelper
            // are set.
            Subscribe();
        }

        public IProjectHelper projectHelper { get; set; }

        #region Properties

        /// <summary>
        /// Gets or sets the selected job.
        /// </summary>
        /// <value>
        /// The selected job.
        /// </value>
        public Job SelectedJob
        {
            get
            {
                return selectedJob;
            }
            set
            {
                SetProperty(ref selectedJob, value, () => SelectedJob);
            }
        }

        /// <summary>
        /// Gets or sets the map content.
        /// </summary>
        public MapControlContent MapContent
        {
            get
            {
                return mapContent;
            }
            set
            {
                SetProperty(ref mapContent, value, () => MapContent);
            }
        }

        #endregion Properties

        /// <summary>
        /// Runs the refresh on a workflow background task and unwraps the inner task, so callers
        /// await the whole refresh. Exceptions are logged rather than rethrown, so the caller's
        /// await completes normally.
        /// </summary>
        public async Task UpdateMapControlContent()
        {
            await WorkflowBackgroundTask.Run(async () =>
            {
                try
                {
                    var MapandExtent = await projectHelper.AddLocationsLayerToMap(SelectedJob, src_map: map);
                    map = MapandExtent.Item1;
                    // MapContent is replaced as a whole object so its setter raises a change
                    // notification for the bound map control.
                    MapContent = MapControlContentFactory.Create(map.Layers, MapandExtent.Item2, MapViewingMode.Map);

                }
                catch (Exception ex)
                {
                    Logger.Log(() => "Error when setting the job location on job details panel for job " + this.SelectedJob.JobId + ": " + ex.ToString(), LogLevel.Error, "UpdateMapControlContent");
                }
            }).Unwrap();
        }
        /// <summary>
        /// Async void handler, so exceptions are caught here instead of reaching the event source.
        /// A LocationUpdated message refreshes only when its JobId matches the selected job; a
        /// LocationAdded message refreshes without checking JobId; any other update type or a null
        /// message does nothing.
        /// </summary>
        internal async void OnJobLocationUpdatedMessageReceived(JobMessageEventArgs<JobLocationUpdatedMessage> msg)
        {
           try{
                await WorkflowBackgroundTask.Run(async () =>
                {
                    if ((this.SelectedJob.JobId == msg?.Message?.JobId) && msg?.Message?.UpdateType == JobLocationUpdateType.LocationUpdated)
                    {
                        await this.UpdateMapControlContent();
                    }else if(msg?.Message?.UpdateType == JobLocationUpdateType.LocationAdded)
                    {
                        await this.UpdateMapControlContent();
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Error when receiving job location updated message for job " + this.SelectedJob.JobId + ": " + ex.ToString(), LogLevel.Error, "OnJobLocationUpdatedMessageReceived");
            }
        }

        private void Subscribe()
        {
            this.jobUpdatedToken = JobLocationUpdatedMessageEvent.Subscribe(OnJobLocationUpdatedMessageReceived);
        }

        /// <summary>
        /// Unsubscribes only when a token exists; the token is not cleared, so a second call
        /// unsubscribes the same token again.
        /// </summary>
        public void Dispose()
        {
            if (this.jobUpdatedToken != null)
            {
                JobLocationUpdatedMessageEvent.Unsubscribe(this.jobUpdatedToken);
            }

        }
    }
}
