/*
 * Builds a dock pane that lists share items and shares the selected ones. On initialization and on
 * Refresh, each output of the current project that the display filter shows (every output when no
 * filter is set) becomes an item through the subclass. The items are then finalized, refreshed,
 * and swapped into the bound collection on the UI thread. Sharing turns each selected item into a
 * job from the parameters the pane's details give, copies the details in, lets the subclass add
 * its own values, and may fold the jobs into one custom job. It then asks ShareService whether the
 * set can be shared and queues it on the scheduler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs;
using ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// A sharing dock pane: it lists the current project's outputs that its filter shows as share
    /// items, and shares the selected ones with the pane's details as sharing jobs (or one custom
    /// job made of them) queued on the sharing job scheduler.
    /// </summary>
    internal abstract class SharingDockViewBase : DockPane
    {
        /// <summary>
        /// The backing list is changed only inside RefreshAsync, on the UI thread; bindings see it
        /// through the read-only ShareItems wrapper.
        /// </summary>
        private readonly ObservableCollection<IShareItem> _shareItems = new ObservableCollection<IShareItem>();
        private SharingDetailsBase _sharingDetails;
        private bool _isLoading;
        private bool _showPropertiesTab = true;

        protected SharingDockViewBase()
        {
            // The wrapper is made once and follows _shareItems, so later changes to the backing
            // list reach anything bound to ShareItems.
            ShareItems = new ReadOnlyObservableCollection<IShareItem>(_shareItems);
            // This runs inside the base constructor, before the subclass constructor's body, so
            // CreateSharingDetails cannot rely on fields that body sets.
            CreateSharingDetails();
        }

        public ReadOnlyObservableCollection<IShareItem> ShareItems { get; }

        protected ShareItemDisplayFilter ShareItemDisplayFilter { get; set; }

        protected IShareService ShareService { get; set; }

        public SharingDetailsBase SharingDetails
        {
            get => _sharingDetails;
            protected set => SetProperty(ref _sharingDetails, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool ShowPropertiesTab
        {
            get => _showPropertiesTab;
            set => SetProperty(ref _showPropertiesTab, value);
        }

        /// <summary>
        /// Each read of the property makes a new command; the refresh runs without being awaited by
        /// the command.
        /// </summary>
        public ICommand RefreshCommand => new RelayCommand(() => Drone2MapModule.NonAwaitCall(() => RefreshAsync()));

        public ICommand ShareCommand => new RelayCommand(() => Drone2MapModule.NonAwaitCall(() => ShareAsync()));

        /// <summary>
        /// Whether the selected items are shared as one job made of theirs (CreateCustomSharingJobAsync).
        /// </summary>
        protected virtual bool IsCustomSharingJob => false;

        protected abstract void CreateSharingDetails();

        protected abstract Task<IShareItem> CreateShareItemFromOutputAsync(IDroneProject project, IProjectOutput output);

        /// <summary>
        /// By default the list comes back unchanged; a subclass can add, drop or merge items once
        /// every output has been converted.
        /// </summary>
        protected virtual Task<IList<IShareItem>> FinalizeShareItemsAsync(IDroneProject project, IList<IShareItem> shareItems)
        {
            return Task.FromResult(shareItems);
        }

        /// <summary>
        /// The default null is reported by ShareAsync as nothing to share, so a pane whose
        /// IsCustomSharingJob is true needs to override this.
        /// </summary>
        protected virtual Task<SharingJob> CreateCustomSharingJobAsync(IList<SharingJob> subSharingJobs)
        {
            return Task.FromResult<SharingJob>(null);
        }

        /// <summary>
        /// Runs after InjectBaseShareItemParameters, so values a subclass sets here take the place
        /// of the copied details.
        /// </summary>
        protected virtual Task InjectShareItemParametersAsync(IShareItemParameters parameters)
        {
            return Task.CompletedTask;
        }

        protected internal override Task InitializeAsync()
        {
            // The first fill of the list happens when the pane initializes.
            return RefreshAsync();
        }

        /// <summary>
        /// Lists the shown outputs of the current project as share items again.
        /// </summary>
        protected virtual async Task RefreshAsync()
        {
            // With no service or no open project, items stays empty and the list below is cleared.
            var project = Drone2MapModule.Instance.D2MService?.CurrentD2MProject;
            IList<IShareItem> items = new List<IShareItem>();
            if (project != null)
            {
                // A null filter lets every output through; outputs the subclass turns into null
                // are skipped.
                foreach (var output in project.ProjectOutputs.Where(x => ShareItemDisplayFilter?.IsShown(x) ?? true))
                {
                    var item = await CreateShareItemFromOutputAsync(project, output);
                    if (item != null)
                        items.Add(item);
                }
                // Finalizing sees all converted items at once; each item of the list it returns is
                // then refreshed one after another.
                items = await FinalizeShareItemsAsync(project, items);
                foreach (var item in items)
                    await item.RefreshAsync();
            }

            // The bound collection is replaced in one UI-thread call: it is cleared, then filled
            // with the new items.
            Drone2MapModule.RunOnUIThread(() =>
            {
                _shareItems.Clear();
                foreach (var item in items)
                    _shareItems.Add(item);
            });
        }

        /// <summary>
        /// The job that shares the item with the parameters of the pane's details; null for an item
        /// whose parameters no job shares.
        /// </summary>
        protected virtual SharingJob CreateSharingJob(IShareItem item)
        {
            // The switch takes the first case whose type matches, so a parameter type that derives
            // from another listed type must stay above it. Null details or an unlisted parameter
            // type gives no job.
            SharingJob job = SharingDetails?.GetSharingParametersForItem(item) switch
            {
                MapNotesShareItemParameters p => new FeatureLayerShareJob(item, p),
                MensurationShareItemParameters p => new FeatureLayerShareJob(item, p),
                FeatureLayerShareItemParameters p => new FeatureLayerShareJob(item, p),
                ElevationLayerShareItemParameters p => new ElevationServiceShareJob(item, p),
                TileLayerShareItemParameters p => new TileLayerShareJob(item, p),
                SceneLayerShareItemParameters p => new SceneLayerShareJob(item, p),
                GaussianSplatsShareItemParameters p => new GaussianSplatsShareJob(item, p),
                ImageryLayerShareItemParameters p => new ImageryServiceShareJob(item, p),
                WebSceneShareItemParameters p => new WebSceneShareJob(item, p),
                WebMapShareItemParameters p => new WebMapShareJob(item, p),
                _ => null
            };
            // The pane's title, tags and other details go into the new job's parameters before any
            // subclass injection.
            if (job != null)
                InjectBaseShareItemParameters(job.ShareItemParameters);
            return job;
        }

        /// <summary>
        /// Copies the pane's details (title, summary, description, tags, folder and sharing) into
        /// the item's parameters.
        /// </summary>
        protected void InjectBaseShareItemParameters(IShareItemParameters parameters)
        {
            // Nothing is copied without parameters or details.
            if (parameters == null || SharingDetails == null)
                return;
            parameters.Title = SharingDetails.Title;
            parameters.Summary = SharingDetails.Summary;
            parameters.Description = SharingDetails.Description;
            parameters.Folder = SharingDetails.Folder;
            parameters.IsShareEveryoneMode = SharingDetails.IsShareEveryoneMode;
            parameters.IsShareWithOrgMode = SharingDetails.IsShareWithOrgMode;
            // Tags and groups are appended, so any the parameters already hold are kept alongside
            // the pane's.
            foreach (var tag in SharingDetails.Tags)
                parameters.Tags.Add(tag);
            foreach (var group in SharingDetails.ShareGroups)
                parameters.ShareGroups.Add(group);
        }

        /// <summary>
        /// Shares the selected items once the user may share them under their service names.
        /// </summary>
        protected async Task ShareAsync()
        {
            try
            {
                // Unselected items and items that give no job are dropped; when none remain, the
                // user is told there is nothing to share.
                var jobs = ShareItems.Where(x => x.IsSelectedForShare).Select(CreateSharingJob).Where(x => x != null).ToList();
                if (!jobs.Any())
                {
                    MessageBox.Show(Properties.Sharing.ThereIsNothingToShare);
                    return;
                }
                // Every sub-job gets its subclass values before the custom job is built from them,
                // so the custom job can read them.
                foreach (var job in jobs)
                    await InjectShareItemParametersAsync(job.ShareItemParameters);
                if (IsCustomSharingJob)
                {
                    var customJob = await CreateCustomSharingJobAsync(jobs);
                    if (customJob == null)
                    {
                        MessageBox.Show(Properties.Sharing.ThereIsNothingToShare);
                        return;
                    }
                    // The custom job's own parameters get the same injection, and it alone is then
                    // checked and queued in place of its sub-jobs.
                    await InjectShareItemParametersAsync(customJob.ShareItemParameters);
                    jobs = new List<SharingJob> { customJob };
                }

                // Item1 tells whether sharing may go on; Item2 is the text shown, under the
                // CannotShare caption, when it may not.
                var canShare = await QueuedTask.Run(() => ShareService.CanShareServicesAsync(jobs));
                if (!canShare.Item1)
                {
                    MessageBox.Show(canShare.Item2, Properties.Sharing.CannotShare);
                    return;
                }
                // Nothing is queued unless every earlier check passed.
                await SharingJobScheduler.Instance.QueueAsync(jobs);
            }
            catch (Exception e)
            {
                // Any exception from the steps above is logged to the main log only; the user gets
                // no message.
                Drone2MapLogger.Error(e, nameof(SharingDockViewBase), nameof(ShareAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
        }
    }

    /// <summary>
    /// A sharing pane of vector items (feature layers and scenes of them).
    /// </summary>
    internal abstract class SharingVectorDockViewBase : SharingDockViewBase
    {
    }

    /// <summary>
    /// A sharing pane of tiled raster items (imagery layers).
    /// </summary>
    internal abstract class SharingTiledRasterDockViewBase : SharingDockViewBase
    {
    }
}
