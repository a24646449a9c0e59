/*
 * Backs the core application module, which creates the shared managers, subscribes to application
 * events and registers itself for persistence when initialized, and writes its settings back when
 * uninitialized. It holds four backstage project lists, each a writable collection behind a
 * read-only wrapper, and all four share one lock for cross-thread binding. New projects are built
 * from a settings object, from a name and location, or as untitled projects in a temp folder.
 * Opening a project sends portal URLs, package files, single file items and ordinary project files
 * to different open routines. Window activation is turned into a deferred selection notification
 * for the project window being activated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Win32;
using Newtonsoft.Json;
using ProjectWindow = ArcGIS.Desktop.Framework.ProjectWindow;
using Microsoft.Web.WebView2.Core;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using static ArcGIS.Desktop.Internal.Core.Utilities.ProjectUtil;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Provides the core catalog application functionality.
    /// </summary>
    public sealed partial class CoreModule : ArcGIS.Desktop.Framework.Contracts.Module, ArcGIS.Desktop.Internal.DesktopService.IProjectServiceSync, IBackStageProjectController, ArcGIS.Desktop.Internal.Core.IInternalCoreModule, ArcGIS.Desktop.Framework.IPersistModule, ICoreModuleFileHandler, IInternalAGOBrowseServiceProvider, IInternalPackagingServiceProvider
    {
        /// <summary>
        /// Flag values passed to the shell's recent-documents call; they tell the shell whether the
        /// second argument is an item ID list or a file path.
        /// </summary>
        internal enum ShellAddToRecentDocsFlags : uint
        {
            Pidl = 0x001,
            Path = 0x002,
        }

        #region Public Methods

        /// <summary>
        /// The path is marshalled as an ANSI string, which matches the Path flag that the only
        /// caller in this class passes.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Ansi)]
        internal static extern void SHAddToRecentDocs(ShellAddToRecentDocsFlags flag, string path);

        /// <summary>
        /// Registers the file with the Windows recent-documents list, which the taskbar jump list
        /// reads; the shell call returns nothing, so no result is checked.
        /// </summary>
        internal static void AddToJumpListRecentDocs(string path)
        {
            SHAddToRecentDocs(ShellAddToRecentDocsFlags.Path, path);
        }

        private List<Item> _onlineContainers = new List<Item>();
        /// <summary>
        /// One lock object guards all four backstage collections; the constructor registers each
        /// read-only wrapper for synchronization against this same object.
        /// </summary>
        readonly private object _lockRecentProjects = new object();
        readonly private CIMPayloadUtil _payloadUtil = new CIMPayloadUtil();
        /// <summary>
        /// Keyed by project window, so a window has at most one task entry at a time.
        /// </summary>
        private ConcurrentDictionary<IProjectWindow, Task> _runningTasks = new ConcurrentDictionary<IProjectWindow, Task>();
        #endregion

        #region Constructor

        /// <summary>
        /// Builds four pairs of collections (recent projects, pinned projects, recent templates and
        /// pinned templates), each a writable list wrapped in a read-only view that is what gets
        /// exposed.
        /// </summary>
        internal CoreModule()
            : base()
        {

            _recentBackstageProjects = new ObservableCollection<BackstageProject>();
            _roRecentBackstageProjects = new ReadOnlyObservableCollection<BackstageProject>(_recentBackstageProjects);

            CollectionBindingHelper recentBackstageProjectCollectionBindingHelper = new CollectionBindingHelper();
            // The read-only wrapper is registered, not the inner list, and the shared lock is
            // passed so bindings can be updated from threads other than the UI thread.
            recentBackstageProjectCollectionBindingHelper.EnableCollectionSynchronization(_roRecentBackstageProjects, _lockRecentProjects);

            _pinnedBackstageProjects = new ObservableCollection<BackstageProject>();
            _roPinnedBackstageProjects = new ReadOnlyObservableCollection<BackstageProject>(_pinnedBackstageProjects);

            CollectionBindingHelper pinnedBackstageProjectCollectionBindingHelper = new CollectionBindingHelper();
            pinnedBackstageProjectCollectionBindingHelper.EnableCollectionSynchronization(_roPinnedBackstageProjects, _lockRecentProjects);

            _recentProjectTemplates = new ObservableCollection<BackstageProject>();
            _roRecentProjectTemplates = new ReadOnlyObservableCollection<BackstageProject>(_recentProjectTemplates);

            CollectionBindingHelper recentProjectTemplateCollectionBindingHelper = new CollectionBindingHelper();
            recentProjectTemplateCollectionBindingHelper.EnableCollectionSynchronization(_roRecentProjectTemplates, _lockRecentProjects);

            _pinnedProjectTemplates = new ObservableCollection<BackstageProject>();
            _roPinnedProjectTemplates = new ReadOnlyObservableCollection<BackstageProject>(_pinnedProjectTemplates);

            CollectionBindingHelper pinnedBackstageProjectTemplateCollectionBindingHelper = new CollectionBindingHelper();
            pinnedBackstageProjectTemplateCollectionBindingHelper.EnableCollectionSynchronization(_roPinnedProjectTemplates, _lockRecentProjects);
        }
        #endregion

        /// <summary>
        /// Suggests the same five commands on the home and preview tabs, and on the insert and view
        /// tabs only while a project pane is the active pane; for example, the insert tab with any
        /// other pane active gives no suggestions.
        /// </summary>
        public override string[] GetSuggestedCMDIDs(string activeTabID)
        {
            Pane pane = FrameworkApplication.Panes.ActivePane;
            if ((activeTabID == "esri_core_homeTab") ||
                (activeTabID == "esri_core_previewTab") ||
                ((pane is ProjectPaneVM) && (activeTabID == "esri_core_insertTab")) ||
                ((pane is ProjectPaneVM) && (activeTabID == "esri_core_viewTab")))
            {
                return new string[] {
                                    "esri_folderConnectionAddButton",
                                    "esri_mapping_newMapButton",
                                    "esri_core_showProjectView",
                                    "esri_core_openProjectButton",
                                    "esri_core_saveProjectButton"
                };
            }
            // Returns null rather than an empty array when there is nothing to suggest.
            return null;
        }

        #region ModuleInitialization

        /// <summary>
        /// Set to the running instance in Initialize and null until then.
        /// </summary>
        private static CoreModule _this = null;
        private static SignOn _signOnModel = null;
        private static EsriHttpManager _esriHttpMgr = null;
        private static FavoritesManager _favoritesManager = null;
        private static SystemFavoritesManager _systemFavoritesManager = null;
        private static ArcGIS.Desktop.Internal.Core.LicenseManager _licenseMgr = null;
        private static OperationManager _projectOperationManager = null;
        private Project _project = null;
        private ProjectDockPaneVM _projectDV = null;
        /// <summary>
        /// Created in Initialize; stays null if that has not run.
        /// </summary>
        private Dictionary<int, Project> _projectDict = null;
        private static LivingAtlasManager _livingAtlasManager = null;
        private PortalManager _portalManager = null;
        private OAuthConnectionManager _oauthManager = null;

        private static IArcGISSearch _searchModule = null;

        /// <summary>
        /// Separate lock objects, one for each lazily created static manager.
        /// </summary>
        private static object _signOnLock = new object();
        private static object _httpMgrLock = new object();
        private static object _favoritesMgrLock = new object();
        private static object _systemFavoritesMgrLock = new object();
        private static object _livingAtlasMgrLock = new object();

        private ItemCacheFactory _cacheFactory;

        private bool _showTooltips = false;

        private bool _showAdvancedTooltips = false;

        /// <summary>
        /// Cache for UseDragnet; null means the registry has not been read yet.
        /// </summary>
        private static bool? _useDragnet = null;

        private ObservableCollection<BackstageProject> _pinnedBackstageProjects = null;
        private ReadOnlyObservableCollection<BackstageProject> _roPinnedBackstageProjects = null;
        private ObservableCollection<BackstageProject> _recentBackstageProjects = null;
        private ReadOnlyObservableCollection<BackstageProject> _roRecentBackstageProjects = null;
        private ObservableCollection<BackstageProject> _recentProjectTemplates = null;
        private ReadOnlyObservableCollection<BackstageProject> _roRecentProjectTemplates = null;
        private ObservableCollection<BackstageProject> _pinnedProjectTemplates = null;
        private ReadOnlyObservableCollection<BackstageProject> _roPinnedProjectTemplates = null;

        /// <summary>
        /// The user's Documents folder joined with "ArcGIS", computed once when the type is
        /// initialized.
        /// </summary>
        private static string DefaultArcGISFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS");
        private static string DefaultOnlineProjectFolder = Util.GetDefaultProjectOfflineLocationDownloadPath();

        private bool _defaultItemSubstantiationDirtyOnOpen = false;

        static private string lastActivePortalUrl = string.Empty;

        private static IInternalMappingItemInfo _mappingInfo = null;

        private bool _opening = false;

        #endregion
        /// <summary>
        /// Weak references let cached context menus be collected when nothing else holds them.
        /// </summary>
        private static Dictionary<string, WeakReference<ContextMenu>> _menuCache = new Dictionary<string, WeakReference<ContextMenu>>();

        private static bool s_isProjectIsOpening = false;
        private static string s_loadingProject = null;

        private static bool s_hasBeenCancelled = false;

        private static DelayedInvoker _invoker = new DelayedInvoker(700); // throttle setting of dirty state
        private static bool _setDirty = false;

        private bool _isSingleItemSelected = false;
        private bool _isSelectedItemInvalid = false;
        private bool _canAddToProject = false;
        private bool _canAddToFavorites = false;
        private bool _canAddToProjectFavorites = false;
        private bool _canRemoveFromProject = false;
        private bool _canRefreshItem = false;
        private bool _canOpenItems = false;
        private IArcGISMetadata _metadataModule = null;
        private static IProjectService _projectService = null;
        private static IAGOBrowseService _agoBrowseService = null;
        private static IPackagingService _packagingService = null;
        private IDeviceLocationListenerService _deviceLocationListenerService = null;
        private static IDesktopServiceOperations _desktopServiceOperations = null;
        private bool _isHandlingInterruptedSave = false;

        /// <summary>
        /// Reads the per-user settings key for this product once and caches the result for the rest
        /// of the session.
        /// </summary>
        internal static bool UseDragnet
        {
            get
            {
                if (!_useDragnet.HasValue)
                {
                    // Set before the registry read, so a missing key or value leaves the default
                    // of true and still fills the cache, and the registry is not read again.
                    _useDragnet = true;
                    var enterPriseKey = @"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Settings";
                    // OpenSubKey returns null when the key does not exist, and the using
                    // declaration disposes the key when the getter returns.
                    using var key = Registry.CurrentUser.OpenSubKey(enterPriseKey);
                    if (key != null)
                    {
                        var useDragnet = key.GetValue("UseDragnet");
                        if (useDragnet != null)
                        {
                            // Convert.ToBoolean maps a registry DWORD of 0 to false and any other
                            // number to true, and reads the strings "True" and "False" without
                            // regard to case.
                            _useDragnet = Convert.ToBoolean(useDragnet);
                        }
                    }
                }
                return _useDragnet.Value;
            }
        }

        /// <summary>
        /// Lazily looks up the search module by ID; the as-cast gives null when the module is
        /// missing or has another type, and then the lookup runs again on the next access.
        /// </summary>
        internal static IArcGISSearch SearchModule
        {
            get
            {
                //Note: We cannot get static initializer to work for us here
                if (CoreModule._searchModule == null)
                    CoreModule._searchModule = FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch;

                return CoreModule._searchModule;
            }
        }

        /// <summary>
        /// Unlike SearchModule, this is not cached and looks up the raster module on every access.
        /// </summary>
        internal static IInternalArcGISRasterModule InternalRasterModule
        {
            get
            {
                return FrameworkApplication.FindModule("esri_datasourcesraster") as IInternalArcGISRasterModule;
            }
        }

        internal bool GetSizeDate { get; set; }
        /// <summary>
        /// ReadSettings copies GetSizeDate into this value, but WriteSettings saves this one, so a
        /// change made here is persisted while GetSizeDate keeps the value loaded at start.
        /// </summary>
        internal bool GetSizeDateTemp { get; set; }
        internal bool RestoreCatalogLocation { get; set; }
        internal bool RestoreBrowseDialogLocation { get; set; }
        internal bool ListObjectsOwnedByUser { get; set; }

        internal bool CreateFolders { get; set; }

        #region Methods
        /// <summary>
        /// Loads the module's options from the application settings; the empty catch means that if
        /// a read fails, properties already assigned keep their new values and the rest keep their
        /// old ones.
        /// </summary>
        private void ReadSettings()
        {
            try
            {
                CreateFolders = Settings.Default.CreateFolders;
                ShowItemPopups = Settings.Default.ShowTooltips;
                ShowAdvancedItemPopups = Settings.Default.ShowAdvancedTooltips;
                RestoreCatalogLocation = Settings.Default.RestoreCatalogLocation;
                RestoreBrowseDialogLocation = Settings.Default.RestoreBrowseDialogLocation;
                GetSizeDate = Settings.Default.RetrieveSizeDate;
                GetSizeDateTemp = GetSizeDate;
                ListObjectsOwnedByUser = Settings.Default.ListObjectsOwnedByUser;
            }
            catch { }
        }
        /// <summary>
        /// Writes the same options back and then saves; a failure before Save leaves the stored
        /// settings unchanged, and the catch swallows it.
        /// </summary>
        private void WriteSettings()
        {
            try
            {
                Settings.Default.CreateFolders = CreateFolders;
                Settings.Default.ShowTooltips = ShowItemPopups;
                Settings.Default.ShowAdvancedTooltips = ShowAdvancedItemPopups;
                Settings.Default.RestoreCatalogLocation = RestoreCatalogLocation;
                Settings.Default.RestoreBrowseDialogLocation = RestoreBrowseDialogLocation;
                Settings.Default.RetrieveSizeDate = GetSizeDateTemp;
                Settings.Default.ListObjectsOwnedByUser = ListObjectsOwnedByUser;
                Settings.Default.Save();
            }
            catch { }
        }

        /// <summary>
        /// Only a catalog window that is a project pane has its paste state refreshed when the
        /// clipboard changes; other window types are ignored.
        /// </summary>
        private void OnClipboardChanged(System.EventArgs eventArgs)
        {
            var window = Project.GetActiveCatalogWindow();
            if (window is ProjectPaneVM)
                (window as ProjectPaneVM).UpdatePasteStatusFromMenu(false);
        }

        /// <summary>
        /// async. indicates whether it can copy the item path
        /// </summary>
        /// <returns>Indicates whether or not CopyItemPath works, if the Framework is calling methods of plugdatasources of coremodule</returns>
        protected override internal Task<bool> CanCopyPathAsync()
        {
            // The answer is already known from the current browse dialog's copy helper, so it is
            // wrapped in a completed task; with no dialog open the result is false.
            var window = BrowseDialog.Current;
            if (window != null)
                return Task.FromResult((window as BrowseDialogVM).CatalogVM.CopyPasteHelper.CanCopyPathItem);
            return Task.FromResult(false);
        }

        /// <summary>
        /// copies the item path, if the Framework is calling methods of plugdatasources of coremodule
        /// </summary>
        /// <returns>empty string</returns>
        protected override internal Task<String> CopyPathAsync()
        {
            // Passes the browse dialog's selected items to its copy helper and returns that
            // helper's task; with no dialog open it completes with an empty string.
            var window = BrowseDialog.Current;
            if (window != null)
            {
                var bVM = window as BrowseDialogVM;
                var items = bVM.CatalogVM.GetSelectedGraphItems();
                return bVM.CatalogVM.CopyPasteHelper.CopyPathAsync(items);
            }
            return Task.FromResult("");
        }

        /// <summary>
        /// Works out which project window, if any, is being activated, and then notifies selection
        /// changes for it; for other window types beingActivated stays null and is still passed on.
        /// </summary>
        private void OnActiveWindowChanged(WindowEventArgs eventArgs)
        {
            IProjectWindow beingActivated = null;

            if (eventArgs.Window is IProjectWindow)
            {
                beingActivated = eventArgs.Window as IProjectWindow;
                // A project pane also tells its catalog view model, when it has one, that it has
                // been activated.
                if (beingActivated is ProjectPaneVM)
                {
                    (beingActivated as ProjectPaneVM).CatalogVM?.OnActivate(true);
                }
            }
            else if (eventArgs.Window is ContentsDockPaneViewModel)
            {
                var contentsVm = eventArgs.Window as ContentsDockPaneViewModel;
                if (contentsVm.Contents != null)
                {
                    //in case of embedded layout (new mapview), project view is in custom tab within content's dockpane
                    if (contentsVm.Contents.ContentsView != null
                        && contentsVm.Contents.ContentsView.DataContext is ProjectPaneVM.ProjectTOCVM)
                    {
                        // In the embedded layout the contents view's data context is itself the
                        // project window.
                        beingActivated = contentsVm.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM;
                    }
                    else
                    {
                        //if in classic layout, the project view is within separate project dockpane
                        //and we have to get it from the activated content's project property
                        beingActivated = contentsVm.Contents.ContentsViewModel as IProjectWindow;
                    }
                }
            }

            //Dispatcher used here to wait for layouts to be ready so that they correctly calculate the enabled states of various buttons.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The window is captured when the event fires, but the notification runs only
                // after the dispatcher reaches the queued action.
                NotifySelectionChanged(beingActivated, true);
            }));
        }
        #endregion
        #region OverRides
        /// <summary>
        /// Runs the base initialization, records the instance, creates the managers, subscribes to
        /// events, registers as persistence manager, loads settings and initializes item traits,
        /// and always returns true.
        /// </summary>
        protected override internal bool Initialize()
        {
            base.Initialize();

            // The favorites, system favorites and living atlas managers are static, while the
            // portal and OAuth managers belong to this instance.
            _this = this;
            _cacheFactory = ItemCacheFactory.Current;
            _favoritesManager = new FavoritesManager();
            _systemFavoritesManager = new SystemFavoritesManager();
            _livingAtlasManager = new LivingAtlasManager();
            _portalManager = new PortalManager();
            _oauthManager = new OAuthConnectionManager();

            ApplicationReadyEvent.Subscribe(OnApplicationReady, false);
            ArcGIS.Desktop.Framework.Events.ActiveWindowChangedEvent.Subscribe(OnActiveWindowChanged, false);
            ArcGIS.Desktop.Internal.Core.Events.ClipboardChangedEvent.Subscribe(OnClipboardChanged, false);

            ArcGIS.Desktop.Internal.Core.Events.AGOLSignOnEvent.Subscribe(OnSignOnEvent, false);
            ArcGIS.Desktop.Internal.Core.Events.ActivePortalChangeEvent.Subscribe(this.OnActivePortalChanged, false);

            _projectDict = new Dictionary<int, Project>();
            // The module registers itself as the framework's persistence manager; it implements
            // IPersistModule.
            FrameworkApplication.PersistenceManager = this;
            // Settings are read after the managers exist, and their values feed the item popup and
            // location options.
            ReadSettings();
            ItemTraits.Init();

            // Messages are keyed by this type's GUID; only the clear-recent-projects message is
            // handled, and the refresh runs on a background task so the sender is not blocked,
            // while other message IDs are ignored.
            Broadcast.Subscribe(typeof(CoreModule).GUID, (msgID, message) =>
            {
                if (msgID == (int)BroadcastMessage.ClearRecentProjectsNotifyBackstage)
                {
                    BackgroundTask.Run(TaskPriority.normal, () =>
                    {
                        RefreshRecentProjects();
                    }, BackgroundProgressor.None);
                }
            });

            return true;
        }

        /// <summary>
        /// Returns the instance created in Initialize, or null before initialization.
        /// </summary>
        internal PortalManager GetPortalManager()
        {
            return _portalManager;
        }

        internal OAuthConnectionManager GetOAuthConnectionManager()
        {
            return _oauthManager;
        }

        /// <summary>
        /// Settings are saved first, then the ApplicationReady handler is removed and the item
        /// cache's custom items are cleared.
        /// </summary>
        protected override internal void Uninitialize()
        {
            WriteSettings();
            ApplicationReadyEvent.Unsubscribe(OnApplicationReady);
            ItemCacheFactory.Current.ClearCustomItems();
        }

        /// <summary>
        /// Passes the update to the contents dock pane, but only while it is visible and can be
        /// found.
        /// </summary>
        protected override internal void OnUpdate()
        {
            base.OnUpdate();

            const string modID = "esri_core_contentsDockPane";
            if (FrameworkApplication.DockPaneManager.IsVisible(modID))
            {
                var dockpane = FrameworkApplication.DockPaneManager.Find(modID);
                if (dockpane != null)
                    dockpane.OnUpdate();
            }
        }
        #endregion
        #region BackStage

        private int _lastClosedProjectId = -1;

        /// <summary>
        /// Callback to create new project for projects created from within Pro
        /// </summary>
        /// <returns></returns>
        internal static async Task<Project> CreateProjectAsync(CreateProjectSettings createProjectSettings)
        {
            if (createProjectSettings == null)
            {
                return await CreateProjectAsync(string.Empty, string.Empty, Settings.Default.CreateNewProjectFolder);
            }

            return await InternalCreateProjectAsync(createProjectSettings);
        }

        /// <summary>
        /// If either argument is empty, a settings object is built and passed on; otherwise the
        /// project file path is put together here and a blank catalog template is created directly.
        /// </summary>
        internal static async Task<Project> CreateProjectAsync(string projectName, string locationPath, bool bCreateProjectFolder)
        {
            // The test here treats only empty strings as missing, while the settings below also
            // treat whitespace-only values as missing; for example, a name of "  " with an empty
            // location becomes "Untitled".
            if (string.IsNullOrEmpty(projectName) || string.IsNullOrEmpty(locationPath))
            {
                var createProjectSettings = new CreateProjectSettings()
                {
                    Name = string.IsNullOrWhiteSpace(projectName) ? "Untitled" : projectName,
                    LocationPath = string.IsNullOrWhiteSpace(locationPath) ? string.Empty : locationPath,
                    TemplatePath = string.Empty,
                    CreateNewProjectFolder = bCreateProjectFolder,
                    TemplateType = string.IsNullOrWhiteSpace(locationPath) ? TemplateType.Untitled : TemplateType.Catalog
                };

                return await InternalCreateProjectAsync(createProjectSettings);
            }

            var locationProject = locationPath;
            if (bCreateProjectFolder)
            {
                // For name "Roads" and location "C:\Work" with the folder option on, this creates
                // C:\Work\Roads, and the file becomes C:\Work\Roads\Roads.aprx; with the option
                // off it is C:\Work\Roads.aprx.
                locationProject = System.IO.Path.Combine(locationPath, projectName);
                // CreateDirectory does nothing when the folder already exists.
                System.IO.Directory.CreateDirectory(locationProject);
            }
            locationProject += System.IO.Path.DirectorySeparatorChar;
            locationProject += projectName;
            locationProject += ".aprx";
            var pt = new ProjectTemplate(
                Resources.Blank,
                Resources.EmptyTemplate,
                string.Empty,
                "CatalogShowTree24",
                ProjectTemplate.TemplateType.Catalog)
            {
                Path = locationProject,
                ProjectLocation = locationPath,
                ProjectName = projectName,
                CreateProjectFolder = bCreateProjectFolder,
                CreateProjectFolderName = projectName
            };
            // The template carries both the full file path and its parts, and is created through
            // the running module instance.
            return await Current.CreateSystemTemplateProject(pt);
        }

        /// <summary>
        /// Creates a project in a new folder under the system temp path, named with a fresh GUID so
        /// each untitled project gets its own folder, and shows a progress dialog that is hidden in
        /// the finally block and disposed by the using block.
        /// </summary>
        internal static async Task<Project> CreateUntitledProjectAsync()
        {
            Project p = null;

            using (ProgressDialog progressDlg = new ProgressDialog(Resources.CreateProjectProgress, false))
            {
                var progress = new ProgressorSource(progressDlg);

                progressDlg.Show();

                bool created = false;
                // This is the temp root, not the GUID subfolder the template creates inside it.
                string tempFolder = Path.GetTempPath();

                try
                {
                    var pt = new ProjectTemplate(
                          Resources.Untitled,
                          Resources.UntitledMode,
                          string.Empty,
                          "",
                          ProjectTemplate.TemplateType.Untitled)
                    {
                        ProjectLocation = tempFolder,
                        ProjectName = Resources.Untitled,
                        CreateProjectFolder = true,
                        CreateProjectFolderName = Guid.NewGuid().ToString()
                    };

                    p = await Current.InternalCreateNewProjectAsync(pt);

                    // When there is no map container or it holds no items, the insert tab is shown
                    // so the user can add a map.
                    IProjectItemContainer customItems = Current._cacheFactory.GetProjectItemContainer("Map");
                    if (customItems == null || !customItems.HasProjectItems)
                        FrameworkApplication.ActivateTab("esri_core_insertTab");


                    // The search module is told a project has been created; it must be loaded,
                    // since SearchModule can return null.
                    SearchModule.OnCreatingProject(false);

                    return p;
                }
                catch
                {
                    if (created)
                    {
                        Directory.Delete(tempFolder, true);
                    }
                    throw;
                }
                finally
                {
                    progressDlg.Hide();
                }
            }
        }

        /// <summary>
        /// Creates a project from the settings: it resolves defaults, checks and sanitizes the name
        /// and location, builds from a built-in or custom template, and then closes the backstage,
        /// records the file in the jump list, activates the contents pane and saves with a push
        /// sync.
        /// </summary>
        internal static async Task<Project> InternalCreateProjectAsync(CreateProjectSettings createProjectSettings)
        {
            // The dialog is hidden on every exit, either in the early return below or in the
            // finally block.
            ProgressDialog progressDlg = new ProgressDialog(Resources.CreateProjectProgress, false);
            var progress = new ProgressorSource(progressDlg);

            progressDlg.Show();

            // New project defaults
            var defaults = ProjectUtil.GetProjectOptionDefaults(createProjectSettings);

            var locationPath = defaults.LocationPath;
            // Lets the catch block delete only a folder that this call created, never one that
            // already existed.
            bool created = false; // Flag to track if folders were created
            Project newProject = null;

            string projectName = defaults.DefaultProjectName;
            // A name that is empty or starts or ends with whitespace makes the method return null
            // without creating anything. The progress dialog shown above is hidden first on this
            // path.
            if (projectName.Length < 1 || char.IsWhiteSpace(projectName[0]) || char.IsWhiteSpace(projectName[projectName.Length - 1]))
            {
                progressDlg.Hide();
                return newProject; // just return
            }
            // Sanitize project name and location name for the filesystem
            var projOpts = ProjectUtil.MakeSafeProjectNameAndLocation(locationPath, defaults.DefaultProjectName);
            locationPath = projOpts.Item1;
            projectName = projOpts.Item2;
            // Create the project folders
            if (!Directory.Exists(locationPath))
            {
                Directory.CreateDirectory(locationPath);
                created = true;
            }
            try
            {
                // If a template path is not set, use the default templates
                if (string.IsNullOrEmpty(createProjectSettings.TemplatePath))
                {
                    ProjectTemplate template = null;
                    switch (createProjectSettings.TemplateType)
                    {
                        // Returns at once with the untitled project, which skips the favorites,
                        // save and jump-list steps after the try block; the finally block still
                        // hides this method's dialog.
                        case TemplateType.Untitled:
                            {
                                return await CreateUntitledProjectAsync();
                            }
                        case TemplateType.Catalog:
                            {
                                template = new ProjectTemplate(Resources.Blank, Resources.EmptyTemplate, string.Empty,
                                  "CatalogShowTree32", ProjectTemplate.TemplateType.Catalog);
                                break;
                            }
                        case TemplateType.Map:
                            {
                                template = new ProjectTemplate(Resources.MapTemplateName, Resources.Template, string.Empty,
                                  "Map32", ProjectTemplate.TemplateType.Map);
                                break;
                            }
                        case TemplateType.LocalScene:
                            {
                                template = new ProjectTemplate(Resources.LocalSceneTemplateName, Resources.Template, string.Empty,
                                  "ArcScene32", ProjectTemplate.TemplateType.Scene);
                                break;
                            }
                        case TemplateType.GlobalScene:
                            {
                                template = new ProjectTemplate(Resources.GlobalSceneTemplateName, Resources.Template, string.Empty,
                                  "ArcGlobe32", ProjectTemplate.TemplateType.Globe);
                                break;
                            }
                    }

                    // Create project from template
                    if (template != null)
                    {
                        // The view model is initialized before its name, location and folder
                        // option are set, and it is then asked to build the project from the
                        // template.
                        var vm = new EditProjectViewModel(true);
                        await vm.InitializeAsync();
                        vm.ProjectName = projectName;
                        vm.SelectedProjectLocation = new ProjectLocationPath() { Path = locationPath };
                        // The built-in templates take the subfolder option from the resolved
                        // defaults, while the custom template branch below reads it from the
                        // original settings.
                        vm.CreateProjectFolder = defaults.CreateSubfolder;
                        newProject = await vm.CreateProjectAsync(template);
                    }
                }
                // Use custom template path
                else if (File.Exists(createProjectSettings.TemplatePath))
                {
                    // The last argument is passed as false to the template-based creation.
                    newProject = await CreateProjectFromTemplateAsync(createProjectSettings.TemplatePath, locationPath, projectName, createProjectSettings.CreateNewProjectFolder, false);
                }
                else
                {
                    // A missing custom template throws, and the catch block deletes the location
                    // folder if this call created it and then rethrows.
                    throw new FileNotFoundException("Path" + createProjectSettings.TemplatePath + " doesn't exist.");
                }
                // A template type not listed in the switch leaves template null, so newProject
                // stays null and null is returned here, with no favorites added and no save.
                if (newProject == null)
                    return null;

                //add favorites from start page to project
                await FavoritesManager.Current.AddPersistFavoritesToProject();
            }
            catch
            {
                if (created)
                {
                    Directory.Delete(locationPath, true);
                }
                throw;
            }
            finally
            {
                progressDlg.Hide();
            }

            // From here on the project exists, and none of these steps is covered by the folder
            // cleanup.
            FrameworkApplication.CloseBackstage();
            // The jump list gets the file the project was created in, subfolder and full name included.
            AddToJumpListRecentDocs(newProject.PhysicalPath);

            //Activate the catalog pane or this Catalog will be empty until you activate other pane.
            FrameworkApplication.DockPaneManager.Find("esri_core_contentsDockPane").Activate();
            // The project is marked dirty first and then saved with a push sync, and only after
            // that is it handed over to be set clean later.
            newProject.SetDirty(true);
            await newProject.InternalSaveAsync(true, PortalProjectSyncType.Push);

            Current.SetProjectCleanLater(newProject);

            CoreModule.SearchModule.OnCreatingProject(false);

            return newProject;
        }

        /// <summary>
        /// Open the specified project.  No intermediate UI is displayed.
        /// </summary>
        /// <param name="projectUri">The project URI.</param>
        /// <returns></returns>
        internal static async Task<Project> OpenProjectAsync(string projectUri)
        {
            // An empty or null URI throws ArgumentNullException, with the method and parameter
            // names as the parameter name.
            if (string.IsNullOrEmpty(projectUri))
                throw new System.ArgumentNullException($@"{nameof(OpenProjectAsync)} : {nameof(projectUri)}");

            if (Util.IsWebURL(projectUri))
            {
                UserExperienceImprovementLog.Log(UserExperienceEventType.OpenProject,"OpenProject", "Portal");

                // Fallback title and modified time that are used when the item lookup gives no
                // value.
                var projectName = "this project";
                var modifiedDate = "bad time";
                // Only one trailing slash is removed.
                if (projectUri.EndsWith("/"))
                {
                    //To handle input url ending with "arcgis/home/item.html?id=3f0e389a1a4e4fbc91901949cde07bd4/"
                    projectUri = projectUri.Remove(projectUri.Length - 1);
                }

                var itemInfoValue = await ItemInfoHelper.GetItemInfoValueAsync(projectUri);
                // The lookup result is nullable, so both the null test and HasValue guard the
                // reads of title and modified time.
                if (itemInfoValue != null && itemInfoValue.HasValue)
                {
                    projectName = itemInfoValue.Value.title;
                    modifiedDate = itemInfoValue.Value.lastModifiedTime;
                }
                return await Current.OpenProProjectAsync(projectUri, projectName, string.Empty, modifiedDate);
            }
            UserExperienceImprovementLog.Log(UserExperienceEventType.OpenProject,"OpenProject", "Local");

            // Local paths must exist as files; a folder path or a missing file throws
            // FileNotFoundException.
            if (!System.IO.File.Exists(projectUri))
                throw new FileNotFoundException(projectUri);

            if (GetIsPitemxProject(projectUri))
            {
                return await Current.InternalOpenPitemxProjectAsync(projectUri);
            }

            if (GetIsPitemxPortalProject(projectUri))
            {
                return await Current.InternalOpenPitemxPortalProjectAsync(projectUri);
            }

            // Contains matches the extension anywhere in the path, not only at its end, so this
            // check catches package files that the two checks above did not take.
            if (projectUri.Contains(".pitemx", StringComparison.OrdinalIgnoreCase))
            {
                return await Current.OpenPitemxInUntitledModeAsync(projectUri);
            }
            // The extension checks ignore case, so an upper-case ".MAPX" is opened as a file item.
            if (projectUri.EndsWith(".lyrx", StringComparison.OrdinalIgnoreCase) ||
                projectUri.EndsWith(".lpkx", StringComparison.OrdinalIgnoreCase) ||
                projectUri.EndsWith(".mapx", StringComparison.OrdinalIgnoreCase) ||
                projectUri.EndsWith(".pagx", StringComparison.OrdinalIgnoreCase) ||
                projectUri.EndsWith(".rptx", StringComparison.OrdinalIgnoreCase) ||
                projectUri.EndsWith(".prsx", StringComparison.OrdinalIgnoreCase) ||
                projectUri.EndsWith(".mpkx", StringComparison.OrdinalIgnoreCase))
            {
                return await Current.OpenFileItemInUntitledModeAsync(projectUri);
            }

            // Any other existing file is opened as a regular project.
            return await Current.InternalOpenProjectAsync(projectUri);
        }

        /// <summary>
        /// Returns a completed task and does nothing while the current project has unsaved changes,
        /// so nothing is lost without a prompt; otherwise it starts the reopen on the UI thread and
        /// returns that task.
        /// </summary>
        internal static Task ReopenProjectAndClearCacheWithoutPrompts()
        {
            if (CurrentProject != null && CurrentProject.IsDirty) return Task.FromResult(0);

            // Invoke blocks until the dispatcher has started the reopen and returned its task, and
            // the true argument asks for the cache to be cleared.
            return System.Windows.Application.Current.Dispatcher.Invoke<Task>(() => ReopenProjectAndOptionallyClearCache(true));
        }

        #endregion
    }
}
