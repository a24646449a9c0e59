/*
 * Builds lazily filled, bindable groups of project and template entries. ProjectGroup holds an
 * observable collection seeded with one null item. The first time IsExpanded is set to true it
 * calls the virtual Fetch, which the folder, online and recent subclasses implement in their own
 * way. The entries are BackstageProject objects. ProjectTemplate, LocalProject and RecentPath
 * differ in what Open and the pin and remove commands do. The base class supplies shared bindable
 * properties, a one-time background lookup of item information and a show-in-folder command, and
 * most actions go through CoreModule.Current.
 */
using System;
using System.Linq;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Base for an expandable group whose items are loaded only on demand, through Fetch, and
    /// shared with bindings through Items.
    /// </summary>
    internal class ProjectGroup : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
        /// <summary>
        /// Subclasses query its IsTemplate to choose between listing templates and listing
        /// projects, and the online group hands it to CoreModule when fetching.
        /// </summary>
        internal IBackStageProjectController _controller;
        protected System.Collections.ObjectModel.ObservableCollection<Core.BackstageProject> _projectItems;
        protected bool _isExpanded;
        /// <summary>
        /// Stays false until a subclass's Fetch finishes. While it is false, the next change of
        /// IsExpanded to true triggers Fetch, and Refresh sets it back to false.
        /// </summary>
        protected bool _hasFetched;
        /// <summary>
        /// Lock object paired with _projectItems through the binding helper each time Items is
        /// read.
        /// </summary>
        protected object _projectItemLocks = new object();
        private ArcGIS.Desktop.Internal.Framework.Utilities.CollectionBindingHelper _collectionBindingHelper = new ArcGIS.Desktop.Internal.Framework.Utilities.CollectionBindingHelper();

        public ProjectGroup(IBackStageProjectController controller)
        {
            _controller = controller;
            _projectItems = new System.Collections.ObjectModel.ObservableCollection<Core.BackstageProject>();
            // Seeds one null entry so the group has an item before anything is fetched. Each Fetch
            // override that fills the list puts a null back when it finds nothing.
            _projectItems.Add(null);
            _hasFetched = false;
        }

        public string Name { get; set; }
        public bool IsSelected { get; set; }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // A set with the current value returns here, so it runs neither Fetch nor a change
                // notification.
                if (_isExpanded == value)
                    return;
                // Fetch runs before the notification, so a synchronous fetch has filled the list
                // by the time bindings learn of the expansion. The online fetch has only started
                // at that point.
                if (value == true && !_hasFetched)
                    Fetch();
                SetProperty(ref _isExpanded, value, () => IsExpanded);
            }
        }
        public System.Collections.Specialized.INotifyCollectionChanged Items
        {
            get
            {
                // Collection synchronization is enabled on every read, before the collection is
                // handed out, pairing _projectItems with _projectItemLocks.
                _collectionBindingHelper.EnableCollectionSynchronization(_projectItems, _projectItemLocks);
                return _projectItems;
            }
        }
        protected virtual void Fetch() { }
        /// <summary>
        /// Empties the list without adding the null item back and clears _hasFetched. Items return
        /// only when IsExpanded next changes to true, so an already expanded group stays empty
        /// until it is collapsed and expanded again.
        /// </summary>
        public void Refresh()
        {
            _hasFetched = false;
            _projectItems.Clear();
        }
    }

    /// <summary>
    /// Lists files from the single folder named by Path. When _addBlank is set and the controller
    /// is in template mode, built-in templates are placed ahead of those files.
    /// </summary>
    internal class ProjectGroupPath : Core.ProjectGroup
    {
        public ProjectGroupPath(IBackStageProjectController controller, string name, string path, bool addBlank = false)
            : base(controller)
        {
            Name = name;
            Path = path;
            _addBlank = addBlank;
        }

        private bool _addBlank { get; set; }
        public string Path { get; set; }

        protected override void Fetch()
        {
            // Clearing first drops the null placeholder, or earlier results when the group is
            // fetched again after Refresh.
            _projectItems.Clear();
            AddBackstageProjectsFromPath();
            // An empty folder, a missing folder or a swallowed error leaves Count at zero, so the
            // null placeholder is restored.
            if (_projectItems.Count < 1)
                _projectItems.Add(null);
            _hasFetched = true;
        }

        /// <summary>
        /// Adds entries in a fixed order: built-in templates, then files with the application's
        /// project extension (non-template mode only), then the second file type. For example,
        /// template mode with _addBlank true and two .aptx files yields five built-ins and then two
        /// File templates, seven items in all. Non-template mode with two project-extension files
        /// and one .ppkx yields three LocalProject items, with the project-extension files first.
        /// </summary>
        private void AddBackstageProjectsFromPath()
        {
            // The five built-ins are added in this order: Untitled, Map, Catalog, Globe, Scene.
            // Only the Catalog one passes true for flipImageRTL.
            if (_addBlank && _controller.IsTemplate())
            {
                var projemplate = new Core.ProjectTemplate(ArcGIS.Desktop.Internal.Core.Properties.Resources.Untitled,
                                                        ArcGIS.Desktop.Internal.Core.Properties.Resources.UntitledMode,
                                                        "", "", Core.ProjectTemplate.TemplateType.Untitled);
                _projectItems.Add(projemplate);

                var mapProjTemplate = new Core.ProjectTemplate(ArcGIS.Desktop.Internal.Core.Properties.Resources.MapTemplateName,
                                                        ArcGIS.Desktop.Internal.Core.Properties.Resources.Template,
                                                        "", "Map32", Core.ProjectTemplate.TemplateType.Map);
                _projectItems.Add(mapProjTemplate);

                var catalogTemplate = new Core.ProjectTemplate(ArcGIS.Desktop.Internal.Core.Properties.Resources.Blank,
                                                        ArcGIS.Desktop.Internal.Core.Properties.Resources.EmptyTemplate,
                                                        "", "CatalogShowTree32", Core.ProjectTemplate.TemplateType.Catalog, true);
                _projectItems.Add(catalogTemplate);

                var globeTemplate = new Core.ProjectTemplate(ArcGIS.Desktop.Internal.Core.Properties.Resources.GlobalSceneTemplateName,
                                                        ArcGIS.Desktop.Internal.Core.Properties.Resources.Template,
                                                        "", "ArcGlobe32", Core.ProjectTemplate.TemplateType.Globe);
                _projectItems.Add(globeTemplate);

                var sceneProjTemplate = new Core.ProjectTemplate(ArcGIS.Desktop.Internal.Core.Properties.Resources.LocalSceneTemplateName,
                                                        ArcGIS.Desktop.Internal.Core.Properties.Resources.Template,
                                                        "", "ArcScene32", Core.ProjectTemplate.TemplateType.Scene);
                _projectItems.Add(sceneProjTemplate);
            }

            // Each folder scan has its own try block, so an error in this one still lets the
            // second scan run. An error adds nothing and is not reported.
            if (!_controller.IsTemplate())
            {
                try
                {
                    if (System.IO.Directory.Exists(Path))
                    {
                        // The pattern is "*" plus the extension taken from the running
                        // application, cast to ProBasedApp.
                        var projFiles = System.IO.Directory.GetFiles(Path, "*" + (System.Windows.Application.Current as ProBasedApp).ProjectFileExtension);
                        foreach (var projFile in projFiles)
                        {
                            // The entry's name is the file name with its extension, and its
                            // description is empty.
                            var localProj = new LocalProject(System.IO.Path.GetFileName(projFile), "", projFile);
                            _projectItems.Add(localProj);
                        }
                    }
                }
                catch (System.Exception) { }
            }

            try
            {
                if (System.IO.Directory.Exists(Path))
                {
                    // Template mode picks *.aptx files; otherwise this scan adds *.ppkx files
                    // after the project-extension files.
                    string filter = "*.ppkx";
                    if (_controller.IsTemplate())
                        filter = "*.aptx";

                    var projFiles = System.IO.Directory.GetFiles(Path, filter);
                    foreach (var projFile in projFiles)
                    {
                        var projName = System.IO.Path.GetFileName(projFile);

                        if (_controller.IsTemplate())
                        {
                            // File templates found in the folder get a null image name, unlike the
                            // built-ins, which pass an empty string or a resource key.
                            var namedLocalProj = new Core.ProjectTemplate(projName, "", projFile, null, Core.ProjectTemplate.TemplateType.File);
                            _projectItems.Add(namedLocalProj);
                        }
                        else
                        {
                            var namedLocalProj = new Core.LocalProject(projName, "", projFile);
                            _projectItems.Add(namedLocalProj);
                        }
                    }
                }
            }
            catch (System.Exception) { }
        }
    }

    /// <summary>
    /// Fills its list from online content: the user's own items, or the items of the group named by
    /// GroupId. SolutionTemplates has no branch in Fetch, so a group of that type ends up holding
    /// only the null placeholder.
    /// </summary>
    internal class ProjectGroupUrl : Core.ProjectGroup
    {
        public enum ProjectGroupUrlType
        {
            User,
            Group,
            SolutionTemplates
        }

        public ProjectGroupUrl(IBackStageProjectController controller, string name, ProjectGroupUrlType type, string groupId)
            : base(controller)
        {
            Name = name;
            GroupId = groupId;
            GroupType = type;
        }

        /// <summary>
        /// Read only when GroupType is Group.
        /// </summary>
        public string GroupId { get; set; }
        public ProjectGroupUrlType GroupType { get; set; }

        /// <summary>
        /// Stays set while a Fetch is in progress, and a second call made during that time returns
        /// at once.
        /// </summary>
        private bool _isFetching;

        /// <summary>
        /// Async void: the caller returns before the online items arrive, and _hasFetched becomes
        /// true only after the awaits complete; expanding again before that starts no second
        /// fetch.
        /// </summary>
        protected async override void Fetch()
        {
            if (_isFetching)
                return;
            _isFetching = true;
            // The list is cleared before the await, so it is empty while items load. CoreModule
            // receives _projectItems itself rather than a copy.
            _projectItems.Clear();

            if (GroupType == ProjectGroupUrlType.User)
                await Core.CoreModule.Current.AddBackstageProjectsFromMyContent(_controller, _projectItems);
            else if (GroupType == ProjectGroupUrlType.Group)
                await Core.CoreModule.Current.AddBackstageProjectsFromGroup(_controller, _projectItems, GroupId);
            // This check runs after the awaits, so the placeholder returns only if the fetch added
            // nothing.
            if (_projectItems.Count < 1)
                _projectItems.Add(null);
            _hasFetched = true;
            _isFetching = false;
        }
    }

    /// <summary>
    /// Takes its items once, at construction, from CoreModule's RecentBackstageProjects.
    /// </summary>
    internal class ProjectGroupRecents : Core.ProjectGroup
    {
        public ProjectGroupRecents(IBackStageProjectController controller, string name)
            : base(controller)
        {
            Name = name;
            // The recent entries are appended after the null entry that the base constructor
            // added.
            foreach (var proj in Core.CoreModule.Current.RecentBackstageProjects)
            {
                _projectItems.Add(proj);
            }
            // Marking the group as fetched keeps expansion from calling Fetch. Together with the
            // empty override below, this means a Refresh is not followed by any refill.
            _hasFetched = true;
        }
        protected override void Fetch()
        {
        }
    }

    /// <summary>
    /// Base for one entry in a group. It holds bindable name, path and state properties, a lazily
    /// started item-information lookup, command wrappers around the virtual actions, and a
    /// show-in-folder command.
    /// </summary>
    internal abstract class BackstageProject : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
        internal string _name;
        internal string _path;
        internal string _description;
        internal bool _hasInfo;
        internal bool _isSelected;
        /// <summary>
        /// Starts true. GetItemInfoValue sets it to false when the file's catalog path does not
        /// match Path, and once it is false, ItemInfo starts no lookup.
        /// </summary>
        private bool _isValid = true;
        /// <summary>
        /// Makes sure ItemInfo requests the lookup at most once per instance.
        /// </summary>
        private bool _requestedInfo = false;
        /// <summary>
        /// Created up front and filled in place by GetItemInfoValue, so anything holding ItemInfo
        /// sees the values once the background task sets them.
        /// </summary>
        private ArcGIS.Desktop.Internal.Core.ItemInfoValueViewModel _itemInfoValueVM = new ArcGIS.Desktop.Internal.Core.ItemInfoValueViewModel();
        private ArcGIS.Desktop.Framework.RelayCommand _showInFolderCommand;
        private bool _flipImageRTL;

        public BackstageProject()
        {
            // Both delegates are given false for execSync and canExecSync. This command is created
            // once and reused, unlike the commands below, which are built anew on each read.
            _showInFolderCommand = new ArcGIS.Desktop.Framework.RelayCommand(() =>
            {
                ShowInFolderCommandExecute();
            },
                                    () =>
                                    {
                                        return ShowInFolderCommandCanExecute();
                                    },
                                    execSync: false, canExecSync: false
                                    );
        }

        public string Name
        {
            get
            {
                return _name;
            }
            internal set
            {
                SetProperty(ref _name, value, () => Name);
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
            internal set
            {
                SetProperty(ref _path, value, () => Path);
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            internal set
            {
                SetProperty(ref _description, value, () => Description);
            }
        }
        public DateTime LastAccessTime { get; set; }
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                SetProperty(ref _isValid, value, () => IsValid);
            }
        }
        public bool HasInfo
        {
            get
            {
                return _hasInfo;
            }
            set
            {
                SetProperty(ref _hasInfo, value, () => HasInfo);
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
            }
        }

        /// <summary>
        /// Always reports false and ignores any value set, so an entry never expands through this
        /// property.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public System.Windows.Media.ImageSource ProjectImageLarge
        {
            get
            {
                // The extension is taken from Name, not Path, and compared ignoring case. For
                // example, "Site.PPKX" picks portal_ppkx and "Site.aprx" picks portal_pro_project.
                // Any other extension, or none, falls back to the application resource.
                string extenstion = System.IO.Path.GetExtension(Name);

                if (string.Compare(extenstion, ".ppkx", true) == 0)
                {
                    return ProjectImage.GetImage("portal_ppkx", "", true, null);
                }
                else if (string.Compare(extenstion, ".aprx", true) == 0)
                {
                    return ProjectImage.GetImage("portal_pro_project", "", true, null);
                }
                else
                {
                    return System.Windows.Application.Current.Resources["ElraVoject32"] as System.Windows.Media.ImageSource;
                }
            }
        }

        public System.Windows.Input.ICommand OpenCmd
        {
            // A new RelayCommand is made on every read, as with the other command properties
            // below.
            get { return new ArcGIS.Desktop.Framework.RelayCommand(() => Open()); }
        }
        /// <summary>
        /// The subclasses here return null rather than a Project. A template shows a dialog, while
        /// local and recent entries await CoreModule's open call.
        /// </summary>
        internal abstract System.Threading.Tasks.Task<Project> Open();

        public bool IsPinned { get; set; }

        public System.Windows.Input.ICommand PinCmd
        {
            get { return new ArcGIS.Desktop.Framework.RelayCommand(() => Pin()); }
        }

        /// <summary>
        /// This is empty here. Only ProjectTemplate overrides the pin and remove actions, so on
        /// LocalProject and RecentPath those commands do nothing.
        /// </summary>
        internal virtual void Pin()
        {

        }
        public System.Windows.Input.ICommand UnPinCmd
        {
            get { return new ArcGIS.Desktop.Framework.RelayCommand(() => UnPin()); }
        }

        internal virtual void UnPin()
        {

        }

        public System.Windows.Input.ICommand RemoveFromRecentCmd
        {
            get { return new ArcGIS.Desktop.Framework.RelayCommand(() => RemoveFromRecent()); }
        }

        internal virtual void RemoveFromRecent()
        {

        }
        public System.Windows.Input.ICommand RemoveFromPinnedCmd
        {
            get { return new ArcGIS.Desktop.Framework.RelayCommand(() => RemoveFromPinned()); }
        }

        internal virtual void RemoveFromPinned()
        {

        }

        public System.Windows.Input.ICommand ClearRecentItemsCommand
        {
            get { return new ArcGIS.Desktop.Framework.RelayCommand(() => ClearRecentItemsCommandExecute()); }
        }

        internal virtual void ClearRecentItemsCommandExecute()
        { }
        /// <summary>
        /// Runs on a background task at normal priority and always returns an ItemInfoValue, the
        /// default-constructed one if the lookup throws. If the file exists, its information is
        /// read. When the returned catalog path does not equal Path under ordinal, case-sensitive
        /// comparison, the entry is marked invalid and given a not-found title, with separate text
        /// for templates and projects. Otherwise a title containing a backslash after its first
        /// character is cut to a bare name, so "C:\Work\Site.aprx" becomes "Site".
        /// </summary>
        internal System.Threading.Tasks.Task<ESRI.ArcGIS.ItemIndex.ItemInfoValue> GetItemInfoValue()
        {
            return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(ArcGIS.Core.Threading.Tasks.TaskPriority.normal, () =>
            {
                ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();

                try
                {
                    if (System.IO.File.Exists(Path))
                    {
                        itemInfo = ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetItemInfoValue(Path, string.Empty).Value;
                    }

                    if (!Path.Equals(itemInfo.catalogPath))
                    {
                        if (this is ProjectTemplate)
                            itemInfo.title = ArcGIS.Desktop.Internal.Core.Properties.Resources.StartPageProjectTemplateNotFound;
                        else
                            itemInfo.title = ArcGIS.Desktop.Internal.Core.Properties.Resources.StartPageProjectNotFound;
                        itemInfo.type = string.Empty;
                        itemInfo.catalogPath = Path;
                        IsValid = false;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(itemInfo.title) && itemInfo.title.IndexOf(@"\") > 0)
                        {
                            itemInfo.title = System.IO.Path.GetFileNameWithoutExtension(itemInfo.title);
                        }
                    }
                    // These are set on the background thread. An exception thrown earlier in the
                    // try skips them both, so HasInfo stays false.
                    _itemInfoValueVM.SetItemInfoValue(itemInfo);
                    HasInfo = true;
                }
                catch (Exception)
                {

                }

                return itemInfo;

            }, ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None, System.Threading.Tasks.TaskContinuationOptions.None);
        }

        public ArcGIS.Desktop.Internal.Core.ItemInfoValueViewModel ItemInfo
        {
            get
            {
                // The first read of a valid entry starts the lookup without awaiting it and
                // returns the still-empty view model at once. An entry already marked invalid
                // never starts a lookup.
                if (IsValid && !_requestedInfo)
                {
                    _requestedInfo = true;
                    GetItemInfoValue();
                }
                return _itemInfoValueVM;
            }
        }

        public bool IsTemplate { get; set; }

        public bool FlipImageRTL
        {
            get { return _flipImageRTL; }
            set { SetProperty(ref _flipImageRTL, value, () => FlipImageRTL); }
        }

        public ArcGIS.Desktop.Framework.RelayCommand ShowInFolderCommand
        {
            get { return _showInFolderCommand; }
        }

        /// <summary>
        /// The command can run only while Path names an existing file.
        /// </summary>
        bool ShowInFolderCommandCanExecute()
        {
            return System.IO.File.Exists(Path);
        }

        /// <summary>
        /// If the file exists, it is shown in the file browser; otherwise the folder part of Path
        /// is opened through the shell. Any exception shows an error message box instead of
        /// propagating. The usage event is logged on every run, after either outcome.
        /// </summary>
        async void ShowInFolderCommandExecute()
        {
            try
            {
                if (System.IO.File.Exists(Path))
                {
                    ArcGIS.Desktop.Internal.Core.CommonControls.CoreUtil.ShowFileInBrowser(Path);
                }
                else
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(System.IO.Path.GetDirectoryName(Path)) { UseShellExecute = true });
                }
            }
            catch
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ArcGIS.Desktop.Internal.Core.Properties.Resources.UnableToOpenFolder,
                ArcGIS.Desktop.Internal.Core.Properties.Resources.Error,
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Error);

            }
            Internal.Framework.UserExperienceImprovementLog.Log(
                                                Internal.Framework.UserExperienceEventType.UserInterfaceAction,
                                                "RecentListItem_MenuShowInFolder");
        }
    }

    /// <summary>
    /// An entry that starts project creation from a template instead of opening an existing
    /// project. Every instance has IsTemplate set, and its pin and remove actions work on the
    /// template lists.
    /// </summary>
    internal sealed class ProjectTemplate : Core.BackstageProject
    {
        public enum TemplateType
        {
            File,
            Untitled,
            Catalog,
            Map,
            Scene,
            Globe,
            ImageWorkspace,
            Investigations
            // The names another version gave the map and the untitled (no template) kinds.
            , MapTemplate = Map
            , EmptyTemplate = Untitled
        }

        private TemplateType _projectTemplateType;
        private string _imageName;
        private string _projectLocation;
        private string _portalProjectUrl;
        private string _createProjectFolderName;
        private string _projectName;
        private bool _forceOpenInNewFolder = false;
        private string _defaultFolder;
        private string _defaultGeodatabase;
        private string _defaultToolbox;

        public ProjectTemplate(string name, string description, string path, string imageName = "",
                               TemplateType templateType = TemplateType.Catalog,
                               bool flipImageRTL = false)
        {
            _projectTemplateType = templateType;
            Name = name;
            Path = path;
            Description = description;
            _imageName = imageName;
            IsTemplate = true;
            FlipImageRTL = flipImageRTL;

            // New templates default to creating a project folder and to not being a portal
            // project.
            CreateProjectFolder = true;
            IsPortalProject = false;
        }

        public TemplateType ProjectTemplateType
        {
            get { return _projectTemplateType; }
        }

        /// <summary>
        /// Returns the image key given to the constructor. This is empty by default, or null for
        /// File templates found in a folder.
        /// </summary>
        public string ImagName
        {
            get { return _imageName; }
        }

        public string ProjectTemplateID
        {
            get
            {
                // The name of the enum member, which Open also appends to its "NewProject_" usage
                // event. For a value shared by two names, such as Map and MapTemplate,
                // Enum.ToString does not specify which name it returns.
                return _projectTemplateType.ToString();
            }
        }

        public System.Windows.Media.ImageSource ImageSource
        {
            get
            {
                // Looks up the image key in the application's resources. The as cast gives null
                // when the found resource is not an ImageSource.
                return System.Windows.Application.Current.Resources[_imageName] as System.Windows.Media.ImageSource;
            }
        }

        public string DisplayName
        {
            // Drops the folder and extension from Name, so "Survey.aptx" gives "Survey".
            get { return System.IO.Path.GetFileNameWithoutExtension(this.Name); }
        }

        public string RemoveHeader
        {
            get { return ArcGIS.Desktop.Internal.Core.Properties.Resources.RemoveTemplateHeader; }
        }
        public string ProjectLocation
        {
            get
            {
                return _projectLocation;
            }
            internal set
            {
                SetProperty(ref _projectLocation, value, () => ProjectLocation);
            }
        }

        public bool CreateProjectFolder { get; set; }
        public bool IsPortalProject { get; set; }

        public string PortalProjectUrl
        {
            get
            {
                return _portalProjectUrl;
            }
            internal set
            {
                SetProperty(ref _portalProjectUrl, value, () => PortalProjectUrl);
            }
        }

        public string CreateProjectFolderName
        {
            get
            {
                return _createProjectFolderName;
            }
            internal set
            {
                SetProperty(ref _createProjectFolderName, value, () => CreateProjectFolderName);
            }
        }

        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            internal set
            {
                SetProperty(ref _projectName, value, () => ProjectName);
            }
        }

        public bool ForceOpenInNewFolder
        {
            get
            {
                return _forceOpenInNewFolder;
            }
            set
            {
                SetProperty(ref _forceOpenInNewFolder, value, () => ForceOpenInNewFolder);
            }
        }

        public string DefaultFolder
        {
            get
            {
                return _defaultFolder;
            }
            internal set
            {
                SetProperty(ref _defaultFolder, value, () => DefaultFolder);
            }
        }

        public string DefaultGeodatabase
        {
            get
            {
                return _defaultGeodatabase;
            }
            internal set
            {
                SetProperty(ref _defaultGeodatabase, value, () => DefaultGeodatabase);
            }
        }

        public string DefaultToolbox
        {
            get
            {
                return _defaultToolbox;
            }
            internal set
            {
                SetProperty(ref _defaultToolbox, value, () => DefaultToolbox);
            }
        }

        /// <summary>
        /// Casts CoreModule.Current to the controller interface, shows the template dialog with
        /// ForceOpenInNewFolder, and logs the event. It then returns null instead of a Task.
        /// </summary>
        internal override System.Threading.Tasks.Task<Project> Open()
        {
            ((Core.IBackStageProjectController)Core.CoreModule.Current).OpenTemplateDialog(this, _forceOpenInNewFolder);
            Internal.Framework.UserExperienceImprovementLog.Log(
                                                Internal.Framework.UserExperienceEventType.UserInterfaceAction,
                                                "NewProject_" + ProjectTemplateID);
            return null;
        }

        internal override void Pin()
        {
            // Pins this entry at the top, flagged as a template.
            Core.CoreModule.Current.PinProject((Core.BackstageProject)this, isTemplate: true, Core.CoreModule.PinLocation.Top);
        }
        internal override void UnPin()
        {

            Core.CoreModule.Current.UnPinProject((Core.BackstageProject)this, isTemplate: true);
        }
        internal override void RemoveFromRecent()
        {
            Internal.Framework.UserExperienceImprovementLog.Log(
                                                    Internal.Framework.UserExperienceEventType.UserInterfaceAction,
                                                    "RecentTemplateListItem_MenuRemoveTemplate");
            // Both remove actions log first and then call RemoveProjectFromList with isTemplate
            // true. isPinned is false here and true in RemoveFromPinned.
            Core.CoreModule.Current.RemoveProjectFromList((Core.BackstageProject)this, isTemplate: true, isPinned: false);

        }
        internal override void RemoveFromPinned()
        {
            Internal.Framework.UserExperienceImprovementLog.Log(
                                                    Internal.Framework.UserExperienceEventType.UserInterfaceAction,
                                                    "RecentTemplateListItem_MenuRemoveFromPinned");
            Core.CoreModule.Current.RemoveProjectFromList((Core.BackstageProject)this,
                isTemplate: true, isPinned: true);

        }

        internal override void ClearRecentItemsCommandExecute()
        {
            Internal.Framework.UserExperienceImprovementLog.Log(
                                                    Internal.Framework.UserExperienceEventType.UserInterfaceAction,
                                                    "RecentTemplateListItem_MenuClearRecentItems");
            // Clears every recent template, not just this entry.
            Core.CoreModule.Current.ClearRecentProjectTemplates();
        }

        public string ClearRecentItemsHeader
        {
            get { return Internal.Core.Properties.Resources.ClearRecentTemplates; }
        }
    }

    /// <summary>
    /// A project file listed from a folder. Opening it awaits CoreModule's open call for Path.
    /// </summary>
    internal sealed class LocalProject : Core.BackstageProject
    {
        /// <summary>
        /// This constructor leaves Path null, so the base class's File.Exists checks find no file
        /// and ShowInFolder stays disabled.
        /// </summary>
        public LocalProject(string name)
        {
            Name = name;
        }

        public LocalProject(string name, string description, string path)
        {
            Name = name;
            Path = path;
            Description = description;
        }

        internal override async System.Threading.Tasks.Task<Project> Open()
        {
            // Awaited, so the returned task finishes only after the open call does, and its result
            // is always null.
            await Core.CoreModule.Current.OpenProjectAsyncVM(Path);
            return null;
        }
    }

    internal sealed class RecentPath : Core.BackstageProject
    {

        /// <summary>
        /// Name is the last segment after splitting on the platform's separator. On Windows,
        /// "C:\Maps\Site.aprx" gives "Site.aprx", a path that ends in a separator gives an empty
        /// name, and a path with no separator gives the whole path.
        /// </summary>
        public RecentPath(string path)
        {
            Path = path;
            var parts = path.Split(System.IO.Path.DirectorySeparatorChar);
            Name = parts.Last();
        }

        /// <summary>
        /// Opens through Path in the same way as LocalProject, and also returns null.
        /// </summary>
        internal override async System.Threading.Tasks.Task<Project> Open()
        {
            await Core.CoreModule.Current.OpenProjectAsyncVM(Path);
            return null;
        }
    }
}
