/*
 * Presents suitability model containers (files with the .sam or .sac extension) and the models
 * inside them as catalog and project items, with TypeID choosing images, container status, context
 * menus, display text and which delete or rename branch runs. A container lists its models lazily
 * in Fetch, which reads model names through SAModelsUtil and builds one child per name in
 * InternalCreate; each child's path is the container path joined with the model name. Renaming a
 * container runs the geoprocessing Rename tool on the worker thread and then updates this item's
 * name and paths. Renaming a model rewrites its name inside the container file and replaces the
 * project entry. A small checkbox class at the end toggles the AutoCalculate setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions ;
using System.Windows;
using System.Windows.Media;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.SAModels;

using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using IProjectItemRename = ArcGIS.Desktop.Internal.Core.IProjectItemRename;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    [ProjectCanRename("*")]
    public sealed class SAModelsProjectItem : ItemInfo, IProjectItemEdit, IProjectMember, IProjectItemRename, IProjectItemSelected, IProjectItem, IProjectItemImage, IItemManagement
    {
        /// <summary>
        /// Set in the constructor: true when the caller passes true, or when the workspace path
        /// ends in .sam or .sac, ignoring case.
        /// </summary>
        private bool _isProjItem;
        /// <summary>
        /// When true, Fetch publishes GPToolProjectItemsChangedEvent after adding children, and
        /// CanDelete allows deleting an invalid item. It starts false and is internal, so other
        /// code in the assembly sets it.
        /// </summary>
        internal bool _in_project = false;
        /// <summary>
        /// Raised just before children are cleared and added, and lowered after. While it is set, a
        /// second Fetch returns at once, so the same names are not added twice.
        /// </summary>
        private bool _fetchingChildren = false;

        /// <summary>
        /// Picks a 32-pixel resource by TypeID. Any TypeID other than the three compared here gets
        /// null.
        /// </summary>
        public ImageSource LargeImage
        {
            get
            {
                if (TypeID == CatalogSAM.TypeID)
                {
                    return Application.Current.Resources["SuitabilityModelerSuitContainer32"] as ImageSource;
                }
                else if (TypeID == CatalogSAM.ModelTypeId)
                {
                    return Application.Current.Resources["SuitabilityModelerCatalogSuit32"] as ImageSource;
                }
                else if (TypeID == CatalogSAM.ComparisonTypeId)
                {
                    return Application.Current.Resources["SuitabilityComparisonComparisonModel32"] as ImageSource;
                }

                return null;
            }
        }

        /// <summary>
        /// Starts from the container icon and swaps it only for the two model types, so every
        /// TypeID gets an image. The result is wrapped in an already completed task.
        /// </summary>
        public System.Threading.Tasks.Task<ImageSource> SmallImage
        {
            get
            {
                ImageSource imgSrc = Application.Current.Resources["SuitabilityModelerSuitContainer16"] as ImageSource;

                if (TypeID == CatalogSAM.ModelTypeId)
                {
                    imgSrc = Application.Current.Resources["SuitabilityModelerCatalogSuit16"] as ImageSource;
                }
                else if (TypeID == CatalogSAM.ComparisonTypeId)
                {
                    imgSrc = Application.Current.Resources["SuitabilityComparisonComparisonModel16"] as ImageSource;
                }

                return Task.FromResult(imgSrc);
            }
        }


        /// <summary>
        /// Container type ids are forced to true and model type ids to false, whatever isContainer
        /// says; Fetch relies on this to decide whether to list models.
        /// </summary>
        public override bool IsContainer
        {
            get
            {
                if ((TypeID == CatalogSAM.ContainerId) || (TypeID == CatalogSAM.ComparisonContainerId))
                {
                    return true;
                }

                if ((TypeID == CatalogSAM.ModelTypeId) || (TypeID == CatalogSAM.ComparisonTypeId))
                {
                    return false;
                }

                return base.IsContainer;
            }
        }

        /// <summary>
        /// Passes false and the catalog path, so project-item status comes only from the path's
        /// extension. Only this constructor runs Initialize, so children built by InternalCreate
        /// keep the default GroupSortOrder.
        /// </summary>
        public SAModelsProjectItem(ItemInfoValue iiv)
            : this(iiv, false, iiv.catalogPath)
        {
            Initialize();
        }

        /// <summary>
        /// The base receives the item value only after UpdateItemInfoValue has rewritten it. For
        /// example, a wksPath of C:\p\Site.SAM yields ".SAM", which matches ".sam" because the
        /// comparison ignores case.
        /// </summary>
        internal SAModelsProjectItem(ItemInfoValue iiv, bool isProjItem, string wksPath, string data = "")  // data ignored...
           : base(UpdateItemInfoValue(iiv))
        {
            string wksext = System.IO.Path.GetExtension(wksPath);

            // The assignment stores the caller's flag first; the extension test runs only when
            // that flag is false.
            if (!(_isProjItem = isProjItem))
            {
                _isProjItem = string.Compare(wksext, ".sam", true) == 0 || string.Compare(wksext, ".sac", true) == 0;
            }
        }

        /// <summary>
        /// Opening a view is always reported as possible, and OnOpenView below does nothing.
        /// </summary>
        protected override bool CanOpenView()
        {
            var projItem = Commands.GetContextItem();
            return true;
        }

        protected override void OnOpenView()
        {

        }

        protected override bool IsSearchable
        {
            get
            {
                return true;
            }
        }

        private void Initialize()
        {
            // Used by the catalog to order groups; it is set only for items made through the
            // public constructor.
            GroupSortOrder = 500;
        }

        /// <summary>
        /// The path is the container path plus a model name, so the directory part is the container
        /// file. For C:\p\Site.sam\Model1 the directory is C:\p\Site.sam, and that file's extension
        /// decides the type: the model type when it equals ModelExtension, otherwise the comparison
        /// type.
        /// </summary>
        private static SAModelsProjectItem InternalCreate(string path, string t, SAModelsProjectItem parent)
        {
            string fExtension = System.IO.Path.GetExtension(System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(path)));
            string cName = fExtension == CatalogSAM.ModelExtension ? CatalogSAM.ModelTypeId : CatalogSAM.ComparisonTypeId;
            // The child inherits the parent's access constraints string, so a "delete" constraint
            // on the container also blocks deleting its models in CanDelete. With no parent
            // constraints the joined string is empty.
            HashSet<string> hs = new HashSet<string>();
            if (!string.IsNullOrEmpty(parent.AccessConstraints))
                hs.Add(parent.AccessConstraints);
            // The true argument marks the child as a project item. Its type string is overwritten
            // with SAModelsContainer.ContainerKey by UpdateItemInfoValue inside the constructor.
            return new SAModelsProjectItem(new ItemInfoValue()
            {
                name = t,
                typeID = cName,
                guid = CatalogSAM.TypeID,
                title = t,
                description = "test",
                catalogPath = path,
                physicalPath = path,
                isContainer = "false",
                type = fExtension == CatalogSAM.ModelExtension ? "samodel" : "sa_comparison_model",
                accessConstraints = string.Join(",", hs)
            }, true, path);
        }

        /// <summary>
        /// Adds one child per name, in array order, without checking for duplicates; Fetch clears
        /// children first only on refresh.
        /// </summary>
        private static void AddItemInfo(string[] samodelNames, SAModelsProjectItem p)
        {
            foreach (string name in samodelNames)
            {
                SAModelsProjectItem item = InternalCreate(System.IO.Path.Combine(p.Path, name), name, p);
                ((IItemInternal)p).AddChild(item);
            }
        }

        /// <summary>
        /// Runs when a container is browsed or refreshed. It reads model names from the container
        /// file, builds children, reindexes search on refresh, and notifies project listeners when
        /// the item is in the project.
        /// </summary>
        protected override void Fetch(BrowseConcerns concerns)
        {
            if (_fetchingChildren)
                return;

            if (!IsContainer)
                return;

            // A plain browse of a container that already has children stops here, so the file is
            // read again only on refresh.
            if (!(concerns.IsRefresh))
            {
                if (HasChildren)
                    return;
            }

            string nativePath = Path;

            SAModelsUtil util = new SAModelsUtil();

            // The flag is true for the comparison types, which selects comparison model names
            // instead of suitability model names.
            string[] samodels = util.GetModelNamesFromContainer(nativePath, TypeID == CatalogSAM.ComparisonContainerId || TypeID == CatalogSAM.ComparisonTypeId);

            // A null result returns before ClearChildren, so on refresh the existing children stay
            // as they were.
            if (samodels == null) return;


            _fetchingChildren = true;

            // Clearing before adding makes a refresh replace the child list instead of appending
            // the same names again.
            if (concerns.IsRefresh)
                ClearChildren();

            AddItemInfo(samodels, this);

            if (concerns.IsRefresh)
            {
                // The search module is found by id; when it is absent, the reindex step is skipped
                // silently.
                IArcGISSearch search = FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch;
                if (search != null)
                {
                    search.RefreshIndex(this.Path);
                }
            }

            if (_in_project)
                GPToolProjectItemsChangedEvent.Publish();

            _fetchingChildren = false;

        }

        /// <summary>
        /// Runs before the base constructor for every instance. For container types it forces
        /// isContainer to "TRUE" only when the value is exactly "FALSE", with case mattering. It
        /// also takes the name from the catalog path, so C:\p\Site.sam gives Site.sam. Every item's
        /// type then becomes ContainerKey.
        /// </summary>
        static private ItemInfoValue UpdateItemInfoValue(ItemInfoValue iiv)
        {
            if (iiv.typeID == CatalogSAM.ContainerId || iiv.typeID == CatalogSAM.ComparisonContainerId)
            {
                // These need to be containers as long as we're acting like a model item knows it's children.
                if (iiv.isContainer == "FALSE")
                    iiv.isContainer = "TRUE";

                if (!string.IsNullOrEmpty(iiv.catalogPath))
                    iiv.name = System.IO.Path.GetFileName(iiv.catalogPath);
            }
            iiv.type = SAModelsContainer.ContainerKey;
            return iiv;
        }

        #region IProjectItemEdit

        void IProjectItemEdit.SetType(string type)
        {
            Type = type;
        }

        /// <summary>
        /// IsDefault makes CanDelete refuse deletion.
        /// </summary>
        void IProjectItemEdit.SetDefault(bool bDefault)
        {
            var previousValue = IsDefault;
            IsDefault = bDefault;
        }

        #endregion IProjectItemEdit

        #region IItemManagement

        /// <summary>
        /// Checks run in order and the first match wins. A default item is never deletable. An
        /// invalid item in the project is deletable even under a "delete" constraint. A "delete"
        /// substring in the constraints blocks deletion. Models are deletable. A container is
        /// deletable only when it sits directly in the project home folder.
        /// </summary>
        bool IItemManagement.CanDelete()
        {
            if (IsDefault)
                return false;

            if (IsInvalid && _in_project)
                return true;

            if (AccessConstraints?.Contains("delete") ?? false)
                return false;

            if (TypeID == CatalogSAM.ModelTypeId || TypeID == CatalogSAM.ComparisonTypeId)
                return true;

            try
            {
                // Compares the home folder joined with the item name to the catalog path, ignoring
                // case and trailing backslashes. Any exception, such as one from a null current
                // project, counts as not deletable.
                return IsPathEqual(System.IO.Path.Combine(Project.Current.HomeFolderPath, _itemInfoValue.name), _itemInfoValue.catalogPath);
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Removes the container file for container types. For model types it asks the matching
        /// utility to remove one model from its container file and shows a message box when that
        /// utility reports failure.
        /// </summary>
        void IItemManagement.Delete()
        {
            if (String.IsNullOrEmpty(this.Path))
                return;

            if (TypeID == CatalogSAM.ContainerId || TypeID == CatalogSAM.ComparisonContainerId)
            {
                if (!File.Exists(this.Path))
                    return;
                File.Delete(this.Path);
            }
            else if (TypeID == CatalogSAM.ModelTypeId)
            {
                // For C:\p\Site.sam\Model1, samName is Model1 and sampath is C:\p\Site.sam, the
                // container file that holds the model.
                string samName = System.IO.Path.GetFileName(this.Path);
                string sampath = System.IO.Path.GetDirectoryName(this.Path);
                FileInfo sampathinfo = new FileInfo(sampath);
                // A missing or zero-length container file ends the delete quietly, without a
                // message.
                if (!sampathinfo.Exists || sampathinfo.Length == 0)
                {
                    return;
                }
                SAModelsUtil util = new SAModelsUtil();
                if (!util.DeleteSAModel(sampath, samName))
                    DialogManager.ShowMessageBox(SaModelsResources.DeleteSAModelFailed, "", MessageBoxButton.OK, MessageBoxImage.Question);
            }
            else if (TypeID == CatalogSAM.ComparisonTypeId)
            {
                string samName = System.IO.Path.GetFileName(this.Path);
                string sampath = System.IO.Path.GetDirectoryName(this.Path);
                FileInfo sampathinfo = new FileInfo(sampath);
                if (!sampathinfo.Exists || sampathinfo.Length == 0)
                {
                    return;
                }
                SACompareUtil util = new SACompareUtil();
                if (!util.DeleteSAComparisonModel(sampath, samName))
                    DialogManager.ShowMessageBox(SaModelsResources.DeleteSAComparisonModelFailed, "", MessageBoxButton.OK, MessageBoxImage.Question);
            }


        }

        /// <summary>
        /// Returns null, not an empty list, for an empty path, for an extension other than .sam or
        /// .sac (case-insensitive), with no current project, or when the found item is not of this
        /// class; otherwise it returns a one-item list.
        /// </summary>
        internal static List<SAModelsProjectItem> find_by_path(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            string name = path.ToLower();
            if (!name.EndsWith(".sam") && !name.EndsWith(".sac"))
                return null;

            SAModelsProjectItem project_item = Project.Current?.FindItem(path) as SAModelsProjectItem;
            if (project_item == null)
                return null;

            return new List<SAModelsProjectItem>() { project_item };
        }

        /// <summary>
        /// Each found item is selected in the active catalog window and passed the previously
        /// selected item as the last argument; the first gets null. The tasks run together, and the
        /// returned task completes when all of them do. Any missing window, project or item gives
        /// an already completed task.
        /// </summary>
        internal static System.Threading.Tasks.Task make_selected(string full_path)
        {
            if (Project.GetActiveCatalogWindow() == null)
                return System.Threading.Tasks.Task.CompletedTask;

            var project = Project.Current?.GetInternal();
            if (project == null)
                return System.Threading.Tasks.Task.CompletedTask;

            var items = find_by_path(full_path);
            if (items == null)
                return System.Threading.Tasks.Task.CompletedTask;

            items.Reverse();

            SAModelsProjectItem previous = null;

            List<System.Threading.Tasks.Task> task_list = new List<System.Threading.Tasks.Task>();
            while (items.Count > 0)
            {
                var item = items[0];
                task_list.Add(Project.GetActiveCatalogWindow().SelectItemAsync(item, true, true, previous));
                previous = item;
                items.Remove(item);
            }

            return System.Threading.Tasks.Task.WhenAll(task_list.ToArray());

        }

        /// <summary>
        /// C:\Home\Site.sam\ and c:\home\site.sam compare equal, since case and trailing
        /// backslashes are ignored; forward slashes are not trimmed. A null on either side gives
        /// false.
        /// </summary>
        static private bool IsPathEqual(string path1, string path2)
        {
            if (path1 == null || path2 == null)
                return false;
            return string.Compare(path1.TrimEnd('\\'), path2.TrimEnd('\\'), true) == 0;
        }

        #endregion

        /// <summary>
        /// Name and path changes reach this item through InternalRename, which sets the properties
        /// directly, so this setter and the next have no effect.
        /// </summary>
        void IProjectItemEdit.SetName(string newName)
        {
        }

        void IProjectItemEdit.SetPath(string path)
        {
        }

        void IProjectItemEdit.SetInvalid(bool isInvalid)
        {
            // The invalid flag feeds CanDelete, where an invalid item in the project may be
            // deleted.
            IsInvalid = isInvalid;
        }

        void IProjectItemEdit.SetSourceUri(string uri)
        {
        }

        void IProjectItemEdit.SetSourceModifiedTime(TimeInstant time)
        {
        }

        #region IProjectItemRename

        /// <summary>
        /// Same computation as PreviewRename, returned as a completed task; the two bodies must be
        /// kept in step. Any exception is swallowed, and whatever fields were already set are
        /// returned.
        /// </summary>
        Task<ItemInfoValue> IProjectItemRename.PreviewRenameAsync(string newName)
        {
            ItemInfoValue ret = ((IItemInternal)this).ItemInfoValue;
            try
            {
                if (TypeID == CatalogSAM.ContainerId || TypeID == CatalogSAM.ComparisonContainerId)
                {
                    // For a container renamed from C:\p\Old.sam to "New" or "New.txt", the
                    // extension is dropped and the container's own extension is added back, giving
                    // a file in C:\p.
                    string parentPath = System.IO.Path.GetDirectoryName(this.Path);
                    string filename = System.IO.Path.GetFileNameWithoutExtension(newName);
                    // Removes a run of characters other than letters, digits and spaces only where
                    // an underscore follows, together with that underscore. For example, "a-_b"
                    // becomes "ab", while "a-b" and "a_b" are unchanged.
                    filename = Regex.Replace(filename, @"[^0-9a-zA-Z ]+_", "");
                    if (TypeID == CatalogSAM.ContainerId)
                    {
                        filename += CatalogSAM.ModelExtension;
                    }
                    else if (TypeID == CatalogSAM.ComparisonContainerId)
                    {
                        filename += CatalogSAM.ComparisonExtension;
                    }
                    string newFullName = System.IO.Path.Combine(parentPath, filename);
                    ret.physicalPath = newFullName;
                    ret.catalogPath = newFullName;
                    ret.title = filename;
                    ret.name = filename;
                }
                else if ((TypeID == CatalogSAM.ModelTypeId) || (TypeID == CatalogSAM.ComparisonTypeId))
                {
                    // With an empty Name the preview keeps the item's current values. Otherwise
                    // both paths point at the container file and only the name changes, with no
                    // extension handling.
                    if (!string.IsNullOrEmpty(this.Name))
                    {
                        ret.physicalPath = System.IO.Path.GetDirectoryName(this.Path);
                        ret.catalogPath = System.IO.Path.GetDirectoryName(this.Path); // path to container
                        string filename = Regex.Replace(newName, @"[^0-9a-zA-Z ]+_", "");
                        ret.title = filename;
                        ret.name = filename;
                    }
                }
            }
            catch
            {
            }

            return Task.FromResult(ret);
        }

        /// <summary>
        /// Synchronous twin of PreviewRenameAsync; RenameCoreAsync and InternalRename both call
        /// this one to learn the new name and paths.
        /// </summary>
        ItemInfoValue IProjectItemRename.PreviewRename(string newName)
        {
            ItemInfoValue ret = ((IItemInternal)this).ItemInfoValue;
            try
            {
                if (TypeID == CatalogSAM.ContainerId || TypeID == CatalogSAM.ComparisonContainerId)
                {
                    string parentPath = System.IO.Path.GetDirectoryName(this.Path);
                    string filename = System.IO.Path.GetFileNameWithoutExtension(newName);
                    filename = Regex.Replace(filename, @"[^0-9a-zA-Z ]+_", "");
                    if (TypeID == CatalogSAM.ContainerId)
                    {
                        filename += CatalogSAM.ModelExtension;
                    }
                    else if (TypeID == CatalogSAM.ComparisonContainerId)
                    {
                        filename += CatalogSAM.ComparisonExtension;
                    }
                    string newFullName = System.IO.Path.Combine(parentPath, filename);
                    ret.physicalPath = newFullName;
                    ret.catalogPath = newFullName;
                    ret.title = filename;
                    ret.name = filename;
                }
                else if ((TypeID == CatalogSAM.ModelTypeId) || (TypeID == CatalogSAM.ComparisonTypeId))
                {
                    if (!string.IsNullOrEmpty(this.Name))
                    {
                        ret.physicalPath = System.IO.Path.GetDirectoryName(this.Path);
                        ret.catalogPath = System.IO.Path.GetDirectoryName(this.Path); // path to container
                        string filename = Regex.Replace(newName, @"[^0-9a-zA-Z ]+_", "");
                        ret.title = filename;
                        ret.name = filename;
                    }
                }
            }
            catch 
            {
            }

            return ret;
        }

        Task IProjectItemRename.RenameAsync(string newName)
        {
            // Moves the rename onto the queued worker thread, which ThrowOnWrongThread in
            // RenameCoreAsync requires.
            return QueuedTask.Run(() => RenameCoreAsync(newName));
        }

        /// <summary>
        /// Runs on the queued worker thread: RenameAsync wraps this in QueuedTask.Run, and
        /// InternalRename's synchronous Wait on the geoprocessing task depends on not being on the
        /// UI thread. RenameAsync returns the task of RenameCoreAsync, so its exceptions reach the
        /// caller of RenameAsync; Rename itself is async void.
        /// </summary>
        async void IProjectItemRename.Rename(string newName)
        {
            await RenameCoreAsync(newName);
        }

        /// <summary>
        /// A container rename is handed to InternalRename and returns early, skipping the
        /// notification and refresh below. A model rename removes the old project entry, writes the
        /// new name into the container file, re-adds the entry, and then refreshes the project
        /// items.
        /// </summary>
        private async Task RenameCoreAsync(string newName)
        {
            Interop.ThrowOnWrongThread();
            String refreshPath = String.Empty;
            ItemInfoValue newItemInfoValue = ((IProjectItemRename)this).PreviewRename(newName);
            try
            {
                if (TypeID == CatalogSAM.ContainerId || TypeID == CatalogSAM.ComparisonContainerId)
                {
                    InternalRename(newName);
                    return;
                }
                else if ((TypeID == CatalogSAM.ModelTypeId) || (TypeID == CatalogSAM.ComparisonTypeId))
                {
                    bool bComp = TypeID == CatalogSAM.ComparisonTypeId;
                    // The entry is removed before the name update. When UpdateSAModelName returns
                    // false, it is not re-added and the refresh runs with an empty path.
                    ProjectOperationHelpers.RemoveProjectItem(CatalogSAM.TypeID, Path);
                    // Update the .soc or .sac
                    SAModelsUtil util = new SAModelsUtil();
                    bool bOK = await util.UpdateSAModelName(newItemInfoValue.catalogPath, Name, newItemInfoValue.name, bComp);
                    if (bOK)
                    {
                        ProjectOperationHelpers.AddProjectItem(CatalogSAM.TypeID, newItemInfoValue.catalogPath, newItemInfoValue.name, string.Empty);

                        string containerDestFolder = System.IO.Path.GetDirectoryName(newItemInfoValue.catalogPath);
                        // For a model at C:\p\f\Site.sam\M1, catalogPath is C:\p\f\Site.sam,
                        // containerDestFolder is C:\p\f and refreshPath is C:\p.
                        refreshPath = System.IO.Path.GetDirectoryName(containerDestFolder);
                    }
                }

                ItemCacheFactory.Current.NotifyItemsRenamed(this);
                await Project.Current.GetInternal().RefreshProjectItemsAsync(refreshPath);
            }
            catch (Exception e)
            {
                // Callers see a plain Exception whose message carries the text of the original
                // exception.
                throw new Exception("RenameAsync ERROR; " + e.ToString());
            }
        }

        /// <summary>
        /// Blocks on the geoprocessing task with Wait, so it must run on the worker thread that
        /// ThrowOnWrongThread checks for. Blank names, an empty previewed path, a sibling file
        /// clash and an unchanged name all end it without renaming.
        /// </summary>
        internal void InternalRename(string newName)
        {
            Interop.ThrowOnWrongThread();
            try
            {
                if (string.IsNullOrWhiteSpace(newName))
                    return;
                string currentName = this._itemInfoValue.name;
                ItemInfoValue newItemInfoValue = ((IProjectItemRename)this).PreviewRename(newName);
                string sourcePath = newItemInfoValue.catalogPath;
                if (string.IsNullOrEmpty(sourcePath))
                    return;
                if (this.TypeID == CatalogSAM.ContainerId || this.TypeID == CatalogSAM.ComparisonContainerId)
                {
                    // The previewed path keeps the container's folder, so this lists the siblings
                    // of the current container.
                    DirectoryInfo diParentFolder = new DirectoryInfo(System.IO.Path.GetDirectoryName(sourcePath));
                    System.IO.FileInfo[] foo = null;
                    if (this.TypeID == CatalogSAM.ContainerId) {
                        foo = diParentFolder.GetFiles("*" + CatalogSAM.ModelExtension, SearchOption.TopDirectoryOnly); // "*.sam"
                    }
                    else if (this.TypeID == CatalogSAM.ComparisonContainerId) {
                        foo = diParentFolder.GetFiles("*" + CatalogSAM.ComparisonExtension, SearchOption.TopDirectoryOnly); // "*.sac"
                    }
                    if (foo != null)
                    {
                        // The clash check compares the previewed file name, extension included,
                        // ignoring case, against sibling files with the container extension; the
                        // container's own file is no clash.
                        var model = foo.FirstOrDefault(x => x.Name.Equals(newItemInfoValue.name, StringComparison.OrdinalIgnoreCase) && !x.Name.Equals(currentName, StringComparison.OrdinalIgnoreCase));
                        if (model != null)
                        {
                            DialogManager.ShowMessageBox("'" + newName + "':" + SaModelsResources.ContainerExists, SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // The comparison ignores case, so renaming Site.sam to site.sam counts as
                // unchanged and stops here.
                if (string.Compare(newItemInfoValue.name, currentName, StringComparison.OrdinalIgnoreCase) == 0)
                    return;

                //--------------------------------
                // note: rename operation depends on
                // the item's inherent name, which is
                // changed below

                string oldPath = _itemInfoValue.catalogPath;
                List<string> @params = new List<string>();
                @params.Add(oldPath);
                @params.Add(newItemInfoValue.name);
                // The tool takes the old catalog path and the new file name as its two parameters.
                var task = Geoprocessing.ExecuteToolAsync("management.Rename", @params.ToArray(), null, null, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
                task.Wait();
                var ret = task.Result;

                // A failed result or a positive error code becomes a GPItemException, and the
                // item's properties below stay unchanged.
                if (ret.IsFailed || ret.ErrorCode > 0)
                    throw new GPItemException(ret);

                //--------------------------------
                // make this item show the new name

                this.Name = newItemInfoValue.name;
                this.Title = newItemInfoValue.title;
                this.Path = newItemInfoValue.catalogPath;
                // PhysicalPath takes the catalog path, so both paths stay equal after a container
                // rename.
                this.PhysicalPath = newItemInfoValue.catalogPath;
            }
            catch (Exception )
            {
                // The bare throw rethrows the original exception with its stack intact.
                throw;
            }
        }

        /// <summary>
        /// Each query also activates the portal tools state as a side effect, and renaming is
        /// always allowed.
        /// </summary>
        bool IProjectItemRename.CanRename
        {
            get
            {
                // update portal button enabled state
                FrameworkApplication.State.Activate("esri_geoprocessing_sam_portal_tools_enable");
                return true;
            }
        }

        #endregion IProjectItemRename

        #region IProjectItemSelected
        /// <summary>
        /// Selection changes need no handling here; these callbacks and Update are empty.
        /// </summary>
        void IProjectItemSelected.Selected()
        {
        }

        void IProjectItemSelected.Unselected()
        {
        }

        private void Update(bool isSelected)
        {
        }
        #endregion IProjectItemSelected

        #region ItemInfo Overrides
        /// <summary>
        /// Menu id chosen by TypeID; any other type gets an empty id.
        /// </summary>
        protected override string ContextMenuID
        {
            get
            {
                string t = "";
                if (TypeID == CatalogSAM.ContainerId)
                    t = "esri_samodels_modelMenu";
                else if (TypeID == CatalogSAM.ComparisonContainerId)
                    t = "esri_sa_comparison_models_modelMenu";
                else if (TypeID == CatalogSAM.ModelTypeId)
                    t = "esri_samodels_modelItemMenu";
                else if (TypeID == CatalogSAM.ComparisonTypeId)
                    t = "esri_sa_comparison_models_modelItemMenu";
                return t;
            }
        }

        /// <summary>
        /// Only the container ids differ from ContextMenuID; model items use the same menus in both
        /// places.
        /// </summary>
        protected override string ContextMenuID_ProjectItem
        {
            get
            {
                string t = "";
                if (TypeID == CatalogSAM.ContainerId)
                    t = "esri_samodels_modelProjectItemMenu";
                else if (TypeID == CatalogSAM.ComparisonContainerId)
                    t = "esri_sa_comparison_models_modelProjectItemMenu";
                else if (TypeID == CatalogSAM.ModelTypeId)
                    t = "esri_samodels_modelItemMenu";
                else if (TypeID == CatalogSAM.ComparisonTypeId)
                    t = "esri_sa_comparison_models_modelItemMenu";
                return t;
            }
        }

        /// <summary>
        /// Text comes from resources chosen by TypeID, and the setter discards values, so the
        /// display type always follows TypeID.
        /// </summary>
        protected override string DisplayType
        {
            get
            {
                string t = string.Empty;
                if (TypeID == CatalogSAM.ContainerId)
                    t = SaModelsResources.SAMContItemType;
                else if (TypeID == CatalogSAM.ComparisonContainerId)
                    t = SaModelsResources.SACContItemType;
                else if (TypeID == CatalogSAM.ModelTypeId)
                    t = SaModelsResources.SAMPrjItemType;
                else if (TypeID == CatalogSAM.ComparisonTypeId)
                    t = SaModelsResources.SACPrjItemType;
                return t;
            }
            set
            {
                // no-op
            }
        }

        #endregion ItemInfo Overrides

        #region IProjectItem

        void IProjectItem.OnAddToProject()
        {
        }
 
        void IProjectItem.OnRemoveFromProject()
        {
        }

        /// <summary>
        /// Data is always empty. Type is the value set by UpdateItemInfoValue unless SetType has
        /// changed it since.
        /// </summary>
        ProjectItemInfo IProjectItem.GetInfo()
        {
            return new ProjectItemInfo { Name = Name, Type = Type, Path = Path, Data = string.Empty };
        }

        #endregion

        #region IProjectMember
        void IProjectMember.SetDefault(bool isDefault)
        {
            // Has the same effect as IProjectItemEdit.SetDefault, so either interface can mark the
            // item default.
            IsDefault = isDefault;
        }

        #endregion

        /// <summary>
        /// An empty string is returned as the repair path for every item.
        /// </summary>
        protected override string GetRepairPath()
        {
            return string.Empty;
        }

    }

    /// <summary>
    /// Each click flips the stored AutoCalculate setting in Properties.Settings.Default to its
    /// opposite value.
    /// </summary>
    internal class AutoCalculateCheckbox : CheckBox
    {
        public AutoCalculateCheckbox()
        { }

        protected override void OnClick()
        {
            Properties.Settings.Default.AutoCalculate = !Properties.Settings.Default.AutoCalculate;
        }
    }
}
