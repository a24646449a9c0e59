/*
 * Opens ArcGIS Pro projects from the backstage and lists the signed-in user's portal projects and
 * templates there. A recent entry either goes to a portal project or to a local file; a local
 * .ppkx package is unpacked first and then opened. Portal projects are opened from a local cache
 * copy: an upgrade/version dialog or the CanOpen gate runs first, then the cache is reused if
 * newer, or else downloaded under a progress dialog, opened, and optionally pushed back or saved
 * as a new copy. CanOpen maps a version-mismatch action and its id to an error text or a pass.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;
namespace ArcGIS.Desktop.Core;

public sealed partial class CoreModule : Module, IProjectServiceSync, IBackStageProjectController, IInternalCoreModule, IPersistModule, ICoreModuleFileHandler, IInternalAGOBrowseServiceProvider, IInternalPackagingServiceProvider
{
	/// <summary>
	/// Runs the portal search on a background task and then fills myContentProjects in a
	/// continuation on the UI scheduler, so the observable collection only changes on the UI
	/// thread.
	/// </summary>
	internal Task AddBackstageProjectsFromMyContent(IBackStageProjectController controller, ObservableCollection<BackstageProject> myContentProjects)
	{
		return BackgroundTask.Run(TaskPriority.normal, delegate
		{
			try
			{
				string query = string.Empty;
				// Waits synchronously for the user name on the background thread; with no
				// signed-in user the task yields null and the continuation adds nothing.
				string userName = _signOnModel.GetSignedOnUsernameAsync("").Result;
				if (string.IsNullOrEmpty(userName))
				{
					return null;
				}
				// Templates and projects need different type filters, and both are limited to
				// items owned by the signed-in user.
				if (controller.IsTemplate())
				{
					query = $"type:\"Project Template\" AND owner:\"{userName}\"";
				}
				else
				{
					query = $"(type:\"Pro Project\" OR type:\"Project Package\") AND owner:\"{userName}\"";
				}
				return JsonConvert.DeserializeObject<OnlineProjectResponse>(AGOBrowseService.GetSearchContentUsers(query, SortFieldOptions.type, string.Empty, true, true, 0, 99));
			}
			catch
			{
			}
			return null;
		}, BackgroundProgressor.None, TaskContinuationOptions.None).ContinueWith(delegate(Task<OnlineProjectResponse> t)
		{
			if (t.Result != null && t.Result.Results != null)
			{
				foreach (OnlineProjectDeserializeObject item in t.Result.Results)
				{
					// Items of any other type returned by the search are skipped.
					if (item.Type == "Pro Project" || item.Type == "Project Package")
					{
						// The display name takes the item title with the extension of the item's
						// file name; for example, Title "Roads" and Name "Roads.aprx" give
						// "Roads.aprx", and Title "My.Map" gives "My.aprx".
						myContentProjects.Add(new OnlineProject(Path.ChangeExtension(item.Title, Path.GetExtension(item.Name)), item.Url, item.ID, item.PortalUrl, item.Type));
					}
					else if (item.Type == "Project Template")
					{
						myContentProjects.Add(new OnlineTemplate(Path.ChangeExtension(item.Title, Path.GetExtension(item.Name)), item.Url, item.ID, isPortalTemplate: true));
					}
				}
			}
		}, QueuedTask.UIScheduler);
	}

	async Task<Project> IBackStageProjectController.OpenProject(RecentProject recentProject)
	{
		string path = string.Empty;
		if (recentProject == null)
		{
			return null;
		}
		path = recentProject.Path;
		Project currentProject = CurrentProject;
		// Asking for the project that is already open (case-insensitive URI match) returns null
		// and does nothing.
		if (currentProject != null && !string.IsNullOrEmpty(currentProject.URI) && string.Compare(currentProject.URI, path, ignoreCase: true) == 0)
		{
			return null;
		}
		bool projectExists = File.Exists(path);
		try
		{
			// An entry with a portal item URL is treated as a portal project and never reaches the
			// local file checks below.
			if (!string.IsNullOrEmpty(recentProject.PortalProjectItemUrl))
			{
				if (!Util.EnableProProjects())
				{
					string listName = (recentProject.IsPinned ? ArcGIS.Desktop.Internal.Core.Properties.Resources.warningMsg_pinnedProjects : ArcGIS.Desktop.Internal.Core.Properties.Resources.warningMsg_recentProjects);
					// A Yes answer removes the entry from the pinned or recent list that the
					// message names; either answer returns null.
					if (MessageBox.Show(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.MissingProject, listName), ArcGIS.Desktop.Internal.Core.Properties.Resources.MissingProjectCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
					{
						Current.RemoveProjectFromList(recentProject, false, recentProject.IsPinned);
					}
					return null;
				}
				bool isAv2Enabled = false;
				// The non-short-circuit & calls the method first, so isAv2Enabled holds its out
				// value when tested; the error is shown only when support is reported false and
				// the flag is true.
				if (!Util.PortalSupportsPortalProjects(recentProject.PortalProjectItemUrl, out isAv2Enabled) & isAv2Enabled)
				{
					DialogManager.ShowMessageBox(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenFMT, recentProject.Name) + " " + ArcGIS.Desktop.Internal.Core.Properties.Resources.MyContentErrorMessage_PortalVersionNotSupported + ".", ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}
				UserExperienceImprovementLog.Log(UserExperienceEventType.Log, "OpenProject", "Portal");
				return await Current.OpenProProjectAsync(recentProject.PortalProjectItemUrl, recentProject.Name);
			}
			// A missing local file gets the same remove-from-list prompt as portal projects when
			// portal projects are disabled.
			if (!projectExists)
			{
				string listName = (recentProject.IsPinned ? ArcGIS.Desktop.Internal.Core.Properties.Resources.warningMsg_pinnedProjects : ArcGIS.Desktop.Internal.Core.Properties.Resources.warningMsg_recentProjects);
				if (MessageBox.Show(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.MissingProject, listName), ArcGIS.Desktop.Internal.Core.Properties.Resources.MissingProjectCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					Current.RemoveProjectFromList(recentProject, false, recentProject.IsPinned);
				}
				return null;
			}
			// A .ppkx package is unpacked into the configured unpacking folder, into a subfolder
			// named after the package, and the returned path is what gets opened.
			if (string.Compare(Path.GetExtension(path), ".ppkx", ignoreCase: true) == 0)
			{
				string unpackingPPKXLocation = null;
				if (!LocationOptionsManager.GetUnpackingPPKXLocation(ref unpackingPPKXLocation, convertToFull: true, createIfNotExist: true))
				{
					return null;
				}
				if (!Directory.Exists(unpackingPPKXLocation))
				{
					Directory.CreateDirectory(unpackingPPKXLocation);
				}
				string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
				path = await InternalUnpackProjectPackageAsync(path, unpackingPPKXLocation, unpackingPPKXLocation, fileNameWithoutExtension, Progressor.None);
			}
			return await OpenProjectAsync(path);
		}
		catch (Exception)
		{
			// Any exception while opening is reported with the path being opened, which is the
			// unpacked path once unpacking has finished.
			DialogManager.ShowMessageBox(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenFMT, path), string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectCaption, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName), MessageBoxButton.OK, MessageBoxImage.Question);
		}
		return null;
	}

	/// <summary>
	/// Removes the exact entry first; when that fails, it falls back to the first entry whose name
	/// and path both match case-insensitively.
	/// </summary>
	internal void RemoveProject(RecentProject recentProject)
	{
		RecentProject matchingProject = null;
		if (RemoveRecentBackstageProject(recentProject))
		{
			return;
		}
		foreach (RecentProject recentBackstageProject in RecentBackstageProjects)
		{
			if (string.Compare(recentProject.Name, recentBackstageProject.Name, ignoreCase: true) == 0 && string.Compare(recentProject.Path, recentBackstageProject.Path, ignoreCase: true) == 0)
			{
				matchingProject = recentBackstageProject;
				break;
			}
		}
		if (matchingProject != null)
		{
			RemoveRecentBackstageProject(matchingProject);
		}
	}

	/// <summary>
	/// Picks the timestamp in this order: the passed-in value, the portal item's lastModifiedTime,
	/// the cache file's last write time, and finally the current time.
	/// </summary>
	private async Task<DateTime> GetProProjectLastModifiedTime(string proProjectUrl, string proProjectName, string cachePath, string lastModifiedTime)
	{
		if (string.IsNullOrEmpty(lastModifiedTime))
		{
			ItemInfoValue? itemInfo = await ItemInfoHelper.GetItemInfoValueAsync(proProjectUrl);
			if (itemInfo.HasValue)
			{
				lastModifiedTime = itemInfo.Value.lastModifiedTime;
			}
		}
		if (!string.IsNullOrEmpty(lastModifiedTime))
		{
			long unixTime = 0L;
			// A value that does not parse leaves unixTime at zero, which is still passed to the
			// converter; only a throwing conversion falls through to the cache file time.
			long.TryParse(lastModifiedTime, out unixTime);
			try
			{
				return Util.UnixTimeToDateTime(unixTime);
			}
			catch
			{
			}
		}
		if (!string.IsNullOrEmpty(cachePath) && File.Exists(cachePath))
		{
			return File.GetLastWriteTime(cachePath);
		}
		return DateTime.Now;
	}

	internal async Task<Project> OpenProProjectAsync(string proProjectUrl, string proProjectName, string recentProjectPath = "", string lastModifiedTime = "")
	{
		bool endActionOverwritePortalWithCurrent = false;
		bool endActionSaveAs = false;
		ProjectSaveAsResult endActionProjectSaveAsResult = null;
		// The configured offline download folder is used when set, else the default online project
		// folder; it is created if absent.
		string cacheDirectory = ArcGIS.Desktop.Internal.Core.Utilities.ProjectUtil.PortalProjectOfflineLocationDownloadPath;
		if (string.IsNullOrEmpty(cacheDirectory))
		{
			cacheDirectory = DefaultOnlineProjectFolder;
		}
		if (!Directory.Exists(cacheDirectory))
		{
			Directory.CreateDirectory(cacheDirectory);
		}
		string cachePath = ProjectService.GetProProjectCachePath(proProjectUrl, proProjectName, cacheDirectory);
		try
		{
			// Gets the open action and its id for this portal item and cache path on the queued
			// thread; the version properties read below come from the same helper.
			var (actionId, openAction, _) = await QueuedTask.Run(() => PortalProjectActionsHelper.GetActions(proProjectUrl, cachePath));
			var isAdmin = await Util.GetIsAdminFromUserJsonAsync(PortalManager.Current?.ActivePortalItem?.SignedInUser);
			// Handled actions show the upgrade-on-open dialog, and anything but an OK result ends
			// the open; unhandled actions go through CanOpen instead.
			if (UpgradeOnOpenViewModel.IsActionHandled(openAction, actionId, isAdmin))
			{
				OpenPortalProjectAction action = openAction;
				string actionId2 = actionId;
				string localProjectVersion = PortalProjectActionsHelper.LocalProjectVersion;
				string portalProjectVersion = PortalProjectActionsHelper.PortalProjectVersion;
				string applicationVersion = PortalProjectActionsHelper.ApplicationVersion;
				UpgradeOnOpenViewModel portalProjectActionViewModel = new UpgradeOnOpenViewModel(proProjectUrl, action, actionId2, localProjectVersion, portalProjectVersion, applicationVersion);
				await portalProjectActionViewModel.InitializeAsync();
				DialogManager.ShowDialog(portalProjectActionViewModel);
				bool? dialogResult = portalProjectActionViewModel.DialogResult;
				bool valueOrDefault = dialogResult == true;
				if (!valueOrDefault)
				{
					return null;
				}
				UpgradeOnOpenActionEnum upgradeOnOpenActionEnum = UpgradeOnOpenActionEnum.Nothing;
				// When the dialog has no selected action, id "4" defaults to saving a
				// newer-version copy and any other id does nothing extra.
				if (actionId2 == "4")
				{
					upgradeOnOpenActionEnum = UpgradeOnOpenActionEnum.SaveACopyAsYourNewerVersion;
				}
				switch ((portalProjectActionViewModel.SelectedActionVM != null) ? portalProjectActionViewModel.SelectedActionVM.UpgradeOnOpenAction : upgradeOnOpenActionEnum)
				{
				case UpgradeOnOpenActionEnum.SaveACopyAsYourNewerVersion:
					endActionSaveAs = true;
					endActionProjectSaveAsResult = await Project.GetSaveProjectPath(string.Empty, string.Empty, isSaveAs: true, isUntitledMode: false, isReadOnly: false, ArcGIS.Desktop.Internal.Core.Properties.Resources.BrowseProject_OK);
					// Any non-zero status from the save-path prompt ends the open with null.
					if (endActionProjectSaveAsResult.Status != 0)
					{
						return null;
					}
					break;
				case UpgradeOnOpenActionEnum.UpgradeToYourVersionAndOpen:
					endActionOverwritePortalWithCurrent = true;
					break;
				case UpgradeOnOpenActionEnum.RetryUpgrade:
					endActionOverwritePortalWithCurrent = true;
					break;
				case UpgradeOnOpenActionEnum.UpgradeOtherLocalCopy:
					// The chosen saved copy overwrites the cache file, and after opening it is
					// pushed to the portal.
					File.Copy(portalProjectActionViewModel.UseSavedCopyPath, cachePath, overwrite: true);
					endActionOverwritePortalWithCurrent = true;
					break;
				case UpgradeOnOpenActionEnum.SaveACopyAsYourOlderVersion:
					endActionSaveAs = true;
					endActionProjectSaveAsResult = await Project.GetSaveProjectPath(string.Empty, string.Empty, isSaveAs: true, isUntitledMode: false, isReadOnly: false, ArcGIS.Desktop.Internal.Core.Properties.Resources.BrowseProject_OK);
					if (endActionProjectSaveAsResult.Status != 0)
					{
						return null;
					}
					break;
				case UpgradeOnOpenActionEnum.GetUpdates:
					// Deletes the whole folder that holds the cache file, so the later steps find
					// no cached copy.
					Directory.Delete(Directory.GetParent(cachePath).FullName, recursive: true);
					break;
				}
			}
			else
			{
				string errorMessage = string.Empty;
				if (!CanOpen(openAction, actionId, proProjectName, cachePath, PortalProjectActionsHelper.PortalProjectVersion, out errorMessage))
				{
					DialogManager.ShowMessageBox(errorMessage, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
					return null;
				}
			}
		}
		catch
		{
		}
		DateTime proLastModifiedTime = await GetProProjectLastModifiedTime(proProjectUrl, proProjectName, cachePath, lastModifiedTime);
		// A cache file held by another process ends the open for portal projects, since the
		// project may already be open in another instance.
		bool isInUse = FileIsInUse(cachePath, FileShare.None);
		if (isInUse && !string.IsNullOrEmpty(proProjectUrl))
		{
			DialogManager.ShowMessageBox(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.PortalProjectOpen_MultiInstanceError_Message, proProjectName), ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
			return null;
		}
		// When the cached copy can be reused, that project is returned without downloading.
		var (project, result) = await Current.OpenRecentBackIfNewer(cachePath, isInUse, true, proLastModifiedTime);
		if (result)
		{
			return project;
		}
		using ProgressDialog progDlg = new ProgressDialog(ArcGIS.Desktop.Internal.Core.Properties.Resources.DownloadingMessage, ArcGIS.Desktop.Internal.Core.Properties.Resources.CancellingMessage, false);
		new CancelableProgressorSource(progDlg);
		progDlg.Show();
		Exception openProjectException = null;
		string portalUrl = await GetProProjectBaseUrlAsyncWithoutExistenceCheck(proProjectUrl);
		try
		{
			// The portal base URL must prefix the URL of one of the signed-in portal connections
			// (case-insensitive); otherwise the dedicated exception is reported through the shared
			// catch.
			if (!PortalManager.Current.PortalItems.Any((PortalItemViewModel vm) => vm.URL.ToLower().StartsWith(portalUrl.ToLower())))
			{
				throw new ProProjectOpenPortalConnectionDoesNotExistException();
			}
			var openResult = await QueuedTask.Run(delegate
			{
				string localCachePath = string.Empty;
				string errorMessage = string.Empty;
				bool isReadOnly = false;
				try
				{
					OpenProjectResult openProjectResult;
					openProjectResult = default(OpenProjectResult);
					// OpenProProject fills openProjectResult by ref; a lock that was not acquired
					// still yields a local path, but the project opens read-only with the returned
					// message.
					ProjectService.OpenProProject(proProjectUrl, proProjectName, false, cacheDirectory, ref openProjectResult);
					localCachePath = openProjectResult.localCachePath;
					if (openProjectResult.status == OpenProjectStatus.LockNotAcquired)
					{
						errorMessage = openProjectResult.errorMessage;
						isReadOnly = true;
					}
				}
				catch (COMException ex)
				{
					// For this one COM error code an existing cache file is used in place of the
					// download; any other COM error is translated and rethrown to the outer catch.
					if (ex.ErrorCode == -2147160036 && File.Exists(cachePath))
					{
						localCachePath = cachePath;
					}
					else
					{
						throw TranslateException(ex, false);
					}
				}
				// isReadOnly is set true only when the project lock was not acquired, so the
				// read-only branch below runs for that case.
				return new { LocalCachePath = localCachePath, IsReadOnly = isReadOnly, ErrorMessage = errorMessage };
			});
			if (string.IsNullOrEmpty(openResult.LocalCachePath))
			{
				progDlg.Hide();
				DialogManager.ShowMessageBox(string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenFMT, proProjectUrl), ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Question);
				return null;
			}
			// If the path is non-empty but no file exists there, the method returns null without
			// showing a message.
			if (File.Exists(openResult.LocalCachePath))
			{
				// The backstage and start page are closed before opening so the opened project
				// becomes visible.
				FrameworkApplication.CloseBackstage();
				FrameworkApplication.CloseStartPage();
				Project proj = await Current.InternalOpenProjectAsync(openResult.LocalCachePath, true);
				if (openResult.IsReadOnly)
				{
					proj.SetReadOnly(isReadOnly: true);
					proj.UpdateAppTitle();
					ImageSource imageSource = System.Windows.Application.Current.Resources["GenericInformation16"] as ImageSource;
					FrameworkApplication.ShowFooter(ArcGIS.Desktop.Internal.Core.Properties.Resources.RibbonFooterMessage_ReadOnly, imageSource, animate: true);
					DialogManager.ShowMessageBox(openResult.ErrorMessage, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
				// The chosen upgrade actions push the opened local copy to the portal after
				// opening.
				if (endActionOverwritePortalWithCurrent)
				{
					await Project.Current.PushChangesPortalProjectAsync();
				}
				if (endActionSaveAs && endActionProjectSaveAsResult != null)
				{
					// A portal target saves as a new portal item in the chosen folder and name;
					// otherwise the project is saved to the chosen local path.
					if (endActionProjectSaveAsResult.IsProProject)
					{
						CreatePortalProjectSettings portalProjectSettings = await proj.GetPortalProjectSettings();
						portalProjectSettings.FolderID = endActionProjectSaveAsResult.FolderID;
						portalProjectSettings.Name = endActionProjectSaveAsResult.ProProjectName;
						try
						{
							await proj.SaveAsAsync(portalProjectSettings);
						}
						catch
						{
							// On a failed portal save-as with no project current, the app returns
							// to an empty backstage state before the exception is rethrown. If a
							// project is still current, the failure is swallowed and the current
							// project is returned.
							if (Project.Current == null)
							{
								FrameworkApplication.Title = string.Empty;
								FrameworkApplication.State.Deactivate("esri_mapping_openProjectState");
								FrameworkApplication.OpenBackstage("");
								FrameworkApplication.SetBackStageAutoCloseMode(autoCloseBackstage: false);
								throw;
							}
						}
						// Returns whatever project is current after the save-as, not proj.
						return Project.Current;
					}
					await proj.SaveAsAsync(endActionProjectSaveAsResult.Path, false);
					return Project.Current;
				}
				return proj;
			}
		}
		catch (Exception ex)
		{
			openProjectException = ex;
		}
		// All failures from the connection check through the save-as end here: the progress dialog
		// is hidden and one error message is built from the exception.
		if (openProjectException != null)
		{
			progDlg.Hide();
			ShowOpenExceptionErrorMsgBox(openProjectException, portalUrl, proProjectUrl, cachePath, proProjectName);
		}
		return null;
	}

	/// <summary>
	/// Returns true with an empty message for every action not listed here; the listed mismatches
	/// fail unless their action id is exempt, e.g. CanNotOpenWithNewerLocalCache with id "11"
	/// passes.
	/// </summary>
	internal static bool CanOpen(OpenPortalProjectAction action, string actionID, string projectName, string cachePath, string portalDocVer, out string errorMessage)
	{
		errorMessage = string.Empty;
		bool result = true;
		string directoryName = Path.GetDirectoryName(cachePath);
		// The product name and version parsed from the portal document version fill the
		// version-specific messages.
		Util.GetVersionInfo(portalDocVer, out var productName, out var productVersion);
		switch (action)
		{
		case OpenPortalProjectAction.CanNotOpenWithBothNewVersion:
			errorMessage = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenOlderVersion, projectName, productName, productVersion);
			result = false;
			break;
		case OpenPortalProjectAction.CanNotOpenWithNewerLocalCache:
		// The cache-mismatch message names the cache folder so the user can find the local copy.
		case OpenPortalProjectAction.CanNotOpenWithOlderLocalCache:
			if (actionID != "11" && actionID != "12")
			{
				errorMessage = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenOlderCache, projectName, directoryName);
				result = false;
			}
			break;
		case OpenPortalProjectAction.CanNotOpenWithOlderPortalVersion:
		case OpenPortalProjectAction.CanNotOpenWithNewerPortalVersion:
			if (actionID != "7" && actionID != "9" && actionID != "10")
			{
				errorMessage = string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenOlderCacheVersion, projectName, directoryName, productName, productVersion);
				result = false;
			}
			break;
		}
		return result;
	}
}
