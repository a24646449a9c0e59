/*
 * Represents one workflow connection in the project and keeps two pieces of data for it: a set of
 * favourite job type ids and a default query id. GetJobXml writes both into the item's project
 * data, and the FromString helpers parse them back. Favourites load lazily from the stored data
 * and are merged with changes made earlier in the session, which favsLoaded and
 * removedFavoriteJobTypes track. Removing the item captures its data and the panes that
 * RemoveConnectionAsync reports as closed, so adding it back can reopen those panes. Renaming
 * moves the connection file, resolved against the project file's location, and passes the new path
 * to the module and its views.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Internal.Workflow.WorkerPane;
using ArcGIS.Desktop.Internal.Workflow.WorkflowPane;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Workflow;
using ESRI.ArcGIS.ItemIndex;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Workflow
{
    [ProjectCanRename("*")]
    [ProjectCanRemove("*")]
    public sealed class WorkflowConnectionItem : ProjectItem, IProjectItemRename, IProjectMember, IProjectItemImage
    {
        /// <summary>
        /// Counts toward IsDirty; within this class it is only ever set to false, by the
        /// constructor and on removal from the project.
        /// </summary>
        public bool ChildrenLoaded { get; private set; }

        //stores job type favorites from the project item
        private ISet<string> favoriteJobTypes;
        /// <summary>
        /// Set once the stored favourites have been read and merged; after that, a removal no
        /// longer needs to be recorded in removedFavoriteJobTypes.
        /// </summary>
        private bool favsLoaded;
        //ids removed during the session before the favorites were loaded from file
        private readonly ISet<string> removedFavoriteJobTypes = new HashSet<string>();
        //true if the favorites were updated after loading the favorites from file
        private bool favsUpdated;
        //true if the default query was set after loading the project item
        private bool defaultQueryUpdated;
        /// <summary>
        /// When true, removal rebuilds the project data from the in-memory state with GetJobXml
        /// instead of copying the stored data.
        /// </summary>
        internal bool IsDirty { get { return ChildrenLoaded || favsUpdated || defaultQueryUpdated; } }

        /// <summary>
        /// -1 means no default query; the parser also returns it when the stored data is empty, is
        /// not XML or has no DefaultQuery element.
        /// </summary>
        private int defaultQueryId = -1;

        /// <summary>
        /// Panes reported closed when the item was removed; OnAddToProject reopens them only when
        /// this is non-null.
        /// </summary>
        private ClosedPanes closedPanes = null;
        /// <summary>
        /// Holds the item's XML data captured in OnRemoveFromProject; OnAddToProject sets it back
        /// to null.
        /// </summary>
        private string projectData = null;

        internal void SetDisconnected(bool isDisconnected)
        {
            // Passing true marks the item invalid, and passing false makes it valid again.
            this.IsInvalid = isDisconnected;
        }

        /// <summary>
        /// Constructor for internal use only
        /// </summary>
        /// <param name="iiv"></param>
        internal WorkflowConnectionItem(ItemInfoValue iiv)
            : base(iiv)
        {
            ChildrenLoaded = false;
            favoriteJobTypes = new HashSet<string>();


            // Activated on every construction, so any condition that tests this state holds as
            // soon as one connection item exists.
            FrameworkApplication.State.Activate("esri_workflow_workflowConnectionExistsState");

            // The value is discarded; the read is kept only for its effect of touching the module
            // instance when the item is constructed.
            var tmpInstance = WorkflowModule.Current;

            DisplayType = Resources.WorkflowConnectionItemDisplayType;
        }

        protected override void OnOpenView()
        {
            OpenView();
        }

        /// <summary>
        /// Opens the Workflow Pane or the Worker Pane, depending on whether the WorkflowConnection is a Server or File repository
        /// </summary>
        internal void OpenView()
        {
            // Looked up before branching because both branches and the connect step below may use
            // it; every use allows for null.
            var workerDockPaneViewModel = WorkflowModule.FindWorkerDockPane();
            // Server paths use the worker dock pane; any other path is treated as a file
            // repository and gets a workflow pane.
            if (WorkflowModule.IsServerPath(this.Path))
            {
                //Open Worker Pane
                workerDockPaneViewModel?.Activate();
            }
            else
            {
                //Open Workflow Pane
                var pane = WorkflowModule.Current.OpenWorkflowPane(this.Path, null);
                // If the workflow pane could not be opened, the worker pane is shown instead.
                if (pane == null)
                    workerDockPaneViewModel?.Activate();
            }
            // Whichever pane was shown, a connection is started if the module is not connected
            // yet.
            if (!WorkflowModule.IsConnected)
            {
                workerDockPaneViewModel?.ConnectInternal();
            }
        }

        public override async void OnRemoveFromProject()
        {//if favorites were changed, update favorites list in project data
            //load and store data into a field
            if (IsDirty)
            {
                // State changed in this session, so details are refreshed and stored favourites
                // are merged in before the current state is serialized, so that nothing on disk is
                // lost.
                this.Fetch(BrowseConcerns.RefreshDetails);

                await GetStoredFavoriteJobTypesAsync();
                projectData = GetJobXml();
            }
            else
            {
                // Nothing changed, so the stored data is copied as it is.
                projectData = await (Project.Current as IInternalGISProjectItem).GetProjectItemDataAsync(TypeID, Path);
            }
            this.ChildrenLoaded = false;
            // The panes this reports as closed are kept so OnAddToProject can restore them.
            closedPanes = await WorkflowModule.Current.RemoveConnectionAsync(this);

            FrameworkApplication.State.Deactivate("esri_workflow_isServerConnectionState");
        }

        /// <summary>
        /// Called when an item is added to a project
        /// </summary>
        /// <returns></returns>
        public override async void OnAddToProject()
        {
            projectData = null;
            // Only an add that follows a removal has panes to restore; a first add skips this
            // block.
            if (closedPanes != null)
            {
                // All pane work runs on the UI thread.
                await ThreadUtilities.ExecuteOnUIAsync(() =>
                {
                    var dockpaneViewModel = WorkflowModule.FindWorkerDockPane();
                    // The workflow pane is reopened if it was closed; otherwise an existing worker
                    // dock pane is reinitialized.
                    if (closedPanes.WorkflowPaneClosed)
                    {
                        WorkflowModule.Current.OpenWorkflowPane(this.Path, null);
                    }
                    else if (dockpaneViewModel != null)
                    {
                        dockpaneViewModel.InitializeInternal();
                    }

                    // The job properties pane is reinitialized in either case.
                    var jobPropertiesDockPaneViewModel = WorkflowModule.FindJobPropertiesDockPane();
                    if (jobPropertiesDockPaneViewModel != null)
                    {
                        jobPropertiesDockPaneViewModel.InitializeInternalAsync();
                    }
                    if (closedPanes.JobPanes != null)
                    {
                        // Each closed job view is reopened against this connection's path.
                        foreach (var jobID in closedPanes.JobPanes)
                        {
                            WorkflowModule.Current.OpenJobView(jobID, this.Path, null, null);
                        }
                    }
                });
            }
        }

        internal string GetJobXml()
        {

            // Example: favourites 5 and 12 with default query 3 give
            // <ItemData><Favorites><JobTypes><JobType ID="5" /><JobType ID="12"
            // /></JobTypes></Favorites><DefaultQuery><ID>3</ID></DefaultQuery></ItemData> on one
            // line, with job types in set order.
            return new XElement("ItemData",
                        new XElement("Favorites",
                            new XElement("JobTypes",
                                from fav in favoriteJobTypes
                                select new XElement("JobType",
                                    new XAttribute("ID", fav.ToString())))),
                                    new XElement("DefaultQuery", new XElement("ID", defaultQueryId))).ToString(SaveOptions.DisableFormatting);
        }

        internal void SetDefaultQuery(int id)
        {
            this.defaultQueryId = id;
            // The project and this item are both marked dirty, so the new id is written on the
            // next save and also on removal.
            Project.Current.SetDirty(true);
            defaultQueryUpdated = true;
        }

        internal int GetDefaultQuery()
        {
            return defaultQueryId;
        }

        internal async Task LoadDefaultQuery()
        {
            string xml = await (Project.Current as IInternalGISProjectItem).GetProjectItemDataAsync(this.TypeID, this.Path);
            // Replaces the in-memory id with the stored one, or with -1 if nothing usable is
            // stored.
            this.defaultQueryId = GetDefaultQueryFromString(xml);
        }
        internal int GetDefaultQueryFromString(string xml)
        {
            // Any text that does not start with '<' is treated as no data rather than parsed.
            if (string.IsNullOrEmpty(xml) || xml[0] != '<') return -1;

            var root = XDocument.Parse(xml);
            // The first DefaultQuery element anywhere in the document is used.
            var queryRoot = root.Descendants("DefaultQuery").FirstOrDefault();
            if (queryRoot == null)
                return -1;
            // Value joins all descendant text, so for <DefaultQuery><ID>3</ID></DefaultQuery> it
            // is "3"; int.Parse throws if the text is not an integer.
            var id = queryRoot.Value;

            //return the default query
            return int.Parse(id);
        }

        internal void AddFavorite(string id)
        {
            favoriteJobTypes.Add(id);
            // Adding an id again cancels an earlier pending removal, so the later merge does not
            // drop it.
            removedFavoriteJobTypes.Remove(id);
            Project.Current.SetDirty(true);//to trigger saving prior to reopening the project
            favsUpdated = true;
        }
        internal void RemoveFavorite(string id)
        {
            favoriteJobTypes.Remove(id);
            // Before the stored favourites are loaded, the removal must be remembered so the merge
            // does not bring the id back from disk; after loading, removing it from the set is
            // enough.
            if (!favsLoaded)
                removedFavoriteJobTypes.Add(id);
            Project.Current.SetDirty(true);//to trigger saving prior to reopening the project
            favsUpdated = true;
        }
        internal bool IsFavorite(string id)
        {
            // Checks only the in-memory set; call one of the GetStoredFavoriteJobTypes methods
            // first if stored favourites must count.
            return favoriteJobTypes.Contains(id);
        }

        /// <summary>
        /// Thread (and UI) blocking method that loads the favorite job types stored in the project
        /// </summary>
        internal ISet<string> GetStoredFavoriteJobTypes()
        {
            //retrieves favorites from project on disk and unions the hashsets to reduce duplicates
            if (!favsLoaded)
            {
                // Example: stored favourites are A and B, and in this session C was added and B
                // removed before loading, so the set holds C and the removed set holds B; the
                // merge adds only A and the result is A and C.
                string xml = (Project.Current as IInternalGISProjectItem).GetProjectItemData(TypeID, this.Path);
                // Stored favourites are merged into the session set, not swapped in. Ids removed
                // in this session before the first load are left out of the merge.
                favoriteJobTypes.UnionWith(GetJobTypeFavoritesFromString(xml).Except(removedFavoriteJobTypes));
                favsLoaded = true;
            }
            //favoriteJobTypes ought to now contain any favorites stored on disk and anything that was added or removed during the session
            return favoriteJobTypes;
        }

        internal async Task<ISet<string>> GetStoredFavoriteJobTypesAsync()
        {
            // Same lazy merge as GetStoredFavoriteJobTypes, but the stored data is read
            // asynchronously.
            if (!favsLoaded)
            {
                string xml = await (Project.Current as IInternalGISProjectItem).GetProjectItemDataAsync(TypeID, this.Path);
                favoriteJobTypes.UnionWith(GetJobTypeFavoritesFromString(xml).Except(removedFavoriteJobTypes));
                favsLoaded = true;
            }
            return favoriteJobTypes;
        }

        internal ISet<string> GetJobTypeFavoritesFromString(string xml)
        {
            // Returns an empty set for null, empty or non-XML data, and when Favorites or its
            // JobTypes child is missing.
            if (string.IsNullOrEmpty(xml) || xml[0] != '<') return new HashSet<string>();

            var root = XDocument.Parse(xml);
            var favRoot = root.Descendants("Favorites").FirstOrDefault();
            if (favRoot == null)
                return new HashSet<string>();

            // Only the direct JobType children of the first Favorites' JobTypes element are read,
            // and each must carry an ID attribute.
            favRoot = favRoot.Element("JobTypes");
            if (favRoot == null)
                return new HashSet<string>();

            //return a hash set of favorite job types
            return new HashSet<string>(favRoot.Elements("JobType").Select(jobTypeName => jobTypeName.Attribute("ID").Value));
        }

        #region IProjectItemRename
        /// <summary>
        /// Works out the renamed connection's path and name without touching the file: newName plus
        /// ".jtc", resolved against the project file and then made unique.
        /// </summary>
        ItemInfoValue IProjectItemRename.PreviewRename(string newName)
        {
            ItemInfoValue ret;
            try
            {
                FileInfo projPath;

                projPath = new FileInfo(Project.Current.URI);
                //construst connection path name from container name and new name
                string newPath = PathUtilities.MakeAbsolutePath(newName + ".jtc", projPath);
                // ret starts from this item's ItemInfoValue, and only catalogPath and name are set
                // on it below.
                ret = ((IItemInternal)this).ItemInfoValue;
                //make unique name
                newPath = PathUtilities.MakeUniqueName(newPath);
                if (newPath == null)
                {
                    // A null from MakeUniqueName becomes an exception, which the catch replaces
                    // with a generic message.
                    throw new ArgumentOutOfRangeException();
                }
                ret.catalogPath = newPath;
                // The name is taken from the unique path, so if making it unique changed the file
                // name, the item name matches.
                ret.name = System.IO.Path.GetFileNameWithoutExtension(ret.catalogPath);

                return ret;
            }
            catch (Exception)
            {
                throw new Exception("unable to preview rename!");
            }
        }

        /// <summary>
        /// Same computation as PreviewRename, done synchronously on the caller's thread and
        /// returned as a completed task.
        /// </summary>
        Task<ItemInfoValue> IProjectItemRename.PreviewRenameAsync(string newName)
        {
            ItemInfoValue ret;
            try
            {
                FileInfo projPath;
                projPath = new FileInfo(Project.Current.URI);
                //construst connection path name from container name and new name
                string newPath = PathUtilities.MakeAbsolutePath(newName + ".jtc", projPath);
                ret = ((IItemInternal)this).ItemInfoValue;
                //make unique name
                newPath = PathUtilities.MakeUniqueName(newPath);
                if (newPath == null)
                {
                    throw new ArgumentOutOfRangeException();
                }
                ret.catalogPath = newPath;
                ret.name = System.IO.Path.GetFileNameWithoutExtension(ret.catalogPath);

                return Task.FromResult(ret);
            }
            catch (Exception)
            {
                throw new Exception("unable to preview rename!");
            }
        }

        async Task IProjectItemRename.RenameAsync(string newName)
        {
            // The synchronous Rename runs on a background task.
            await BackgroundTask.Run(
                    () => ((IProjectItemRename)this).Rename(newName));
        }

        void IProjectItemRename.Rename(string newName)
        {
            try
            {
                // The preview supplies the unique target path and the matching name.
                var projectItem = ((IProjectItemRename)this).PreviewRename(newName);

                FileInfo projPath;
                projPath = new FileInfo(Project.Current.URI);

                string originalPath = ((IItemInternal)this).ItemInfoValue.catalogPath;
                // Both paths are made absolute before the move because stored catalog paths may be
                // relative to the project.
                if (!System.IO.Path.IsPathRooted(originalPath))
                {
                    originalPath = PathUtilities.MakeAbsolutePath(originalPath, projPath);
                }

                string newPath = projectItem.catalogPath;
                if (!System.IO.Path.IsPathRooted(newPath))
                {
                    newPath = PathUtilities.MakeAbsolutePath(newPath, projPath);
                }
                // The file is moved before any state changes, so if the move fails the item keeps
                // its old name and path.
                System.IO.File.Move(originalPath, newPath);
                this.Name = projectItem.name;
                this.Path = projectItem.catalogPath;
                // Path of the new file relative to the project, passed on to the open views.
                string relativePath = PathUtilities.GetRelativePath(new FileInfo(this.Path), projPath);

                //update mappings to changed paths
                WorkflowModule.Current.RenameManagersInternal(originalPath, this.Path);
                WorkflowModule.Current.UpdatePathsInViews(originalPath, this.Name, relativePath);
                WorkflowModule.Path = this.Path;
            }
            catch (Exception e)
            {
                // Any failure, including one from the preview, is rethrown with the inner
                // exception's text appended.
                throw new Exception("RenameAsync ERROR; " + e);
            }
        }

        bool IProjectItemRename.CanRename
        {
            get
            {
                return true;
            }
        }
        #endregion 

        #region IProjectMember

        /// <summary>
        /// Implement the IProjectMember.SetDefault() method.  This is not supported for WorkflowConnections.
        /// 
        /// </summary>
        /// <param name="isDefault">not used</param>
        void IProjectMember.SetDefault(bool isDefault)
        {
            // this method must be defined to satisfy the interface
            //NOOP
        }
        #endregion

        #region IProjectItemImage
       
        /// <summary>
        /// Images are read from application resources on first use and cached; a missing resource
        /// stays null and is looked up again on the next call.
        /// </summary>
        private ImageSource _imageSmall;
        private ImageSource _imageLarge;
        
        ImageSource IProjectItemImage.LargeImage
        {
            get
            {
                if (_imageLarge == null)
                {
                    _imageLarge = System.Windows.Application.Current.Resources["WorkflowConnection32"] as ImageSource;
                }
                return _imageLarge;
            }
        }

        Task<ImageSource> IProjectItemImage.SmallImage
        {
            get
            {
                if (_imageSmall == null)
                {
                    _imageSmall = System.Windows.Application.Current.Resources["WorkflowConnection16"] as ImageSource;
                }
                return Task.FromResult(_imageSmall);
            }
        }
        #endregion

    }
}
