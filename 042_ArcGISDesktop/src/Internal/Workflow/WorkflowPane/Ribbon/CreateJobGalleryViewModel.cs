/*
 * Builds the create-job gallery of job types and creates jobs when an item is clicked. The view
 * model loads the visible job types for its connection path on a background task, lists favorites
 * first and sorts the rest by category and name, and reloads itself whenever the module's
 * connection changes. A click from a workflow pane creates one job and opens it, and for
 * auto-executing types it also hands over a callback that runs a step. A click from a map pane
 * creates jobs from the selected area features, merged or not, and reports the outcome as a
 * notification. The item classes carry the job type ID and, for favorites, the category to
 * restore, and SwapItems re-sorts a single item when its favorite status changes.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class JobTypeGalleryItem : GalleryItem
    {
        /// <summary>
        /// Image key passed to every gallery item as its thumbnail.
        /// </summary>
        private const string thumbnail = "JobTypes16";

        public string ID { get; private set; }
        internal CreateJobGalleryViewModel Parent { get; private set; }
        internal bool AutoExecuteOnCreate { get; private set; }

        /// <summary>
        /// The display group comes from the category: null or empty becomes the uncategorized
        /// caption, "_" becomes the favorites caption, and any other value is used unchanged.
        /// </summary>
        public JobTypeGalleryItem(
            string id,
            string name,
            string description,
            string category,
            bool autoExecuteOnCreate,
            CreateJobGalleryViewModel parent)
            : base(name, thumbnail, description, string.IsNullOrEmpty(category) ? Resources.UncategorizedJobType : category == "_" ? Resources.FavoritesCaption : category)
        {
            ID = id;
            Parent = parent;
            AutoExecuteOnCreate = autoExecuteOnCreate;
        }

        public JobTypeGalleryItem(JobTypeDescription jobType, CreateJobGalleryViewModel parent) : this(jobType.ID, jobType.Name, jobType.Description, jobType.Category, jobType.AutoExecuteOnCreate, parent) { }

        /// <summary>
        /// A new context menu is created on each read, and the favorited subclass overrides this
        /// with a different menu ID.
        /// </summary>
        public virtual System.Windows.Controls.ContextMenu Menu
        {
            get
            {
                return FrameworkApplication.CreateContextMenu(
                    "esri_workflow_createJobContextMenu",
                    null);
            }
        }
    }

    internal class FavoritedJobTypeGalleryItem : JobTypeGalleryItem
    {
        /// <summary>
        /// Category the item showed before it was made a favorite, which RemoveFromFavorites uses
        /// to rebuild the plain item in its former group.
        /// </summary>
        internal string OriginalCategory { get; private set; }

        public FavoritedJobTypeGalleryItem(
            string id,
            string name,
            string description,
            string category,
            string originalCategory,
            bool autoExecuteOnCreate,
            CreateJobGalleryViewModel parent)
            : base(id, name, description, category, autoExecuteOnCreate, parent)
        {
            OriginalCategory = originalCategory;
        }

        /// <summary>
        /// The load loop calls this after setting the description's Category to "_", so the base
        /// constructor places the item in the favorites group.
        /// </summary>
        public FavoritedJobTypeGalleryItem(JobTypeDescription jobType, string originalCategory, CreateJobGalleryViewModel parent) : base(jobType, parent)
        {
            OriginalCategory = originalCategory;
        }

        public override System.Windows.Controls.ContextMenu Menu
        {
            get
            {
                return FrameworkApplication.CreateContextMenu(
                    "esri_workflow_createJobFavContextMenu",
                    null);
            }
        }
    }

    internal class CreateJobGalleryViewModel : Gallery
    {

        private const string createNotification = "JobCreate48";
        private const string cancelNotification = "GenericCancel32";
        /// <summary>
        /// Number of area features above which an unmerged creation from the map pane asks the user
        /// to confirm.
        /// </summary>
        private const int CREATE_JOB_UPPER_BOUND = 10;

        public CreateJobGalleryViewModel()
        {
            // Lets a click on the item that is already selected still reach OnClick, and both
            // click flows also clear SelectedItem.
            AlwaysFireOnClick = true;
            WorkflowPaneViewModel currentPane = WorkflowModule.CurrentWorkflowPane;
            // The current workflow pane's path takes precedence, and the module's path is used
            // when no pane is open.
            Path = currentPane?.Path ?? WorkflowModule.Path;

            if (WorkflowModule.IsConnected)
            {
                // Loading runs on a thread-pool task so the constructor returns at once, and while
                // disconnected the gallery stays empty until ConnectionChanged fires.
                Task.Run(() => InitializeInternalAsync());
            }

            // On every connection change the items are cleared on the UI thread and the path is
            // reset to the module's path, ignoring any pane path, before the list loads again.
            WorkflowModule.Current.ConnectionChanged += (s, e) =>
            {
                Application.Current.Dispatcher.Invoke(() => Clear());
                Path = WorkflowModule.Path;
                Task.Run(() => this.InitializeInternalAsync());
            };
        }

        internal string Path { get; set; }
        internal bool InMapPane { get; set; }

        internal async Task InitializeInternalAsync()
        {
            try
            {
                // An empty result disables the gallery with an explanatory tooltip, but the loop
                // below still runs and installs an empty collection.
                IReadOnlyCollection<JobTypeDescription> jobTypes = await WorkflowModule.GetManager<ConfigurationManager>(Path).GetVisibleJobTypesAsync(false);

                if (jobTypes.Count == 0)
                {
                    Enabled = false;
                    DisabledTooltip = Resources.NoConfiguredJobTemplates;
                }
                else
                {
                    Enabled = true;
                }

                var connectionItem = WorkflowModule.GetConnectionItem(Path);
                // Both a missing connection item and a null result become an empty favorites set,
                // and every job type is then listed under its own category.
                ISet<string> favs = connectionItem == null ? null : await connectionItem.GetStoredFavoriteJobTypesAsync();
                favs = favs ?? new HashSet<string>();
                ObservableCollection<object> viewModels = new ObservableCollection<object>();

                string previousCategory = null;

                // The sort key is the category, or "_" for a favorite, then "_" and the name:
                // favorite "Fix" gives "__Fix", "Fix" in "Editing" gives "Editing_Fix", and an
                // empty category gives "_Fix".
                foreach (var galleryEntry in from item in jobTypes
                                             let key = (favs.Contains(item.ID) ? "_" : item.Category) + "_" + item.Name
                                             orderby key
                                             select new { jobTypeDesc = item, sortField = key })
                {
                    JobTypeDescription jobTypeDesc = galleryEntry.jobTypeDesc;
                    // A category that differs only in case from the entry just before takes that
                    // entry's spelling, so "editing" after "Editing" falls into the same group;
                    // this rewrites the description objects themselves.
                    if (String.Equals(jobTypeDesc.Category, previousCategory, StringComparison.CurrentCultureIgnoreCase))
                    {
                        jobTypeDesc.Category = previousCategory;
                    }
                    else
                    {
                        previousCategory = jobTypeDesc.Category;
                    }

                    // For a favorite, the real category is kept as OriginalCategory and replaced
                    // by "_" before the item is built.
                    if (favs.Contains(jobTypeDesc.ID))
                    {
                        string oldCat = jobTypeDesc.Category;
                        jobTypeDesc.Category = "_";
                        viewModels.Add(new FavoritedJobTypeGalleryItem(jobTypeDesc, oldCat, this));
                    }
                    else
                    {
                        viewModels.Add(new JobTypeGalleryItem(jobTypeDesc, this));
                    }
                }

                // The whole collection replaces the gallery's items in a single call.
                SetItemCollection(viewModels);
            }
            catch (Exception ex)
            {
                // On failure the existing items stay as they were and the gallery is flagged as
                // failed to load, while Enabled keeps whatever was set above.
                Models.SupportClasses.Logger.Log(() => "Failed to load create job gallery items: " + ex.ToString());
                HasFailedToLoadItems = true;
            }
        }

        protected override async void OnClick(GalleryItem item)
        {
            // The map flow is chosen only while a map pane is active and the area-of-interest
            // definition state is not, and every other case uses the workflow pane flow.
            InMapPane = FrameworkApplication.State.Contains("esri_mapping_mapPane") && !FrameworkApplication.State.Contains("esri_workflow_defineAOIState");
            if (InMapPane)
                await OnClickMapInternalAsync(item);
            else
                await OnClickInternalAsync(item);
        }

        internal async Task OnClickInternalAsync(GalleryItem item)
        {
            // Items that are not job types are ignored.
            if (!(item is JobTypeGalleryItem galleryItem))
            {
                return;
            }

            try
            {
                var pane = WorkflowModule.CurrentWorkflowPane;
                // Selection is cleared before the pane check, so no item stays selected even when
                // no workflow pane is open.
                galleryItem.Parent.SelectedItem = null;
                if (pane == null)
                {
                    return;
                }

                JobsManager mgr = WorkflowModule.GetManager<JobsManager>(pane.Path);
                string jobID = await mgr.CreateJobAsync(galleryItem.ID);
                Action action = null;
                // For auto-executing job types, the job view receives a callback that calls
                // ExecuteStep on the new job through QueuedTask and shows any failure as a dialog,
                // with a dependency failure shown as a warning.
                if (galleryItem.AutoExecuteOnCreate)
                {
                    action = new Action(async () =>
                    {
                        try
                        {
                            await QueuedTask.Run(() => mgr.GetJob(jobID).ExecuteStep());

                        }
                        catch (UnmetDependendencyException e)
                        {
                            DialogHelper.ShowDialog(Resources.UnmetDependency, e.Message, MessageType.Warning);
                        }
                        catch (WorkflowExecutionException e)
                        {
                            DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Error);
                        }
                        catch (Exception e)
                        {
                            DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Error);
                        }
                    });
                }

                WorkflowModule.Current.OpenJobView(jobID, pane.Path, pane.PortalPath, action);
            }
            catch (Exception e)
            {
                // Failures from job creation or from opening the view end here, and nothing is
                // opened if CreateJobAsync throws.
                DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Error);
            }
        }

        private int GetSelectedFeatures(Map map)
        {
            // Counts the selected features of feature layers whose shape is polygon, envelope or
            // multipoint, and other layers add nothing, so 3 selected polygons plus 5 points give
            // 3.
            Task<int> featureCountTask = QueuedTask.Run(() =>
            {
                int currentHandledJobs = 0;
                foreach (var kvp in map.GetSelection().ToDictionary())
                {
                    if (kvp.Key is FeatureLayer featureLayer)
                    {
                        GeometryType shapeType = featureLayer.GetFeatureClass().GetDefinition().GetShapeType();
                        if (shapeType == GeometryType.Polygon || shapeType == GeometryType.Envelope || shapeType == GeometryType.Multipoint)
                        {
                            currentHandledJobs += kvp.Value.Count;
                        }
                    }
                }
                return currentHandledJobs;
            });
            // The blocking Wait runs on a thread-pool thread because the caller wraps this method
            // in Task.Run, and an exception inside arrives wrapped in an AggregateException.
            featureCountTask.Wait();
            return featureCountTask.Result;
        }

        internal async Task OnClickMapInternalAsync(GalleryItem item)
        {
            if (!(item is JobTypeGalleryItem castItem))
            {
                return;
            }

            try
            {
                // Uses the module's path rather than a workflow pane's path.
                var path = WorkflowModule.Path;
                MapViewInternal view = WorkflowModule.MappingInternal.ActiveMapView;
                if (view == null)
                {
                    return;
                }
                Map activeMap = view.Map;
                if (activeMap == null)
                {
                    return;
                }

                castItem.Parent.SelectedItem = null;

                JobsManager mgr = WorkflowModule.GetManager<JobsManager>(path);
                int currentHandledJobs = 0;
                List<string> jobIDs = new List<string>();
                // The merge state also skips the size confirmation below.
                bool mergeJobsResults = FrameworkApplication.State.Contains("esri_workflow_mapPaneMergeState");
                currentHandledJobs = await Task.Run(() => GetSelectedFeatures(activeMap));

                // With 12 selected area features and no merge, the user is asked to confirm, and
                // any answer other than Yes creates nothing.
                if (!mergeJobsResults && currentHandledJobs > CREATE_JOB_UPPER_BOUND)
                {
                    if (MessageBox.Show(string.Format(Resources.CreateJobsWarningMsg, currentHandledJobs), Resources.CreateJobsWarningTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                // With area features selected, jobs are created from the selection for the current
                // project and map, merged when the merge state is set; with none selected, a
                // single job is created from the job type alone.
                if (currentHandledJobs > 0)
                {
                    jobIDs = new List<string>(await mgr.CreateJobsWithLOIAsync(castItem.ID, Project.Current.GetID(), ((IInternalMap)activeMap).ID, mergeJobsResults, 0, ArcGIS.Core.CIM.esriUnits.esriUnknownUnits));
                }
                else
                {
                    jobIDs.Add(await mgr.CreateJobAsync(castItem.ID));
                }


                // Shows an error when fewer jobs came back than area features were selected without
                // merging, or when a selection produced no jobs at all.
                if (currentHandledJobs > jobIDs.Count && !mergeJobsResults || currentHandledJobs >= 1 && jobIDs.Count == 0)
                {
                    WorkflowModule.Current.ShowNotification(Resources.CreatedJobsTitle, Resources.ErrorCreatingJobs, cancelNotification);
                }

                if (jobIDs.Count == 0)
                {
                    return;
                }

                string message;
                string title;
                if (jobIDs.Count > 1)
                {
                    // The count is formatted in now, while "{0}" passes through literally into the
                    // string given to TruncateListMessage along with the IDs and a limit of 150.
                    message = TextUtilities.TruncateListMessage(jobIDs.ToArray(), string.Format(Resources.CreatedJobsMessage,jobIDs.Count,"{0}"), 150);
                    title = Resources.CreatedJobsTitle;
                }
                else
                {
                    message = string.Format(Resources.CreatedJobMsg, jobIDs[0]);
                    title = Resources.CreatedJobTitle;
                }

                WorkflowModule.Current.ShowNotification(title, message, createNotification);
            }
            catch (COMException com)
            {
                // Ignore the cancel exception.
                if (com.ErrorCode == WorkflowErrorCodes.E_CANCELLED_JOB_CREATE)
                {
                    return;
                }
                DialogHelper.ShowDialog(Resources.Error, com.Message, MessageType.Error);
            }
            catch (Exception e)
            {
                DialogHelper.ShowDialog(Resources.Error, e.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// Removes the old item and inserts the new one before the first item whose key sorts at or
        /// after its own, using the same group-plus-name key as the initial load, so a favorited
        /// "Fix" ("__Fix") goes ahead of "Editing_Fix".
        /// </summary>
        internal void SwapItems(JobTypeGalleryItem oldItem, JobTypeGalleryItem newItem)
        {
            Remove(oldItem);

            int index = 0;

            string newIndexValue = GetGroup(newItem.Group) + "_" + newItem.Text;
            // The scan is linear and counts only job type items.
            foreach (var i in ItemCollection.OfType<JobTypeGalleryItem>())
            {
                string currentItem = GetGroup(i.Group) + "_" + i.Text;
                if (newIndexValue.CompareTo(currentItem) <= 0)
                {
                    break;
                }

                index++;
            }

            Insert(index, newItem);
        }

        /// <summary>
        /// Maps display captions back to sort prefixes: favorites becomes "_" and uncategorized
        /// becomes "", so an uncategorized key matches an empty category's "_Name"; any other group
        /// is returned as is.
        /// </summary>
        private string GetGroup(string group)
        {
            if (group == Resources.FavoritesCaption)
            {
                return "_";
            }
            if (group == Resources.UncategorizedJobType)
            {
                return "";
            }

            return group;
        }
    }
}
