/*
 * Drives the ribbon gallery that creates workflow jobs from job types. The view model loads the
 * visible job types for its connection path, sorts them by a key built from favorite status,
 * category and name, and fills the gallery with plain or favorited items. It reloads whenever the
 * connection changes. A click either creates one job and opens it in the workflow pane, or, when a
 * map pane is active, creates jobs from selected point, multipoint and polygon features and
 * reports the result as notifications. The favorites buttons swap an item for the other kind at
 * its sorted position and update the stored favorites, and the last button opens a geoprocessing
 * tool dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Utilities;
using Button_WF = ArcGIS.Desktop.Framework.Contracts.Button;
using Logger = ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.Logger;
using Properties = ArcGIS.Desktop.Internal.Workflow.Properties;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Dialogs.DialogHelper;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;
using TextUtilities = ArcGIS.Desktop.Internal.Workflow.Utilities.TextUtilities;

namespace ArcGIS.Desktop.Workflow.WorkflowPane.Ribbon
{
    /// <summary>
    /// One job type shown in the gallery; the group it appears under is resolved from its category
    /// when it is constructed.
    /// </summary>
    internal class JobTypeGalleryItem : GalleryItem
    {
        private const string thumbnail = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/JobTypes16.png";

        public string ID { get; private set; }

        internal CreateJobGalleryViewModel Parent { get; private set; }

        internal bool AutoExecuteOnCreate { get; private set; }

        /// <summary>
        /// A null or empty category is grouped under the uncategorized caption and the category "_"
        /// under the favorites caption; any other category is used as the group as is. GetGroup
        /// maps these captions back to "" and "_" when sorting.
        /// </summary>
        public JobTypeGalleryItem(string id, string name, string description, string category, bool autoExecuteOnCreate, CreateJobGalleryViewModel parent)
        : base(name, thumbnail, description, String.IsNullOrEmpty(category) ? Properties.Resources.UncategorizedJobType : (category == "_") ? Properties.Resources.FavoritesCaption : category)
        {
            ID = id;
            Parent = parent;
            AutoExecuteOnCreate = autoExecuteOnCreate;
        }

        public JobTypeGalleryItem(JobTypeDescription jobType, CreateJobGalleryViewModel parent)
        : this(jobType.ID, jobType.Name, jobType.Description, jobType.Category, jobType.AutoExecuteOnCreate, parent)
        { }

        /// <summary>
        /// A new context menu is built on each access; the favorited subclass overrides this with a
        /// different menu id.
        /// </summary>
        public virtual System.Windows.Controls.ContextMenu Menu => FrameworkApplication.CreateContextMenu("esri_workflow_createJobContextMenu");
    }

    /// <summary>
    /// A job type shown under favorites; OriginalCategory keeps its real category so removing it
    /// from favorites can return it to that group.
    /// </summary>
    internal class FavoritedJobTypeGalleryItem : JobTypeGalleryItem
    {
        internal string OriginalCategory { get; private set; }

        public FavoritedJobTypeGalleryItem(string id, string name, string description, string category, string originalCategory, bool autoExecuteOnCreate, CreateJobGalleryViewModel parent)
        : base(id, name, description, category, autoExecuteOnCreate, parent)
        {
            OriginalCategory = originalCategory;
        }

        public FavoritedJobTypeGalleryItem(JobTypeDescription jobType, string originalCategory, CreateJobGalleryViewModel parent)
        : base(jobType, parent)
        {
            OriginalCategory = originalCategory;
        }

        public override System.Windows.Controls.ContextMenu Menu => FrameworkApplication.CreateContextMenu("esri_workflow_createJobFavContextMenu");
    }

    internal class CreateJobGalleryViewModel : Gallery
    {
        private const string createNotification = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/JobCreate48.png";
        private const string cancelNotification = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericCancel32.png";
        /// <summary>
        /// Above this many counted selected features, unmerged creation asks for confirmation
        /// first.
        /// </summary>
        private const int CREATE_JOB_UPPER_BOUND = 10;

        /// <summary>
        /// Path comes from the active workflow pane, or the module path when no pane is active.
        /// Items load on a background task only when already connected; otherwise the gallery stays
        /// empty until a connection change.
        /// </summary>
        public CreateJobGalleryViewModel()
        {
            AlwaysFireOnClick = true;
            var selectedWorkflowPane = WorkflowModule.CurrentWorkflowPane;
            Path = selectedWorkflowPane?.Path ?? WorkflowModule.Path;
            if (WorkflowModule.IsConnected)
            {
                Task.Run(() => InitializeInternalAsync());
            }

            // On a connection change the items are cleared on the UI thread, then Path is reset to
            // the module path rather than the pane's, and the items reload in the background.
            WorkflowModule.Current.ConnectionChanged += (s, e) =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.Clear();
                    });
                    Path = WorkflowModule.Path;
                    Task.Run(() => InitializeInternalAsync());
                };
        }

        internal string Path { get; set; }

        internal bool InMapPane { get; set; }

        /// <summary>
        /// Runs on a worker thread and is not awaited by its callers, so every failure is logged
        /// and marks the gallery as failed instead of being thrown.
        /// </summary>
        internal async Task InitializeInternalAsync()
        {
            try
            {
                var jobTypes = await WorkflowModule.GetManager<ConfigurationManager>(Path).GetVisibleJobTypesAsync();
                // With no visible job types the gallery is disabled with an explanatory tooltip,
                // and the loop below then builds an empty collection.
                if (jobTypes.Count == 0)
                {
                    this.Enabled = false;
                    this.DisabledTooltip = Properties.Resources.NoConfiguredJobTemplates;
                }
                else
                {
                    this.Enabled = true;
                }

                // With no connection item there are no favorites.
                var connectionItem = WorkflowModule.GetConnectionItem(Path);
                // A null result from the stored favorites is also treated as an empty set, so the
                // favs.Contains checks below never see null.
                ISet<string> favs = connectionItem == null ? null : await connectionItem.GetStoredFavoriteJobTypesAsync();
                if (favs == null)
                {
                    favs = new HashSet<string>();
                }

                var items = new ObservableCollection<object>();
                string lastCategory = null;

                // The sort key puts "_" in place of the category for favorites so they sort as one
                // group, e.g. favorite Survey gets "__Survey" while Survey in category Roads gets
                // "Roads_Survey". OrderBy uses the default culture-sensitive string comparer.
                foreach (var item in jobTypes
                                     .Select(item => new { jobTypeDesc = item, sortField = (favs.Contains(item.ID) ? "_" : item.Category) + "_" + item.Name })
                                     .OrderBy(item => item.sortField))
                {
                    var jobType = item.jobTypeDesc;
                    // Categories that differ only by case are rewritten to the spelling seen first
                    // in sort order so they fall into one gallery group; only the previous
                    // category is compared, so this depends on the sort placing such categories
                    // next to each other.
                    if (String.Equals(jobType.Category, lastCategory, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Make them consistant
                        jobType.Category = lastCategory; 
                    }
                    else
                    {
                        lastCategory = jobType.Category;
                    }

                    // Favorites are given category "_" so the base constructor shows them under
                    // the favorites caption, and the real category is kept for a later restore.
                    if (favs.Contains(jobType.ID))
                    {
                        var origCategory = jobType.Category;
                        jobType.Category = "_";
                        items.Add(new FavoritedJobTypeGalleryItem(jobType, origCategory, this));
                    }
                    else
                    {
                        items.Add(new JobTypeGalleryItem(jobType, this));
                    }
                }

                SetItemCollection(items);
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to load create job gallery items: " + ex.ToString(), Logger.Level.Error);
                this.HasFailedToLoadItems = true;
            }
        }

        /// <summary>
        /// Overrides the framework handler, hence async void; both branches catch their own
        /// exceptions. The map path is taken only when a map pane is active and the define-AOI
        /// state is not set.
        /// </summary>
        protected override async void OnClick(GalleryItem item)
        {
            InMapPane = FrameworkApplication.State.Contains("esri_mapping_mapPane") &&
                        !FrameworkApplication.State.Contains("esri_workflow_defineAOIState");
            if (InMapPane)
            {
                await OnClickMapInternalAsync(item);
            }
            else
            {
                await OnClickInternalAsync(item);
            }
        }

        /// <summary>
        /// Clears the gallery selection before checking for a pane, so it is cleared even when no
        /// job is created.
        /// </summary>
        internal async Task OnClickInternalAsync(GalleryItem item)
        {
            if (!(item is JobTypeGalleryItem galleryItem))
            {
                return;
            }

            try
            {
                WorkflowPaneViewModel pane = WorkflowModule.CurrentWorkflowPane;
                galleryItem.Parent.SelectedItem = null;

                if (pane == null)
                {
                    return;
                }

                var mgr = WorkflowModule.GetManager<JobsManager>(pane.Path);

                var jobID = await mgr.CreateJobAsync(galleryItem.ID);

                // For auto-executing job types the first step runs after the job view opens; the
                // callback is a separate async lambda, so its errors never reach the outer catch
                // and it shows its own dialogs.
                Action afterOpen = null;
                if (galleryItem.AutoExecuteOnCreate)
                {
                    afterOpen = async () =>
                        {
                            try
                            {
                                await QueuedTask.Run(() => mgr.GetJob(jobID).ExecuteStep());
                            }
                            catch (UnmetDependendencyException ex)
                            {
                                DialogHelper.ShowDialog(Properties.Resources.UnmetDependency, ex.Message, MessageType.Warning);
                            }
                            catch (WorkflowExecutionException ex)
                            {
                                DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
                            }
                            catch (Exception ex)
                            {
                                DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
                            }
                        };
                }

                // Opens the new job with the pane's path and portal path, not the module path.
                WorkflowModule.Current.OpenJobView(jobID, pane.Path, pane.PortalPath, afterOpen);
            }
            catch (Exception ex)
            {
                DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
            }
        }

        /// <summary>
        /// Counts selected features only in feature layers with polygon, point or multipoint
        /// shapes; selections in other layers add nothing. It blocks the calling thread until the
        /// queued task ends, and OnClickMapInternalAsync runs it on a worker thread through
        /// Task.Run.
        /// </summary>
        private int GetSelectedFeatures(Map map)
        {
            return QueuedTask.Run(() =>
            {
                int count = 0;
                foreach (KeyValuePair<MapMember, List<long>> selection in map.GetSelection().ToDictionary())
                {
                    if (selection.Key is FeatureLayer featureLayer)
                    {
                        var type = featureLayer.GetFeatureClass().GetDefinition().GetShapeType();
                        if (type == ArcGIS.Core.Geometry.GeometryType.Polygon ||
                            type == ArcGIS.Core.Geometry.GeometryType.Point ||
                            type == ArcGIS.Core.Geometry.GeometryType.Multipoint)
                        {
                            count += selection.Value.Count;
                        }
                    }
                }

                return count;
            }).Result;
        }

        /// <summary>
        /// Uses the module path rather than the pane's, and returns without any message when there
        /// is no active map view or map.
        /// </summary>
        internal async Task OnClickMapInternalAsync(GalleryItem item)
        {
            if (!(item is JobTypeGalleryItem galleryItem))
            {
                return;
            }

            try
            {
                String path = WorkflowModule.Path;

                var inMap = WorkflowModule.MappingInternal.ActiveMapView;
                if (inMap == null)
                {
                    return;
                }

                var activeMap = inMap.Map;
                if (activeMap == null)
                {
                    return;
                }

                galleryItem.Parent.SelectedItem = null;

                var mgr = WorkflowModule.GetManager<JobsManager>(path);

                var jobIDs = new List<string>();

                // Merge state skips the count warning and is passed on to job creation; e.g. 12
                // counted features unmerged prompt a Yes/No box, and any answer but Yes ends with
                // nothing created.
                bool merge = FrameworkApplication.State.Contains("esri_workflow_mapPaneMergeState");
                int selCount = await Task.Run(() => GetSelectedFeatures(activeMap));
                if (!merge && selCount > CREATE_JOB_UPPER_BOUND)
                {
                    // Warn user that more than 10 jobs may be created.
                    var message = String.Format(Properties.Resources.CreateJobsWarningMsg, selCount);
                    var caption = Properties.Resources.CreateJobsWarningTitle;
                    var result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(message, caption, MessageBoxButton.YesNo);
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // With no counted features a single job is created from the job type alone;
                // otherwise jobs are built from the map's selection, identified by the current
                // project and the map's ID.
                if (selCount <= 0)
                {
                    jobIDs.Add(await mgr.CreateJobAsync(galleryItem.ID));
                }
                else
                {
                    var jobs = await mgr.CreateJobsWithLOIAsync(
                        galleryItem.ID,
                        Project.Current.GetID(),
                        ((IInternalMap)activeMap).ID,
                        merge);

                    jobIDs = new List<string>(jobs);
                }

                // Reports a failure when fewer jobs came back than counted features are selected
                // (unmerged), or when a selection produced no jobs at all; this uses the filtered
                // count, not the map's full selection count.
                if ((selCount > jobIDs.Count && !merge) ||
                    (selCount >= 1 && jobIDs.Count == 0))
                {
                    FrameworkApplication.AddNotification(new Framework.Notification
                    {
                        Title = Properties.Resources.CreatedJobsTitle,
                        Message = Properties.Resources.ErrorCreatingJobs,
                        ImageUrl = cancelNotification
                    });
                }

                // When no job was made there is nothing more to report; any failure notice has
                // already been added above.
                if (jobIDs.Count == 0)
                {
                    return;
                }

                String message2, caption2;
                // For several jobs, the message format keeps "{0}" as a placeholder that
                // TruncateListMessage fills with the ID list, passing 150 as its limit; a single
                // job uses its own message and title.
                if (jobIDs.Count > 1)
                {
                    message2 = TextUtilities.TruncateListMessage(jobIDs.ToArray(), String.Format(Properties.Resources.CreatedJobsMessage, jobIDs.Count, "{0}"), 150);
                    caption2 = Properties.Resources.CreatedJobsTitle;
                }
                else
                {
                    message2 = String.Format(Properties.Resources.CreatedJobMsg, jobIDs[0]);
                    caption2 = Properties.Resources.CreatedJobTitle;
                }

                FrameworkApplication.AddNotification(new Framework.Notification
                {
                    Title = caption2,
                    Message = message2,
                    ImageUrl = createNotification
                });
            }
            catch (COMException ex)
            {
                // A cancelled creation, recognised by its COM error code, ends silently; other COM
                // errors show an error dialog.
                if (ex.ErrorCode != WorkflowErrorCodes.E_CANCELLED_JOB_CREATE)
                {
                    DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
                }
            }
            catch (Exception ex)
            {
                DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// Removes the old item and inserts the new one before the first item whose tag is greater
        /// or equal, appending when none is. Tags are group key, "_" and text, matching the load
        /// sort keys: a favorited Survey gets "__Survey" and an uncategorized one "_Survey".
        /// </summary>
        internal void SwapItems(JobTypeGalleryItem oldItem, JobTypeGalleryItem newItem)
        {
            this.Remove(oldItem);

            int index = 0;
            var newTag = GetGroup(newItem.Group) + "_" + newItem.Text;
            foreach (var itemObj in this.ItemCollection.OfType<JobTypeGalleryItem>())
            {
                var itemTag = GetGroup(itemObj.Group) + "_" + itemObj.Text;
                if (newTag.CompareTo(itemTag) <= 0)
                {
                    break;
                }

                index++;
            }

            this.Insert(index, newItem);
        }

        /// <summary>
        /// Reverses the caption mapping done in JobTypeGalleryItem's constructor, so SwapItems tags
        /// line up with the sort keys used when loading.
        /// </summary>
        private string GetGroup(string group)
        {
            if (group == Properties.Resources.FavoritesCaption)
            {
                return "_";
            }
            else if (group == Properties.Resources.UncategorizedJobType)
            {
                return "";
            }
            return group;
        } 
    }

    /// <summary>
    /// Takes the item from the context menu; the new favorite keeps the current group as its
    /// original category, and the favorite is stored on the connection item for the module path
    /// when one exists.
    /// </summary>
    internal class AddToFavorites : Button_WF
    {
        protected override void OnClick()
        {
            var item = FrameworkApplication.ContextMenuDataContext as JobTypeGalleryItem;
            if (item == null)
            {
                return;
            }

            var cgvm = item.Parent;
            cgvm.SwapItems(item, new FavoritedJobTypeGalleryItem(item.ID, item.Text, item.Tooltip, "_", item.Group, item.AutoExecuteOnCreate, cgvm));
            WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.AddFavorite(item.ID);
        }
    }

    /// <summary>
    /// Restores the item under its remembered category and removes the favorite from the connection
    /// item for the module path when one exists.
    /// </summary>
    internal class RemoveFromFavorites : Button_WF
    {
        protected override void OnClick()
        {
            var item = FrameworkApplication.ContextMenuDataContext as FavoritedJobTypeGalleryItem;
            if (item == null)
            {
                return;
            }

            var cgvm = item.Parent;
            cgvm.SwapItems(item, new JobTypeGalleryItem(item.ID, item.Text, item.Tooltip, item.OriginalCategory, item.AutoExecuteOnCreate, cgvm));
            WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.RemoveFavorite(item.ID);
        }
    }

    /// <summary>
    /// Opens the named geoprocessing tool's dialog with no preset parameters.
    /// </summary>
    internal class OpenCreateJobsGP : Button_WF
    {
        protected override void OnClick()
        {
            Geoprocessing.OpenToolDialog("CreateNewJobs_wmx", null);
        }
    }
}
