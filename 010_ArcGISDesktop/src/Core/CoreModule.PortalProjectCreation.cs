/*
 * Creates portal-backed projects, decides whether a project should be opened from a newer backup,
 * reads the startup command line, and supplies shared application behaviour for sign-on and browse
 * filters. Portal project creation runs in a fixed order. The requested settings become sharing
 * info and a template, EstablishProProject reserves the portal item and returns a local path and a
 * URL, and the project is created at that path. Its default paths, portal URL and save are then
 * applied on the queued task. The backup check returns a tuple that tells the caller whether the
 * open has already been handled. StartUpCommandLine parses the arguments once, in its constructor.
 * ProBasedApp keeps a single sign-on view that it builds on first use.
 */
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Licensing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Microsoft.Win32;
using ArcGIS.Core.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading;
using System.Diagnostics;
using System.Data.OleDb;
using System.Threading;
using System.Xml.Serialization;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;

using Thread = System.Threading.Thread;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using Image = System.Drawing.Image;
using Color = System.Windows.Media.Color;
using System.Windows.Threading;
using MessageBoxButtons = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Application = System.Windows.Application;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// ArcGIS Pro platform application module.  All ArcGIS Pro applications should load this module.  It provides various core services.
  /// </summary>
  public sealed partial class CoreModule : Module, IProjectServiceSync, IBackStageProjectController, IInternalCoreModule, IPersistModule, ICoreModuleFileHandler, IInternalAGOBrowseServiceProvider, IInternalPackagingServiceProvider
  {

    #region Native Structs

    #region JSON deserialisation classes

    /// <summary>
    /// Holds only an organization id; no code shown here reads or fills it.
    /// </summary>
    internal class OnlineUser
		{
			public string OrgID { get; set; }

		}

		internal class LivingAtlasRegion
		{
			public string Name { get; set; }
			public string Region { get; set; }
			public string LocalizedName { get; set; }
		}

		internal class LivingAtlasRegions
		{
			public List<LivingAtlasRegion> Region { get; set; }

		}

		internal class OnlineCategories
		{
			public List<OnlineCategory> CategorySchema { get; set; }
		}

		internal class OnlineCategory
		{
			public string Title { get; set; }
			public List<OnlineCategory> Categories { get; set; }
		}

		internal class OnlineProjectResponse
		{
			public List<OnlineProjectDeserializeObject> Items { get; set; }
			public List<OnlineProjectDeserializeObject> Groups { get; set; }
			public List<OnlineProjectDeserializeObject> Folders { get; set; }
			// Search
			public List<OnlineProjectDeserializeObject> Results { get; set; }
			// app properties
			public string LivingAtlasGroupQuery { get; set; }
			public string ContentCategorySetsGroupQuery { get; set; }
			public User User { get; set; }
		}

		internal class User
		{
			public string UserName { get; set; }
			public string FullName { get; set; }
			public string OrgID { get; set; }
		}
		/// <summary>
		/// Tag entry ordered by Value only; Count is a string and has no part in the ordering.
		/// </summary>
		internal class OnlineTags : IComparable<OnlineTags>
		{
			public string Value { get; set; }
			public string Count { get; set; }
			/// <summary>
			/// Any instance compares greater than null, so null entries sort first. String.Compare
			/// is culture-sensitive and case-sensitive, and a null Value sorts before any non-null
			/// Value.
			/// </summary>
			public int CompareTo(OnlineTags other)
			{
				if (other == null)
					return 1;

				return String.Compare(this.Value, other.Value);
			}
		}

		#endregion

		internal enum ProjectSaveResult
    {
      Success,
      PathNotFound,
      DiskFull,
      CannotCopy,
      WriteError,
			GeneralPortalIssue,
      NotActivePortal,
      NoPortal,
      PortalNotLoggedIn,
      CannotGetPortalToken,
      GeneralFailure
        }

    internal struct BrowseReturnData
    {
      public Item Item;
      public string Name;
      public string Path;
      public string ID;
      public bool IsCancelled;
    }

    private enum VersionMisMatchOnSaveAction
    {
      FullSave,
      SaveLocalOnly,
      CancelSave
    }
    #endregion

		#region Methods

    private delegate void syncPortalProject(string sourceURI, string id);

		/// <summary>
		/// Create a new project for a portal item.
		/// </summary>
		/// <param name="settings">Object with details to create the project ie. Name, Summary, Categories, Tags and overrides for Default Paths.</param>
		/// <returns>
		/// The new project instance.
		/// </returns>
		public async Task<Project> InternalCreateNewProjectForPortalItemAsync(CreatePortalProjectSettings settings,  bool isFromSDKCall = false)
    {
      try
      {
      // The fallback name is used when settings is null or its Name is null or empty. The name is
      // resolved before settings is replaced below.
      string portalProjectName = "MyPortalProject";
      if (settings != null)
      {
        if (!string.IsNullOrEmpty(settings.Name))
						portalProjectName = settings.Name;
			}
      // From here on settings is never null, so the member accesses that follow cannot throw a
      // null reference. A null argument yields an empty settings object with the default name.
      settings = settings ?? new CreatePortalProjectSettings();

      // Sharing to everyone is always off. A null Summary or FolderID becomes an empty string,
      // while tags and groupIDs stay null when the settings hold none.
      var proProjectSharingInfo = new ProProjectSharingInfo
      {
        summary = settings.Summary ?? string.Empty,
        tags = settings?.Tags?.ToArray(),
        name = portalProjectName,
        folderID = settings.FolderID ?? string.Empty,
        shareToEveryone = false,
        shareToOrganization = settings.ShareToOrganization,
        groupIDs = settings?.GroupIDs?.ToArray()
			};

        // The template starts from the portal-project defaults in the application options. Each of
        // the three checks below replaces a default only when the matching settings path is
        // non-empty.
        var template = new ProjectTemplate(portalProjectName, proProjectSharingInfo.summary, "", "",  ProjectUtil.ProjectTemplateType(settings.TemplateType))
				{
          DefaultFolder =   ApplicationOptions.GeneralOptions.PortalProjectCustomHomeFolder,
          DefaultGeodatabase =  ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultGeodatabase,
          DefaultToolbox = ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultToolbox
        };

        if (!string.IsNullOrEmpty(settings.DefaultFolderPath))
        {
          template.DefaultFolder = settings.DefaultFolderPath;
        }


        if (!string.IsNullOrEmpty(settings.DefaultGeodatabasePath))
        {
          template.DefaultGeodatabase = settings.DefaultGeodatabasePath;
        }


        if (!string.IsNullOrEmpty(settings.DefaultToolboxPath))
        {
          template.DefaultToolbox = settings.DefaultToolboxPath;
        }


        string portalProjectOfflineLocationDownloadPath = ProjectUtil.PortalProjectOfflineLocationDownloadPath;

				string proProjectPortalUrl = string.Empty;

				// This call returns the local path where the project file will live and outputs
				// the portal URL through proProjectPortalUrl. Both values feed into template
				// creation and the save below.
				var proProjectFullPath = ProjectService.EstablishProProject(proProjectSharingInfo, portalProjectOfflineLocationDownloadPath,
					out proProjectPortalUrl);

        template.PortalProjectUrl = proProjectPortalUrl;

        // CreateProjectFolder is false because EstablishProProject has already fixed the full
        // project path, so no extra folder is wrapped around it.
        Project newProject = await new EditProjectViewModel(true)
        {
          SelectedProjectLocation = new ProjectLocationPortal { Path = proProjectFullPath },
          CreateProjectFolder = false,
          ProjectName = portalProjectName
        }.CreateProjectAsync(template);

        // The project is updated on the queued task. Each default path is taken from settings
        // first, then from the application options, and otherwise an ArgumentNullException is
        // thrown. That exception surfaces at this await and reaches the catch below, after the
        // project has already been created.
        await QueuedTask.Run(() =>
				{
					if (!string.IsNullOrEmpty(settings.DefaultGeodatabasePath))
					{
						newProject.SetDefaultGeoDatabasePath(settings.DefaultGeodatabasePath);
					}
					else if (!string.IsNullOrEmpty(ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultGeodatabase))
					{
						newProject.SetDefaultGeoDatabasePath(ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultGeodatabase);
					}
					else
					{
						throw new ArgumentNullException("DefaultGeodatabasePath");
					}

					if (!string.IsNullOrEmpty(settings.DefaultToolboxPath))
					{
						newProject.SetDefaultToolboxPath(settings.DefaultToolboxPath);
					}
					else if (!string.IsNullOrEmpty(ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultToolbox))
					{
						newProject.SetDefaultToolboxPath(ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultToolbox);
					}
					else
					{
						throw new ArgumentNullException("DefaultToolboxPath");
					}

					if (!string.IsNullOrEmpty(settings.DefaultFolderPath))
					{
						newProject.SetHomeFolderPath(settings.DefaultFolderPath);
					}
					else if (!string.IsNullOrEmpty(ApplicationOptions.GeneralOptions.PortalProjectCustomHomeFolder))
					{
						newProject.SetHomeFolderPath(ApplicationOptions.GeneralOptions.PortalProjectCustomHomeFolder);
					}
					else
					{
						throw new ArgumentNullException("DefaultFolderPath");
					}





					// The portal URL is stored on the project before SaveProProject runs with the
					// folder id and final name.
					newProject.PutProProjectUrl(proProjectPortalUrl);

					// rename the ppkx file from the temp id assigned in EstablishProProject to match the portal project name
					var folderId = String.IsNullOrEmpty(proProjectSharingInfo.folderID) ? "" : proProjectSharingInfo.folderID;
					newProject.SaveProProject(folderId, portalProjectName);
				});

				return newProject;

			}
			catch (Exception ex)
			{
        //If we're called from an SDK context, pass the exception down and let the caller handle it.
        if (isFromSDKCall) { throw; }

				// Outside SDK calls, failures are reported in a message box and the method returns
				// null, so non-SDK callers must check for null instead of catching.
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Resources.ProjectErrorCreate);
				return null;
			}
		}

    /// <summary>
    /// Open the specified project.
    /// </summary>
    /// <param name="path">The full system-level path to the project file, local or online.</param>
    /// <param name="isPortal">Whether the project is online or local.</param>
    /// <returns>
    /// The new project instance.
    /// </returns>
    internal async Task<(Project OpenedProject, bool AttemptedOpen)> InternalOpenLocalOnlineProjectAsync(string path, bool isInUse, DateTime lastModifiedTime, bool isPortal)
	  {
      //Don't try to open a project from a backup for a project that is in use (it will definitely be the same as the one already open)
      if (!isInUse && (!ProjectBackupUtil.GetDisableProjectBackup()) && CheckForMoreRecentBackup(path, lastModifiedTime))
      {
        // project backups may be more recent than the project's last modified time
        var restoreFromProjectBackupResult = ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
          Resources.RestoreFromProjectBackupMsg, Resources.RestoreFromProjectBackupTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        // Yes restores from the backup. No falls through and returns (null, false), so the caller
        // opens the project in the normal way.
        if (restoreFromProjectBackupResult == MessageBoxResult.Yes)
        {
          // The second argument is true only for local projects. When the restore fails, the
          // opening flag is cleared and the project service is told the open has ended, which
          // leaves no open half-started.
          if (!await RestoreBackupProject(path, !isPortal))
          {
            ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
              Resources.RestoreFromProjectBackupErrorMsg, Resources.RestoreFromProjectBackupTitle, MessageBoxButton.OK, MessageBoxImage.Question);
            IsProjectOpening = false;

            await QueuedTask.Run(() =>
            {
              CoreModule._projectService.OnEndOpeningProject();
            });
            // AttemptedOpen is true with a null project, which tells the caller not to try opening
            // again.
            return (null, true);
          }
          // A portal project is opened here directly from the restored state. The backstage and
          // start page are closed first so the opened project is shown.
          if (isPortal)
          {
            FrameworkApplication.CloseBackstage();
            FrameworkApplication.HideStartPage();
					var project = await CoreModule.Current.InternalOpenProjectAsync(path,true);
					if (project != null)
					{
						ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(Resources.ProjectOpenBackupUsedSuggestion, Resources.ProjectOpenCaption, MessageBoxButton.OK, MessageBoxImage.Information);
						//Once a project from a backup has been used, the backup should not be used to resolve a project save discrepancy
						AdjustSetProjectCleanLater(true);
					}
					// The project may be null if the open failed. AttemptedOpen is still true, so
					// the caller does not retry.
					return (project, true);
				}
				else
          {
            // For a local project the backup is removed and the method returns (null, false),
            // which leaves the actual open to the caller.
            ProjectBackupUtil.RemoveProjectBackup(path);
          }
        }
        else if (restoreFromProjectBackupResult == MessageBoxResult.Cancel)
        {
          // Cancel runs the same cleanup as a failed restore and stops the open altogether.
          IsProjectOpening = false;
          await QueuedTask.Run(() =>
          {
            CoreModule._projectService.OnEndOpeningProject();
          });
          return (null, true);
        }
      }

		  // Also reached when the project is in use, when backups are disabled, or when no newer
		  // backup exists.
		  return (null, false);
	  }
    #endregion
  }

  /// <summary>
  /// Reads the process arguments once, when it is constructed, and exposes the startup mode, the
  /// path to open, and whether that path is a portal URL.
  /// </summary>
  internal class StartUpCommandLine
  {
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    private static extern int GetLongPathName(string path, StringBuilder longPath, int longPathLength);

    public StartUpCommandLine()
    {
      ParseCommandLine();
    }

    public StartUpMode StartUpMode { get; private set; }
    public string OpenPath { get; private set; }
    public bool isPortalItem { get; private set; }

    private void ParseCommandLine()
    {
      // These are the defaults for a launch with no usable arguments: a new project, no path, and
      // not a portal item.
      StartUpMode = StartUpMode.New;
        isPortalItem = false;
      string[] args = Environment.GetCommandLineArgs();
      if (args.Length <= 1) // Nothing, so return without changes
        return;

      // Index 0 is the executable path, so parsing starts at 1. A later path or URL overwrites an
      // earlier one, so the last one wins.
      for (int i = 1; i < args.Length; i++)
      {
        // Only "/u" is recognised, and without regard to case. Any other slash argument falls to
        // the file check and is ignored unless a file with that name exists.
        if (args[i].StartsWith("/") && string.Compare(args[i], "/u", true) == 0)
        {
          StartUpMode = StartUpMode.Untitled;
        }
        else if (args[i].StartsWith("http") || args[i].StartsWith("https"))
        {
          // Any argument starting with "http" is treated as a portal item URL, which covers
          // "https" as well. This sets Open even if "/u" came earlier.
          OpenPath = args[i];
          StartUpMode = StartUpMode.Open;
                isPortalItem = true;
        }
        else
        {
          // Arguments that are not existing files are silently ignored.
          if (File.Exists(args[i]))
          {
						var openPath = args[i];

						// Converts short path to long path.

						// To open project from file association..Make sure the path is fully resolved on open
						if (openPath.Contains("~"))
						{
							StringBuilder longPath = new StringBuilder(1024);

							// GetLongPathName returns 0 on failure, in which case the short path
							// containing "~" is kept as is.
							if (GetLongPathName(openPath, longPath, longPath.Capacity) != 0)
							{
								openPath = longPath.ToString();
							}
						}

						OpenPath = openPath;

            // For file paths, "/u" wins in either order, because this check does not override
            // Untitled and "/u" always sets it. OpenPath is still recorded, though.
            if (StartUpMode != StartUpMode.Untitled)
              StartUpMode = StartUpMode.Open;
          }
        }
      }
    }
  }

  /// <summary>
  /// Base for applications built on the licensed application. Derived apps supply the project
  /// extension and the project opening, and may override the version display, browse filter loading
  /// and filter id choice.
  /// </summary>
  public abstract class ProBasedApp : LicensedApplication
  {
		/// <summary>
		/// Built on the first call to OnUpdateWindowControls and returned on every later call, so
		/// all callers share one sign-on view.
		/// </summary>
		internal SignOnRoot _cachedSignOnRoot;

		public abstract string ProjectFileExtension { get; }

		internal abstract Task OpenProjectAsync(string projectUri);

		// Convert CIM 'DocVersion' to whatever user visible project file version string should be displayed
		public virtual string ProjectFileDisplayVersionFromCIMDocumentVersion(string docVersion)
		{
			// By default the CIM document version is shown unchanged.
			return docVersion;
		}

		/// <summary>
		/// The projects are C# application specific and the box builder may instantiate classes that are relevant
		/// for Pro but useless for Pro C#. Override this virtual method to remove wasteful exceptions and logging.
		/// </summary>
		internal virtual XElement LoadSystemBrowseFiltersXML(string browseFiltersXmlFullPath)
		{
			// Returns null for an empty or missing path, and also when the file cannot be read or
			// parsed. Callers must treat null as "no filters" rather than as an error.
			if (string.IsNullOrEmpty(browseFiltersXmlFullPath) || !File.Exists(browseFiltersXmlFullPath))
				return null;
			XDocument XBrowseFiltersDoc = null;
			try
			{
				//Read the BrowseFilters.xml
				XBrowseFiltersDoc = XDocument.Parse(File.ReadAllText(browseFiltersXmlFullPath));
			}
			catch (Exception)
			{
				return null;
			}

			if (XBrowseFiltersDoc == null)
				return null;
			return XBrowseFiltersDoc.Root;
		}

		/// <summary>
		/// ppkxOnly takes precedence over everything else. Next comes the portal-project branch,
		/// and last the plain project filters. For example, with ppkxOnly false, portal projects
		/// enabled and a portal that does not support them, the result is the localAndOnline filter
		/// whatever the browse target.
		/// </summary>
		internal virtual string GetBrowseDialogFilterID (bool ppkxOnly, BrowseTarget browseType)
		{
			string id = null;
			if (ppkxOnly)
			{
				if (browseType == BrowseTarget.Online)
					id = "esri_browseDialogFilters_project_templates_allonline";
				else if (browseType == BrowseTarget.All)
					id = "esri_browseDialogFilters_project_templates_computerAndOnline";
				else if (browseType == BrowseTarget.LocalAndOnline)
					id = "esri_browseDialogFilters_projects_localAndOnline";
				else
					id = "esri_browseDialogFilters_project_templates";
			}
			else if (ArcGIS.Desktop.Internal.Models.Utilities.Util.EnableProProjects())
			{
				if (ArcGIS.Desktop.Internal.Models.Utilities.Util.PortalSupportsPortalProjects())
				{
					if (browseType == BrowseTarget.Online)
						id = "esri_browseDialogFilters_projects_online_proprojects";
					else if (browseType == BrowseTarget.All)
						id = "esri_browseDialogFilters_projects_computerAndOnline_proprojects";
					else if (browseType == BrowseTarget.LocalAndOnline)
						id = "esri_browseDialogFilters_projects_localAndOnline_proprojects";
					else
						id = "esri_browseDialogFilters_projects";
				}
				else
					id = "esri_browseDialogFilters_projects_localAndOnline";
			}
			else if (browseType == BrowseTarget.Online)
				id = "esri_browseDialogFilters_projects_online";
			else if (browseType == BrowseTarget.All)
				id = "esri_browseDialogFilters_projects_computerAndOnline";
			else if (browseType == BrowseTarget.LocalAndOnline)
				id = "esri_browseDialogFilters_projects_localAndOnline";
			else
				id = "esri_browseDialogFilters_projects";
			return id;
		}

		/// <summary>
		/// The dialog callback is registered before Init. Exceptions from either call are
		/// swallowed, and the finally restores OnLastWindowClose whether or not sign-on started.
		/// </summary>
		protected internal override void InitializeSignOn()
		{
			try
			{
				// Wait for the SignOn Dialog to be initialized before the AppHost can get started. The SignOn UI requires an event loop.
				// so mark the ShutdownMode is set to OnExplicitShutDown until the SignOn Dialog is displayed.
				ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
				//Set the call back in Sign On for creating the dialog
				SignOn.SetSignOnDlgCallback();
				//make sure the signonmanager is initialized
				SignOn.Init();
			}
			catch
			{
			}
			finally
			{
				ShutdownMode = System.Windows.ShutdownMode.OnLastWindowClose;
			}
		}

		/// <summary>
		/// The view model is created once with true and stays bound to the cached root for the life
		/// of the application.
		/// </summary>
		protected internal override UIElement OnUpdateWindowControls()
		{
			if (_cachedSignOnRoot == null)
			{
				var signOnStatusViewModel = new SignOnStatusViewModel(true);
				_cachedSignOnRoot = new SignOnRoot() { DataContext = signOnStatusViewModel };
			}
			return _cachedSignOnRoot;
		}
	}
}
