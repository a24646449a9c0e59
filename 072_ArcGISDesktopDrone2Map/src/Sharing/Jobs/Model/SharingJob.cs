/*
 * Base for jobs that publish one share item through an IShareService that each derived constructor
 * assigns. RunAsync publishes the item, maps the outcome to a JobState, and copies the returned
 * item URL, id and portal name into bindable properties. ShareAsync then applies the parameters'
 * sharing settings to a published item id on a QueuedTask. Label and Title fall back to the share
 * item and its parameters until set explicitly, and setters raise change notifications through
 * SetProperty.
 */
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Scheduling.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Base;
using ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    /// <summary>
    /// This class is a base class for several sharing jobs e.g. <see cref="FeatureLayerShareJob"/>, <see cref="ImageryServiceShareJob"/>, 
    /// <see cref="TileLayerShareJob"/>, <see cref="SceneLayerShareJob"/>, <see cref="WebMapShareJob"/>, <see cref="WebSceneShareJob"/>,
    /// <see cref="ElevationServiceShareJob"/>.
    /// </summary>
    internal abstract class SharingJob : Scheduling.Model.Job
    {
        /// <summary>
        /// RunAsync and ShareAsync call this directly, so a derived constructor must set it before
        /// either runs.
        /// </summary>
        protected IShareService _shareService;
        private string _label;

        /// <summary>
        /// Label for the sharing job
        /// </summary>
        public string Label
        {
            // An explicitly set label wins; otherwise the share item's label is used, then an
            // empty string. Setting null brings the fallback back.
            get => _label ?? ShareItem.Label ?? string.Empty;
            set => SetProperty(ref _label, value);
        }

        /// <summary>
        /// Title of sharing item
        /// </summary>
        private string _title;
        public string Title
        {
            // Same fallback as Label, but here ShareItemParameters may itself be null, which
            // yields an empty string.
            get => _title ?? ShareItemParameters?.Title ?? string.Empty;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Returns sharing service type
        /// </summary>
        public string SharingType
        {
            get
            {
                // Chooses a display name from the runtime type of the parameters; checks run top
                // to bottom and the first match wins, so a subclass of a listed type gets that
                // type's name.
                if (ShareItemParameters is FeatureLayerShareItemParameters)
                {
                    return Properties.Sharing.FeatureLayer;
                }
                if (ShareItemParameters is ElevationLayerShareItemParameters)
                {
                    return Properties.Sharing.ElevationLayer;
                }
                if (ShareItemParameters is TileLayerShareItemParameters)
                {
                    return Properties.Sharing.TileLayer;
                }
                if (ShareItemParameters is WebMapShareItemParameters)
                {
                    return Properties.Sharing.WebMap;
                }
                if (ShareItemParameters is WebSceneShareItemParameters)
                {
                    return Properties.Sharing.WebScene;
                }
                if (ShareItemParameters is ImageryLayerShareItemParameters)
                {
                    return Properties.Sharing.ImageLayer;
                }
                if (ShareItemParameters is SceneLayerShareItemParameters)
                {
                    return Properties.Sharing.SceneLayer;
                }

                // Null parameters, or any type not listed above, end up here.
                return Strings.Unknown;
            }
        }

        private string _portalItemName;
        public string PortalItemName
        {
            get => _portalItemName;
            set => SetProperty(ref _portalItemName, value);
        }

        private string _shareServiceItemUrl;
        public string ShareServiceItemUrl
        {
            get => _shareServiceItemUrl;
            set
            {
                SetProperty(ref _shareServiceItemUrl, value);
                // HasServiceItemUrl is computed from this field, so its change notification is
                // raised by hand whenever the URL is set.
                NotifyPropertyChanged(nameof(HasServiceItemUrl));
            }
        }

        private string _shareServiceItemId;
        public string ShareServiceItemId
        {
            get => _shareServiceItemId;
            set => SetProperty(ref _shareServiceItemId, value);
        }

        public bool HasServiceItemUrl => !string.IsNullOrWhiteSpace(_shareServiceItemUrl);

        public IShareItem ShareItem { get; }
        public IShareItemParameters ShareItemParameters { get; }

        protected SharingJob(IShareItem shareItem, IShareItemParameters shareParameters)
        {
            ShareItem = shareItem;
            ShareItemParameters = shareParameters;
            // A new job starts as Queued; RunAsync moves it to Processing and then to a final
            // state.
            JobStatus = JobState.Queued;
        }

        public async Task<bool> IsShareDataValidAsync()
        {
            Drone2MapModule.EnsureWorkerThread();

            // A null share item counts as invalid without any call; otherwise the item decides for
            // itself.
            bool isValid = ShareItem != null;
            if (isValid) 
                isValid = await ShareItem.IsShareDataValidAsync();

            return isValid;
        }

        public override bool HasSameJobSource(Job job)
        {
            // == on the interface type compares references, so only a job holding the very same
            // item instance matches.
            return job is SharingJob sharingJob && sharingJob.ShareItem == ShareItem;
        }

        public override async Task<ISchedulerResult> RunAsync(CancellationToken token)
        {
            Drone2MapModule.EnsureWorkerThread();
            JobStatus = JobState.Processing;
            var result = await _shareService.PublishAsync(ShareItem, ShareItemParameters, token);
            // A null result leaves nothing to report: the job is marked Failed and null goes back
            // to the caller.
            if (result == null)
            {
                JobStatus = JobState.Failed;
                return null;
            }

            // A cancel reported by the service is kept as is; otherwise the token is checked
            // again, so a cancel requested while publishing still marks both the result and the
            // job Cancelled, even when the publish itself finished.
            if (result.WasCancelled)
            {
                JobStatus = JobState.Cancelled;
            }
            else
            {
                result.WasCancelled = token.IsCancellationRequested;
                if (token.IsCancellationRequested)
                {
                    JobStatus = JobState.Cancelled;
                }
                else
                {
                    // For example, a result with IsError true ends as Failed and one without ends
                    // as Completed.
                    JobStatus = result.IsError ? JobState.Failed : JobState.Completed;
                }
            }
            
            // Update Share URLs 

            if (!string.IsNullOrWhiteSpace(result.ItemUrl))
            {
                // The link fields change only when a non-blank URL came back, whatever the final
                // state; with no URL the earlier values stay.
                ShareServiceItemUrl = result.ItemUrl;
                ShareServiceItemId = result.ItemId;
                PortalItemName = result.PortalItemName;
            }

            return result;
        }

        /// <summary>
        /// Sets the item's metadata properties, thumbnail and applicable settings
        /// </summary>
        /// <param name="itemId"><see cref="IShareItemParameters"/> definition</param>
        /// <returns></returns>
        public virtual Task<bool> ShareAsync(string itemId)
        {
            // Runs the service call on the QueuedTask thread and passes back its bool.
            return QueuedTask.Run(async () =>
            {
                return await _shareService.ShareItemAsync(itemId, ShareItemParameters);
            });
        }

        /// <summary>
        /// Logs a message in the project log.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="type">Message Type</param>
        public override void Log(string message, Logging.MessageType type = Logging.MessageType.Info)
        {
            // Writes at the Basic project log level; with no service assigned, the message is
            // dropped.
            _shareService?.LogToProject(message, type, Logging.ProjectLogLevel.Basic);
        }
    }
}
