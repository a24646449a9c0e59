/*
 * Represents an open GIS project together with the static entry points that create, open, list,
 * save and close projects, and hands stored state to CoreModule, its ProjectService and the item
 * cache. A Project tracks unsaved changes with three counters: its own modification count, the
 * pane dirty count and the operation count. Save and backup each take their own snapshot of these
 * counters. Every save route (SaveAsync, SaveAsAsync, the save buttons and close) ends in
 * InternalSaveAsync(path, ...), which publishes the saving and saved events, writes through the
 * project manager and retakes the snapshot. Portal projects keep their item URLs cached in fields,
 * and saving as a portal project first creates the portal item and a local cache folder, then
 * saves there and repaths the default home folder, geodatabase and toolbox. Project items sit in
 * an observable collection guarded by _projectContainersLock and are updated by the
 * OnUpdateProject callbacks, which publish ProjectItemsChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.SystemCore;
using ArcGIS.Core.Internal.Threading;
using ArcGIS.Desktop.Core.Licensing;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
  public sealed class Project : PropertyChangedBase, IInternalGISProjectItem, IInternalProject, IMetadata
  {
    /// <summary>
    /// Wait limit handed to FrameworkApplication.WaitForViewersToClose in InternalCloseAsync before
    /// the project manager is asked to close the project.
    /// </summary>
    internal const uint cViewerTimeout = 60000;

    private int _projectID;
    private bool _readOnlyMode;
    private bool _isUntitledMode;
    private ProjectState _state;
    /// <summary>
    /// SetDirty(true) increments _projectDirtyCount. The _lastSave and _lastBackup fields snapshot
    /// it, together with the pane dirty count and the operation count, at the last save or backup.
    /// IsDirty and IsDirtySinceLastBackup compare live values against these snapshots, so a change
    /// stays unsaved until the matching snapshot is retaken.
    /// </summary>
    private int _projectDirtyCount;
    private int _lastSaveProjectDirtyCount;
    private int _lastBackupProjectDirtyCount;
    private int _lastSavePanesDirtyCount;
    private int _lastBackupPanesDirtyCount;
    private int _lastSaveOpCount;
    private int _lastBackupOpCount;
    private CoreModule _projectManager;
    /// <summary>
    /// Paused while a save or close writes the project so a backup cannot run at the same time;
    /// InternalSaveAsync and SaveFromUntitled create a new one when this is null.
    /// </summary>
    private ProjectBackup _projectBackup;
    private object _componentsLock = new object();
    private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

    /// <summary>
    /// Native export called from ShowSavePrompt when the user cancels or dismisses the close-time
    /// save prompt, just before ProjectSaveAsResult.Cancel is returned.
    /// </summary>
    [DllImport(@"UIFrameworkUtil.dll",
    CallingConvention = CallingConvention.Winapi, CharSet = CharSet.Unicode,
    SetLastError = true, EntryPoint = "BroadcastCancelExit")]
    private static extern void BroadcastCancelExit();

    /// <summary>
    /// Field initializers run before this body, so at the URI check the project is not yet a portal
    /// project and _physicalPath is still empty, which makes _state start as New. The later
    /// SetDirty(false) records the current pane and operation counts as the clean baseline. _path
    /// is assigned before the name is computed so GetDisplayText derives the display name from it.
    /// </summary>
    internal Project(int projectID, CoreModule coreModule, string path = "")
    {
      _projectManager = coreModule;
      _projectID = projectID;
      _readOnlyMode = false;
      _isUntitledMode = false;
      DocVersion = "";
      ProjectVersionLevel = ProjectVersionComparisonResult.SameAsApp;
      _projectDirtyCount = 0;
      _lastSaveProjectDirtyCount = 0;
      _lastBackupProjectDirtyCount = 0;
      _lastSavePanesDirtyCount = 0;
      _lastSaveOpCount = 0;
      _lastBackupPanesDirtyCount = 0;
      _lastBackupOpCount = 0;
      if (string.IsNullOrEmpty(URI))
        _state = ProjectState.New;

      _path = path;
      _physicalPath = path;
      ((IInternalProject)this).Name = GetDisplayText();
      ProjectViews = new List<CIMView>();
      _projectItems = new ObservableCollection<Item>();
      _readonlyProjectItems = new ReadOnlyObservableCollection<Item>(_projectItems);
      // Lets WPF bindings on Items accept changes raised from other threads by taking
      // _projectContainersLock, the same lock AddProjectItem, RemoveProjectItemFromCollection and
      // GetItems hold.
      BindingOperations.EnableCollectionSynchronization(_readonlyProjectItems, _projectContainersLock);
      SetDirty(false);
      _projectBackup = new ProjectBackup();
    }

    /// <summary>
    /// Gets the current instance of a Project that has been opened.
    /// </summary>
    /// <remarks>
    /// <para>The <c>Current</c> project is set each time a .aprx saved project file is opened.  If you want to be notified about changes to the project then use the <see cref="Core.Events.ProjectOpenedEvent"/>.</para>
    /// <image url="../images/ProjectOpened.jpg" align="center"/>
    /// </remarks>
    /// <returns>Project</returns>
    public static Project Current
    {
      get
      {
        // Delegates to CoreModule.CurrentProject, which the portal save-as path and its failure
        // handler reassign.
        return CoreModule.CurrentProject;
      }
    }

    public static CreateProjectSettings GetDefaultProjectSettings()
    {
      // Copies the name, location and create-folder choice from the user's project option
      // defaults, and leaves the template path empty with TemplateType.Catalog.
      var defaults = ProjectUtil.GetProjectOptionDefaults();
      return new CreateProjectSettings
      {
        Name = defaults.DefaultProjectName,
        LocationPath = defaults.LocationPath,
        TemplatePath = string.Empty,
        TemplateType = TemplateType.Catalog,
        CreateNewProjectFolder = defaults.CreateDefaultFolder
      };
    }

    // constructs a project based on CreateProjectSettings

    /// <summary>
    /// Creates a new project and returns a new Project instance.
    /// </summary>
    /// <remarks>
    /// <para>The Project may or may not be subsequently saved.  If your intent is to only display a
    /// project you can leave the project Untitled.  In the catalog this will appear as <b>Contents</b>.
    /// </para>
    /// Use <see cref="OpenAsync"/> to open a project, and the methods in <see cref="Project"/> to close, save, and manipulate the project.
    /// </remarks>
    /// <param name="createProjectSettings">Settings used to create a new project from an empty template, another project or an existing ESRIProjectTemplate.</param>
    /// <returns>Project</returns>
    public static async Task<Project> CreateAsync(CreateProjectSettings createProjectSettings = null)
    {
      // CoreModule performs the creation; a null result is passed straight through as null.
      var result = await CoreModule.CreateProjectAsync(createProjectSettings);

      if (result != null)
      {
        return result;
      }

      return null;
    }

    internal static async Task<Project> CreateAsync(CreatePortalProjectSettings createPortalProjectSettings)
    {
      var result = await CoreModule.InternalCreatePortalProjectAsync(createPortalProjectSettings, true);

      return result;
    }

    // instantiates an existing project from a .aprx saved project and returns a new Project instance

    /// <summary>
    /// Opens an existing project and returns a Project instance.
    /// </summary>
    /// <para>Use <see cref="CreateAsync"/> to create a new project, and the methods in <see cref="Project"/> to close, save, and manipulate the project.</para>
    /// <param name="projectUri">Uri for the Project to be opened</param>
    /// <returns>Project</returns>
    public static async Task<Project> OpenAsync(string projectUri)
    {
      // Checking if is a URL
      bool isUrl = ProjectUtil.IsUrl(projectUri);

      // findItemEx needed Rest end resource URL, so turn the input Url, into Rest end resource URL
      string restFacingUrl = projectUri;
      string docFacingUrl;
      if (isUrl)
      {
        // Portal addresses are converted to the REST-facing form before any lookup; a local path
        // keeps restFacingUrl equal to projectUri.
        CoreModule.ProjectService.GetFacingUrls(projectUri, out restFacingUrl, out docFacingUrl);
      }
      // Derived from the REST-facing address and used to locate the offline cache of a portal
      // project.
      string itemID = Util.GetPortalProjectName(restFacingUrl);

      // Check if item in use
      // Get the location for offline usage, get the cache path, and check it
      if (isUrl)
      {
        string offlineLocation = ProjectUtil.PortalProjectOfflineLocationDownloadPath;
        string cachePath = CoreModule.ProjectService.GetProProjectCachePath(restFacingUrl, itemID, offlineLocation);
        // An offline cache file that is already in use means this portal project is open
        // elsewhere, so the open is refused before the portal is queried.
        if (CoreModule.Current.FileIsInUse(cachePath))
        {
          throw new ProProjectOpenAlreadyOpenException();
        }

        OpenPortalProjectAction openPortalProjectAction = OpenPortalProjectAction.NoAction;
        try
        {
          // GetActions runs on the worker thread and compares the portal and local-cache versions;
          // only the second tuple element, the action, is used.
          var result = await QueuedTask.Run(() => { return PortalProjectActionsHelper.GetActions(restFacingUrl, cachePath); });
          openPortalProjectAction = result.Item2;
        }
        catch (Exception ex)
        {
          // Errors are classified by message text: a not-active-portal marker, or a leading
          // three-digit HTTP status followed by ':'. For example "401: ..." parses to 401 and
          // throws OpenProjectNotLoggedInException. "500: ..." or any other message matches no
          // case and is swallowed, leaving the action at NoAction so the open continues.
          var msg = ex.Message;
          if (msg.Contains("signon_result_code::notActivePortal"))
          {
            throw new ProProjectOpenPortalIsNotActiveException();
          }
          else if (msg.Length > 4 && char.IsDigit(msg[0]) && char.IsDigit(msg[1]) && char.IsDigit(msg[2]) && msg[3] == ':')
          {
            int retHttpStatusCode = int.Parse(msg.Substring(0, 3));
            if (retHttpStatusCode == 400)
            {
              throw new ProProjectOpenNotExistException();
            }
            else if (retHttpStatusCode == 401)
            {
              throw new OpenProjectNotLoggedInException();
            }
            else if (retHttpStatusCode == 403)
            {
              throw new ProProjectOpenNotAuthorizedException();
            }
          }
        }

        // Each CanNotOpen action maps to its own exception; NoAction and any unlisted action fall
        // through and the open proceeds.
        switch (openPortalProjectAction)
        {
          case OpenPortalProjectAction.CanNotOpenWithBothOldVersion:
            throw new ProProjectOpenBothOldVersionException();
          case OpenPortalProjectAction.CanNotOpenWithNewerLocalCache:
            throw new ProProjectOpenLocalNewVersionException();
          case OpenPortalProjectAction.CanNotOpenWithOlderPortalVersion:
            throw new ProProjectOpenPortalOldVersionException();
          case OpenPortalProjectAction.CanNotOpenWithNewerPortalVersion:
            throw new ProProjectOpenPortalNewVersionException();
          case OpenPortalProjectAction.CanNotOpenWithOlderLocalCache:
            throw new ProProjectOpenLocalOldVersionException();
          case OpenPortalProjectAction.CanNotOpenWithBothNewVersion:
            throw new ProProjectOpenBothNewVersionException();
          default:
            break;
        }

        // check defaultGDB, defaultToolbox and defaultHomeFolder
        string defaultGDB, defaultToolbox, defaultHomeFolder;
        try
        {
          // Reads the stored default geodatabase, toolbox and home folder of the portal project; a
          // COM failure is converted into its managed exception by CoreModule.TranslateException.
          CoreModule.ProjectService.GetProProjectDefaults(restFacingUrl, out defaultGDB, out defaultToolbox, out defaultHomeFolder);
        }
        catch (COMException comException)
        {
          throw CoreModule.TranslateException(comException);
        }
        // Each default is validated for single-computer use in the order geodatabase, toolbox,
        // home folder; the first one that fails stops the open with its own exception.
        if (!Util.ValidatePortalProjectDefaultGeodatabase(defaultGDB, PortalProjectUsageEnum.UseOnOneComputer, false))
        {
          throw new ProjectOpenMissingDefaultGeodatabaseException();
        }
        if (!Util.ValidatePortalProjectDefaultToolbox(defaultToolbox, PortalProjectUsageEnum.UseOnOneComputer, false))
        {
          throw new ProjectOpenMissingDefaultToolboxException();
        }
        if (!Util.ValidatePortalProjectHomeFolder(defaultHomeFolder, PortalProjectUsageEnum.UseOnOneComputer, false))
        {
          throw new ProjectOpenMissingDefaultHomeFolderException();
        }
      }

      // open the project
      try
      {
        // Local paths reach this point directly; portal projects reach it only after every check
        // above passed.
        var result = await CoreModule.OpenProjectAsync(restFacingUrl);
        if (result == null)
        {
          // When opening yields no project, GetProProjectExistsEx is still called, so a
          // COMException it raises is translated below instead of null being returned.
          CoreModule.ProjectService.GetProProjectExistsEx(restFacingUrl);
          return null;
        }

        return result;
      }
      catch (COMException comException)
      {
        throw CoreModule.TranslateException(comException);
      };
    }

    /// <summary>
    /// Marks the project as modified so that a changed project password counts as an unsaved
    /// change.
    /// </summary>
    internal void SetProjectPasswordChanged()
    {
      SetDirty(true);
    }

    /// <summary>
    /// Returns false when the cache for this URI is in use, and returns false instead of throwing
    /// for any exception. The cache lookup also runs for local paths, because the URI is not tested
    /// for being a URL here.
    /// </summary>
    public static bool CanOpen(string projectOrPackageUri, out string docVersion)
    {
      docVersion = string.Empty;

      int appVersion = -1;
      int versionLevel = -1;
      string rs = string.Empty;
      string packageType = string.Empty;
      try
      {
        bool success = CoreModule.CanOpen(projectOrPackageUri, out docVersion, out rs, out appVersion, out versionLevel, out packageType, out bool isUnlicensedProject);

        string itemID = Util.GetPortalProjectName(projectOrPackageUri);
        string offlineLocation = ProjectUtil.PortalProjectOfflineLocationDownloadPath;
        string cachePath = CoreModule.ProjectService.GetProProjectCachePath(projectOrPackageUri, itemID, offlineLocation);
        if (CoreModule.Current.FileIsInUse(cachePath))
        {
          return false;
        }

        // When the first check fails, the existence check is tried next. The method returns the
        // outcome of these checks, and false when something throws or the cache is in use.
        if (!success)
        {
          try
          {
            success = CoreModule.ProjectService.GetProProjectExistsEx(projectOrPackageUri);
          }
          catch (COMException)
          {
            return false;
          }
        }
        return success;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public static IReadOnlyList<string> GetRecentProjects()
    {
      // Entries come from the persisted RecentProjects setting; GetProjectOrTemplates strips
      // display names and removes duplicates.
      var projectStrings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.RecentProjects;
      return GetProjectOrTemplates(projectStrings);
    }

    /// <summary>
    /// Returns (path, display name) pairs, which keeps the display name that GetRecentProjects
    /// drops.
    /// </summary>
    public static IReadOnlyList<Tuple<string, string>> GetRecentProjectsEx()
    {
      List<Tuple<string, string>> returnedItem = new List<Tuple<string, string>>();

      var projectStrings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.RecentProjects;
      if (projectStrings == null)
        return returnedItem.AsReadOnly();

      // filter out duplicates in the recent list
      IList<string> cleanedUpList = new List<string>();
      // De-duplication is case-insensitive on the whole entry and happens before splitting. So
      // "A|x" and "a|X" collapse to the first, while "A|x" and "A|y" both survive.
      foreach (string path in projectStrings)
      {
        if (cleanedUpList.Contains(path, StringComparer.InvariantCultureIgnoreCase))
          continue;

        cleanedUpList.Add(path);
      }
      if (cleanedUpList.Count == 0)
        return returnedItem.AsReadOnly();

      foreach (string projectPath in cleanedUpList)
      {
        // Null and empty entries are skipped.
        if (string.IsNullOrEmpty(projectPath))
        {
          continue;
        }

        // the path is allowed to be in the form "PATH|DISPLAY_NAME"
        var split = projectPath.Split('|');
        string path;
        string displayName = String.Empty;
        path = split[0];
        // Only an entry with exactly one '|' yields a display name. "p|n" gives ("p", "n"), while
        // "p|n|m" gives ("p", "") because split[0] is still taken as the path.
        if (split.Length == 2)
          displayName = split[1];

        returnedItem.Add(new Tuple<string, string>(path, displayName));
      }

      return returnedItem.AsReadOnly();
    }

    public static void RemoveRecentProject(string path)
    {
      string title = string.Empty;
      RecentProject rp = null;
      // Portal entries are matched by item URL with an empty name and path; any other entry is
      // treated as a file path whose name is the file name without extension.
      if (path.StartsWith(@"http://") || path.StartsWith(@"https://"))
      {
        rp = new RecentProject(string.Empty, string.Empty);
        rp.PortalProjectItemUrl = path;
      }
      else
      {
        rp = new RecentProject(System.IO.Path.GetFileNameWithoutExtension(path), path);
      }

      CoreModule.Current.RemoveProjectFromList(rp);
    }

    public static void ClearRecentProjects()
    {
      CoreModule.Current.ClearRecentProjects();
    }

    public static IReadOnlyList<string> GetPinnedProjects()
    {
      var projectStrings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PinnedProjects;
      return GetProjectOrTemplates(projectStrings);
    }

    /// <summary>
    /// The RecentProject name is the file name without extension; UnpinProject builds the same
    /// entry to find it again.
    /// </summary>
    public static void PinProject(string path)
    {
      RecentProject rp = new RecentProject(System.IO.Path.GetFileNameWithoutExtension(path), path);
      CoreModule.Current.PinProject(rp);
    }

    public static void UnpinProject(string path)
    {
      RecentProject rp = new RecentProject(System.IO.Path.GetFileNameWithoutExtension(path), path);
      CoreModule.Current.UnPinProject(rp);
    }

    public static void ClearPinnedProjects()
    {
      CoreModule.Current.ClearRecentProjects(false, true);
    }

    public static IReadOnlyList<string> GetRecentProjectTemplates()
    {
      var projectStrings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.RecentProjectTemplates;
      return GetProjectOrTemplates(projectStrings);
    }

    public static void RemoveRecentProjectTemplate(string path)
    {
      // Templates are identified by a ProjectTemplate built from the path with the Catalog
      // template type, the same construction used by pin and unpin.
      ProjectTemplate rp = new ProjectTemplate(System.IO.Path.GetFileNameWithoutExtension(path), "", path, "", ProjectTemplate.TemplateType.Catalog);
      CoreModule.Current.RemoveProjectFromList(rp, true);
    }

    public static void ClearRecentProjectTemplates()
    {
      CoreModule.Current.ClearRecentProjectTemplates();
    }

    public static IReadOnlyList<string> GetPinnedProjectTemplates()
    {
      var projectStrings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PinnedProjectTemplates;
      return GetProjectOrTemplates(projectStrings);
    }

    public static void PinProjectTemplate(string path)
    {
      ProjectTemplate rp = new ProjectTemplate(System.IO.Path.GetFileNameWithoutExtension(path), "", path, "", ProjectTemplate.TemplateType.Catalog);
      CoreModule.Current.PinProject(rp, true);
    }

    public static void UnpinTemplateProject(string path)
    {
      ProjectTemplate rp = new ProjectTemplate(System.IO.Path.GetFileNameWithoutExtension(path), "", path, "", ProjectTemplate.TemplateType.Catalog);
      CoreModule.Current.UnPinProject(rp, true);
    }

    public static void ClearPinnedProjectTemplates()
    {
      CoreModule.Current.ClearRecentProjectTemplates();
    }

    /// <summary>
    /// Shared by the recent and pinned getters: turns a stored StringCollection into distinct paths
    /// and keeps the first occurrence. Example: ["a|A", "A", "b|B|x"] gives ["a", "b|B|x"], because
    /// "A" matches "a" when case is ignored and an entry with more than one '|' is kept whole.
    /// </summary>
    internal static IReadOnlyList<string> GetProjectOrTemplates(StringCollection pathStrings)
    {
      List<string> returnedItem = new List<string>();

      // A null or empty collection returns an empty list, never null.
      if (pathStrings == null || pathStrings.Count == 0)
        return returnedItem;

      foreach (string projectPath in pathStrings)
      {
        // the path is allowed to be in the form "PATH|DISPLAY_NAME"
        var split = projectPath.Split('|');
        string path;
        if (split.Length == 2)
          path = split[0];
        else
          path = projectPath;

        // filter out duplicates in the recent list
        if (returnedItem.Contains(path, StringComparer.InvariantCultureIgnoreCase))
          continue;

        returnedItem.Add(path);
      }

      return returnedItem;
    }

    /// <summary>
    /// Search order: the browse dialog, then the active window if it is a project window, then the
    /// view model behind a contents host's ProjectTOC, and finally the active pane. Any exception
    /// along the way yields null instead of propagating.
    /// </summary>
    public static IProjectWindow GetActiveCatalogWindow()
    {
      try
      {
        IProjectWindow projectWindow = null;
        // the browse dockpane
        var browseDialog = ArcGIS.Desktop.Internal.Core.BrowseDialog.Current;
        if (browseDialog != null)
          projectWindow = browseDialog as IProjectWindow;
        if (projectWindow == null)
        {
          // another pane
          var activeWindow = FrameworkApplication.ActiveWindow;
          // the active window (or the window represented by the wrapper)
          if (activeWindow != null)
          {
            // Catalog pane
            if (activeWindow is IProjectWindow)
              projectWindow = activeWindow as IProjectWindow;
            //Catalog view
            else if (activeWindow is ArcGIS.Desktop.Internal.Core.IContentsHost)
            {
              var contents = ((activeWindow as ArcGIS.Desktop.Internal.Core.IContentsHost).Contents);

              if (contents != null && contents.ContentsViewModel != null)
              {
                var ptoc = contents.ContentsView as ProjectTOC;
                if (ptoc != null)
                  projectWindow = ptoc.ViewModel;
              }
            }
          }
        }
        if (projectWindow == null)
        {
          projectWindow = FrameworkApplication.Panes.ActivePane as IProjectWindow;
        }
        return projectWindow;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// With createIfNecessary false, returns null unless the catalog dock pane already exists.
    /// Otherwise DockPaneManager.Find is asked for the pane, and null comes back when the result is
    /// not an IProjectWindow.
    /// </summary>
    public static IProjectWindow GetCatalogPane(bool createIfNecessary = true)
    {
      if (!createIfNecessary && !FrameworkApplication.DockPaneManager.IsDockPaneCreated(@"esri_core_projectDockPane"))
        return null;

      return FrameworkApplication.DockPaneManager.Find(@"esri_core_projectDockPane") as IProjectWindow;
    }

    /// <summary>
    /// Guards _projectItems and is also registered with WPF collection synchronization in the
    /// constructor.
    /// </summary>
    private object _projectContainersLock = new object();

    internal int ID { get { return _projectID; } } // the project id which is handed out by the projectservice

    int IInternalProject.ID { get { return _projectID; } } // the project id which is handed out by the projectservice
    string IInternalProject.Name { get; set; } // short name
    string _portalProjectBaseUrl = string.Empty;
    string _portalProjectItemUrl = string.Empty;
    string _portalProjectBrowsableUrl = string.Empty;

    internal bool IsCloudDriveLocked { get; set; } = false;

    /// <summary>
    /// Extra status text appended to the read-only footer message and to cloud-drive save-as error
    /// messages.
    /// </summary>
    internal string ProjectStatusMessage { get; set; } = string.Empty;

    /// <summary>
    /// if the project file is read only
    /// </summary>
    public bool ReadOnly
    {
      get { return this._readOnlyMode; }
    }

    /// <summary>
    /// if the project is untitled.
    /// This is a project that has no file name and is displayed as "Contents" in the catalog view.
    /// Untitled projects may still allow the user to save the project.
    /// </summary>
    public bool UntitledMode
    {
      get { return this._isUntitledMode; }
    }

    string _path = "";
    string _physicalPath = string.Empty;

    // opened project URI or PORTAL ITEM URL for specifying an item in the Portal

    /// <summary>
    /// Gets the uniform resource identifier (URI) from which the project was opened.
    /// </summary>
    /// <value>The project URI.</value>
    public string URI
    {
      get
      {
        // Local projects report the file path; portal projects report the portal item URL cached
        // in _portalProjectItemUrl.
        if (!this._isPortalProject)
          return _physicalPath;
        else
          return this._portalProjectItemUrl;
      }
      // Portal projects store the item URL. Local projects update both the logical and the
      // physical path so that Path and PhysicalPath stay equal, and each update raises a change
      // notification for URI.
      internal set
      {
        if (this._isPortalProject)
          SetProperty(ref this._portalProjectItemUrl, value, () => URI);
        else
        {
          SetProperty(ref this._path, value, () => URI);
          SetProperty(ref this._physicalPath, value, () => URI);
        }
      }
    }

    string _homeFolderPath = "";
    /// <summary>
    /// Get the default home folder (as opposed to the actual homefolder for the Open item dialog) that a new project will open to
    /// </summary>
    public string HomeFolderPath
    {
      // A null backing value is turned into an empty string on read, so callers can use StartsWith
      // and comparisons without null checks.
      get { if (_homeFolderPath == null) _homeFolderPath = string.Empty; return _homeFolderPath; }
      // Set from OnUpdateProjectDefaultItem when the service reports a new default;
      // notifyWithValues true raises a PropertyChangedEventArgsEx that carries the old and new
      // values.
      private set
      {
        SetProperty(ref this._homeFolderPath, value, nameof(HomeFolderPath), true);
      }
    }

    string _defaultGeodatabase = "";
    /// <summary>
    /// Gets or sets the default geodatabase file path.
    /// </summary>
    /// <remarks>
    /// A project can have a default geodatabase workspace to reference when a dataset is created without specifying the target geodatabase.
    /// </remarks>
    /// <value>The geodatabase path.
    /// </value>
    public string DefaultGeodatabasePath
    {
      get { if (_defaultGeodatabase == null) _defaultGeodatabase = string.Empty; return _defaultGeodatabase; }
      // Same pattern as HomeFolderPath: the value comes from the service callback, and the
      // notification carries the old and new values.
      private set { SetProperty(ref this._defaultGeodatabase, value, nameof(DefaultGeodatabasePath), true); }
    }

    string _defaultToolbox = "";
    /// <summary>
    /// Gets or sets the default toolbox path.
    /// </summary>
    /// <remarks>
    /// A default toolbox is a toolbox used to reference a tool when the full file path of the toolbox is unknown.
    /// </remarks>
    /// <value>The toolbox path.</value>
    public string DefaultToolboxPath
    {
      get { if (_defaultToolbox == null) _defaultToolbox = string.Empty; return _defaultToolbox; }
      private set { SetProperty(ref this._defaultToolbox, value, nameof(DefaultToolboxPath), true); }
    }

    //Project is a master container.
    private ObservableCollection<Item> _projectItems;
    /// <summary>
    /// Read-only view handed out by Items; changes go through AddProjectItem and
    /// RemoveProjectItemFromCollection on the underlying collection.
    /// </summary>
    private ReadOnlyObservableCollection<Item> _readonlyProjectItems;

    /// <summary>
    /// A readonly list of all of the items currently in a project.
    /// </summary>
    public ReadOnlyObservableCollection<Item> Items { get { return _readonlyProjectItems; } }

    /// <summary>
    /// Gets list of items of the specified type in the project.
    /// </summary>
    /// <typeparam name="T">The type to return - expected to derive from ArcGIS.Desktop.Core.Item</typeparam>
    /// <returns>The list of items in the project</returns>
    public IEnumerable<T> GetItems<T>() where T : Item
    {
      // Copies the filtered items into a new list under the lock, so callers can enumerate the
      // result while the collection changes.
      lock (_projectContainersLock)
      {
        return new List<T>(_projectItems.OfType<T>());
      }
    }

    /// <summary>
    /// Gets a list of the top level items in the project
    /// </summary>
    public IEnumerable<Item> ProjectItemContainers => ItemCacheFactory.Current.ProjectItemContainers.Cast<Item>();

    /// <summary>
    /// Get a specific project item container by its key, e.g. "GP", "GDB", "Map", "Layout" or "FolderConnection".
    /// </summary>
    /// <param name="key">the container item we are trying to get</param>
    /// <returns></returns>
    public Item GetProjectItemContainer(string key)
    {
      // Returns null when the factory finds no container or the container is not an Item.
      return ItemCacheFactory.Current.GetProjectItemContainer(key) as Item;
    }


    IEnumerable<IProjectItemContainer> IInternalProject.ProjectItemContainers => ItemCacheFactory.Current.ProjectItemContainers;

    /// <summary>
    /// Determines if the project has been modified since the last save.
    /// </summary>
    public bool IsDirty
    {
      get
      {
        // The project is dirty if any of three counters moved since the last save: pane dirty
        // count, SetDirty count or operation-manager count. Example: saved at (pane 4, project 7,
        // ops 12); an edit that raises ops to 13 makes IsDirty true even though SetDirty was never
        // called.
        bool paneChange = FrameworkApplication.Panes.DirtyCount != _lastSavePanesDirtyCount;
        bool projectChange = _projectDirtyCount != _lastSaveProjectDirtyCount;
        bool opChange = OperationManager.GetCount() != _lastSaveOpCount;
        return paneChange || projectChange || opChange;
      }
    }

    internal bool IsDirtySinceLastBackup
    {
      get
      {
        // Same comparison against the backup snapshot taken by OnBackup, so a save does not clear
        // backup dirtiness and a backup does not clear save dirtiness.
        bool paneChange = FrameworkApplication.Panes.DirtyCount != _lastBackupPanesDirtyCount;
        bool projectChange = _projectDirtyCount != _lastBackupProjectDirtyCount;
        bool opChange = OperationManager.GetCount() != _lastBackupOpCount;
        return paneChange || projectChange || opChange;
      }
    }

    /// <summary>
    /// Snapshots the three counters after a successful save. InternalSaveAsync calls it after
    /// publishing ProjectSavedEvent, so changes made by handlers of that event are absorbed into
    /// the clean state.
    /// </summary>
    internal void OnSave()
    {
      _lastSavePanesDirtyCount = FrameworkApplication.Panes.DirtyCount;
      _lastSaveProjectDirtyCount = _projectDirtyCount;
      _lastSaveOpCount = OperationManager.GetCount();
    }

    internal void OnBackup()
    {
      _lastBackupPanesDirtyCount = FrameworkApplication.Panes.DirtyCount;
      _lastBackupProjectDirtyCount = _projectDirtyCount;
      _lastBackupOpCount = OperationManager.GetCount();
    }

    /// <summary>
    /// Updates the state of the project when the project has been modified or saved.
    /// </summary>
    /// <param name="dirty">
    /// <para>For a modification, pass <b>true</b> (default).</para>
    /// <para>When the project has been saved, pass <b>false</b>.</para>
    /// </param>
    public void SetDirty(bool dirty = true)
    {
      // Passing true increments the project counter, which alone makes IsDirty and
      // IsDirtySinceLastBackup report true. Passing false takes a new snapshot of all three save
      // counters, which clears IsDirty but leaves backup dirtiness untouched.
      if (dirty)
      {
        _projectDirtyCount++;
        _state = ProjectState.Dirty;
      }
      else
      {
        _lastSaveProjectDirtyCount = _projectDirtyCount;
        _lastSaveOpCount = OperationManager.GetCount();
        _lastSavePanesDirtyCount = FrameworkApplication.Panes.DirtyCount;
        _state = ProjectState.Clean;
      }
    }

    bool _isPortalProject;
    /// <summary>
    /// Indicates if the project is a portal project.
    /// </summary>
    public bool IsPortalProject
    {
      get { return this._isPortalProject; }
      internal set
      {
        // Mirrors the flag into the framework state so that UI conditions bound to that state id
        // follow the project type.
        SetProperty(ref this._isPortalProject, value, () => IsPortalProject);
        if (_isPortalProject)
          FrameworkApplication.State.Activate(@"esri_core_currentProjectIsPortalProject_state");
        else
          FrameworkApplication.State.Deactivate(@"esri_core_currentProjectIsPortalProject_state");
      }
    }

    bool _isPortalProjectUploading = false;
    /// <summary>
    /// The upload, merge and download flags are reset together by ResetPortalProjectSaveStates.
    /// </summary>
    public bool IsPortalProjectUploading
    {
      get { return this._isPortalProjectUploading; }
      internal set
      {
        SetProperty(ref this._isPortalProjectUploading, value, () => IsPortalProjectUploading);
      }
    }

    bool _isPortalProjectMergingLocal = false;
    public bool IsPortalProjectMergingLocal
    {
      get { return this._isPortalProjectMergingLocal; }
      set
      {
        SetProperty(ref this._isPortalProjectMergingLocal, value, () => IsPortalProjectMergingLocal);
      }
    }

    bool _isPortalProjectDownloading = false;
    public bool IsPortalProjectDownloading
    {
      get { return this._isPortalProjectDownloading; }
      internal set
      {
        SetProperty(ref this._isPortalProjectDownloading, value, () => IsPortalProjectDownloading);
      }
    }

    #region Project as IItem2 interface
    bool _bItemInfoInitialized = false;
    private ItemInfoValue? _iiv = null;

    /// <summary>
    /// Builds a minimal item info (catalog path and project type id) from Path without asking the
    /// item service. Returns null when there is no current project or its path is empty, which
    /// turns the metadata methods below into silent no-ops.
    /// </summary>
    private ItemInfoValue? GetProjectItemInfoSlim()
    {
      if (Current == null || String.IsNullOrEmpty(Current.Path))
        return null;

      return new ItemInfoValue()
      {
        catalogPath = this.Path,
        typeID = (@"elravo_place_project")
      };
    }

    ItemInfoValue? NullableItemInfoValue
    {
      //Build on demand for speed.  This is slow to build.
      get
      {
        // The item info is fetched through ItemInfoHelper with the project path and type id; the
        // result, possibly null, is cached in _iiv and returned.
        if (!_bItemInfoInitialized)
        {
          // the item info value for a .aprx is created manually
          _iiv = ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetValidatedItemInfoValue(this.Path, (@"elravo_place_project"));
        }

        //Return the cached value
        return _iiv;
      }
      // value must be non-null because Nullable.Value throws when it is empty. The new value is
      // cached and then written to the item info service, keyed by the current project's ID and
      // the value's catalog path.
      set
      {
        //We need to persist the value all the way down to Metadata manager.
        _iiv = new ItemInfoValue?(value.Value);
        if (_iiv.HasValue)
        {
          var tempV = _iiv.Value;
          ItemInfoHelper.ItemInfoService.PutItemInfo(Current.ID, tempV.catalogPath, (@"elravo_place_project"), string.Empty, ref tempV);
        }
      }
    }
    #endregion
    #region IItem Interface Members

    public string TypeKeywords
    {
      get
      {
        // The item-info string properties fall back to an empty string when no item info is
        // available.
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.typeKeywords : string.Empty;
      }
    }

    public string Type
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.type : string.Empty;
      }
    }

    public string Url
    {
      get
      {
        return _portalProjectBrowsableUrl;
      }
      internal set
      {
        SetProperty(ref this._portalProjectBrowsableUrl, value, "Url");
      }
    }

    public string Guid
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.guid : string.Empty;
      }
    }

    /// <summary>
    /// Snippet and Summary read the same snippet field.
    /// </summary>
    internal string Snippet
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.snippet : string.Empty;
      }
    }

    public string Credits
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.credits : string.Empty;
      }
      // Setters in this region act only when _iiv is already populated. They copy the value,
      // change one field and assign it back through NullableItemInfoValue, which persists it.
      // Before the first successful read, a set is silently ignored.
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.credits = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    public string AccessConstraints
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.accessConstraints : string.Empty;
      }
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.accessConstraints = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    internal string Owner
    {
      get
      {
        if (NullableItemInfoValue.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          // Owner is not a struct field; ItemInfoHelper looks it up by property name on a local
          // copy, because the helper takes the value by ref.
          return ItemInfoHelper.GetPropertyValue(ref tempIiv, @"owner");
        }

        return string.Empty;
      }
    }

    public string Name
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.name : string.Empty;
      }
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.name = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    public string Title
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.title : string.Empty;
      }
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.title = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    public string ThumbnailPath
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.thumbnailPath : string.Empty;
      }
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.thumbnailPath = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    public string Tags
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.tags : string.Empty;
      }
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.tags = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    public string Description
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.description : string.Empty;
      }
      internal set
      {

        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.description = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }

    public string Summary
    {
      get
      {
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.snippet : string.Empty;
      }
      internal set
      {
        if (_iiv.HasValue)
        {
          var tempIiv = NullableItemInfoValue.Value;
          tempIiv.snippet = value;
          NullableItemInfoValue = tempIiv; //Update and persist.
        }
      }
    }
    #endregion

    public string PhysicalPath
    {
      get
      {
        return _physicalPath;
      }
      // Unlike the URI setter, this updates both paths without raising PropertyChanged.
      internal set
      {
        _physicalPath = value;
        _path = value;
      }
    }

    public TimeInstant SourceModifiedTime { get; set; }

    #region IItem extent/scale source/properties
    public double XMax
    {
      get
      {
        // The extent and scale members return 0 when no item info is available.
        return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.xMax : 0;
      }
    }

    public double XMin
    {
      get
      {
          return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.xMin : 0;
      }
    }

    public double YMax
    {
      get
      {
          return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.yMax : 0;
      }
    }

    public double YMin
    {
      get
      {
          return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.yMin : 0;
      }
    }

    public double MaxScale
    {
      get
      {
          return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.maxScale : 0;
      }
    }

    public double MinScale
    {
      get
      {
          return NullableItemInfoValue.HasValue ? NullableItemInfoValue.Value.minScale : 0;
      }
    }
    #endregion

    #region Gets and Sets various metadata members

    public string GetXml()
    {
      // Must be called on the worker thread. Any exception, and a project without a path, both
      // give an empty string.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        // Allow projects to get metadata synchronously.
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          // using a "local" variable since the itemInfoValue is a private property
          var itemInfoValue = itemInfo.Value;
          return ItemInfoHelper.GetMetadata(ref itemInfoValue).xml;
        }
      }
      catch (Exception)
      {
      }
      return String.Empty;
    }

    public void SetXml(string xml)
    {
      // Throws on the wrong thread and for read-only projects. Otherwise it writes the XML,
      // updates the item info from that metadata and then pushes the updated info into the item
      // cache, in that order so the cache sees the new values.
      if (!QueuedTask.OnWorker)
      {
        throw new CalledOnWrongThreadException();
      }

      if (ReadOnly)
      {
        throw new InvalidOperationException(@"The metadata for this project cannot be edited");
      }
      else
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.PutMetadata(itemInfoValue, xml);
          ItemInfoHelper.ItemInfoService.UpdateItemInfoByMetadata(ref itemInfoValue, xml, false);
          ItemCacheFactory.Current.UpdateItemInfo(itemInfoValue); // update the itemInfo itemInfoStore
        }
      }
    }

    public bool CanEdit()
    {
      return !ReadOnly;
    }

    public string Synchronize()
    {
      // Returns the helper's synchronize result, or an empty string on failure or when the project
      // has no path.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      String sResult = string.Empty;
      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          sResult = ItemInfoHelper.Synchronize(ref itemInfoValue);
        }
      }
      catch (Exception)
      {
      }
      return sResult;
    }

    public void CopyMetadataFromItem(Item sourceItem)
    {
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          // The source item's info is copied to a local so it can be passed by ref; errors are
          // caught and discarded.
          var itemInfoValueSource = sourceItem.ItemInfoValue;
          ItemInfoHelper.ImportMetadata(ref itemInfoValue, ref itemInfoValueSource, MDImportExportOption.esriMetadataStyleNone, string.Empty);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The overloads without a stylesheet pass an empty stylesheet path.
    /// </summary>
    public void ImportMetadata(string catalogPathOrMDUri, MDImportExportOption importType)
    {
      ImportMetadata(catalogPathOrMDUri, importType, string.Empty);
    }

    public void ImportMetadata(string catalogPathOrMDUri, MDImportExportOption importType, string styleSheetPath)
    {
      // Like the other metadata operations, exceptions are caught and discarded, and the method
      // returns normally either way.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.ImportMetadata(ref itemInfoValue, catalogPathOrMDUri, importType, styleSheetPath);
        }
      }
      catch (Exception)
      {
      }
    }

    public void ExportMetadata(string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption)
    {
      ExportMetadata(outputFilePath, exportType, removalOption, string.Empty);
    }

    public void ExportMetadata(string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption, string styleSheetPath)
    {
      // Requires the worker thread; the export does nothing when the project has no path.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.ExportMetadata(ref itemInfoValue, outputFilePath, exportType, removalOption, styleSheetPath);
        }
      }
      catch (Exception)
      {
      }
    }

    public void SaveMetadataAsXML(string outputFilePath, MDSaveAsXMLOption outputType)
    {
      // Requires the worker thread; helper errors are swallowed.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.SaveMetadataAsXML(ref itemInfoValue, outputFilePath, outputType);
        }
      }
      catch (Exception)
      {
      }
    }

    public void SaveMetadataAsHTML(string outputFilePath, MDSaveAsHTMLOption outputType)
    {
      // Requires the worker thread; helper errors are swallowed.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.SaveMetadataAsHTML(ref itemInfoValue, outputFilePath, outputType);
        }
      }
      catch (Exception)
      {
      }
    }

    public void SaveMetadataAsUsingCustomXSLT(string customXSLTFilePath, string outputFilePath)
    {
      // Applies the given XSLT through the helper; errors are swallowed.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.SaveMetadataAsUsingCustomXSLT(ref itemInfoValue, customXSLTFilePath, outputFilePath);
        }
      }
      catch (Exception)
      {
      }
    }

    public void UpgradeMetadata(MDUpgradeOption upgradeOption)
    {
      // Requires the worker thread; upgrade errors are swallowed.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.UpgradeMetadata(ref itemInfoValue, upgradeOption);
        }
      }
      catch (Exception)
      {
      }
    }

    public void DeleteMetadataContent(MDDeleteContentOption deleteOption)
    {
      // Requires the worker thread; delete errors are swallowed.
      if (!QueuedTask.OnWorker) // Allow projects to get metadata synchronously.
        throw new CalledOnWrongThreadException();

      try
      {
        var itemInfo = GetProjectItemInfoSlim();
        if (itemInfo.HasValue)
        {
          var itemInfoValue = itemInfo.Value;
          ItemInfoHelper.DeleteMetadataContent(ref itemInfoValue, deleteOption);
        }
      }
      catch (Exception)
      {
      }
    }
    #endregion


    internal static IInternalProjectOperationHelper CatalogModule
    {
      get
      {
        // Resolved once and cached in a static. If FindModule returns null, nothing is cached and
        // the lookup runs again on the next access.
        if (_catalogModule == null)
          _catalogModule = FrameworkApplication.FindModule(@"esri_geodatabase_module") as IInternalProjectOperationHelper;
        return _catalogModule;
      }
    }

    static private object _favoritesMgrLock = new Object();
    static private IInternalProjectOperationHelper _catalogModule = null;

    Task<ItemInfoValue?> IInternalProject.TryNewProjectItemPathForFileBasedItemsAddCount(ItemInfoValue projectItem, string newName, string appendString)
    {
      return Util.TryNewProjectItemPathForFileBasedItemsAddCount(projectItem, newName, appendString);
    }

    private bool PromptUpgradeDowngradeWarnings()
    {
      // No prompt when the versions match. A project newer than the app shows the newer-version
      // warning, and any other level (OlderThanApp) shows the upgrade warning; only a Yes answer
      // lets the save continue.
      if (this.ProjectVersionLevel == ProjectVersionComparisonResult.SameAsApp)
        return true;

      string msg = string.Empty;
      string caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle;
      if (this.ProjectVersionLevel == ProjectVersionComparisonResult.NewerThanApp)
      {
        msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SavingToProjectWithNewerVersionWarning, (Application.Current as ProBasedApp)?.ProjectFileDisplayVersionFromCIMDocumentVersion(this.DocVersion));
      }
      else
      {
        msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.UpgradingProjectToCurrentElraVoVersionWarning, (Application.Current as ProBasedApp)?.ProjectFileDisplayVersionFromCIMDocumentVersion(this.DocVersion));
      }

      var result = DialogManager.ShowMessageBox(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
      // anything but yes is treated like a cancel, user doesn't want to save
      return result == MessageBoxResult.Yes;
    }

    internal void PutProProjectUrl(string proProjectUrl)
    {
      // Writes the URL to the project service on the worker thread, then caches it. Passing ""
      // clears the cached URL that URI returns for portal projects.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      CoreModule.ProjectService.PutProProjectUrl(this.ID, proProjectUrl);
      _portalProjectItemUrl = proProjectUrl;
    }

    internal async Task PutProProjectUrlAsync(string proProjectUrl)
    {
      // Runs PutProProjectUrl on the worker thread, which it requires.
      await QueuedTask.Run(() =>
      {
        PutProProjectUrl(proProjectUrl);
      });
    }

    internal async Task<string> GetPortalProjectBrowsableUrlAsync()
    {
      // Cached after the first non-empty result; a failure leaves the cache empty so the next call
      // tries again.
      if (!string.IsNullOrEmpty(_portalProjectBrowsableUrl))
        return _portalProjectBrowsableUrl;

      string browsableUrl = string.Empty;
      string projectUrl = await GetProProjectUrlAsync();

      if (!string.IsNullOrEmpty(projectUrl))
      {
        try
        {
          string baseUrl = await CoreModule.Current.GetProProjectBaseUrlAsync(projectUrl);
          // The item id is the text after the last '/'. For an item URL ending in "/abc" the
          // result is baseUrl + "home/item.html?id=abc".
          string itemID = projectUrl.Substring(projectUrl.LastIndexOf('/') + 1);
          browsableUrl = baseUrl + @"home/item.html?id=" + itemID;
        }
        catch
        {
        }
      }

      if (!string.IsNullOrEmpty(browsableUrl))
        _portalProjectBrowsableUrl = browsableUrl;

      return browsableUrl;
    }

    /// <summary>
    /// Same caching rule as the browsable URL: only a non-empty base URL is kept.
    /// </summary>
    internal async Task<string> GetPortalProjectBaseUrlAsync()
    {
      if (!string.IsNullOrEmpty(_portalProjectBaseUrl))
        return _portalProjectBaseUrl;

      string baseUrl = string.Empty;
      {
        string projectUrl = await GetProProjectUrlAsync();

        if (!string.IsNullOrEmpty(projectUrl))
        {
          try
          {
            baseUrl = await CoreModule.Current.GetProProjectBaseUrlAsync(projectUrl);
          }
          catch
          {
          }
        }
      }

      if (!string.IsNullOrEmpty(baseUrl))
        _portalProjectBaseUrl = baseUrl;

      return baseUrl;
    }

    internal string GetProProjectUrl()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Returns the cached item URL when one is present. Otherwise it asks the service and caches
      // whatever comes back, and an empty result is queried again on the next call.
      if (!string.IsNullOrEmpty(_portalProjectItemUrl))
        return _portalProjectItemUrl;

      CoreModule.ProjectService.GetProProjectUrl(this.ID, this.Path, out string proProjectUrl);
      _portalProjectItemUrl = proProjectUrl;
      return _portalProjectItemUrl;
    }

    internal async Task<string> GetProProjectUrlAsync()
    {
      return await QueuedTask.Run(() =>
      {
        return GetProProjectUrl();
      });
    }

    internal bool GetProProjectExists()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Returns the service's answer directly. It fills the URL cache only when the cache is empty
      // and the project exists, and never overwrites a cached URL.
      bool retVal = CoreModule.ProjectService.GetProProjectUrl(this.ID, this.Path, out string proProjectUrl);

      if (string.IsNullOrEmpty(_portalProjectItemUrl) && retVal)
      {
        _portalProjectItemUrl = proProjectUrl;
      }

      return retVal;
    }

    internal async Task<bool> GetProProjectExistsAsync()
    {
      return await QueuedTask.Run(() =>
      {
        return GetProProjectExists();
      });
    }

    /// <summary>
    /// Returns false only when an exception occurs; an empty result from SaveProProject still
    /// returns true but leaves _isPortalProject unchanged. The flag is set on the field, so the
    /// framework state update and change notification in the IsPortalProject setter do not run.
    /// </summary>
    internal bool SaveProProject(string folderId, string projectName)
    {
      try
      {
        ProjectUtil.SetSavePointInfo();

        if (!String.IsNullOrEmpty(CoreModule.ProjectService.SaveProProject(CoreModule.CurrentProject.ID, folderId, projectName)))
        {
          this._isPortalProject = true;
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    // saves the current project to the current file path

    /// <summary>
    /// Save the current project to the current file path.
    /// </summary>
    public async Task<bool> SaveAsync()
    {
      // Read-only portal projects cannot be saved outside test mode. The save uses the merging
      // strategy from the general options as its sync type.
      if (IsPortalProject && ReadOnly && !FrameworkApplication.TestMode)
      {
        throw new InvalidOperationException("Portal project is read-only");
      }

      return await InternalSaveAsync(fromInternal: false, ApplicationOptions.GeneralOptions.MergingStrategy);
    }

    /// <summary>
    /// Interactive save. true means the save finished or was cancelled; false can only come from
    /// the path-based InternalSaveAsync. Test mode skips the dirty check and every prompt and saves
    /// to PhysicalPath.
    /// </summary>
    internal async Task<bool> InternalSaveAsync(bool fromInternal = true, PortalProjectSyncType syncType = PortalProjectSyncType.Push)
    {
      bool retVal = false;

      // Having nothing to save is reported as success.
      if (!FrameworkApplication.TestMode && !IsDirty)
        return true;

      // A visible review pane that cannot clean up its temporary layers blocks the save; this is
      // reported as success so callers show no error.
      if (!CleanUpBrowseFeatureVisualReview())
      {
        return true;  // cancelled, or closed
      }

      string path;
      if (!FrameworkApplication.TestMode)
      {
        // publish the "ProjectSaveFromUntitled" Event
        if (UntitledMode)
        {
          // Subscribers can cancel saving an untitled project by setting Cancel on the args.
          ProjectSaveFromUntitledEventArgs projectSaveFromUntitledEventArgs = new ProjectSaveFromUntitledEventArgs();
          await ProjectSaveFromUntitledEvent.PublishAsync(projectSaveFromUntitledEventArgs);
          if (projectSaveFromUntitledEventArgs.Cancel)
            return true;
        }

        // modal prompt: message box warning user of newer or older version project
        if (!PromptUpgradeDowngradeWarnings())
        {
          return true;  // treat like a cancel, user doesn't want to save or upgrade
        }

        // modal far view: save or save as option
        ProjectSaveAsResult saveAsResult = ShowSavePrompt(false, false);

        // cancel
        if (saveAsResult.Status != ProjectSaveAsResultStatus.Save)
        {
          return true;
        }

        // Any status other than Save from ShowSavePrompt has already ended the save; the path can
        // differ from PhysicalPath when a save-as dialog was shown.
        path = saveAsResult.Path;

        // In untitled mode an existing target folder is refused with a message.
        if (!ValidateForUntitledSave(path))
        {
          return true;
        }
      }
      else
      {
        path = this.PhysicalPath;
      }

      if (_projectBackup == null)
      {
        _projectBackup = new ProjectBackup();
      }
      // Backups pause while the file is written and resume in finally even when the save throws;
      // the exception is rethrown unchanged.
      _projectBackup.Pause();
      try
      {
        retVal = await InternalSaveAsync(path, true, false, fromInternal, syncType);
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        _projectBackup.Resume();
      }

      return retVal;
    }

    /// <summary>
    /// Pulls portal changes into the open project with ForcePullIgnoreLock. Errors are shown in a
    /// message box instead of being thrown, and the method then returns false. The work is
    /// bracketed by PortalProjectUpdateEvent with true at the start and false at the end.
    /// </summary>
    internal async Task<bool> UpdatePortalProjectAsync()
    {
      if (!IsPortalProject)
        return false;

      PortalProjectUpdateEvent.Publish(new PortalProjectUpdateEventArgs(true));

      // Captured before the save because InternalSaveAsync calls SetReadOnly(false). A project
      // that was read-only is flagged read-only again afterwards, and the title and footer are
      // refreshed.
      bool isReadOnly = ReadOnly;
      bool saveResult = false;
      try
      {
        saveResult = await InternalSaveAsync(Project.Current.PhysicalPath, false, false, fromInternal: true, portalProjectSyncType: PortalProjectSyncType.ForcePullIgnoreLock);
      }
      catch (Exception e)
      {
        // Defaults to the active portal URL; for portal save failures the project's own base URL
        // is fetched for the message instead.
        string baseUrl = PortalManager.Current.ActivePortalItem.URL;
        if (e is ProjectSavePortalException)
        {
          // don't use ProProjectUrl since the file has to be closed to be saved.
          baseUrl = await CoreModule.CurrentProject.GetPortalProjectBaseUrlAsync();
        }

        string msg = ArcGIS.Desktop.Internal.Core.Properties.Resources.GetProjectUpdatesGeneralFailure;

        if (e is ProjectSaveAcquireLockFailedException)
        {
          try
          {
            // A lock failure carries JSON in its message with the lock owner and the start time in
            // milliseconds since the Unix epoch. For example, 60000 becomes one minute after the
            // epoch, converted to local time and formatted with "G". A parse failure keeps the
            // general failure message.
            ArcGIS.Desktop.Internal.DesktopService.LockStatusResult lockStatus = Newtonsoft.Json.JsonConvert.DeserializeObject<ArcGIS.Desktop.Internal.DesktopService.LockStatusResult>(e.Message);
            String user = lockStatus.owner;

            DateTime dt = DateTime.UnixEpoch.AddMilliseconds(lockStatus.startTime);
            dt = System.TimeZoneInfo.ConvertTimeFromUtc(dt, TimeZoneInfo.Local);
            String timestr = dt.ToString(@"G");

            msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.GetProjectUpdatesLocked, user, timestr);
          }
          catch { }
        }
        else if (e is ProjectSaveNotAuthorizedException)
        {
          var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
          msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.PortalProjectGetUpdates_InsufficientPrivileges, signOn.GetSignedOnUsername(""));
        }
        else if (e is ProjectSaveNotSignedOnException)
        {
          msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.GetProjectUpdatesNotSignedOn, baseUrl);
        }
        else if (e is ProjectSaveNotActivePortalException)
        {
          msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.GetProjectUpdatesNotActivePortal, baseUrl);
        }
        else if (e is ProjectSaveNotExistException)
        {
          msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.GetProjectUpdatesNotExist, baseUrl);
        }
        else if (e is ProjectSaveFailedToConnectException)
        {
          msg = ArcGIS.Desktop.Internal.Core.Properties.Resources.GetProjectUpdatesNoNetwork;
        }
        else if (e is ProjectSaveMD5HashComparisonException)
        {
          msg = ArcGIS.Desktop.Internal.Core.Properties.Resources.PortalProjectDownloadMD5HashComparisonFailMessage;
        }
        else if (e is ProjectSaveTimedOutException)
        {
          msg = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavingTimedOut;
        }
        else if (e is ProjectSaveCanceledException)
        {
          msg = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavingWasCanceled;
        }

        DialogManager.ShowMessageBox(msg, ArcGIS.Desktop.Internal.Core.Properties.Resources.GetPortalProjectUpdatesTitle, MessageBoxButton.OK, MessageBoxImage.Error);
      }

      if (isReadOnly)
      {
        SetReadOnly(true);     // inform the app that the project is read only (used by ImageData.xaml)
        UpdateAppTitle();     // sets project as read-only, update the App title to include read-only

        ImageSource infoImageSource = Application.Current.Resources["GenericInformation16"] as ImageSource;
        FrameworkApplication.ShowFooter(GetReadOnlyMessage(), infoImageSource, true);
      }

      PortalProjectUpdateEvent.Publish(new PortalProjectUpdateEventArgs(false));

      return saveResult;
    }

    /// <summary>
    /// Pushes local changes to the portal item with ForcePush after handling the lock; returns
    /// false for non-portal projects.
    /// </summary>
    public async Task<bool> PushChangesPortalProjectAsync()
    {
      if (!IsPortalProject)
        return false;

      // If the project is locked by the current user, release the lock before pushing.
      // If it is locked by another user, release it only for the owner, the lock holder or an org admin.
      if (Current != null && PortalManager.Current != null && PortalManager.Current.ActivePortalItem != null)
      {
        // A lock held by this user is released before the upload. A lock held elsewhere is
        // released only when the signed-in user is the item owner (read from the item JSON "owner"
        // field), is the lock owner, or has the org_admin role. Otherwise the push is attempted
        // with the lock still in place.
        var lockStatus = await CoreModule.Current.GetProProjectLockStatus(Project.Current);
        if (lockStatus.status is esriProProjectLockStatus.aquired)
        {
          // unlock before upload!
          await CoreModule.Current.UnlockProProject(Project.Current);
        }
        else if (lockStatus.status is esriProProjectLockStatus.in_use)
        {
          string projectOwnerUserName = string.Empty;
          await QueuedTask.Run(() =>
          {
            var itemJson = ArcGIS.Desktop.Internal.Core.Portal.OnlineItemFactory.Instance.GetContentItemJson(this._portalProjectItemUrl);
            if (!string.IsNullOrEmpty(itemJson))
            {
              // understand its JSON structure
              Dictionary<string, object> currentLayerJSON = JsonConvert.DeserializeObject<Dictionary<string, object>>(itemJson);
              if (currentLayerJSON.ContainsKey("owner"))
              {
                projectOwnerUserName = currentLayerJSON["owner"] as string;
              }
            }
          });

          string userRole = await CoreModule.InternalCoreModule.GetSignOn().GetSignedOnUserRoleAsync(PortalManager.Current.ActivePortalItem.URL);
          if (PortalManager.Current.ActivePortalItem.SignedInUser == projectOwnerUserName ||
            PortalManager.Current.ActivePortalItem.SignedInUser == lockStatus.owner ||
            userRole == "org_admin")
          {
            await CoreModule.Current.UnlockProProject(Project.Current);
          }
        }
      }

      // Records save-point info before the push, as ProjectSaveCmd and SaveProProject also do.
      ProjectUtil.SetSavePointInfo();

      return await InternalSaveAsync(Project.Current.PhysicalPath, false, false, fromInternal: true, portalProjectSyncType: PortalProjectSyncType.ForcePush);
    }

    /// <summary>
    /// Get the current portal info for the current project.
    /// 
    /// This can be used in CreatePortalProjectView to prepopulate if the user wants to save as with new defaults, or if the project is a portal project.
    /// </summary>
    /// <returns>all CIM level includes the required info of CreatePortalProjectSettings</returns>
    internal async Task<CreatePortalProjectSettings> GetPortalProjectSettings()
    {
      // Non-portal projects get an empty settings object. For portal projects, the defaults and
      // summary come from the project, and the folder, access level and sharing groups come from
      // the item JSON.
      CreatePortalProjectSettings portalProjectSettings = new CreatePortalProjectSettings();

      if (this.IsPortalProject)
      {
        portalProjectSettings.DefaultFolderPath = this.HomeFolderPath;
        portalProjectSettings.DefaultGeodatabasePath = this.DefaultGeodatabasePath;
        portalProjectSettings.DefaultToolboxPath = this.DefaultToolboxPath;
        portalProjectSettings.Summary = this.Summary;
        // Tags are stored comma-separated. "a,b" becomes ["a","b"] with no trimming, so "a, b"
        // keeps the leading space on " b", and an empty Tags string gives one empty tag.
        portalProjectSettings.Tags = this.Tags.Split(',').ToList();

        string projectUrl = await GetProProjectUrlAsync();
        string itemID = projectUrl.Substring(projectUrl.LastIndexOf('/') + 1);
        string owner = await Util.GetOwnerFromJsonAsync(projectUrl);
        // The owner comparison ignores case; FolderID is filled from ownerFolder only when the
        // signed-in user is the owner.
        bool isOwner = string.Equals(owner, PortalManager.Current.ActivePortalItem.SignedInUser, StringComparison.OrdinalIgnoreCase);

        // pull all json
        string fullJson = await Util.GetUserItemJsonAsync(owner, itemID);
        if (!String.IsNullOrEmpty(fullJson))
        {
          Dictionary<string, object> extendedJSON = JsonConvert.DeserializeObject<Dictionary<string, object>>(fullJson);
          if (extendedJSON.ContainsKey("item"))
          {
            JObject itemObj = extendedJSON["item"] as JObject;

            if (isOwner)  // only useful for owner, that's the only case user can change the folder
            {
              // the folder that this item is in
              if (itemObj.ContainsKey("ownerFolder"))
              {
                portalProjectSettings.FolderID = itemObj["ownerFolder"].Value<string>();
              }
            }

            // shared to level everyone/org/groups
            if (itemObj.ContainsKey("access"))
            {
              string access = itemObj["access"].Value<string>();
              // ShareToOrganization is true only for the access value "org" in any case; every
              // other value gives false.
              portalProjectSettings.ShareToOrganization = access.Equals("org", StringComparison.InvariantCultureIgnoreCase);
            }
          }

          // sharing info
          if (extendedJSON.ContainsKey("sharing"))
          {
            JObject sharingObj = extendedJSON["sharing"] as JObject;

            if (sharingObj.ContainsKey("groups"))
            {
              JArray arrGroups = sharingObj["groups"] as JArray;

              if (arrGroups != null)
              {
                portalProjectSettings.GroupIDs = new List<string>();

                // Each group entry is read as a string id.
                foreach (JToken jtoken in arrGroups)
                {
                  portalProjectSettings.GroupIDs.Add(jtoken.Value<string>());
                }
              }
            }
          }
        }
      }

      return portalProjectSettings;
    }

    internal async Task<bool> SaveAsAsync(CreatePortalProjectSettings createPortalProjectSettings)
    {
       return await InternalSaveAsProProjectAsync(createPortalProjectSettings);
    }

    /// <summary>
    /// internal method used by SaveAs and by conversion from a non-portal to a portal project
    /// </summary>
    /// <param name="createPortalProjectSettings"></param>
    /// <returns></returns>
    internal async Task<bool> InternalSaveAsProProjectAsync(CreatePortalProjectSettings createPortalProjectSettings)
    {
      // Saves the current project as a new portal project. The resource count is checked first on
      // the worker thread. Then each default (geodatabase, toolbox, home folder) must exist, must
      // not be on OneDrive, must not sit under the temp directory and must have a valid name. Each
      // failure throws its own save exception before anything is created on the portal.
      if (await QueuedTask.Run(() => { return CoreModule.ProjectService.ResourceCountExceedsLimit(this.ID); }))
      {
        throw new ProjectSaveExceedLimitPreCheckException();
      }

      Project sourceProject = CoreModule.CurrentProject;
      Project targetProject = sourceProject;
      string proProjectUrl = sourceProject.URI;

      // check defaultGDB, defaultToolbox and defaultHomeFolder
      string defaultGDB = createPortalProjectSettings?.DefaultGeodatabasePath ?? sourceProject.DefaultGeodatabasePath;
      string defaultToolbox = createPortalProjectSettings?.DefaultToolboxPath ?? sourceProject.DefaultToolboxPath;
      string defaultHomeFolder = createPortalProjectSettings?.DefaultFolderPath ?? sourceProject.HomeFolderPath;

      // Settings values win over the project's current defaults when they are non-null. A path
      // with the .sde extension (any case) must exist as a file; any other path must exist as a
      // directory, so "x.gdb" is checked with Directory.Exists.
      bool gdbIsSDE = false;
      if (System.IO.Path.HasExtension(defaultGDB))
      {
        gdbIsSDE = System.IO.Path.GetExtension(defaultGDB).ToLower() == ".sde";
      }

      // check existence of folders and files
      if (string.IsNullOrEmpty(defaultGDB) || (
        (!gdbIsSDE && !Directory.Exists(defaultGDB)) ||
        (gdbIsSDE && !File.Exists(defaultGDB))))
      {
        throw new ProjectSaveMissingDefaultGeodatabaseException();
      }
      if (string.IsNullOrEmpty(defaultToolbox) || !File.Exists(defaultToolbox))
      {
        throw new ProjectSaveMissingDefaultToolboxException();
      }
      if (string.IsNullOrEmpty(defaultHomeFolder) || !Directory.Exists(defaultHomeFolder))
      {
        throw new ProjectSaveMissingDefaultHomeFolderException();
      }

      // check if the files/folders are in onedrive
      if (Util.IsOneDrivePath(defaultGDB))
      {
        throw new ProjectSaveInvalidDefaultGeodatabaseException();
      }
      if (Util.IsOneDrivePath(defaultToolbox))
      {
        throw new ProjectSaveInvalidDefaultToolboxException();
      }
      if (Util.IsOneDrivePath(defaultHomeFolder))
      {
        throw new ProjectSaveInvalidDefaultHomeFolderException();
      }

      // check if these files are in the temporary directory
      if (Util.IsInTempDirectory(defaultGDB))
      {
        throw new ProjectSaveInvalidDefaultGeodatabaseException();
      }
      if (Util.IsInTempDirectory(defaultToolbox))
      {
        throw new ProjectSaveInvalidDefaultToolboxException();
      }
      if (Util.IsInTempDirectory(defaultHomeFolder))
      {
        throw new ProjectSaveInvalidDefaultHomeFolderException();
      }

      // check names
      if (!Util.ValidatePortalProjectDefaultGeodatabase(defaultGDB, PortalProjectUsageEnum.Unspecified, false))
      {
        throw new ProjectSaveInvalidDefaultGeodatabaseException();
      }
      if (!Util.ValidatePortalProjectDefaultToolbox(defaultToolbox, PortalProjectUsageEnum.Unspecified, false))
      {
        throw new ProjectSaveInvalidDefaultToolboxException();
      }
      if (!Util.ValidatePortalProjectHomeFolder(defaultHomeFolder, PortalProjectUsageEnum.Unspecified, false))
      {
        throw new ProjectSaveInvalidDefaultHomeFolderException();
      }

      // The portal item name defaults to the project title unless the settings supply a non-empty
      // name.
      string projectName = sourceProject.Title;
      if (createPortalProjectSettings != null && !string.IsNullOrEmpty(createPortalProjectSettings.Name))
      {
        projectName = createPortalProjectSettings.Name;
      }

      try
      {
        var shareSetting = new ProProjectSharingInfo();
        shareSetting.summary = createPortalProjectSettings.Summary;
        shareSetting.tags = createPortalProjectSettings?.Tags?.ToArray();
        shareSetting.name = projectName;
        shareSetting.folderID = createPortalProjectSettings.FolderID;
        shareSetting.shareToOrganization = createPortalProjectSettings.ShareToOrganization;
        shareSetting.groupIDs = createPortalProjectSettings?.GroupIDs?.ToArray();

        string offlineLocation = ProjectUtil.PortalProjectOfflineLocationDownloadPath;
        // EstablishProProject creates the portal item, returns the local cache folder and outputs
        // the item URL; an empty cache folder is treated as failure.
        var cache = CoreModule.ProjectService.EstablishProProject(shareSetting, offlineLocation, out proProjectUrl);

        if (string.IsNullOrEmpty(cache))
          throw new Exception();

        //create the local project
        string path = System.IO.Path.Combine(cache, shareSetting.name);
        // The local copy is saved as <cache>\<name>.aprx; a cache folder F and name N give
        // F\N.aprx, saved as a save-as with Push.
        path = path + ".aprx";
        if (!await this.InternalSaveAsync(path, false, true, fromInternal: true, portalProjectSyncType: PortalProjectSyncType.Push))
          throw new Exception();

        CoreModule.SearchModule.OnCreatingProject(false);
        // The save-as can replace CoreModule.CurrentProject, so the target is read again after it.
        targetProject = CoreModule.CurrentProject;

        // repath default project items
        await QueuedTask.Run(async () =>
        {
          try
          {
            string homeFolderPath = createPortalProjectSettings.DefaultFolderPath;
            string geodatabasePath = createPortalProjectSettings.DefaultGeodatabasePath;
            string toolboxPath = createPortalProjectSettings.DefaultToolboxPath;

            // first add these new items to catalog so they can be found later
            if (!string.IsNullOrEmpty(homeFolderPath) && targetProject.HomeFolderPath != homeFolderPath)
            {
              // New defaults are first added as project items and then set as defaults. A home
              // folder that cannot become an item throws ArgumentException, which is rethrown past
              // the general handler. The geodatabase and toolbox are set as defaults even when
              // item creation returns null.
              var item = ItemFactory.Instance.Create(homeFolderPath, ItemFactory.ItemType.PathItem);
              if (item != null)
                targetProject.AddItem(item as IProjectItem);
              else
                throw new ArgumentException();

              await targetProject.InternalSetHomeFolderPathAsync(homeFolderPath);
            }
            if (!string.IsNullOrEmpty(geodatabasePath) && targetProject.DefaultGeodatabasePath != geodatabasePath)
            {
              var item = ItemFactory.Instance.Create(geodatabasePath, ItemFactory.ItemType.PathItem);
              if (item != null)
                targetProject.AddItem(item as IProjectItem);

              targetProject.InternalSetDefaultGeoDatabasePath(geodatabasePath);
            }
            if (!string.IsNullOrEmpty(toolboxPath) && targetProject.DefaultToolboxPath != toolboxPath)
            {
              var item = ItemFactory.Instance.Create(toolboxPath, ItemFactory.ItemType.PathItem);
              if (item != null)
                targetProject.AddItem(item as IProjectItem);

              targetProject.InternalSetDefaultToolboxPath(toolboxPath);
            }
          }
          catch (Exception)
          {
            throw;
          }
        });
      }
      catch (ArgumentException)
      {
        throw;
      }
      catch (Exception ex)
      {
        // For other failures, COM exceptions are translated with the second argument true and
        // thrown; every other exception is rethrown unchanged.
        string caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle;
        string uri = await SignOn.GetActivePortalAsync();
        string msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg, sourceProject.GetDisplayText(), uri);
        if (ex is COMException)
        {
          throw CoreModule.TranslateException(ex as COMException, true);
        }
        throw;
      }

      // The item URL is stored before the forced push so that the save below runs as a portal
      // save; the portal flag is set on the field directly.
      await QueuedTask.Run(() =>
      {
        // Set this so that when the re-save always with @"ForcePush" sync type, it will know it is a portal project
        targetProject.PutProProjectUrl(proProjectUrl);
      });
      targetProject._isPortalProject = true;

      // get the write lock
      try
      {
        await QueuedTask.Run(() =>
        {
          // A ForcePush save takes the write lock on the portal item. On failure, CurrentProject
          // is set back to the source project before the exception propagates.
          CoreModule.ProjectService.SaveProject(targetProject.ID, targetProject.Path, PortalProjectSyncType.ForcePush, true);
        });
      }
      catch (COMException e)
      {
        CoreModule.CurrentProject = sourceProject;
        throw CoreModule.TranslateException(e, true);
      }
      catch (Exception)
      {
        CoreModule.CurrentProject = sourceProject;
        throw;
      }

      return true;
    }

    /// <summary>
    /// Saves the current project to the specified file path.
    /// </summary>
    /// <param name="savePath">The path and filename to save to.</param>
    /// <param name="overwrite">Indicates if the save should overwrite if the target already exists.</param>
    /// <returns></returns>
    public async Task<bool> SaveAsAsync(string savePath, bool overwrite = false)
    {
      // Uses the general merging strategy as the sync type; fromInternal is false for this public
      // entry point.
      return await InternalSaveAsAsync(savePath, false, ApplicationOptions.GeneralOptions.MergingStrategy, overwrite);
    }

    internal async Task<bool> InternalSaveAsAsync(string savePath, bool fromInternal, PortalProjectSyncType syncType, bool overwrite = false)
    {
      bool retVal;

      // An empty path throws ArgumentException. The last five characters are compared with the
      // app's project extension, ignoring case, and on a mismatch Path.ChangeExtension replaces
      // whatever extension the path has.
      if (string.IsNullOrEmpty(savePath))
      {
        throw new ArgumentException();
      }

      // make sure the path has a project extension added
      if (string.Compare(savePath.Substring(savePath.Length - 5), (Application.Current as ProBasedApp).ProjectFileExtension, true) != 0)
        savePath = System.IO.Path.ChangeExtension(savePath, (Application.Current as ProBasedApp).ProjectFileExtension);

      // Without overwrite, an existing target throws IOException. With overwrite, the file is
      // opened for exclusive read/write and closed again to prove no one else holds it; any
      // failure there becomes UnauthorizedAccessException.
      if (!overwrite)
      {
        if (File.Exists(savePath))
        {
          // file exists so we have to overwrite
          // the caller is to check with the GP code to see if the file exists and should not be overwritten, which the GP dialog does.
          throw new IOException();
        }
      }
      else //if (overwrite)
      {
        if (File.Exists(savePath))
        {
          try
          {
            using (FileStream stream = new FileStream(savePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
              stream.Close();
            }
          }
          catch
          {
            throw new UnauthorizedAccessException();
          }
        }
      }

      // remove currently set proprojecturl
      await this.PutProProjectUrlAsync("");

      // save to path
      string oldUri = this.URI;
      // The portal URL was cleared before saving so that the copy is a local project. When the new
      // path differs from the old URI (ignoring case), closing and opened events are published so
      // listeners reload from the new location; the opened event is raised both async and sync.
      retVal = await InternalSaveAsync(savePath, true, true, fromInternal, syncType);
      if (!savePath.Equals(oldUri, StringComparison.CurrentCultureIgnoreCase))
      {
        // need to close and reopen default project items from new local path
        await ProjectClosingEvent.PublishAsync(new ProjectClosingEventArgs(this));
        ProjectEventArgs projectEventArgs = new ProjectEventArgs(this, savePath);
        await ProjectOpenedAsyncEvent.PublishAsync(projectEventArgs);
        ProjectOpenedEvent.Publish(projectEventArgs);
      }

      return retVal;
    }

    /// <summary>
    /// Used to save the project from the Untitled state.
    /// </summary>
    /// <param name="savePath">The path to save the project file to.</param>
    /// <param name="projectName">The name of the project to be saved.  If not specified, will use name of savePath</param>
    /// <returns></returns>
    public async Task<Project> SaveFromUntitled(string savePath, string projectName)
    {
      // Builds <savePath>\<projectName>, requires savePath to exist and the target not to exist as
      // a file, and creates the target as the new project folder. Every failure in that block,
      // including the ArgumentException for a missing folder, surfaces as IOException.
      string fileName = savePath;
      // An existing backup helper is paused; a newly created one is not. Both are resumed after
      // the save.
      if (_projectBackup == null)
      {
        _projectBackup = new ProjectBackup();
      }
      else
      {
        _projectBackup.Pause();
      }
      try
      {
        if (!Directory.Exists(savePath))
        {
          // directory does not exist
          throw new ArgumentException();
        }
        fileName = System.IO.Path.Combine(savePath, projectName);
        if (File.Exists(fileName))
        {
          throw new IOException();
        }
        Directory.CreateDirectory(fileName);
      }
      catch (Exception)
      {
        throw new IOException();
      }

      // Untitled projects are routed by InternalSaveAsync to InternalSaveFromUntitledAsync; the
      // method then returns the current project rather than the save result.
      await InternalSaveAsync(fileName, true, false);
      _projectBackup.Resume();
      return CoreModule.CurrentProject;
    }


    Task<Tuple<string[], string[], string[][]>> IInternalProject.ImportProjectItemAsync(string[] types, string[] filePaths,
                                             ArcGIS.Desktop.Internal.DesktopService.ImportParameters parameters,
                                             CancelableProgressor progressor)
    {
      // Delegates to the project manager with this project's id.
      return _projectManager.ImportProjectItemAsync(_projectID, types, filePaths, parameters, progressor);
    }

    /// <summary>
    /// Refresh the item and all children under the specified path in the current project
    /// </summary>
    /// <param name="path">The path in the catalog to refresh</param>
    /// <returns></returns>
    public Task RefreshProjectItemsAsync(string path)
    {
      return RefreshProjectItems(path);
    }

    internal Task RefreshProjectItems(string path)
    {
      try
      {
        // Refreshes through the item cache; a synchronous exception while starting the refresh
        // becomes an already completed task.
        return ItemCacheFactory.Current.RefreshFolderConnection(path);
      }
      catch (Exception)
      {
        return Task.FromResult(0); //Swallow
      }
    }

    void IInternalProject.RefreshProjectItems(string path)
    {
      RefreshProjectItems(path);
    }

    /// <summary>
    /// One-shot suppression token set by SuspendRefresh and consumed by
    /// RefreshProjectItemsAsyncImpl.
    /// </summary>
    string _suspendRefreshItemPath = string.Empty;

    internal Task RefreshProjectItemsAsyncImpl(string path)
    {
      // The refresh is skipped only when the path equals the suspended path (ordinal comparison,
      // ignoring case), and every call clears the suspension. Example: after SuspendRefresh("P"),
      // a refresh of "p" is skipped and a second refresh of "p" runs; a refresh of "Q" in between
      // would also have cleared it.
      bool refreshFolderConnection = true;
      if (string.Compare(path, _suspendRefreshItemPath, StringComparison.OrdinalIgnoreCase) == 0)
      {
        refreshFolderConnection = false;
      }
      _suspendRefreshItemPath = string.Empty;
      if (refreshFolderConnection)
      {
        return RefreshProjectItems(path);
      }
      return Task.FromResult(0);
    }

    internal void SuspendRefresh(string path)
    {
      _suspendRefreshItemPath = path;
    }

    internal void ResumeRefresh()
    {
      _suspendRefreshItemPath = string.Empty;
    }

    /// <summary>
    /// The interface entry honours the one-shot suspension; the public RefreshProjectItemsAsync
    /// calls RefreshProjectItems directly and ignores it.
    /// </summary>
    Task IInternalProject.RefreshProjectItemsAsync(string path)
    {
      return RefreshProjectItemsAsyncImpl(path);
    }

    /// <summary>
    /// Performs a search on data sources in this project.
    /// </summary>
    /// <param name="query">A string matching the query.  Supports wildcard characters.</param>
    public Task<IEnumerable<Item>> SearchAsync(string query)
    {
      return InternalSearchAsync(query);
    }

    /// <summary>
    /// Sets the current project's default geodatabase path
    /// </summary>
    /// <param name="defaultGeoDatabase">Full path to .gdb folder. Must be in the project path or Map pane's HomeFolder.</param>
    public void SetDefaultGeoDatabasePath(string defaultGeoDatabase)
    {
      try
      {
        // Public wrapper: writes the message to Trace and rethrows. The call must be made on the
        // worker thread.
        InternalSetDefaultGeoDatabasePath(defaultGeoDatabase, false);
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        throw;
      }
    }

    /// <summary>
    /// Runs the setter on the worker thread; exceptions surface through the returned task.
    /// </summary>
    internal Task InternalSetDefaultGeoDatabasePathAsync(string defaultGeoDatabase)
    {
      return QueuedTask.Run(() => { InternalSetDefaultGeoDatabasePath(defaultGeoDatabase, true); });
    }

    internal void InternalSetDefaultGeoDatabasePath(string defaultGeoDatabase, bool fromInternal = true)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      // default geodatabase can be a directory (file geodatabase) or file (access database)
      // or it can be an SDE file
      string geodatabaseExT = System.IO.Path.GetExtension(defaultGeoDatabase);
      // A path without an extension is rejected. .sde files are tested by connecting through the
      // geodatabase module, and if that fails the method returns without changing anything or
      // throwing. Other paths must exist as a folder or a file.
      if (String.IsNullOrEmpty(geodatabaseExT))
      {
        throw new ArgumentException();
      }

      if (geodatabaseExT.Equals(".sde", StringComparison.CurrentCultureIgnoreCase))
      {
        if (!(FrameworkApplication.FindModule(@"esri_geodatabase_module") as IInternalProjectOperationHelper).CanConnectAsGeodatabase(defaultGeoDatabase))
        {
          return;
        }
      }
      else if (!Directory.Exists(defaultGeoDatabase) && !File.Exists(defaultGeoDatabase))
      {
        throw new ArgumentException();
      }

      // check type
      Item item = (Item.CreateFromPath(defaultGeoDatabase));
      // The path must resolve to an item whose traits allow it to be a default geodatabase; portal
      // projects also run the portal validation and throw with its message.
      if (item == null)
      {
        throw new ArgumentException();
      }
      if (!ItemTraits.GetTraits(item.TypeID).Capabilities.CanBeDefaultGeodatabase)
      {
        throw new ArgumentException();
      }

      if (this._isPortalProject)
      {
        string message = String.Empty;
        if (!Util.ValidatePortalProjectDefaultGeodatabase(defaultGeoDatabase, PortalProjectUsageEnum.Unspecified, out message, false))
        {
          throw new ArgumentException(message);
        }
      }

      // After the path is stored, cloud-drive protection is applied to the geodatabase and the
      // project is marked as modified.
      CoreModule.ProjectService.PutDefaultGeoDatabase(this._projectID, defaultGeoDatabase);

      ProjectDefaultUtil.TryProtectCloudDriveDefaultGDB(defaultGeoDatabase);

      SetDirty();
    }

    internal string GetDefaultGeoDatabasePath()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        // COM failures are replaced by a generic exception that names the service call.
        return CoreModule.ProjectService.GetDefaultGeoDatabase(this._projectID);
      }
      catch (COMException)
      {
        throw new Exception(@"ProjectService::GetDefaultGeoDatabase Error");
      }
    }

    internal Task<string> GetDefaultGeoDatabasePathAsync()
    {
      return QueuedTask.Run(() => { return GetDefaultGeoDatabasePath(); });
    }

    /// <summary>
    /// Sets the project's default toolbox path
    /// </summary>
    /// <param name="defaultToolbox">Full path to .tbx file in the home folder.</param>
    public void SetDefaultToolboxPath(string defaultToolbox)
    {
      try
      {
        InternalSetDefaultToolboxPath(defaultToolbox);
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        throw;
      }
    }

    internal void InternalSetDefaultToolboxPath(string defaultToolbox)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // The toolbox must pass local validation, and portal projects also throw with the portal
      // validator's message. Unlike the geodatabase setter, this method does not call SetDirty.
      if (!Util.ValidateLocalProjectDefaultToolbox(defaultToolbox))
      {
        // the file doesn't exist!
        throw new ArgumentException();
      }

      if (this._isPortalProject)
      {
        var usageOption = ApplicationOptions.GeneralOptions.PortalProjectUsageOption;
        string message = String.Empty;
        if (!Util.ValidatePortalProjectDefaultToolbox(defaultToolbox, PortalProjectUsageEnum.Unspecified, out message, false))
        {
          throw new ArgumentException(message);
        }
      }

      CoreModule.ProjectService.PutDefaultToolbox(this._projectID, defaultToolbox);
    }

    internal string GetDefaultToolboxPath()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        return CoreModule.ProjectService.GetDefaultToolbox(this._projectID);
      }
      catch (COMException)
      {
        throw new Exception(@"ProjectService::GetDefaultToolbox Error");
      }
    }

    internal Task<string> GetDefaultToolboxPathAsync()
    {
      return QueuedTask.Run(() => { return GetDefaultToolboxPath(); });
    }

    /// <summary>
    /// Sets the current project's default home folder path
    /// </summary>
    /// <param name="folderPath">Folder path must exist on disk</param>
    public void SetHomeFolderPath(string folderPath)
    {
      try
      {
        InternalSetHomeFolderPath(folderPath);
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        throw;
      }
    }

    internal void InternalSetHomeFolderPath(string folderPath)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Trailing backslashes are removed before validation and storage, so "X\" and "X" are stored
      // the same way.
      folderPath = folderPath.TrimEnd('\\');

      if (this._isPortalProject)
      {
        string message = String.Empty;
        if (!Util.ValidatePortalProjectHomeFolder(folderPath, PortalProjectUsageEnum.Unspecified, out message, false))
        {
          throw new ArgumentException(message);
        }
      }

      CoreModule.ProjectService.PutDefaultFolder(this._projectID, folderPath);
    }

    public async Task SetHomeFolderPathAsync(string folderPath)
    {
      await InternalSetHomeFolderPathAsync(folderPath);
    }

    internal async Task InternalSetHomeFolderPathAsync(string folderPath)
    {
      await QueuedTask.Run(() => { InternalSetHomeFolderPath(folderPath); });
    }

    internal string GetHomeFolderPath()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        return CoreModule.ProjectService.GetDefaultFolder(this._projectID);
      }
      catch (COMException)
      {
        throw new Exception(@"ProjectService::GetDefaultFolder Error");
      }
    }

    internal Task<string> GetHomeFolderPathAsync()
    {
      return QueuedTask.Run(() => { return GetHomeFolderPath(); });
    }

    /// <summary>
    /// Looks the module up directly, without the state check that EditingModule applies.
    /// </summary>
    private IInternalEditingModule ForceEditingModule() => FrameworkApplication.FindModule(@"esri_editing_EditingModule") as IInternalEditingModule;

    private IInternalEditingModule EditingModule
    {
      get
      {
        // Returns null unless the editing module's id is in the framework state, so the editing
        // members below report false, an empty list or a completed task instead of reaching the
        // module.
        if (!FrameworkApplication.State.Contains(@"esri_editing_EditingModule"))
        {
          return null;
        }

        return ForceEditingModule();
      }
    }

    /// <summary>
    /// Null when the editing module is not active, whereas HasEdits maps that case to false.
    /// </summary>
    bool? IInternalProject.HasEdits => EditingModule?.HasEdits;

    void IInternalProject.UpdateHasEdits()
    {
      // Re-raises change notifications for HasEdits; its value is read live from the editing
      // module.
      NotifyPropertyChanged(nameof(HasEdits));
    }

    void IInternalProject.UpdateIsEditingEnabled()
    {
      NotifyPropertyChanged(nameof(IsEditingEnabled));
    }

    /// <summary>
    /// Determines if the project has any unsaved edits.
    /// </summary>
    public bool HasEdits => EditingModule?.HasEdits == true;

    /// <summary>
    /// Enumerates a list of edited datastores for this project.
    /// </summary>
    public IReadOnlyList<Datastore> EditedDatastores => EditingModule?.EditedDatastores() ?? (IReadOnlyList<Datastore>)Array.Empty<Datastore>();

    internal Task<bool> StopEditingAsync(bool save)
    {
      // Routes to discard or save; both give false when the editing module is not active.
      if (!save)
      {
        return DiscardEditsAsync();
      }
      else
      {
        return SaveEditsAsync();
      }
    }

    /// <summary>
    /// Save any edits made to versioned datastores or edits made to file-based datastores.  Edits made in file-based datastores will be immediately saved but will be undoable.
    /// </summary>
    /// <returns>True if all edits are successfully saved.  False if any of the edits failed to save or there is nothing to save.</returns>
    public Task<bool> SaveEditsAsync()
    {
      // Returns false when the editing module is not active.
      return EditingModule?.SaveEdits(Progressor.None) ?? Task.FromResult(false);
    }

    public Task<bool> DiscardEditsAsync()
    {
      return EditingModule?.DiscardEdits(Progressor.None) ?? Task.FromResult(false);
    }

    internal Task StartExternalEdit()
    {
      return EditingModule?.StartExternalEdit() ?? Task.CompletedTask;
    }

    internal Task StopExternalEdit()
    {
      return EditingModule?.StopExternalEdit() ?? Task.CompletedTask;
    }

    public Task<bool> UndoEditAsync()
    {
      return EditingModule?.UndoEdit() ?? Task.FromResult(false);
    }

    public Task<bool> RedoEditAsync()
    {
      return EditingModule?.RedoEdit() ?? Task.FromResult(false);
    }

    public bool IsEditingEnabled => EditingModule?.IsEditingEnabled ?? false;

    public Task<bool> SetIsEditingEnabledAsync(bool value)
    {
      // Bypasses the state check used by EditingModule and returns false only when the module
      // cannot be found.
      IInternalEditingModule module = ForceEditingModule();
      if (module == null) { return Task.FromResult(false); }
      return module.SetIsEditingEnabled(value);
    }

    internal IInternalProject Internal => this;

    /// <summary>
    /// Adds detail to a save-failure message. File-system errors append a fixed sentence to
    /// message. Portal errors replace message with a specific text built from the project name and
    /// baseUrl, and set title. Cloud-drive save-as errors append ProjectStatusMessage. Unmatched
    /// exception types leave both strings unchanged.
    /// </summary>
    private void BuildMessageFromException(Exception e, string baseUrl, ref string message, ref string title)
    {
      if (e is ProjectSaveException)
      {
        if (e is ProjectSavePathNotFoundException)
        {
          message += ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg_PathNotFound;
          return;
        }
        else if (e is ProjectSaveDiskFullException)
        {
          message += ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg_DiskFull;
          return;
        }
        else if (e is ProjectSaveWriteErrorException)
        {
          message += ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg_FailToWrite;
          return;
        }
        // message for portal project exceptions only.
        else if (e is ProjectSavePortalException)
        {
          title = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavePortalProjectCaption;
          string itemName = System.IO.Path.GetFileNameWithoutExtension(CoreModule.CurrentProject.Name);

          if (e is ProjectSaveNotAuthorizedException)
          {
            var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorNotAuthorized, itemName, signOn.GetSignedOnUsername(""));
          }
          else if (e is ProjectSaveAcquireLockFailedException)
          {
            try
            {
              // The lock-failure message is JSON with the owner and the start time in milliseconds
              // since the Unix epoch, shown in local time. If parsing fails, a shorter message
              // with only the item name is used.
              LockStatusResult lockStatus = Newtonsoft.Json.
                                          JsonConvert.
                                          DeserializeObject<LockStatusResult>(e.Message);
              string user = lockStatus.owner;

              DateTime dt = DateTime.UnixEpoch.AddMilliseconds(lockStatus.startTime);
              dt = System.TimeZoneInfo.ConvertTimeFromUtc(dt, TimeZoneInfo.Local);
              String timestr = dt.ToString(@"G");

              message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnSaveCannotAquireLock,
                                      itemName, user, timestr, user);
            }
            catch
            {
              message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnSaveCannotAquireLockLess,
                                      itemName);
            }
          }

          else if (e is ProjectSaveNotExistException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorNotExist, itemName, baseUrl);
          }
          else if (e is ProjectSaveNotActivePortalException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorNotActivePortal, itemName, baseUrl);
          }
          else if (e is ProjectSaveNoPortalUrlException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorNoPortal, itemName);
          }
          else if (e is ProjectSaveNotSignedOnException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorPortalNotSignedIn, itemName);
          }
          else if (e is ProjectSaveCannotGetTokenException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorCannotGetToken, itemName);
          }
          else if (e is ProjectSaveExceedLimitPreCheckException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorExceedLimitPreCheck, itemName);
          }
          else if (e is ProjectSaveExceedLimitPostCheckException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorExceedLimitPostCheck, itemName);
          }
          else if (e is ProjectSaveFileSizeExceedLimitException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorExceedSizeLimit, itemName);
          }
          else if (e is ProjectSaveFailedToConnectException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorFailedToConnect, itemName);
          }
          else if (e is ProjectSaveGeneralPortalException)
          {
            message = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorGeneralPortalIssue, itemName);
          }
          else if (e is ProjectSaveTimedOutException)
          {
            message = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavingTimedOut;
          }
          else if (e is ProjectSaveCanceledException)
          {
            message = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavingWasCanceled;
          }
        }
        else if (e is ProjectCloudDriveSaveAsException)
        {
          if (!string.IsNullOrEmpty(ProjectStatusMessage))
            message = message.TrimEnd() + " " + ProjectStatusMessage.TrimStart();
        }
      }
    }

    /// <summary>
    /// Only untitled projects are checked. Saving one into an existing folder is refused with an
    /// error box, because the untitled save copies content into that folder.
    /// </summary>
    internal bool ValidateForUntitledSave(string savePath)
    {
      // this check is to confirm that the target folder doesn't exist due the merging downloaded project items
      if (UntitledMode && Directory.Exists(savePath))
      {
        string msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveAsCmd_Failure_FolderAlreadyExists,
          savePath);
        DialogManager.ShowMessageBox(msg, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Rolls back a failed portal save-as. It deletes the new portal item, closes the project
    /// without prompts, deletes the local cache folder and reopens the project from its path before
    /// the close. It is async void, so callers do not wait. Any failure stops the remaining steps
    /// silently, and the clean-later adjustment runs regardless.
    /// </summary>
    private async void RollbackOnFailure(string proProjectUrl, string cacheLocation)
    {
      try
      {
        // delete this item on the portal since it cannot be re-opened later by user.
        CoreModule.ProjectService.DeleteProProject(proProjectUrl);
        _portalProjectItemUrl = string.Empty;

        // first close this current project
        string path = CoreModule.CurrentProject.Path;
        await Project.Current.InternalCloseAsync(false, false);

        // second remove the local cache from disk
        if (Directory.Exists(cacheLocation))
        {
          Directory.Delete(cacheLocation, true);
        }

        // reopened the local project again
        await CoreModule.OpenProjectAsync(path);
      }
      catch
      {
      }

      CoreModule.AdjustSetProjectCleanLater(true);
    }

    #region Project Refresh

    /// <summary>
    /// Use this to repair cached items if their source has changed.
    /// Call this if the old path as moved
    /// </summary>
    /// <param name="oldPath">Path to the item that has changed</param>
    /// <param name="newPath">Path to the new location of the item that has changed</param>
    public void RepairProjectItems(string oldPath, string newPath)
    {
      // Both paths are required and the call must be on the worker thread. Rooted paths are made
      // relative to the project path, and a failed conversion keeps the given path; every project
      // item under oldPath is then renamed to newPath in the cache.
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();

      if (String.IsNullOrEmpty(oldPath) || String.IsNullOrEmpty(newPath))
      {
        throw new ArgumentNullException();
      }
      Project project = Project.Current;
      if (project == null)
        throw new Exception(@"the current project is null");
      string projectPath = project.Path;
      if (System.IO.Path.IsPathRooted(oldPath))
      {
        try
        {
          oldPath = Core.IO.Folder.GetRelativePath(projectPath, oldPath);
        }
        catch (Exception)
        {
          //Swallow and use whatever path was passed in
        }
      }
      if (System.IO.Path.IsPathRooted(newPath))
      {
        try
        {
          newPath = Core.IO.Folder.GetRelativePath(projectPath, newPath);
        }
        catch
        {
          //Swallow and use whatever path was passed in
        }
      }
      ItemCacheFactory.Current.RenameFolderProjectItems(oldPath, newPath);
    }

    /// <summary>
    /// Repairs one catalog item, the selected one by default, to its repair path, and the user
    /// chooses whether to rename other items under the old path as well. Cache and project updates
    /// run on the worker thread. The view-model refresh and SetDirty run afterwards, and only when
    /// the repair succeeded.
    /// </summary>
    internal async Task RepairProjectItem(ItemBaseVM itemVM = null)
    {
      if (itemVM == null)
        itemVM = CoreModule.Current.GetSelectedItem(true, true);

      Project project = Project.Current;
      if (project == null)
        return;
      if (itemVM == null || itemVM.GraphItem == null)
        return;

      bool isRepaired = false;
      Item item = itemVM.GraphItem.CacheItem;
      string newPath = item.GetRepairPath();
      if (!String.IsNullOrEmpty(newPath))
      {
        bool allItems = false;
        var allowRepairAllResult = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
          ArcGIS.Desktop.Internal.Core.Properties.Resources.RepairAllItems,
          ArcGIS.Desktop.Internal.Core.Properties.Resources.Repair, MessageBoxButton.YesNo);
        if (allowRepairAllResult == MessageBoxResult.Yes)
          allItems = true;

        await QueuedTask.Run(() =>
        {
          string oldPath = item.Path;

          // cachedItem needs to be corrected if isnetworkds (since paths will not match) as the project may not have the correct path saved for this item
          ItemCacheFactory.Current.FixCachedItem(itemVM.GraphItem);
          isRepaired = item.Repair(newPath);

          if (isRepaired)
          {
            CoreModule.Current.UpdateProjectItem(project.ID, item);
            if ((allItems) && (!FrameworkApplication.TestMode)) // do not rename other files during tests
            {
              ItemCacheFactory.Current.RenameFolderProjectItems(oldPath, newPath);
            }
          }
        });
      }

      if (isRepaired)
      {
        itemVM.DisplayName = item.Name;
        if (itemVM.Parent != null)
        {
          (itemVM.Parent as ItemBaseVM).UpdateBreadCrumbItems();
        }
        ItemCacheFactory.Current.NotifyItemsRenamed(itemVM.GraphItem.CacheItem);

        await itemVM.RefreshAsync();
        project.SetDirty(true);
      }
    }

    #endregion
    #region IInternalProject Interface

    string IInternalProject.DocVersion
    {
      get
      {
        return DocVersion;
      }
    }

    string IInternalProject.BinaryReferencePath
    {
      get
      {
        return BinaryReferencePath;
      }
    }

    IProjectItemContainer IInternalProject.GetProjectItemContainer(string key)
    {
      return ItemCacheFactory.Current.GetProjectItemContainer(key);
    }

    bool IInternalProject.ExistsProjectItemContainer(string key)
    {
      return ItemCacheFactory.Current.ExistsProjectItemContainer(key);
    }

    Tuple<string, string> IInternalProject.GetOnlineItemParentFolderInfo(string guid)
    {
      return ItemCacheFactory.Current.GetOnlineItemParentFolderInfo(guid);
    }

    bool IInternalProject.ExistsProjectItemPath(string path)
    {
      return ItemCacheFactory.Current.ExistsProjectItemPath(path);
    }

    bool IInternalProject.ForceRemoveItem(IProjectItem item)
    {
      return this.RemoveItemImpl(item, false);
    }


    /// <summary>
    /// Pane layout XML captured by UpdateProjectViews and passed to the project manager with each
    /// save and backup.
    /// </summary>
    string _viewLayoutXml = string.Empty;
    internal string ViewLayoutXml
    {
      get { return _viewLayoutXml; }
      set { SetProperty(ref this._viewLayoutXml, value, () => ViewLayoutXml); }
    }
    /// <summary>
    /// Snapshots of each pane's view state, rebuilt by UpdateProjectViews before saves and backups.
    /// </summary>
    internal List<CIMView> ProjectViews { get; set; }

    /// <summary>
    /// Compared against SameAsApp to decide whether saving needs an upgrade or downgrade warning.
    /// </summary>
    internal ProjectVersionComparisonResult ProjectVersionLevel { get; set; }

    /// <summary>
    /// Version string of the project file, used in version warnings; the constructor starts it as
    /// an empty string.
    /// </summary>
    internal string DocVersion { get; set; }

    internal string BinaryReferencePath { get; set; }

    /// <summary>
    /// A negative value means the project file is newer than the app, a positive value that it is
    /// older.
    /// </summary>
    internal enum ProjectVersionComparisonResult
    {
      NewerThanApp = -1,
      SameAsApp = 0,
      OlderThanApp = 1
    }

    private void FireProjectCloseCanceledEvent()
    {
      ProjectCloseCanceledEvent.Publish(new ProjectEventArgs(this));
    }

    /// <summary>
    /// Used to close the current project.
    /// </summary>
    /// <param name="showCancel"></param>
    /// <param name="showSavePrompt">Whether to show a pop up prompt to the user to ave their project before closing</param>
    internal async Task<CloseProjectResultInfo> InternalCloseAsync(bool showCancel = true, bool showSavePrompt = true)
    {
      // Closes this project; backups are paused first and resumed on every cancel path. A project
      // id of -1 returns Success at once. Cancel comes from the closing event, the save prompt,
      // the review-pane cleanup or the version warning. Fail comes from a failed save or a failed
      // manager close. Otherwise the result is SuccessWithNoSave, SuccessWithSaveAs with the new
      // path, or Success.
      if (_projectBackup != null)
      {
        _projectBackup.Pause();
      }
      // Read before closing, because at the end the backup file is removed only for projects that
      // were not read-only.
      bool projectIsReadOnly = this.ReadOnly;
      if (this._projectID == -1)
        return new CloseProjectResultInfo(CloseProjectResult.Success);

      string saveAsPath = "";
      bool savedAsSoNewPath = false;
      bool closedNoSave = false;
      using (ProgressDialog progressDlg = new ProgressDialog(ArcGIS.Desktop.Internal.Core.Properties.Resources.CloseProjectProgress, false))
      {
        // publish the project closing event
        ProjectClosingEventArgs projectEventArgs = new ProjectClosingEventArgs(this);
        await ProjectClosingEvent.PublishAsync(projectEventArgs);

        // user cancelled tidy up
        if (projectEventArgs.Cancel)
        {
          FireProjectCloseCanceledEvent();
          if (_projectBackup != null)
          {
            _projectBackup.Resume();
          }
          return new CloseProjectResultInfo(CloseProjectResult.Cancel);
        }

        // Ask user about saving changes to the project file.
        ProjectSaveAsResult saveAsResult = ProjectSaveAsResult.No;
        if (showSavePrompt)
        { 
          saveAsResult = ShowSavePrompt(false, true, showCancel);
        }

        // cancel closing the project
        if (ProjectSaveAsResultStatus.Cancel == saveAsResult.Status)
        {
          FireProjectCloseCanceledEvent();

          if (_projectBackup != null)
          {
            _projectBackup.Resume();
          }
          return new CloseProjectResultInfo(CloseProjectResult.Cancel);
        }
        // No, or no prompt at all, closes the project without saving.
        if (ProjectSaveAsResultStatus.No == saveAsResult.Status)
        {
          // close with no save, no need to save because there were no changes
          closedNoSave = true;
        }
        else if (ProjectSaveAsResultStatus.Save == saveAsResult.Status)
        {
          if (!CleanUpBrowseFeatureVisualReview())
          {
            FireProjectCloseCanceledEvent();
            if (_projectBackup != null)
            {
              _projectBackup.Resume();
            }
            return new CloseProjectResultInfo(CloseProjectResult.Cancel);
          }

          savedAsSoNewPath = true;
          string path = saveAsResult.Path;

          // modal prompt: message box warning user of newer or older version project
          if (!PromptUpgradeDowngradeWarnings())
          {
            FireProjectCloseCanceledEvent();
            if (_projectBackup != null)
            {
              _projectBackup.Resume();
            }
            return new CloseProjectResultInfo(CloseProjectResult.Cancel);  // treat like a cancel, user doesn't want to save
          }

          bool succeeded = false;
          string msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg, CoreModule.CurrentProject.GetDisplayText(), path);
          string caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle;
          try
          {
            // A portal-side save failure is shown as a warning but treated as success so the close
            // still proceeds. Any other failure shows the generic message, schedules the
            // clean-later adjustment and returns Fail.
            succeeded = await InternalSaveAsync(path, true, false, fromInternal: true);
          }
          catch (Exception ex)
          {
            // ignore (always exit it) portal save exception and still close the backstage and proceed to next
            if (ex is ProjectSavePortalException)
            {
              string portalUrl = await CoreModule.CurrentProject.GetPortalProjectBaseUrlAsync();
              BuildMessageFromException(ex, portalUrl, ref msg, ref caption);
              DialogManager.ShowMessageBox(msg, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
              succeeded = true;
            }
            else
            {
              succeeded = false;
            }
          }

          // error save prompting user
          if (!succeeded)
          {
            DialogManager.ShowMessageBox(msg, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
            CoreModule.AdjustSetProjectCleanLater(true);
            return new CloseProjectResultInfo(CloseProjectResult.Fail);
          }

          // save as (save a copy) corrects the recent projects etc. This will ensure that we are looking at the correct (new) project path in the checks that follow.
          saveAsPath = CoreModule.CurrentProject.Path;
        }

        // clear project properties e.g. DefaultFolder, Toolbox/Geodatabase property for the default
        ProjectDefaultUtil.UpdateDefaultFolder(this, true);

        // Cloud-drive protection of the default geodatabase is cleared on the worker thread before
        // the views close.
        await QueuedTask.Run(() => { ProjectDefaultUtil.ClearProtectCloudDriveDefaultGDB(); });

        // notify clients we are closing any renderer views (map view primarily)
        CloseViewersEvent.Publish(new CloseViewersEventArgs());
        // Viewers are told to close and every pane is closed. A background task then waits up to
        // cViewerTimeout for the viewers before the project manager closes the project and the
        // state flags are cleared.
        FrameworkApplication.Panes.CloseAllPanes();

        using (ProgressorSource progSource = new ProgressorSource(progressDlg))
        {
          try
          {
            await Task.Run(() =>
            {
              ArcGIS.Desktop.Internal.Framework.FrameworkApplication.WaitForViewersToClose((int)cViewerTimeout);
            });
            await _projectManager.InternalCloseProjectAsync(_projectID, progSource.Progressor);
            FrameworkApplication.ClearStateFlags();
          }
          catch (Exception f)
          {
            // A close failure is reported and returns Fail; the progress dialog is hidden in
            // either case.
            DialogManager.ShowMessageBox(String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.Exception_ErrorFMT, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnClose, f.Message),
              String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectCaption, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName),
              MessageBoxButton.OK, MessageBoxImage.Question);
            return new CloseProjectResultInfo(CloseProjectResult.Fail);
          }
          finally
          {
            progressDlg.Hide();
          }
        }

        CoreModule.OnProjectClosedForTests(this._path);
      }

      if (!projectIsReadOnly)
      {
        // The backup for this project path is removed only for writable projects, once the close
        // has completed.
        ProjectBackupUtil.RemoveProjectBackup(this._path);
      }
      if (closedNoSave)
      {
        return new CloseProjectResultInfo(CloseProjectResult.SuccessWithNoSave);
      }
      return new CloseProjectResultInfo(savedAsSoNewPath ? CloseProjectResult.SuccessWithSaveAs : CloseProjectResult.Success, saveAsPath);
    }

    /// <summary>
    /// Saves an untitled project into the given folder, which becomes the new project folder.
    /// </summary>
    /// <param name="projectPath">The folder the project is moved to</param>
    /// <returns>True if saving went OK</returns>
    internal async Task<bool> InternalSaveFromUntitledAsync(string projectPath)
    {
      // Moves an untitled project into projectPath and saves it there. A COMException from a
      // saving handler aborts with false. Other failures return false, except
      // ProjectSaveException, which is rethrown.
      ProjectEventArgs projectEventArgs = new ProjectEventArgs(this, projectPath);
      try
      {
        await ProjectSavingEvent.PublishAsync(projectEventArgs);
      }
      catch (COMException)
      {
        return false;    // at this time this is the only exception being intentionally thrown, issues #645793 #645795
      }

      UpdateProjectViews();
      try
      {
        // Example with _path "C:\T\Untitled.aprx", projectPath "C:\P\Roads" and extension ".aprx":
        // srcDir is "C:\T" and dstName is "Roads". srcishProjectName is
        // "C:\P\Roads\Untitled.aprx", the copied old file that is deleted after the copy.
        // dstProjectName is "C:\P\Roads\Roads.aprx", and because Path.Combine returns a rooted
        // second part as is, dstFinalProjectName is the same.
        string projectExtension = (Application.Current as ProBasedApp).ProjectFileExtension;
        string srcDir = System.IO.Path.GetDirectoryName(_path);
        string srcProjectFileName = System.IO.Path.GetFileName(_path);
        string dstDir = projectPath;
        string dstName = System.IO.Path.GetFileNameWithoutExtension(dstDir);
        string srcishProjectName = System.IO.Path.Combine(dstDir, srcProjectFileName);
        string dstProjectName = System.IO.Path.Combine(dstDir, dstName) + projectExtension;
        string dstFinalProjectName = System.IO.Path.Combine(dstDir, dstProjectName);

        await FrameworkApplication.WriteStateAsync();
        using (ProgressorSource progSource = new ProgressorSource(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectProgress, false))
        {
          await QueuedTask.Run(async () =>
          {
            // move the untitled project content into the new project folder
            ProjectUtil.CopyDirectory(srcDir, dstDir);
            // The order matters. Content is copied first, then the stale project file is removed
            // and the defaults are repathed from the old folder to the new one. Cached items are
            // renamed, the remaining defaults are applied again and the metadata is renamed. Only
            // then is URI switched and the project written to the new file.
            File.Delete(srcishProjectName);
            RepairDefaultItems(srcDir, dstDir);
            ItemCacheFactory.Current.RenameFolderProjectItems(srcDir, dstDir);
            ReconnectDefaultItems();
            RestoreMetadata(dstDir, srcProjectFileName, dstName + projectExtension);
            URI = dstFinalProjectName;

            await _projectManager.InternalSaveProjectAsync(dstFinalProjectName, _projectID, _viewLayoutXml, ProjectViews,
                                                           progSource.Progressor, true, PortalProjectSyncType.Push, true);

            // After the write, the name, title bar, untitled flag, save snapshot and recent list
            // are updated; the title-bar popup refresh is queued on the dispatcher at background
            // priority.
            Name = dstName;
            ((IInternalProject)this).Name = dstName;
            projectEventArgs.ProjectUrl = _portalProjectItemUrl;
            ProjectSavedEvent.Publish(projectEventArgs);
            UpdateAppTitle();
            SetUntitledMode(false);
            OnSave();
            await _projectManager.AddRecentProject(this, 0);
            await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Func<Task>(async () =>
            {
              await CoreModule.Current.RefreshTitleBarProjectPopup();
            }));
          });
        }
      }
      catch (Exception e)
      {
        if (e is ProjectSaveException)
          throw;
        return false;
      }

      return true;
    }

    internal Task<bool> ProjectBackupAsync(string path, bool useProgressor)
    {
      // Thin entry point for backups; the conditions and queuing are in
      // InternalProjectBackupAsync.
      return InternalProjectBackupAsync(path, useProgressor);
    }

    /// <summary>
    /// Rewrites each default that starts with srcDir by replacing srcDir with dstDir, and applies
    /// it only if the rewritten target exists. Example: home folder "C:\T\Home" with srcDir "C:\T"
    /// and dstDir "C:\P\Roads" becomes "C:\P\Roads\Home". The method is async void, so the caller
    /// does not wait for the geodatabase update, and setter failures for the geodatabase and
    /// toolbox are ignored.
    /// </summary>
    internal async void RepairDefaultItems(string srcDir, string dstDir)
    {
      string homeFolderPath = HomeFolderPath;
      string geodatabasePath = DefaultGeodatabasePath;
      string toolboxPath = DefaultToolboxPath;

      if (homeFolderPath.StartsWith(srcDir))
      {
        homeFolderPath = homeFolderPath.Replace(srcDir, dstDir);
        if (Directory.Exists(homeFolderPath))
          InternalSetHomeFolderPath(homeFolderPath);
      }
      if (geodatabasePath.StartsWith(srcDir))
      {
        geodatabasePath = geodatabasePath.Replace(srcDir, dstDir);
        if (Directory.Exists(geodatabasePath))
        {
          try
          {
            await InternalSetDefaultGeoDatabasePathAsync(geodatabasePath);
          }
          catch (Exception)
          {
          }
        }
      }
      if (toolboxPath.StartsWith(srcDir))
      {
        toolboxPath = toolboxPath.Replace(srcDir, dstDir);
        if (File.Exists(toolboxPath))
        {
          try
          {
            InternalSetDefaultToolboxPath(toolboxPath);
          }
          catch (Exception)
          {
          }
        }
      }
    }

    /// <summary>
    /// Renames the metadata file "&lt;old file name&gt;.xml" to "&lt;new file name&gt;.xml" in the
    /// destination folder, e.g. "Untitled.aprx.xml" to "Roads.aprx.xml". A missing file or a failed
    /// move is ignored.
    /// </summary>
    private void RestoreMetadata(string destDir, string orgProjName, string newProjName)
    {
      try
      {
        string orgMetadataPath = System.IO.Path.Combine(destDir, orgProjName + ".xml");
        string newMetadataPath = System.IO.Path.Combine(destDir, newProjName + ".xml");
        File.Move(orgMetadataPath, newMetadataPath);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Passes each current default whose target exists back through its setter; failures for the
    /// geodatabase and toolbox are ignored, and as an async void method it is not awaited by the
    /// caller.
    /// </summary>
    internal async void ReconnectDefaultItems()
    {
      string homeFolderPath = HomeFolderPath;
      string geodatabasePath = DefaultGeodatabasePath;
      string toolboxPath = DefaultToolboxPath;

      if (Directory.Exists(homeFolderPath))
        InternalSetHomeFolderPath(homeFolderPath);

      if (Directory.Exists(geodatabasePath))
      {
        try
        {
          await InternalSetDefaultGeoDatabasePathAsync(geodatabasePath);
        }
        catch (Exception)
        {
        }
      }
      if (File.Exists(toolboxPath))
      {
        try
        {
          InternalSetDefaultToolboxPath(toolboxPath);
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Core save used by every save route. Untitled projects divert to
    /// InternalSaveFromUntitledAsync. A COMException from a ProjectSavingEvent handler returns
    /// false, while exceptions from the manager's save propagate. After a completed save the method
    /// returns true.
    /// </summary>
    internal async Task<bool> InternalSaveAsync(string projectPath,
                                                bool updateRecentProjects,
                                                bool isSaveAs = false,
                                                bool fromInternal = true,
                                                PortalProjectSyncType portalProjectSyncType = PortalProjectSyncType.Push)
    {
      if (_isUntitledMode)
      {
        return await InternalSaveFromUntitledAsync(projectPath);
      }
      ProjectEventArgs projectEventArgs = new ProjectEventArgs(this, projectPath);
      try
      {
        await ProjectSavingEvent.PublishAsync(projectEventArgs);
      }
      catch (COMException)
      {
        return false;    // at this time this is the only exception being intentionally thrown, issues #645793 #645795
      }

      string sSaveProjectProgressor = ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectProgress;
      // The progress text reflects the sync type: the pull types show get-update text, ForcePush
      // shows push text and all others show the default save text.
      if (portalProjectSyncType == PortalProjectSyncType.ForcePull || portalProjectSyncType == PortalProjectSyncType.ForcePullIgnoreLock)
      {
        sSaveProjectProgressor = ArcGIS.Desktop.Internal.Core.Properties.Resources.GetUpdateProgress;
      }
      else if (portalProjectSyncType == PortalProjectSyncType.ForcePush)
      {
        sSaveProjectProgressor = ArcGIS.Desktop.Internal.Core.Properties.Resources.PushChangesProgress;
      }

      using (ProgressorSource progSource = new ProgressorSource(sSaveProjectProgressor) { Message = sSaveProjectProgressor })
      {
        // Pane view states and UI state are captured before the manager writes the file, so they
        // are saved with it.
        UpdateProjectViews();

        // An empty projectPath saves to the current physical path.
        string path = string.IsNullOrEmpty(projectPath) ? this.PhysicalPath : projectPath;

        await FrameworkApplication.WriteStateAsync();
        await _projectManager.InternalSaveProjectAsync(path, _projectID, _viewLayoutXml, ProjectViews,
                                                    progSource.Progressor, fromInternal, portalProjectSyncType, isSaveAs);

        // switch to new project uri after save
        string oldPath = this.PhysicalPath;
        // Portal projects keep their item URL as URI, so only the physical path moves; local
        // projects move URI and with it both paths.
        if (IsPortalProject)
          this.PhysicalPath = projectPath;
        else
          this.URI = projectPath;

        // A completed save always makes the project writable.
        this.SetReadOnly(false);

        // For save-as, the cached portal URLs are dropped and IsPortalProject is recomputed on the
        // worker thread from whether the service knows a portal item for the new file. A OneDrive
        // lock on the old file is released, and errors are ignored.
        if (isSaveAs)
        {
          _portalProjectBrowsableUrl = string.Empty;
          _portalProjectItemUrl = string.Empty;

          await QueuedTask.Run(() =>
          {
            this.IsPortalProject = this.GetProProjectExists();
          });

          //if the old file is a OneDrive file, unlock it
          if (CloudDriveManager.IsOneDriveFile(oldPath))
          {
            try
            {
              string message;
              CloudDriveManager.UnlockFile(oldPath, out message);
            }
            catch (Exception)
            {
            }
          }
        }

        // Failures while switching the working directory, renaming or updating the recent list are
        // ignored, so the save still counts as successful.
        try
        {
          // fix up the current directory to project folder so that references to relative path do not create problems.
          Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(projectPath));
          (this as IInternalProject).Name = System.IO.Path.GetFileNameWithoutExtension(projectPath);
          if (updateRecentProjects)
          {
            // this is done by the project backstage onclick as well.
            // this is for creating a new project from calling the CreateProjectCommand and pointing to a project with extension .aprx
            await _projectManager.AddRecentProject(this, 0/*UNKNOWN*/);
          }
        }
        catch
        {
        }

        // The saved-event args carry the portal item URL; for save-as they are marked IsSaveAs and
        // disallow project modification.
        projectEventArgs.ProjectUrl = this._portalProjectItemUrl;
        if (isSaveAs)
        {
          projectEventArgs.IsSaveAs = true;
          projectEventArgs.AllowProjectModification = false;
        }
        ProjectSavedEvent.Publish(projectEventArgs);
        UpdateAppTitle();

        this.OnSave(); // reset after any events fired & done
        // after successful save the current backup is removed
        ProjectBackupUtil.RemoveProjectBackup(projectPath);


        // To update/refresh the titlebar in case of project is updated/save-as/upgrade etc. 
        await CoreModule.Current.RefreshTitleBarProjectPopup();
      }

      return true;
    }

    internal void PauseProjectBackups()
    {
      if (_projectBackup != null)
      {
        _projectBackup.Pause();
      }
    }

    internal void ResumeProjectBackups()
    {
      if (_projectBackup != null)
      {
        _projectBackup.Resume();
      }
    }

    /// <summary>
    /// Queues a backup copy for idle time when the project changed since the last backup, is titled
    /// and writable, and the path is non-empty. The queued work publishes ProjectSavingEvent with
    /// backup args, captures views on the dispatcher and writes a copy through the project manager.
    /// On success it takes the backup snapshot and publishes ProjectSavedEvent. BackupInProgress
    /// brackets the work and updates the title. The returned task holds retVal as it stands when
    /// this method returns.
    /// </summary>
    internal Task<bool> InternalProjectBackupAsync(string projectPath, bool useProgressor)
    {
      bool retVal = false;
      var project = CoreModule.CurrentProject;
      if (project == null)
        return Task.FromResult<bool>(retVal);
      if (this.IsDirtySinceLastBackup && !_isUntitledMode && !this.ReadOnly && !String.IsNullOrEmpty(projectPath))
      {
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(async () =>
        {
          project.BackupInProgress = true;
          ProjectEventArgs projectEventArgs = new ProjectEventArgs(this, projectPath, true);
          try
          {
            await ProjectSavingEvent.PublishAsync(projectEventArgs);
          }
          catch
          {
            retVal = false;
          }
          Application.Current.Dispatcher.BeginInvoke((Action)(UpdateProjectViews));

          bool backupSaved = true;
          if (useProgressor)
          {
            using (ProgressorSource progSource = new ProgressorSource(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectProgress, false))
            {
              try
              {
                await FrameworkApplication.WriteStateAsync();
                await _projectManager.InternalSaveACopyProjectAsync(projectPath, project.ID, _viewLayoutXml, ProjectViews, progSource.Progressor);
              }
              catch (Exception)
              {
                retVal = false;
                backupSaved = false;
              }
            }
          }
          else
          {
            try
            {
              await FrameworkApplication.WriteStateAsync();
              await _projectManager.InternalSaveACopyProjectAsync(projectPath, _projectID, _viewLayoutXml, ProjectViews, Progressor.None);
            }
            catch (Exception)
            {
              retVal = false;
              backupSaved = false;
            }
          }
          if (backupSaved)
          {
            OnBackup();
            projectEventArgs.ProjectUrl = this._portalProjectItemUrl;
            ProjectSavedEvent.Publish(projectEventArgs);
            retVal = true;
          }
          project.BackupInProgress = false;
        });
      }
      return Task.FromResult<bool>(retVal);
    }

    /// <summary>
    /// Saves the current project as an MSD to the specified path.
    /// </summary>
    /// <param name="msdPath">Folder path to save the msd file in.  The "done" parameter will be the most recent map only.</param>
    /// <param name="progressor">Progress indicator object to use while doing save function.</param>
    /// <returns></returns>
    internal Task<bool> SaveAsMSDAsync(string msdPath, Progressor progressor)
    {
      // Runs on the worker thread with the given progressor. A COMException from the service
      // returns false; other exceptions propagate through the task.
      return QueuedTask.Run(() =>
        {
          progressor.Message = ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectProgress;
          try
          {
            CoreModule.ProjectService.SaveAsMSD(_projectID, msdPath);
          }
          catch (COMException)
          {
            return false;
          }
          return true;
        }, progressor);
    }

    /// <summary>
    /// Service callback for an added item identified by path. Paths already present are skipped.
    /// Otherwise the cached child item is created and added under the lock,
    /// ProjectItemsChangedEvent is published and the project is marked as modified. Exceptions are
    /// swallowed so the notifying thread is not interrupted.
    /// </summary>
    internal void OnUpdateProjectAddProjectItem(string name, string path, string containerType, string data, bool bIsNewItem)
    {
      if (!_projectItems.Any(item => item != null && item.Path == path))
      {
        try
        {
          IProjectItem cacheItem = ItemCacheFactory.Current.CreateProjectContainerChildItem(name, path, containerType, data);
          if (cacheItem == null)
          {
            // not block the monitoring notification thread
            return;
          }
          AddProjectItem(cacheItem);

          ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(
              NotifyCollectionChangedAction.Add,
              cacheItem as Item, bIsNewItem));

          SetDirty();
        }
        catch (Exception)
        {
          // not block the monitoring notification thread
        }
      }
    }

    /// <summary>
    /// Additions go through here so that the lock shared with WPF synchronization and GetItems is
    /// held.
    /// </summary>
    void AddProjectItem(IProjectItem projectItem)
    {
      lock (_projectContainersLock)
      {
        //This is the serverside only method to update the value
        _projectItems.Add(projectItem as Item);
      }
    }

    /// <summary>
    /// Finds the item by path and container type (see FindItem) and removes it under the lock;
    /// returns the removed item or null.
    /// </summary>
    Item RemoveProjectItemFromCollection(string path, string containerType)
    {
      Item item = null;
      lock (_projectContainersLock)
      {
        //This is the serverside only method to update the value
        item = FindItem(path, containerType);
        if (item != null)
          _projectItems.Remove(item);
      }
      return item;
    }

    /// <summary>
    /// Variant that receives the item as CIM XML; invalid XML or a null result ends quietly.
    /// </summary>
    internal void OnUpdateProjectAddProjectItem(string cimProjectItemXml, bool bIsNewItem)
    {
      CIMProjectItem cimProjectItem = null;
      try
      {
        cimProjectItem = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMProjectItem>(cimProjectItemXml);
      }
      catch (Exception)
      {
        return;
      }
      if (cimProjectItem == null)
        return;
      string containerType = cimProjectItem.ItemType;

      bool isLocatorsConnection = string.Compare(containerType, @"LocatorsConnection", true) == 0;

      // For folder, GDB, server connection, GP, Notebook, SAM and SAC items, the path hint is used
      // only if it exists on disk, otherwise the catalog path. If the existence check throws, the
      // non-empty rule is applied instead. Other types use the path hint whenever it is non-empty.
      string path = string.Empty;
      // for folder, gdb, and connection types use the pathHint, which can be a ".gdx" path, and is added as the Path instead of the CatalogPath
      // if the pather doesn't exist we fall back to the Catalog Path
      if (string.Compare(containerType, @"FolderConnection", true) == 0 ||
          string.Compare(containerType, @"GDB", true) == 0 ||
          string.Compare(containerType, @"ServerConnection", true) == 0 ||
          string.Compare(containerType, @"GP", true) == 0 ||
          string.Compare(containerType, @"Notebook", true) == 0 ||
          string.Compare(containerType, @"SAM", true) == 0 ||
          string.Compare(containerType, @"SAC", true) == 0)
      {
        try
        {
          if (String.IsNullOrEmpty(cimProjectItem.PathHint) ||
            (!File.Exists(cimProjectItem.PathHint) &&
            !Directory.Exists(cimProjectItem.PathHint)))
          {
            path = cimProjectItem.CatalogPath;
          }
          else
          {
            path = cimProjectItem.PathHint;
          }
        }
        catch
        {
          path = String.IsNullOrEmpty(cimProjectItem.PathHint) ?
            cimProjectItem.CatalogPath : cimProjectItem.PathHint;
        }
      }
      else
      {
        path = String.IsNullOrEmpty(cimProjectItem.PathHint) ?
          cimProjectItem.CatalogPath : cimProjectItem.PathHint;
      }

      string name = cimProjectItem.Name;
      // Locator names drop a trailing ".loc", e.g. "Streets.loc" becomes "Streets"; the check is
      // case-sensitive.
      if (isLocatorsConnection)
      {
        name = name.EndsWith(".loc") ? name.Substring(0, name.Length - 4) : name;
      }

      string data = cimProjectItem.PropertiesXML;

      // Duplicates are detected by both type and path here, while the overload above checks the
      // path only.
      if (!_projectItems.Any(item => item != null && item.Type == containerType && item.Path == path))
      {
        try
        {
          IProjectItem cacheItem = ItemCacheFactory.Current.CreateProjectContainerChildItem(name, path, containerType, data);
          if (cacheItem == null)
          {
            // not block the monitoring notification thread
            return;
          }
          (cacheItem as Item).Update(cimProjectItemXml); // sets the Details/Description XML
          AddProjectItem(cacheItem);

          ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(
               NotifyCollectionChangedAction.Add,
               cacheItem as Item, bIsNewItem));

          if (!isLocatorsConnection)
          {
            //don't dirty the project because when Locator calls AddProjectItem it isn't available, it is defunct
            SetDirty();
          }
        }
        catch (Exception)
        {
          // not block the monitoring notification thread
        }
      }
    }

    /// <summary>
    /// Removes a project item by container type and path. When the container lookup misses and the
    /// path ends with ".gdb", the item is looked up as a file geodatabase folder item instead;
    /// without a cached item nothing happens. The removal runs in the order project collection,
    /// container, catalog cache, then the event.
    /// </summary>
    internal void OnUpdateProjectRemoveProjectItem(string path, string containerType)
    {
      IProjectItemContainer cacheContainerItem = ItemCacheFactory.Current.GetProjectItemContainer(containerType);
      if (cacheContainerItem == null)
        return;

      Item cacheItem = cacheContainerItem[path];
      // remove gdb, rdc, parts of path
      if (cacheItem == null)
      {
        if (path.EndsWith(".gdb"))
        {
          cacheItem = ItemCacheFactory.Current.GetFolderConnectionProjectItemFromCache(path, @"database_fgdb");
        }
      }
      if (cacheItem != null)
      {
        Item item = RemoveProjectItemFromCollection(path, containerType);
        if (item != null)
        {
          cacheContainerItem.Remove(path);
          ItemCacheFactory.Current.RemoveItem(item, true, false, true, false); //removes it from catalog.
          

          ProjectItemsChangedEvent.Publish(
              new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Remove, item, true));

          if (!string.Equals(containerType, "LocatorsConnection", StringComparison.OrdinalIgnoreCase))
          {
            //When DefaultLocator is removed from the project, we don't want to set dirty
            SetDirty();
          }
        }
      }
    }

    /// <summary>
    /// Uses the same lookup as the remove handler, but the catalog is told that the item was
    /// deleted rather than removed; LocatorsConnection items do not dirty the project.
    /// </summary>
    internal void OnUpdateProjectDeleteProjectItem(string path, string containerType)
    {
      IProjectItemContainer cacheContainerItem = ItemCacheFactory.Current.GetProjectItemContainer(containerType);
      if (cacheContainerItem == null)
        return;

      Item cacheItem = cacheContainerItem[path];
      // remove gdb, rdc, parts of path
      if (cacheItem == null)
      {
        if (path.EndsWith(".gdb"))
        {
          cacheItem = ItemCacheFactory.Current.GetFolderConnectionProjectItemFromCache(path, @"database_fgdb");
        }
      }
      if (cacheItem != null)
      {
        Item item = RemoveProjectItemFromCollection(path, containerType);
        if (item != null)
        {
          cacheContainerItem.Remove(path);
          ItemCacheFactory.Current.ItemDeleted(item); //deletes it from catalog.

          ProjectItemsChangedEvent.Publish(
              new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Remove, item, true));

          if (string.Compare(containerType, @"LocatorsConnection", true) != 0)
          {
            SetDirty();
          }
        }
      }
    }

    /// <summary>
    /// Forwards new data only to items that accept data changes; other items are ignored.
    /// </summary>
    internal void OnUpdateProjectItemProperties(string path, string containerType, string data)
    {
      Item projectItem = FindItem(path, containerType);
      if (projectItem != null)
      {
        (projectItem as IProjectItemWithData)?.OnDataChanged(data);
      }
    }

    /// <summary>
    /// Updates the default that matches containerType (folder, geodatabase or toolbox) and lets
    /// ProjectDefaultUtil react, then sets the container's path to the home folder whatever the
    /// type. ProjectHomeFolderChangedEvent fires only when both the old and new folders are
    /// non-empty and differ.
    /// </summary>
    internal void OnUpdateProjectDefaultItem(string containerType, string path)
    {
      IProjectItemContainer cacheContainerItem = ItemCacheFactory.Current.GetProjectItemContainer(containerType);
      if (cacheContainerItem == null)
        return;

      switch (containerType)
      {
        case (@"FolderConnection"):
          string oldFolder = HomeFolderPath;  // there is a corner case where multiple default changes come in and the property hasn't been triggered yet
          HomeFolderPath = path;
          ProjectDefaultUtil.UpdateDefaultFolder(this);
          if (!String.IsNullOrEmpty(oldFolder) && !String.IsNullOrEmpty(_homeFolderPath) && oldFolder != _homeFolderPath)
            ProjectHomeFolderChangedEvent.Publish(new ProjectHomeFolderChangedEventArgs(oldFolder, _homeFolderPath));
          break;
        case (@"GDB"):
          DefaultGeodatabasePath = path;
          ProjectDefaultUtil.UpdateDefaultGeodatabase(this);
          break;
        case (@"GP"):
          DefaultToolboxPath = path;
          ProjectDefaultUtil.UpdateDefaultToolbox(this);
          break;
      }

      cacheContainerItem.SetPath(HomeFolderPath);
    }
    #endregion

    /// <summary>
    /// Decides whether and where to save, and returns No, Cancel or a Save result carrying a path.
    /// The order is: the close-time block by the licensed app, the test-mode shortcuts, bringing
    /// the main window forward, and the close-time prompt when dirty. Then come the forced save-as
    /// for dirty read-only or untitled projects and the save dialog when saving as or when a dirty
    /// project has no path. Otherwise it returns No when clean, or Save to the current path.
    /// </summary>
    internal ProjectSaveAsResult ShowSavePrompt(bool saveAs, bool closing, bool showCancel = true)
    {
      string path = this.PhysicalPath;

      if (closing)
      {
        var ap = Application.Current as LicensedApplication;
        if (ap != null)
        {
          if (ap.BlockSavePromptOnProjectClose)
          {
            return ProjectSaveAsResult.No;
          }
        }
      }

      // Test mode shows no UI. No path or closing gives No, save-as returns the current path,
      // read-only or untitled gives No, and otherwise the result is Save only when the project is
      // dirty.
      if (FrameworkApplication.TestMode)
      {
        if (string.IsNullOrEmpty(path))
        {
          return ProjectSaveAsResult.No;
        }

        if (closing)
          return ProjectSaveAsResult.No;

        if (saveAs)
          return new ProjectSaveAsResult(path);

        if (this.ReadOnly || this.UntitledMode)
          return ProjectSaveAsResult.No;

        if (this.IsDirty)
          return new ProjectSaveAsResult(path);

        return ProjectSaveAsResult.No;
      }

      FrameworkWindow.Current.Activate();
      // Toggling Topmost brings the main window in front of other windows before any dialog opens.
      FrameworkWindow.Current.Topmost = true;
      FrameworkWindow.Current.Topmost = false;

      if (closing && !saveAs)
      {
        if (IsDirty)
        {
          var result = DialogManager.ShowMessageBox(
            string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectDirtySavePromptFMT, (this as IInternalProject).Name),
            String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectCaption, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName),
            showCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo,
            MessageBoxImage.Question);

          // Yes falls through to the save logic below. No skips saving. Cancel or a dismissed box
          // cancels and notifies the native layer.
          if (result == MessageBoxResult.No)
          {
            return ProjectSaveAsResult.No;
          }

          if (result == MessageBoxResult.Cancel || result == MessageBoxResult.None)
          {
            BroadcastCancelExit();
            return ProjectSaveAsResult.Cancel;
          }
        }
      }

      // Example: a dirty read-only project called with saveAs false is switched to save-as, so it
      // gets the browse dialog instead of overwriting its file.
      if (this.ReadOnly || this.UntitledMode)
      {
        if (this.IsDirty)
          saveAs = true; // saving a untitled project, or read-only project, don't want to save.
      }

      if (saveAs || (string.IsNullOrEmpty(path) && IsDirty))
      {
        string initialDirectory = string.Empty;
        try
        {
          // Save-as starts in the project's folder and untitled projects start in the default
          // project location; errors in this lookup leave the start folder empty.
          initialDirectory = (saveAs && !String.IsNullOrEmpty(this.URI)) ? System.IO.Path.GetDirectoryName(this.URI) : "";
          if (this.UntitledMode) // default save folder for untitled mode projects
          {
            initialDirectory = ProjectUtil.GetProjectOptionDefaults(new CreateProjectSettings()).LocationPath;
          }
        }
        catch
        {
        }
        // The async dialog helper is waited on synchronously through Result.
        return GetSaveProjectPath(((IInternalProject)this).Name, initialDirectory, saveAs, _isUntitledMode, ReadOnly).Result;
      }
      else
      {
        if (!IsDirty || (this.ReadOnly && this.UntitledMode))
        {
          return ProjectSaveAsResult.No;
        }
      }
      return new ProjectSaveAsResult(path);
    }

    private String GetReadOnlyMessage()
    {
      if (String.IsNullOrEmpty(ProjectStatusMessage))
        return ArcGIS.Desktop.Internal.Core.Properties.Resources.RibbonFooterMessage_ReadOnly;
      else
        return ArcGIS.Desktop.Internal.Core.Properties.Resources.RibbonFooterMessage_ReadOnly + " " + ProjectStatusMessage;
    }

    /// <summary>
    /// The title shows the project name plus a read-only or backup-in-progress suffix, and
    /// read-only takes precedence. The footer change is posted to the dispatcher and checks
    /// ReadOnly again when it runs.
    /// </summary>
    internal void UpdateAppTitle()
    {
      string title = ((IInternalProject)this).Name;
      if (ReadOnly)
      {
        // set read-only indicator (used by ImageData.xaml)
        title += ArcGIS.Desktop.Internal.Core.Properties.Resources.ReadOnlyTitleAppendage;
      }
      else if (BackupInProgress)
      {
        // set saving indicator
        title += ArcGIS.Desktop.Internal.Core.Properties.Resources.BackupInProgressTitleAppendage;
      }
      FrameworkApplication.Title = title;
      Application.Current.Dispatcher.BeginInvoke(new Action(() =>
      {
        if (ReadOnly)
        {
          // show read only message on the footer
          ImageSource infoImageSource = Application.Current.Resources["GenericInformation16"] as ImageSource;
          FrameworkApplication.ShowFooter(GetReadOnlyMessage(), infoImageSource, true);
        }
        else
        {
          FrameworkApplication.HideFooter();
        }
      }));
    }

    internal void SetReadOnly(bool isReadOnly)
    {
      _readOnlyMode = isReadOnly;
    }

    internal void SetUntitledMode(bool isUntitledMode)
    {
      _isUntitledMode = isUntitledMode;
    }


    /// <summary>
    /// Returns true if the project or package is a pro project.
    /// </summary>
    /// <param name="projectOrPackageUri">URI to the project or package</param>
    /// <param name="docVersion">The version of the project. Empty string if projectOrPackageUri is not a project or not a valid project</param>
    /// <param name="versionLevel"> -1 if docVersion is a lower version than the appversion
    /// 0 if they are the same level version
    /// 1 if docVersion is a higher level version than the appversion</param>
    /// <returns></returns>
    internal static bool CanOpen(string projectOrPackageUri, out string docVersion, out int versionLevel)
    {
      string result;
      string packageType;
      int appVersion;
      bool isUnlicensedProject;
      return CoreModule.CanOpen(projectOrPackageUri, out docVersion, out result, out versionLevel, out appVersion, out packageType, out isUnlicensedProject);
    }

    internal Task SetSourceURIAsync(string sourceUri)
    {
      return CoreModule.PutSourceUriAsync(_projectID, sourceUri);
    }

    internal Task<string> GetSourceURIAsync()
    {
      return CoreModule.GetSourceUriAsync(_projectID);
    }

    internal Task SetThumbnailOptionsAsync(CIMProjectThumbnailOptions thumbnailOptions)
    {
      return CoreModule.PutProjectThumbnailOptionsAsync(_projectID, thumbnailOptions);
    }

    internal Task<CIMProjectThumbnailOptions> GetThumbnailOptionsAsync()
    {
      return CoreModule.GetProjectThumbnailOptionsAsync(_projectID);
    }

    /// <summary>
    /// Resets the backup helper when the backup settings change.
    /// </summary>
    internal void OnUpdateProjectBackupSettings()
    {
      _projectBackup.Reset();
    }

    internal bool _backupInProgress = false;
    internal bool BackupInProgress
    {
      get { return this._backupInProgress; }
      // Setting this refreshes the title so the backup indicator appears or disappears.
      set
      {
        _backupInProgress = value;
        UpdateAppTitle();
      }
    }

    /// <summary>
    /// Clears the upload, merge and download flags together.
    /// </summary>
    internal void ResetPortalProjectSaveStates()
    {
      IsPortalProjectUploading = false;
      IsPortalProjectMergingLocal = false;
      IsPortalProjectDownloading = false;
    }

    #region IInternalGISProjectItem Interface

    internal IInternalGISProjectItem GetInternalGISProjectItem
    {
      get
      {
        return this;
      }
    }
    #endregion

    /// <summary>
    /// Adds an item to the project.
    /// </summary>
    /// <param name="item">Item to add.</param>
    /// <returns>True if the item was added.</returns>
    public bool AddItem(IProjectItem item)
    {
      // Adds the item with the default import parameters; see InternalAddProjectItem.
      return InternalAddProjectItem(item, ArcGIS.Desktop.Internal.DesktopService.ImportParameters.Default());
    }

    /// <summary>
    /// Finds an item in the project's collection, by path.
    /// </summary>
    /// <param name="path">The path of the file item to find.</param>
    /// <returns>The found item, or null.</returns>
    public Item FindItem(string path)
    {
      // Looks the path up in the item cache.
      return ItemCacheFactory.Current.FindItemInCache(path);
    }

    /// <summary>
    /// Imports an item to a collection returning the imported project items.
    /// </summary>
    /// <param name="item">The multi item to import.</param>
    /// <returns>An enumeration of the items that were imported.</returns>
    public IEnumerable<IProjectItem> ImportItem(IProjectMultiItem item)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (item == null)
        throw new ArgumentNullException();

      return item.Import();
    }

    /// <summary>
    /// Imports an item with parameters to a collection returning the imported project items.
    /// </summary>
    /// <param name="item">The multi item to import.</param>
    /// <param name="openPaneAfterImport">true to open the pane for the last imported layout, map, or report being imported.</param>
    /// <param name="useExistingMaps">true to use existing maps if duplicates are found; otherwise false to always import maps.
    /// This parameter is applicable only when importing .aprx project files.</param>
    /// <returns>An enumeration of the items that were imported.</returns>
    public IEnumerable<IProjectItem> ImportItem(IProjectMultiItem item, bool openPaneAfterImport, bool useExistingMaps = false)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (item == null)
        throw new ArgumentNullException();

      // Parameters reach only items implementing IProjectMultiItemEx; plain multi-items ignore
      // openPaneAfterImport and useExistingMaps.
      if (item is IProjectMultiItemEx ex)
      {
        ArcGIS.Desktop.Internal.DesktopService.ImportParameters importParameters = ArcGIS.Desktop.Internal.DesktopService.ImportParameters.Default();
        importParameters.openPaneAfterImport = openPaneAfterImport;
        importParameters.importLayoutMaps = !useExistingMaps; // importLayoutMaps = true - always import maps, otherwise duplicates, where possible, will be re-used
        return ex.Import(importParameters);

      }
      else
        return item.Import();
    }

    /// <summary>
    /// Removes a project item from the project.
    /// </summary>
    /// <param name="item">A project item instance to remove.</param>
    /// <returns>True if the item was removed.</returns>
    public bool RemoveItem(IProjectItem item)
    {
      return RemoveItemImpl(item, true);
    }

    /// <summary>
    /// Removes multiple items from the project.
    /// </summary>
    /// <param name="items">The items to remove from the project.</param>
    /// <returns>True if at least one of the project items was removed.</returns>
    public bool RemoveItems(IEnumerable<IProjectItem> items)
    {
      // ProjectItemRemovingEvent can cancel the whole batch. Non-Item entries and failed removals
      // make the result false but do not stop the loop, and default items are skipped without
      // affecting it. The result is true when every non-default entry was removed, which includes
      // an empty sequence.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (items == null)
        throw new ArgumentNullException();

      ProjectItemRemovingEventArgs args = new ProjectItemRemovingEventArgs(items);
      // Cancel is read as soon as PublishAsync returns, without awaiting the returned task.
      ProjectItemRemovingEvent.PublishAsync(args);
      if (args.Cancel)
      {
        return false;
      }

      bool succeeded = true;
      foreach (var item in items)
      {
        var projItem = item as Item;
        if (projItem == null)
        {
          succeeded = false;
          continue;
        }
        if (!projItem.IsDefault)
        {
          item.OnRemoveFromProject();
          if (!InternalRemoveProjectItem(item))
          {
            succeeded = false;
          }
        }
      }

      return succeeded;
    }

    /// <summary>
    /// Deletes a local project item from the filesystem and removes
    /// it from the project.
    /// </summary>
    /// <param name="item">A project item instance to delete.</param>
    /// <returns>True if the filesystem item was deleted, and the project
    /// item was removed.</returns>
    internal bool DeleteItem(IProjectItem item)
    {
      // Deletes the underlying data when the item allows it, then removes the item from the
      // project; the events fire only when the removal succeeded. Default items are never deleted
      // and return false.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (item == null)
        throw new ArgumentNullException();

      if (!(item as Item).IsDefault)
      {
        IItemManagement itemManagement = item as IItemManagement;

        if (itemManagement != null && itemManagement.CanDelete())
        {
          itemManagement.Delete();
          ItemCacheFactory.Current.ItemDeleted(item as Item);
        }

        bool succeeded = InternalRemoveProjectItem(item);

        if (succeeded)
        {
          ProjectItemDeletedEvent.Publish(new ProjectItemDeletedEventArgs() { Item = item as Item });
          RefreshSearchResultsEvent.Publish(new RefreshSearchResultsEventArgs());
        }

        return succeeded;
      }

      return false;
    }

    /// <summary>
    /// The path must match exactly, with case. For the Style container type, system, mobile and
    /// personal styles match by type name. Otherwise an item matches when its Type, TypeID or
    /// ContainerType equals containerType, or when the path starts with "CIMPATH=" whatever the
    /// type.
    /// </summary>
    private Item FindItem(string path, string containerType)
    {
      foreach (Item item in this.Items)
      {
        if (item != null && item.Path == path)
        {
          if (string.Compare(containerType, @"Style", true) == 0)
          {
            if (string.Compare(item.Type, ArcGIS.Desktop.Internal.Core.Properties.Resources.SystemStyle, true) == 0 ||
              string.Compare(item.Type, ArcGIS.Desktop.Internal.Core.Properties.Resources.MobileStyle, true) == 0 ||
              string.Compare(item.Type, ArcGIS.Desktop.Internal.Core.Properties.Resources.PersonalStyle, true) == 0)
            {
              return item;
            }
          }

          // if the item type, type id or container type matches the container type then this is our item.
          if (item.Type == containerType ||
            item.TypeID == containerType ||
            item.ContainerType == containerType ||
            path.StartsWith(@"CIMPATH=", StringComparison.CurrentCultureIgnoreCase))
          {
            return item;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// With displayProgressDialog set, a progress dialog is shown while the item is added.
    /// </summary>
    internal bool InternalAddProjectItem(IProjectItem projectItem, ArcGIS.Desktop.Internal.DesktopService.ImportParameters parameters)
    {
      bool retVal;
      if (parameters.displayProgressDialog)
      {
        using (var progressDlg = new ProgressDialog(ArcGIS.Desktop.Internal.Core.Properties.Resources.AddingProjectItem, false))
        {
          var progSource = new ProgressorSource(progressDlg);
          progressDlg.Show();

          retVal = InternalAddProjectItemImpl(projectItem, parameters);
        }
      }
      else
      {
        return InternalAddProjectItemImpl(projectItem, parameters);
      }

      return retVal;
    }

    private bool InternalAddProjectItemImpl(IProjectItem projectItem, ArcGIS.Desktop.Internal.DesktopService.ImportParameters parameters)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (projectItem == null)
        throw new ArgumentNullException();

      // Multi-items are imported and count as added when at least one item results; other items
      // are added through their ProjectItemInfo.
      if (projectItem is IProjectMultiItemEx)
      {
        var items = ((projectItem as IProjectMultiItemEx).Import(parameters));
        return items != null && items.Count() > 0;
      }
      if (projectItem is IProjectMultiItem)
      {
        var items = ((projectItem as IProjectMultiItem).Import());
        return items != null && items.Count() > 0;
      }

      ProjectItemInfo projectItemInfo = projectItem.GetInfo();
      return InternalAddProjectItem(projectItemInfo.Type, projectItemInfo.Path, projectItemInfo.Name, projectItemInfo.Data);
    }

    /// <summary>
    /// Refuses unknown container types and paths already in the container, compared with
    /// ConvertItemHelper.IsPathEqual. That check runs under the lock, but the CIM add itself runs
    /// after the lock is released.
    /// </summary>
    internal bool InternalAddProjectItem(string containerType, string path, string name, string data)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      lock (_projectContainersLock)
      {
        var cacheContainerItem = ItemCacheFactory.Current.GetProjectItemContainer(containerType);

        if (cacheContainerItem == null)
          return false;

        //if we already have a copy of this item, don't add another
        if (cacheContainerItem.Any(containerItem => ConvertItemHelper.IsPathEqual(path, containerItem.Path)))
          return false;
      }

      //if no item exists, add it
      return CoreModule.Current.AddProjectItemCIM(this, containerType, path, name, data);
    }

    bool IInternalGISProjectItem.AddProjectItem(string containerType, string path, string name, string data)
    {
      return InternalAddProjectItem(containerType, path, name, data);
    }

    bool IInternalGISProjectItem.AddProjectItem(IProjectItem projectItem, ArcGIS.Desktop.Internal.DesktopService.ImportParameters parameters)
    {
      return InternalAddProjectItem(projectItem, parameters);
    }

    /// <summary>
    /// The argument is cast to Item, and its container type and path identify it in the CIM.
    /// </summary>
    internal bool InternalRemoveProjectItem(IProjectItem item)
    {
      var projItem = item as Item;
      return this.RemoveProjectItem(projItem.ContainerType, projItem.Path);
    }

    /// <summary>
    /// Returns the result of the CIM removal, but the local collection is updated regardless, so
    /// the cache does not wait for project-changed notifications. Removing a LocatorsConnection
    /// item does not dirty the project.
    /// </summary>
    internal bool RemoveProjectItem(string containerType, string path)
    {
      bool retVal = CoreModule.Current.RemoveProjectItemCIM(this._projectID, containerType, path);

      // 629255: do not depend on project changed events in order to update the cache
      RemoveProjectItemFromCollection(path, containerType);

      if (!string.Equals(containerType, "LocatorsConnection", StringComparison.OrdinalIgnoreCase))
      {
        SetDirty();
      }
      return retVal;
    }

    Task<bool> IInternalGISProjectItem.RepathProjectItemAsync(ItemInfoValue itemInfoValue, string newPath)
    {
      return QueuedTask.Run(() =>
      {
        if (string.IsNullOrEmpty(newPath))
          return false;

        (this as IInternalGISProjectItem).RepathProjectItem(itemInfoValue, newPath);
        return true;
      });
    }

    /// <summary>
    /// Marks the project as modified even when newPath is empty and nothing is repathed.
    /// </summary>
    bool IInternalGISProjectItem.RepathProjectItem(ItemInfoValue projectItem, string newPath)
    {
      SetDirty();
      if (string.IsNullOrEmpty(newPath))
        return false;

      CoreModule.ProjectService.UpdateProjectItemPath(ID, projectItem.type, projectItem.catalogPath, newPath);

      return true;
    }


    Task IInternalGISProjectItem.RenameProjectItemAsync(string type, string path, string name)
    {
      // Marks the project as modified before the rename is requested.
      SetDirty();
      return CoreModule.Current.RenameProjectItemAsync(_projectID, type, path, name);
    }

    void IInternalGISProjectItem.RenameProjectItem(string type, string path, string name)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      SetDirty();
      try
      {
        CoreModule.ProjectService.UpdateProjectItemAlias(this._projectID, type, path, name);
      }
      catch (COMException)
      {
        throw new Exception(@"ProjectService::UpdateProjectItemAlias Error");
      }
    }

    Task IInternalGISProjectItem.UpdateProjectItemDataAsync(string type, string path, string data)
    {
      // LocatorsConnection data changes do not dirty the project; changes to every other type do.
      if (!string.Equals(type, "LocatorsConnection", StringComparison.OrdinalIgnoreCase))
      {
        SetDirty();
      }
      return CoreModule.Current.UpdateProjectItemDataAsync(_projectID, type, path, data);
    }

    void IInternalGISProjectItem.UpdateProjectItemData(string type, string path, string data)
    {
      if (!string.Equals(type, "LocatorsConnection", StringComparison.OrdinalIgnoreCase))
      {
        SetDirty();
      }
      CoreModule.Current.UpdateProjectItemData(_projectID, type, path, data);
    }

    Task<string> IInternalGISProjectItem.GetProjectItemDataAsync(string type, string path)
    {
      return CoreModule.Current.GetProjectItemDataAsync(_projectID, type, path);
    }

    string IInternalGISProjectItem.GetProjectItemData(string type, string path)
    {
      return CoreModule.Current.GetProjectItemData(_projectID, type, path);
    }

    private bool TryNewProjectItemPathForFileBasedItems(ItemInfoValue projectItem, string newName, string appendString, out ItemInfoValue iiv)
    {
      return Util.TryNewProjectItemPathForFileBasedItems(projectItem, newName, -1, appendString, out iiv);
    }

    /// <summary>
    /// Loads the three defaults from the service into the backing fields without change
    /// notification; as an async void method, callers cannot wait for it.
    /// </summary>
    private async void InitializeOptions()
    {
      _homeFolderPath = await GetHomeFolderPathAsync();
      _defaultGeodatabase = await GetDefaultGeoDatabasePathAsync();
      _defaultToolbox = await GetDefaultToolboxPathAsync();
    }

    /// <summary>
    /// Shows the project save browse dialog and turns the choice into a ProjectSaveAsResult. A
    /// dismissed dialog gives Cancel. A selected portal place or folder gives a portal result with
    /// an empty path, the entered name and the folder id. No usable name gives No; anything else
    /// gives a local path.
    /// </summary>
    internal static async Task<ProjectSaveAsResult> GetSaveProjectPath(string initialName, string initialDir, bool isSaveAs, bool isUntitledMode, bool isReadOnly, string actionButtonAltText = "")
    {
      bool allowPortalProject = true;
      var isAdminLocked = ProjectSettings.CreatePortalProjects;
      // Portal saving is disabled only when the admin setting is locked to false; an unlocked or
      // true setting allows it.
      if (isAdminLocked != null && isAdminLocked.IsLocked && !isAdminLocked.GetValue())
      {
        allowPortalProject = false;
      }

      bool supportsProProjects = Util.EnableProProjects();
      string initialDirectory = string.Empty;
      try
      {
        // Start folder: the given folder if it exists, else the default project location if it
        // exists, else empty.
        if (!string.IsNullOrEmpty(initialDir))
        {
          //Check that the folder specified exists.
          if (Directory.Exists(initialDir))
            initialDirectory = initialDir;
        }

        if (String.IsNullOrEmpty(initialDirectory))
        {//Default the init folder to the user defined default.
          string defaultLocation = ProjectUtil.GetProjectOptionDefaults().LocationPath;
          if (Directory.Exists(defaultLocation))
            initialDirectory = defaultLocation;
        }
      }
      catch
      {
      }

      System.Version portalVer;
      try
      {
        // Any failure reading the portal version gives Version() (0.0), which
        // PortalSupportsPortalProjects then judges.
        portalVer = new System.Version(PortalManager.Current.PortalManagerService.GetPortalVersion(PortalManager.Current.ActivePortalItem.URL));
      }
      catch
      {
        portalVer = new System.Version();
      }
      bool portalSupportsProProjects = Util.PortalSupportsPortalProjects(portalVer);

      BrowseEnvironment be = null;
      // Untitled projects pick a folder, and the typed name may imply a new folder. Titled
      // projects pick a project file. Portal destinations are offered only when portal projects
      // are enabled, the active portal supports them, policy allows them and the project is not
      // read-only.
      if (isUntitledMode)
      {
        be = new BrowseEnvironment(@"esri_browseDialogFilters_folders");
        be.Title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveAsCaption;
        be.IsSaveMode = true;
        be.SaveLocation = true;
        be.IsMultipleSelect = false;
        be.InitialLocation = initialDirectory;
        if (!String.IsNullOrEmpty(be.InitialLocation))
          be.AlwaysUseInitialLocation = true;
        be.AllowImpliedNewFolderInResultPath = true;
        if (!string.IsNullOrEmpty(actionButtonAltText))
          be.ActionButtonAltText = actionButtonAltText;
      }
      else
      {
        // set these after else so that project type items are filtered out
        if (supportsProProjects && PortalManager.Current?.ActivePortalItem?.IsPortal == true && portalSupportsProProjects && allowPortalProject && !isReadOnly)
        {
          be = new BrowseEnvironment(@"esri_browseDialogFilters_projects_computerAndOnline_create_proprojects");
        }
        else
        {
          be = new BrowseEnvironment(@"esri_browseDialogFilters_projects_" + (Application.Current as ProBasedApp).ProjectFileExtension.TrimStart('.'));
        }
        be.Title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveAsCaption;
        be.IsSaveMode = true;
        be.SaveLocation = true;
        be.IsMultipleSelect = false;
        be.InitialLocation = initialDirectory;
        be.FileExtension = (Application.Current as ProBasedApp).ProjectFileExtension;
        if (!string.IsNullOrEmpty(actionButtonAltText))
          be.ActionButtonAltText = actionButtonAltText;
      }

      if (be == null)
      {
        return ProjectSaveAsResult.No;
      }

      var ok = BrowseDialog.ShowDialog(be);
      // A null and a false dialog result both count as Cancel.
      if (!ok.HasValue || (ok.HasValue && !ok.Value))
      {
        return ProjectSaveAsResult.Cancel;
      }
      string result = string.Empty;
      string textEntry = be.SelectedText;

      // if selected a portal project, return early
      if (supportsProProjects)
      {
        var selectedItem = be.CurrentItem;
        bool isPortal = selectedItem.TypeID == @"esri_browsePlaces_Online_UserContent";
        bool isFolder = selectedItem.TypeID == @"portal_folder";
        if (isPortal || isFolder)
        {
          string projectLocation = "";
          string selectedText = textEntry;
          string targetFolderId = "";
          if (isFolder)
            targetFolderId = selectedItem.ID;
          return new ProjectSaveAsResult(projectLocation, selectedText, targetFolderId);
        }
      }

      // validate name
      if (Util.IsValidName(textEntry, false))
      {
        result = textEntry;
      }
      else
      {
        // When the typed text is not a valid name, it is combined with the parent folder of the
        // first selected item, or with the current root when nothing is selected. If Combine
        // throws, the selected item's own path is used.
        var items = be.SelectedViewModels;
        var firstViewModel = items?.FirstOrDefault();
        string currentFolderPath;
        if (firstViewModel != null)
        {
          var firstViewModelParent = firstViewModel.Parent as ItemBaseVM;
          if (firstViewModelParent != null && firstViewModelParent.GraphItem != null)
            currentFolderPath = firstViewModelParent.GraphItem.CacheItem?.Path;
          else
            currentFolderPath = string.Empty;
        }
        else
        {
          // nothing was selected, the new project folder will be a child of the current folder
          currentFolderPath = be.CurrentRootPath;
        }
        try
        {
          result = System.IO.Path.Combine(currentFolderPath, textEntry);
        }
        catch
        {
          result = firstViewModel?.GraphItem?.CacheItem?.Path;
        }
      }

      // prevent the modal Save As to return an empty string
      string project_folder_name = "";
      try
      {
        // The last segment of the result must be non-blank; a result ending in a separator gives
        // "" and returns No.
        project_folder_name = System.IO.Path.GetFileName(result);
      }
      catch
      {
        project_folder_name = "";
      }
      if (string.IsNullOrWhiteSpace(project_folder_name))
      {
        return ProjectSaveAsResult.No;
      }

      bool isTemplate = false;
      return new ProjectSaveAsResult(result, isTemplate);
    }

    /// <summary>
    /// Standard Win32 save dialog whose filter has the form
    /// "&lt;description&gt;|*&lt;extension&gt;" for the app's project extension; returns "" when
    /// cancelled.
    /// </summary>
    private string GetSaveProjectPathWin32(string initialName, string initialDir)
    {
      SaveFileDialog sfd = new SaveFileDialog()
      {
        Title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveAsCaption,
        InitialDirectory = initialDir,
        FileName = initialName,
        DefaultExt = (Application.Current as ProBasedApp).ProjectFileExtension.TrimStart('.'),
        Filter = string.Format(@"{0}|*{1}",
                                string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.AGPFile_Desc, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName),
                                (Application.Current as ProBasedApp).ProjectFileExtension)
      };

      var ok = DialogManager.ShowFileDialog(sfd, Application.Current.MainWindow);
      if (!ok.HasValue || (ok.HasValue && !ok.Value))
      {
        return "";
      }
      string result = sfd.FileName;
      return result;
    }

    /// <summary>
    /// Gets the URI of the running project (e.g. *FILE*), or empty string.
    /// </summary>
    public string Path
    {
      get
      {
        return _path;
      }
    }

    /// <summary>
    /// Uses the file name of _path without its extension, or the untitled resource text when the
    /// path is empty or GetFileNameWithoutExtension throws.
    /// </summary>
    private string GetDisplayText()
    {
      if (String.IsNullOrEmpty(_path))
      {
        return ArcGIS.Desktop.Internal.Core.Properties.Resources.Project_Untitled;
      }

      try
      {
        return System.IO.Path.GetFileNameWithoutExtension(_path);
      }
      catch (Exception)
      {
        // ignore exception
      }
      return ArcGIS.Desktop.Internal.Core.Properties.Resources.Project_Untitled;
    }

    /// <summary>
    /// Skipped in test mode. Otherwise it captures the pane-only layout XML, then rebuilds
    /// ProjectViews from every open pane that exposes a view state, and finally lets the view
    /// providers update their state.
    /// </summary>
    private void UpdateProjectViews()
    {
      if (FrameworkApplication.TestMode)
        return;

      ProjectViews.Clear();
      ViewLayoutXml = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.GetPaneOnlyState();

      foreach (ArcGIS.Desktop.Framework.Contracts.Pane pane in FrameworkApplication.Panes)
      {
        ViewStatePane viewStatePane = pane as ViewStatePane;
        if (viewStatePane != null)
        {
          CIMView thisView = viewStatePane.ViewState;
          if (thisView != null)
          {
            ProjectViews.Add(thisView);
          }
        }
      }

      ProjectViewProviders.UpdateViewState(Project.Current);
    }

    /// <summary>
    /// Searches the current project through the search module. The callback can run several times
    /// and appends every result it can turn into a cached item. Returns null when no search module
    /// exists.
    /// </summary>
    private async Task<IEnumerable<Item>> InternalSearchAsync(string query)
    {
      if (CoreModule.SearchModule == null)
        return null;

      ISearchOptions searchOptions = CoreModule.SearchModule.CreateSearchOptions();
      searchOptions.SearchTargetType = SearchTargetType.All;
      searchOptions.SearchContainer = SearchContainer.CurrentProject;
      List<Item> foundItems = new List<Item>();
      searchOptions.Callback = new ESRI.ArcGIS.ItemIndex.SearchResultCallback(
        (ESRI.ArcGIS.ItemIndex.SearchResult searchResults) =>
      {
        foreach (ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue in searchResults.Items)
        {
          Item foundItem = ItemCacheFactory.Current.CreateCachedProjectItem(itemInfoValue, false);
          if (foundItem != null)
            foundItems.Add(foundItem);
        }
      }
        );
      await CoreModule.SearchModule.SearchAsync(query, searchOptions);
      return foundItems;
    }

    /// <summary>
    /// With allowCancellation, ProjectItemRemovingEvent is published and Cancel is honoured as set
    /// by the time PublishAsync returns. Default items and non-Item arguments return false, and any
    /// exception during removal also returns false.
    /// </summary>
    private bool RemoveItemImpl(IProjectItem item, bool allowCancellation)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (item == null)
        return false;

      Item cacheItem = item as Item;
      if (cacheItem == null)
        return false;

      if (allowCancellation)
      {
        ProjectItemRemovingEventArgs args = new ProjectItemRemovingEventArgs(cacheItem);
        ProjectItemRemovingEvent.PublishAsync(args);
        if (args.Cancel)
        {
          return false;
        }
      }

      try
      {
        if (!cacheItem.IsDefault)
        {
          item.OnRemoveFromProject();
          return InternalRemoveProjectItem(item);
        }
      }
      catch { }
        
      return false;
    }

    /// <summary>
    /// Reaches the data review pane through reflection. When the pane is not visible the result is
    /// true. When it is visible and CanCleanupTemporaryLayers returns true, the layers are cleaned
    /// up and the result is true. Otherwise the result is false, which the save and close routes
    /// treat as a cancel.
    /// </summary>
    private bool CleanUpBrowseFeatureVisualReview()
    {
      const string esri_dataReviewer_evaluateFeaturesErrorInspectorPane = @"esri_dataReviewer_evaluateFeaturesErrorInspectorPane";

      if (FrameworkApplication.IsDockPaneVisible(esri_dataReviewer_evaluateFeaturesErrorInspectorPane))
      {
        dynamic evaluateFeaturesErrorInspectorPane = FrameworkApplication.DockPaneManager.Find(esri_dataReviewer_evaluateFeaturesErrorInspectorPane);

        var result = evaluateFeaturesErrorInspectorPane?.GetType()?.GetMethod("CanCleanupTemporaryLayers")?.Invoke(evaluateFeaturesErrorInspectorPane, null);
        if (result is bool && (bool)result)
        {
          evaluateFeaturesErrorInspectorPane?.GetType()?.GetMethod("CleanupTemporaryLayers")?.Invoke(evaluateFeaturesErrorInspectorPane, null);
          return true;
        }
        else
        {
          return false;
        }
      }
      else
      {
        return true;
      }
    }

    #region Container Operations

    public ReadOnlyObservableCollection<Item> SelectedItems
    {
      // The selection comes first from the catalog dock pane if it is active, then from an active
      // catalog view pane, and otherwise from the catalog dock pane even when it is inactive. The
      // result is null when there is no active window or no source yields a selection, and
      // otherwise a copy wrapped as read-only.
      get
      {
        var activeWindow = FrameworkApplication.ActiveWindow;
        if (activeWindow == null)
          return null;

        System.Collections.Generic.IEnumerable<Item> selectedItems = null;
        if (activeWindow is ProjectDockPaneVM)
          selectedItems = ProjectDockPaneVM.Current.GetMultiSelectItems();
        else if (activeWindow is ProjectPaneVM)
          selectedItems = (activeWindow as ProjectPaneVM).CatalogVM.GetMultiSelectItems();
        ObservableCollection<Item> items = new ObservableCollection<Item>();
        // the browse dockpane might be active but there may also be a loaded catalog pane
        if (selectedItems == null)
        {
          var dp = FrameworkApplication.DockPaneManager.Find(@"esri_core_projectDockPane") as ProjectDockPaneVM;
          if (dp != null)
            selectedItems = dp.GetMultiSelectItems();
        }

        if (selectedItems == null)
          return null;

        foreach (Item itemVM in selectedItems)
        {
          items.Add(itemVM);
        }
        return new ReadOnlyObservableCollection<Item>(items);
      }
    }

    #endregion

    /// <summary>
    /// Without notifyWithValues this is the base SetProperty. With it, equality is checked with the
    /// default comparer and a PropertyChangedEventArgsEx carries the old and new values. Returns
    /// whether the value changed.
    /// </summary>
    private bool SetProperty<T>(ref T backingField, T value, [System.Runtime.CompilerServices.CallerMemberName] string name = "", bool notifyWithValues = false)
    {
      if (!notifyWithValues)
        return base.SetProperty(ref backingField, value, name);

      bool changed = !EqualityComparer<T>.Default.Equals(backingField, value);
      if (changed)
      {
        T oldValue = backingField;
        backingField = value;
        NotifyPropertyChangedWithValues(name, oldValue, value);
      }
      return changed;
    }

    private void NotifyPropertyChangedWithValues<T>(string propertyName, T oldValue, T newValue)
    {
      NotifyPropertyChanged(new PropertyChangedEventArgsEx<T>(propertyName, oldValue, newValue));
    }

    internal async Task AddAutoStartModule(string moduleID)
    {
      await CoreModule.AddAutoStartModule(this, moduleID);
    }

    internal async Task RemoveAutoStartModule(string moduleID)
    {
      await CoreModule.RemoveAutoStartModule(this, moduleID);
    }

    internal async Task<bool> TestAutoStartModule(string moduleID)
    {
      return await CoreModule.TestAutoStartModule(this, moduleID);
    }

    internal Task PutModuleSettingsAsync(string moduleName, string moduleSettings)
    {
      return CoreModule.PutModuleSettingsAsync(_projectID, moduleName, moduleSettings);
    }

    Task IInternalProject.PutModuleSettingsAsync(string moduleName, string moduleSettings)
    {
      return PutModuleSettingsAsync(moduleName, moduleSettings);
    }

    internal Task<string> GetModuleSettingsAsync(string moduleName)
    {
      return CoreModule.GetModuleSettingsAsync(_projectID, moduleName);
    }

    Task<string> IInternalProject.GetModuleSettingsAsync(string moduleName)
    {
      return GetModuleSettingsAsync(moduleName);
    }

    internal Task RemoveModuleSettingsAsync(string moduleName)
    {
      return CoreModule.RemoveModuleSettingsAsync(_projectID, moduleName);
    }

    Task IInternalProject.RemoveModuleSettingsAsync(string moduleName)
    {
      return RemoveModuleSettingsAsync(moduleName);
    }


    async Task<bool> IInternalProject.CloseAsync()
    {
      return await CloseAsync();
    }

    internal enum CloseProjectResult
    {
      Success,
      SuccessWithSaveAs,
      SuccessWithNoSave,
      Fail,
      Cancel
    }

    internal class CloseProjectResultInfo
    {
      public CloseProjectResultInfo(CloseProjectResult result, string saveAsPath = "")
      {
        Result = result;
        SaveAsPath = saveAsPath;
      }

      public CloseProjectResult Result { get; set; }
      public string SaveAsPath { get; set; }
    }

    /// <summary>
    /// Only Fail maps to false; Cancel and every success result return true.
    /// </summary>
    internal async Task<bool> CloseAsync()
    {
      var result = await InternalCloseAsync();
      if (result.Result == CloseProjectResult.Fail)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Save button. isBusy blocks re-entry while a save runs and disables the button through
    /// OnUpdate.
    /// </summary>
    internal class ProjectSaveCmd : ArcGIS.Desktop.Framework.Contracts.Button
    {
      private bool isBusy = false;
      protected internal override async void OnClick()
      {
        if (isBusy)
          return;

        isBusy = true;
        OnUpdate();
        try
        {
          Project project = CoreModule.CurrentProject;
          bool didSave = false;
          string caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle;
          string displayText = project.GetDisplayText();
          string uri = project.URI;
          // Collected before the save so the error message can still name the project and its
          // portal.
          string portalUrl = await project.GetPortalProjectBaseUrlAsync();
          try
          {
            // Portal projects from a newer app version are refused with an error instead of being
            // saved.
            if (Project.Current.IsPortalProject && Project.Current.ProjectVersionLevel == Project.ProjectVersionComparisonResult.NewerThanApp)
            {
              string version, build;
              Util.GetVersionInfo(Project.Current.DocVersion, out version, out build);
              DialogManager.ShowMessageBox(
                string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorOlderVersion, Project.Current.Title, version, build),
                ArcGIS.Desktop.Internal.Core.Properties.Resources.SavePortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
              return;
            }

            ProjectUtil.SetSavePointInfo();
            // Saves with Push. A thrown exception builds a detailed message and schedules the
            // clean-later adjustment; a false result shows the generic message below.
            didSave = await project.InternalSaveAsync(fromInternal: true, syncType: PortalProjectSyncType.Push);
          }
          catch (Exception e)
          {
            string msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg, displayText, uri);
            CoreModule.CurrentProject.BuildMessageFromException(e, portalUrl, ref msg, ref caption);
            DialogManager.ShowMessageBox(msg, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            CoreModule.AdjustSetProjectCleanLater(true);
            return;
          }
          finally
          {
            // isBusy is reset both here and in the outer finally, so the early return paths also
            // enable the button again.
            isBusy = false;
          }

          if (didSave)
          {
            FrameworkApplication.CloseBackstage();
            return;
          }
          string s2 = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg, displayText, uri);
          DialogManager.ShowMessageBox(s2, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle, MessageBoxButton.OK, MessageBoxImage.Question);
          CoreModule.AdjustSetProjectCleanLater(true);
        }
        finally
        {
          isBusy = false;
        }
      }
      protected internal override void OnUpdate()
      {
        if (isBusy)
        {
          Enabled = false;
          return;
        }
        Project project = CoreModule.CurrentProject;
        if (project != null)
        {
          // Enabled only when no save is running and the current project is dirty.
          this.Enabled = project.IsDirty;
        }
        else
          this.Enabled = false;
      }
    }

    /// <summary>
    /// Save As button. After an optional newer-version warning, it asks for a destination and then
    /// either creates a portal project through the wizard or saves a local copy.
    /// </summary>
    internal class ProjectSaveAsCmd : ArcGIS.Desktop.Framework.Contracts.Button
    {
      protected internal override async void OnClick()
      {
        Project project = CoreModule.CurrentProject;

        // warning for higher version
        if (project.ProjectVersionLevel == Project.ProjectVersionComparisonResult.NewerThanApp)
        {
          var result = DialogManager.ShowMessageBox(
            string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SavingToProjectWithNewerVersionWarning,
            (Application.Current as ProBasedApp)?.ProjectFileDisplayVersionFromCIMDocumentVersion(project.DocVersion)),
            ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle,
            MessageBoxButton.YesNo,
            MessageBoxImage.Warning);
          if (result == MessageBoxResult.No)
          {
            return;
          }
        }

        // Any status other than Save ends the command; a template result does not update the
        // recent list.
        ProjectSaveAsResult saveAsResult = project.ShowSavePrompt(true, false);
        if (saveAsResult.Status != ProjectSaveAsResultStatus.Save)
        {
          return;
        }
        string savePath = saveAsResult.Path;
        bool saveRecent = !saveAsResult.IsTemplate;

        // check if this save as is create portal project.
        if (Util.EnableProProjects() && saveAsResult.IsProProject)
        {
          // check resource count limit (textures)
          if (await QueuedTask.Run(() => { return CoreModule.ProjectService.ResourceCountExceedsLimit(project.ID); }))
          {
            DialogManager.ShowMessageBox(
              string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectAsErrorExceedLimitPreCheck, CoreModule.CurrentProject.Title),
              ArcGIS.Desktop.Internal.Core.Properties.Resources.CreatePortalProjectCaption,
              MessageBoxButton.OK,
              MessageBoxImage.Error);
            return;
          }

          // run the wizard to create a portal project
          bool wizardWasAvailable = !ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.HideNewPortalProjectWizard &&
             !Util.PortalProjectDisableWizard();
          // The wizard is used unless a setting hides it or it is disabled; otherwise the same
          // view model is shown in a dialog. Its initialization is started without being awaited.
          var portalProjInfoVM = new PortalProjectInfoViewModel(saveAsResult.ProProjectName, saveAsResult.FolderID, true, wizardWasAvailable);
          Util.NonAwaitCall(() => portalProjInfoVM.InitializeAsync());
          bool? wizardResult = false;
          if (wizardWasAvailable)
          {
            wizardResult = FrameworkApplication.ShowWizard("esri_core_newPortalProjectWizard", portalProjInfoVM);
          }
          else
          {
            // no support for Wizards - show the summary/tags/sharing using old dialog
            DialogManager.ShowDialog(portalProjInfoVM);
            wizardResult = portalProjInfoVM.DialogResult;
          }

          if (wizardResult == true)
          {
            string proProjectCacheLocation = string.Empty;
            string proProjectUrl = string.Empty;
            int saveFailed = 0;
            Exception e = null;
            try
            {
              // first create the ProPortal Project new in the portal(as an empty item)
              // save this project to cache location for the new item
              // set proproject URL etc after call to SaveProProject.
              ProProjectSharingInfo proProjectSharingInfo = new ProProjectSharingInfo();
              proProjectSharingInfo.summary = portalProjInfoVM.Summary;
              proProjectSharingInfo.tags = portalProjInfoVM.NewTags.ToArray();
              proProjectSharingInfo.name = portalProjInfoVM.ProjectName;
              proProjectSharingInfo.folderName = portalProjInfoVM.Folder;
              if (!string.IsNullOrEmpty(proProjectSharingInfo.folderName))
              {
                // The folder id comes from the first portal folder whose display name equals the
                // chosen name; no match leaves it unset.
                foreach (AutoCompleteComboBox.FolderItem folder in portalProjInfoVM.PortalFolders)
                {
                  if (folder.DisplayName == proProjectSharingInfo.folderName)
                  {
                    proProjectSharingInfo.folderID = folder.ID;
                    break;
                  }
                }
              }
              proProjectSharingInfo.shareToEveryone = portalProjInfoVM.ShareWithEveryone;
              proProjectSharingInfo.shareToOrganization = portalProjInfoVM.ShareWithMyOrganization;
              proProjectSharingInfo.groupIDs = portalProjInfoVM.SharingPaneVM.SelectedGroupIDs.ToArray();
              proProjectSharingInfo.filePath = project.Path;

              string offlineLocation = ArcGIS.Desktop.Internal.Core.Utilities.ProjectUtil.PortalProjectOfflineLocationDownloadPath;
              // Creates the portal item and its local cache folder; an empty folder means failure.
              proProjectCacheLocation = CoreModule.ProjectService.EstablishProProject(proProjectSharingInfo, offlineLocation, out proProjectUrl);

              if (string.IsNullOrEmpty(proProjectCacheLocation))
                throw new Exception();

              // repath new project items
              // this will may move default folders etc.
              // note: has to be before setting proProjectUrl - so after the ProjectService.EstablishProProject it is set ok.
              await QueuedTask.Run(async () =>
              {
                // The defaults are changed before the save and the item URL is stored last. Errors
                // in this block are ignored, so the save still proceeds.
                try
                {
                  string homeFolderPath = portalProjInfoVM.PortalProjectConfigViewModel.HomeFolder;
                  string geodatabasePath = portalProjInfoVM.PortalProjectConfigViewModel.Geodatabase;
                  string toolboxPath = portalProjInfoVM.PortalProjectConfigViewModel.Toolbox;

                  // defaults folder, gdb, toolbox
                  if (project.HomeFolderPath != homeFolderPath)
                  {
                    var item = ItemFactory.Instance.Create(homeFolderPath, ItemFactory.ItemType.PathItem);
                    if (item != null)
                      project.AddItem(item as IProjectItem);

                    await project.InternalSetHomeFolderPathAsync(homeFolderPath);
                  }
                  if (project.DefaultGeodatabasePath != geodatabasePath)
                  {
                    var item = ItemFactory.Instance.Create(geodatabasePath, ItemFactory.ItemType.PathItem);
                    if (item != null)
                      project.AddItem(item as IProjectItem);

                    project.InternalSetDefaultGeoDatabasePath(portalProjInfoVM.PortalProjectConfigViewModel.Geodatabase);
                  }
                  if (project.DefaultToolboxPath != toolboxPath)
                  {
                    var item = ItemFactory.Instance.Create(toolboxPath, ItemFactory.ItemType.PathItem);
                    if (item != null)
                      project.AddItem(item as IProjectItem);

                    project.InternalSetDefaultToolboxPath(portalProjInfoVM.PortalProjectConfigViewModel.Toolbox);
                  }
                  project.PutProProjectUrl(proProjectUrl);
                }
                catch (Exception)
                {
                }
              });

              //create the local project
              string path = System.IO.Path.Combine(proProjectCacheLocation, proProjectSharingInfo.name);
              // The local file is <cache>\<name>.aprx, saved with Push as a save-as.
              path = path + ".aprx";
              if (!await project.InternalSaveAsync(path, saveRecent, true, fromInternal: true, portalProjectSyncType: PortalProjectSyncType.Push))
                throw new Exception();

              CoreModule.SearchModule.OnCreatingProject(false);
            }
            catch (Exception e_)
            {
              e = e_;
              saveFailed = 1;
            }
            if (saveFailed == 1)
            {
              Exception ex = e;
              string caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle;
              string uri = await SignOn.GetActivePortalAsync();
              string msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg, project.GetDisplayText(), uri);
              // COM errors are translated, and only an authorization failure gets a specific
              // message. A file-size limit failure also rolls back the new item and cache through
              // RollbackOnFailure.
              if (ex is COMException)
              {
                var portalException = CoreModule.TranslateException(ex as COMException, true);
                if (portalException is ProjectSaveNotAuthorizedException)
                {
                  caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.CreatePortalProjectCaption;
                  var signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
                  msg = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.CreateProjectFromSaveAsErrorNoAuthorized, project.Title, signOn.GetSignedOnUsername(""));
                }
              }
              else if (ex is ProjectSaveExceedLimitPreCheckException)
              {
                caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavePortalProjectCaption;
                msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorExceedLimitPreCheck, CoreModule.CurrentProject.Title);
              }
              else if (ex is ProjectSaveExceedLimitPostCheckException)
              {
                caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavePortalProjectCaption;
                msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorExceedLimitPostCheck, CoreModule.CurrentProject.Title);
              }
              else if (ex is ProjectSaveFileSizeExceedLimitException)
              {
                caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.CreatePortalProjectCaption;
                msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectAsErrorExceedFileSizeLimit, CoreModule.CurrentProject.Title);

                project.RollbackOnFailure(proProjectUrl, proProjectCacheLocation);
              }
              else if (ex is ProjectSaveAsPortal2PortalNoImplException)
              {
                caption = ArcGIS.Desktop.Internal.Core.Properties.Resources.SavePortalProjectCaption;
                msg = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.SaveProjectErrorPortalToPortalNotImplemented, CoreModule.CurrentProject.Title);
              }
              DialogManager.ShowMessageBox(msg, caption, MessageBoxButton.OK, MessageBoxImage.Error);
              return;
            }
          }
          // After the portal branch, whether it succeeded or the wizard was declined, the project
          // is marked clean and the backstage is closed.
          project.SetDirty(false);
          FrameworkApplication.CloseBackstage();
          CoreModule.Current.SetProjectCleanLater(project);
          return;
        }

        // for non-portal projects

        // check for path length is also done by the catcode to generate a default name
        if (!Directory.Exists(System.IO.Path.GetDirectoryName(savePath)) ||
          !Util.IsValidName(System.IO.Path.GetFileName(savePath), true))
        {
          // Reached when the folder of savePath does not exist or its file name is invalid.
          DialogManager.ShowMessageBox(
            ArcGIS.Desktop.Internal.Core.Properties.Resources.InvalidPathMessage,
            ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle,
            MessageBoxButton.OK,
            MessageBoxImage.Error);
          return;
        }

        // Will prompt save or cancel if path given already exists
        if (!project.ValidateForUntitledSave(savePath))
        {
          return;
        }

        bool didSave = false;
        string msg2 = String.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorMsg, project.GetDisplayText(), savePath);
        string title = ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectSaveCmdErrorTitle;
        try
        {
          // if PP is enabled, go do the save as to make proproject empty file
          if (Util.EnableProProjects())
          {
            // With portal projects enabled, a stored item URL is cleared first so the copy is
            // saved as a local project.
            await QueuedTask.Run(() =>
            {
              if (!String.IsNullOrEmpty(project.GetProProjectUrl()))
              {
                project.PutProProjectUrl("");
              }
            });
          }

          // Save-as to the chosen path. On success, the catalog views drop their filters and
          // refresh so the new file shows.
          didSave = await project.InternalSaveAsync(savePath, saveRecent, true, fromInternal: true);

          if (didSave)
          {
            // close, unpin file from recent project if it was pinned (see pinned closed project #415)
            foreach (ArcGIS.Desktop.Framework.Contracts.Pane pane in FrameworkApplication.Panes)
            {
              if (pane is ProjectPaneVM)
              {
                var vm = pane as ProjectPaneVM;
                if (vm != null)
                {
                  vm.CatalogVM.SearchHelperLocal.ClearAllFilters();  // 806: turn off filters before refresh.
                  vm.CatalogVM.InvokeRefreshCmd();
                }
              }
            }
            var catPane = FrameworkApplication.DockPaneManager.Find(@"esri_core_projectDockPane") as ProjectDockPaneVM;
            if (catPane != null)
            {
              catPane.SearchHelperLocal.ClearAllFilters(); // 806: turn off filters before refresh.
              catPane.RefreshCmd.Execute(null);
            }
          }
        }
        catch (Exception ex)
        {
          // Portal failures fetch the project's base URL for the message; every failure ends with
          // a warning box.
          string portalUrl = string.Empty;
          if (ex is ProjectSavePortalException)
          {
            portalUrl = await CoreModule.CurrentProject.GetPortalProjectBaseUrlAsync();
          }
          project.BuildMessageFromException(ex, portalUrl, ref msg2, ref title);

          // when the save as failed, it should be reported in a message box.
          didSave = false;
        }
        if (!didSave)
        {
          DialogManager.ShowMessageBox(msg2, title, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }
        // Refreshing the parent folder is best-effort; afterwards the project is marked clean and
        // the backstage is closed.
        try
        {
          // refresh the parent node in the catlog (the folder) in order to see new aprx in the Catalog tree.
          await CoreModule.InternalCoreModule.RefreshParentAsync(savePath);
        }
        catch { }
        project.SetDirty(false);
        FrameworkApplication.CloseBackstage();
        CoreModule.Current.SetProjectCleanLater(project);
      }
    }
  }
}
