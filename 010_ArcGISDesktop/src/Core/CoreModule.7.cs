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
		internal class OnlineTags : IComparable<OnlineTags>
		{
			public string Value { get; set; }
			public string Count { get; set; }
			/// <summary>
			/// A null other sorts before this instance. Values are compared with String.Compare's
			/// default culture-sensitive, case-sensitive rules.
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
      // This name is used when settings is null or its Name is empty.
      string portalProjectName = "MyPortalProject";
      if (settings != null)
      {
        if (!string.IsNullOrEmpty(settings.Name))
						portalProjectName = settings.Name;
			}

      // The project is never shared to everyone; sharing is limited to the organization flag and
      // the listed groups.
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

        var template = new ProjectTemplate(portalProjectName, proProjectSharingInfo.summary, "", "",  ProjectUtil.ProjectTemplateType(settings.TemplateType))
				{
          DefaultFolder =   ApplicationOptions.GeneralOptions.PortalProjectCustomHomeFolder,
          DefaultGeodatabase =  ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultGeodatabase,
          DefaultToolbox = ApplicationOptions.GeneralOptions.PortalProjectCustomDefaultToolbox
        };

        // Paths given in settings override the application-option defaults set on the template
        // just above.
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

				// EstablishProProject hands back the local project path and, through the out
				// parameter, the portal URL. The URL goes onto the template here and onto the
				// project again before saving, so both carry the same value.
				var proProjectFullPath = ProjectService.EstablishProProject(proProjectSharingInfo, portalProjectOfflineLocationDownloadPath,
					out proProjectPortalUrl);

        template.PortalProjectUrl = proProjectPortalUrl;

        Project newProject = await new EditProjectViewModel(true)
        {
          SelectedProjectLocation = new ProjectLocationPortal { Path = proProjectFullPath },
          CreateProjectFolder = false,
          ProjectName = portalProjectName
        }.CreateProjectAsync(template);

        // Each default path is resolved in the same order: the value in settings, then the
        // application option, and otherwise an ArgumentNullException. The throw happens inside the
        // try, so SDK callers get it rethrown and everyone else sees it in a message box.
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





					newProject.PutProProjectUrl(proProjectPortalUrl);

					// rename the ppkx file from the temp id assigned in EstablishProProject to match the portal project name
					var folderId = String.IsNullOrEmpty(proProjectSharingInfo.folderID) ? "" : proProjectSharingInfo.folderID;
					// This save runs last, after the default paths and the portal URL are set on
					// the project, so the saved file includes them. When no folder was chosen, an
					// empty folder ID is passed.
					newProject.SaveProProject(folderId, portalProjectName);
				});

				return newProject;

			}
			catch (Exception ex)
			{
        //If we're called from an SDK context, pass the exception down and let the caller handle it.
        if (isFromSDKCall) { throw; }

				// Outside an SDK call, failures are reported to the user and the method returns
				// null, so callers must handle a null project.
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
        if (restoreFromProjectBackupResult == MessageBoxResult.Yes)
        {
          // The second argument is true only for local projects.
          if (!await RestoreBackupProject(path, !isPortal))
          {
            ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(
              Resources.RestoreFromProjectBackupErrorMsg, Resources.RestoreFromProjectBackupTitle, MessageBoxButton.OK, MessageBoxImage.Question);
            // Whenever this method gives up the open, the opening flag is cleared and
            // OnEndOpeningProject runs on the queued thread, so the opening state does not stay
            // set.
            IsProjectOpening = false;

            await QueuedTask.Run(() =>
            {
              CoreModule._projectService.OnEndOpeningProject();
            });
            // AttemptedOpen is true, which tells the caller not to open the project itself.
            return (null, true);
          }
          // Portal projects are opened here from the restored backup. Local projects fall through
          // and return (null, false), so the caller opens the restored file in the usual way.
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
					return (project, true);
				}
				else
          {
            // The backup is removed after a local restore so it will not be offered again.
            ProjectBackupUtil.RemoveProjectBackup(path);
          }
        }
        else if (restoreFromProjectBackupResult == MessageBoxResult.Cancel)
        {
          IsProjectOpening = false;
          await QueuedTask.Run(() =>
          {
            CoreModule._projectService.OnEndOpeningProject();
          });
          return (null, true);
        }
      }

		  // This is reached when there is no newer backup, backups are disabled, the project is in
		  // use, or the user answered No. The caller then does the normal open.
		  return (null, false);
	  }
    #endregion
  }

}
