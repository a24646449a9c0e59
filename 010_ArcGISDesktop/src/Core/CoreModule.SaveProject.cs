/*
 * Drives saving, save-a-copy, closing and item management for an open project by calling
 * ProjectService, mostly inside QueuedTask.Run so the work runs on the queued worker thread. A
 * save starts in InternalSaveProjectAsync. For a portal project it first asks
 * SaveLocalOnlyOnPortalProjectVersionMismatch whether to do a full save, save only the local
 * cache, or cancel, and then calls InternalSaveProject, where TranslateException turns COM
 * failures into typed exceptions. If a portal save fails, HandleInterruptedSave reads the
 * project's upload, merge and download flags and runs recovery dialogs, with re-entry governed by
 * the shared _isHandlingInterruptedSave field. Closing relies on _lastClosedProjectId and
 * _projectDict.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.SystemCore;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Core
{
    public sealed partial class CoreModule : ArcGIS.Desktop.Framework.Contracts.Module, IProjectServiceSync, IBackStageProjectController, IInternalCoreModule, IPersistModule, ICoreModuleFileHandler, IInternalAGOBrowseServiceProvider, IInternalPackagingServiceProvider
    {
        /// <summary>
        /// Maps a COMException's ErrorCode to a typed project exception by testing the known codes
        /// one after another. For some codes, forSaveContext picks a save-side exception when true
        /// and an open-side one when false; the other codes ignore the flag. Any code not listed
        /// falls through to ProjectSaveGeneralFailureException, even when forSaveContext is false.
        /// Example: ErrorCode -2147160045 with forSaveContext true yields
        /// ProjectSaveAcquireLockFailedException carrying e.Message; with false it yields
        /// ProProjectOpenIsLockedException wrapping e.
        /// </summary>
        internal static Exception TranslateException(COMException e, bool forSaveContext = true)
        {
            if (e.ErrorCode == -2147160041)
            {
                // The cast to Exception gives both branches of the conditional a common type,
                // since the two exception classes are otherwise unrelated.
                return forSaveContext
                    ? (Exception)new ProjectSaveGeneralFailureException()
                    : new ProProjectOpenGeneralFailureException();
            }
            if (e.ErrorCode == -2147160059)
            {
                return new ProjectSavePathNotFoundException();
            }
            if (e.ErrorCode == -2147160058)
            {
                return new ProjectSaveDiskFullException();
            }
            if (e.ErrorCode == -2147160057)
            {
                return new ProjectSaveWriteErrorException();
            }
            if (e.ErrorCode == -2147160056)
            {
                return new ProjectSaveGeneralPortalException();
            }
            if (e.ErrorCode == -2147160055)
            {
                return forSaveContext
                    ? (Exception)new ProjectSaveNotActivePortalException()
                    : new ProProjectOpenPortalIsNotActiveException();
            }
            if (e.ErrorCode == -2147160054)
            {
                return new ProjectSaveNoPortalUrlException();
            }
            // This code and -2147160040 further down produce the same pair of exceptions.
            if (e.ErrorCode == -2147160053)
            {
                return forSaveContext
                    ? (Exception)new ProjectSaveNotSignedOnException()
                    : new OpenProjectNotLoggedInException();
            }
            if (e.ErrorCode == -2147160052)
            {
                return new ProjectSaveCannotGetTokenException();
            }
            if (e.ErrorCode == -2147160051)
            {
                return forSaveContext
                    ? (Exception)new ProjectSaveNotExistException()
                    : new ProProjectOpenNotExistException();
            }
            if (e.ErrorCode == -2147160050)
            {
                return forSaveContext
                    ? (Exception)new ProjectSaveNotAuthorizedException()
                    : new ProProjectOpenNotAuthorizedException();
            }
            if (e.ErrorCode == -2147160049)
            {
                return new ProjectSaveExceedLimitPreCheckException();
            }
            if (e.ErrorCode == -2147160048)
            {
                return new ProjectSaveExceedLimitPostCheckException();
            }
            if (e.ErrorCode == -2147160047)
            {
                return new ProjectSaveFailedToConnectException();
            }
            if (e.ErrorCode == -2147160046)
            {
                return new ProjectSaveAsPortal2PortalNoImplException();
            }
            if (e.ErrorCode == -2147160045)
            {
                // Only the lock case passes the original COM information on, as a message when
                // saving and as the wrapped exception when opening; every other branch discards e.
                return forSaveContext
                    ? (Exception)new ProjectSaveAcquireLockFailedException(e.Message)
                    : new ProProjectOpenIsLockedException(e);
            }
            if (e.ErrorCode == -2147160044)
            {
                return new ProjectSaveFileSizeExceedLimitException();
            }
            if (e.ErrorCode == -2147160042)
            {
                return new ProjectSaveTimedOutException();
            }
            if (e.ErrorCode == -2147160043)
            {
                return new ProjectSaveCanceledException();
            }
            if (e.ErrorCode == -2147160040)
            {
                return forSaveContext
                    ? (Exception)new ProjectSaveNotSignedOnException()
                    : new OpenProjectNotLoggedInException();
            }
            // From here on, most codes return open-side exceptions whatever forSaveContext says,
            // so a save that hits one of them surfaces as an open failure.
            if (e.ErrorCode == -2147160038)
            {
                return new ProProjectOpenWriteCacheFailureException();
            }
            if (e.ErrorCode == -2147160036)
            {
                return new ProProjectOpenNotExistException();
            }
            if (e.ErrorCode == -2147160035)
            {
                return new ProProjectOpenNotAuthorizedException();
            }
            if (e.ErrorCode == -2147160034)
            {
                return new ProProjectOpenNetworkNotAvailabledException();
            }
            if (e.ErrorCode == -2147160033)
            {
                return new ProProjectOpenIsLockedException(e);
            }
            if (e.ErrorCode == -2147160039)
            {
                return new ProProjectOpenGeneralFailureException();
            }
            if (e.ErrorCode == -2147160037)
            {
                return new ProProjectOpenPortalIsNotActiveException();
            }
            if (e.ErrorCode == -2147160032)
            {
                return new ProjectSaveMD5HashComparisonException();
            }
            if (e.ErrorCode == -2147160031)
            {
                return new ProProjectOpenPortalCorruptedProjectException();
            }
            if (e.ErrorCode == -2147160030)
            {
                return new ProjectCloudDriveSaveAsException();
            }
            // Fallback for any unmatched code, zero included.
            return new ProjectSaveGeneralFailureException();
        }

        /// <summary>
        /// Synchronous save core; InternalSaveProjectAsync calls it from inside QueuedTask.Run.
        /// View state is stored before the project is written, so the saved file includes the
        /// current layout and views. With saveLocalOnly set, only the portal project cache is
        /// written and path, portalProjectSyncType and fromInternal are not passed to the service.
        /// COM failures are translated in save context; any other exception is wrapped in a generic
        /// Exception that keeps the original as its inner exception.
        /// </summary>
        internal void InternalSaveProject(string path, int projectID, string viewLayoutXml, List<CIMView> cimViews, Progressor progressor, bool fromInternal, PortalProjectSyncType portalProjectSyncType, bool saveLocalOnly)
        {
            Interop.ThrowOnWrongThread();

            // For the two force-pull types and ForcePush, the progress message is left as the
            // caller set it.
            if (!(portalProjectSyncType == PortalProjectSyncType.ForcePull || portalProjectSyncType == PortalProjectSyncType.ForcePullIgnoreLock || portalProjectSyncType == PortalProjectSyncType.ForcePush))
            {
                progressor.Message = Resources.SaveProjectProgress;
            }
            // A null cimViews list is stored as an empty string rather than a serialized empty
            // array.
            var viewArray = cimViews?.ToArray();
            var cimViewsString = viewArray != null ? CartoXSerializer.SerializeObject(viewArray) : String.Empty;
            ProjectService.SaveViewState(projectID, viewLayoutXml, cimViewsString);
            // The target folder is created before the save so writing to a new location does not
            // fail on a missing directory; this runs outside the try, so I/O errors here propagate
            // unwrapped.
            var directory = System.IO.Path.GetDirectoryName(path);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            try
            {
                if (saveLocalOnly)
                {
                    ProjectService.SaveProProjectCacheOnly(projectID);
                }
                else
                {
                    ProjectService.SaveProject(projectID, path, portalProjectSyncType, fromInternal);
                }
            }
            catch (COMException err)
            {
                // Save context, so shared codes map to the ProjectSave* variants.
                throw TranslateException(err);
            }
            catch (Exception e)
            {
                throw new Exception("ProjectService::SaveProjectAsync Failed", e);
            }
        }

        /// <summary>
        /// Check if current project has portal version mismatch issues when saving.
        /// If user can upgrade the project, then do the upgrade and return FullSave
        /// If user cannot upgrade the project, then show the proper warning message to user
        /// and return SaveLocalOnly if portal project is the project that user want to save to.
        /// </summary>
        /// <returns>
        /// VersionMisMatchOnSaveAction.FullSave: Proceed with full save.
        /// VersionMisMatchOnSaveAction.SaveLocalOnly Save local file only. 
        /// VersionMisMatchOnSaveAction.CancelSave Cancel saving.
        /// </returns>
        private async Task<VersionMisMatchOnSaveAction> SaveLocalOnlyOnPortalProjectVersionMismatch(bool fromInternal, PortalProjectSyncType portalProjectSyncType)
        {
            // Non-portal projects skip every check and dialog and get FullSave.
            VersionMisMatchOnSaveAction action = VersionMisMatchOnSaveAction.FullSave;
            if (Project.Current.IsPortalProject)
            {
                // When no offline download location is configured, DefaultOnlineProjectFolder is
                // used; the folder is created if missing before the cache path is computed from
                // it.
                string proProjectCacheDirectory = ProjectUtil.PortalProjectOfflineLocationDownloadPath;
                if (string.IsNullOrEmpty(proProjectCacheDirectory))
                {
                    proProjectCacheDirectory = DefaultOnlineProjectFolder;
                }
                if (!Directory.Exists(proProjectCacheDirectory))
                {
                    Directory.CreateDirectory(proProjectCacheDirectory);
                }
                var portalProjectUrl = await Project.Current.GetProProjectUrlAsync();
                string cachePath = ProjectService.GetProProjectCachePath(portalProjectUrl, Project.Current.Name, proProjectCacheDirectory);
                // The null-conditional chain hands the helper a null user when there is no active
                // portal or no signed-in user.
                var isAdmin = await ArcGIS.Desktop.Internal.Models.Utilities.Util.GetIsAdminFromUserJsonAsync(PortalManager.Current?.ActivePortalItem?.SignedInUser); 
                (var portalVersion, OpenPortalProjectAction openAction, SavePortalProjectAction saveAction) =
                    await QueuedTask.Run(() =>
                    {
                        return PortalProjectActionsHelper.GetActions(portalProjectUrl, cachePath);
                    });
                string title = Internal.Core.Properties.Resources.SavePortalProject_UpgradeProject_DialogTitle_3;
                // A forced push reuses the overwrite-failure caption for every dialog below.
                if(portalProjectSyncType == PortalProjectSyncType.ForcePush)
                    title = Internal.Core.Properties.Resources.OverwriteExistingFailureCaption;
                // ToString(2) keeps major and minor only, so an application version "3.1.2" is
                // shown as "3.1". A string the Version constructor cannot parse throws here, and
                // the caller then falls back to a full save.
                var appVersion = new Version(PortalProjectActionsHelper.ApplicationVersion);
                var appVersionString = appVersion.ToString(2);
                // The portalVersion codes from GetActions are compared as strings. These four
                // codes show a warning with only OK and always reduce the save to the local cache.
                if (portalVersion == "9" || portalVersion == "10" || portalVersion == "13" || portalVersion == "14")
                {
                    DialogManager.ShowMessageBox(string.Format(Internal.Core.Properties.Resources.SavePortalProject_VersionMismatch_DialogText_User,
                    appVersionString,
                    PortalProjectActionsHelper.PortalProjectVersion),
                    title,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                    action = VersionMisMatchOnSaveAction.SaveLocalOnly;
                }
                else if (portalVersion == "7")
                {
                    if (DialogManager.ShowMessageBox(string.Format(Internal.Core.Properties.Resources.SavePortalProject_UpgradeProject_DialogText_1,
                       appVersionString,
                       PortalProjectActionsHelper.PortalProjectVersion),
                        title,
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Warning) != MessageBoxResult.OK)
                    {
                        action = VersionMisMatchOnSaveAction.CancelSave;
                    }
                }
                else if (portalVersion == "8")
                {
                    // For this code, admins get the same OK/Cancel choice as the previous case,
                    // while other users are only warned and get a local-only save. Any
                    // portalVersion not matched above keeps FullSave with no dialog.
                    if (isAdmin)
                    {
                        if (DialogManager.ShowMessageBox(string.Format(Internal.Core.Properties.Resources.SavePortalProject_UpgradeProject_DialogText_1, 
                            appVersionString,
                            PortalProjectActionsHelper.PortalProjectVersion),
                            title,
                            MessageBoxButton.OKCancel,
                            MessageBoxImage.Warning) != MessageBoxResult.OK)
                        {
                            action = VersionMisMatchOnSaveAction.CancelSave;
                        }
                    }
                    else
                    {
                        DialogManager.ShowMessageBox(string.Format(Internal.Core.Properties.Resources.SavePortalProject_UpgradeProject_DialogText_3,
                            appVersionString,
                            PortalProjectActionsHelper.PortalProjectVersion),
                            title,
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        action = VersionMisMatchOnSaveAction.SaveLocalOnly;
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// Async entry for Save. It runs on QueuedTask with the caller's progressor. The version
        /// check is skipped for Save As and for non-portal projects. A CancelSave result returns
        /// without saving or throwing, so the task completes as if it succeeded. On failure, a
        /// portal project with sync type None gets a recovery attempt; when HandleInterruptedSave
        /// returns false the original exception is swallowed. An exception raised by the handler
        /// propagates instead of the original one.
        /// </summary>
        internal Task InternalSaveProjectAsync(string path, int projectID, string viewLayoutXml, List<CIMView> cimViews, Progressor progressor, bool fromInternal, PortalProjectSyncType portalProjectSyncType, bool isSaveAs)
        {
            return QueuedTask.Run(async () =>
            {
                try
                {
                    VersionMisMatchOnSaveAction action = VersionMisMatchOnSaveAction.FullSave;
                    if (!isSaveAs && Project.Current.IsPortalProject)
                    {
                        try
                        {
                            action = await SaveLocalOnlyOnPortalProjectVersionMismatch(fromInternal, portalProjectSyncType);
                            if (action == VersionMisMatchOnSaveAction.CancelSave)
                            {
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            // in case of local check failing, still do the full save, which will fail if there is some versioning failure
                            action = VersionMisMatchOnSaveAction.FullSave;
                        }
                    }

                    // Only SaveLocalOnly turns on the cache-only path; FullSave, including the
                    // fallback after a failed check, goes through ProjectService.SaveProject.
                    bool saveLocalOnly = action == VersionMisMatchOnSaveAction.SaveLocalOnly;
                    InternalSaveProject(path, projectID, viewLayoutXml, cimViews, progressor, fromInternal, portalProjectSyncType, saveLocalOnly);
                }
                catch (Exception ex)
                {
                    // Defaults to rethrowing; forced sync types and non-portal projects never
                    // reach the recovery handler.
                    bool rethrow = true;
                    if (Project.Current.IsPortalProject)
                    {
                        try
                        {
                            if (portalProjectSyncType == PortalProjectSyncType.None)
                            {
                                rethrow = await HandleInterruptedSave(path, projectID, viewLayoutXml, cimViews, progressor, portalProjectSyncType, ex.Message);
                            }
                        }
                        catch (Exception e2)
                        {
                            // pass the nested exception up
                            throw (e2);
                        }
                    }
                    if (rethrow)
                    {
                        throw;
                    }
                }
                finally
                {
                    // Project.Current can be null here, for example after HandleInterruptedSave
                    // closed the project and reopening did not complete, so it is checked before
                    // the portal save flags are cleared.
                    if (Project.Current != null)
                    {
                        Project.Current.ResetPortalProjectSaveStates();
                    }
                }
            }, progressor);
        }

        /// <summary>
        /// This function is for handling the system-interrupted save on portal projects
        /// 1) If uploading, show dialog to let the user retry or restore a saved copy.
        /// 2) If merge failed, close the project and load web link again. 
        /// 3) If downloading failed, show dialog to ask try again later. 
        /// 4) Any exceptions will be thrown. 
        /// 
        /// Return Value: True - rethrow the exception. False - stop rethrowing.
        /// </summary>
        private async Task<bool> HandleInterruptedSave(string path, int projectID, string viewLayoutXml, List<CIMView> cimViews, Progressor progressor, PortalProjectSyncType portalProjectSyncType, string errorMessage)
        {
            // Returns true to mean the caller should rethrow its exception. When a call arrives
            // while _isHandlingInterruptedSave is already set, the flag is cleared and true is
            // returned without any dialog, so nested save failures are not handled twice.
            bool rethrow = true;
            if (_isHandlingInterruptedSave)
            {
                _isHandlingInterruptedSave = false;
                return rethrow;
            }

            _isHandlingInterruptedSave = true;
            try
            {
                // The backup sits next to the cache with a .bak extension, e.g. C:\p\proj.aprx
                // becomes C:\p\proj.bak.
                var localCacheLocation = Project.Current.PhysicalPath;
                var bakLocalCacheLocation = Path.ChangeExtension(localCacheLocation, "bak");

                // The three state flags are copied before ResetPortalProjectSaveStates clears
                // them; reading them after the reset would lose which phase was interrupted.
                var isProjectUploading = Project.Current.IsPortalProjectUploading;
                var IsPortalProjectMergingLocal = Project.Current.IsPortalProjectMergingLocal;
                var isProjectDownloading = Project.Current.IsPortalProjectDownloading;
                Project.Current.ResetPortalProjectSaveStates();

                // Upload interrupted: the user can restore a saved copy or retry the push.
                if (isProjectUploading)
                {
                    //UI update must run on application dispatcher ui thread
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        InterruptedSaveViewModel viewModel = new InterruptedSaveViewModel(errorMessage);
                        await viewModel.InitAsync();

                        DialogManager.ShowDialog(viewModel);

                        // A null or false dialog result leaves rethrow true, so the original save
                        // error propagates.
                        if (viewModel.DialogResult.GetValueOrDefault())
                        {
                            rethrow = false;
                            // Answering No to the overwrite confirmation leaves rethrow false and
                            // changes nothing on disk.
                            if (viewModel.UseSavedCopy)
                            {
                                //Overwrite the current local project cache with selected file.
                                if (DialogManager.ShowMessageBox(Resources.OverwriteConfirmationDlg_SelectedSaveText,
                                  Resources.OverwriteConfirmationDlg_Title,
                                  MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    try
                                    {
                                        // The steps are ordered so the file is released before it
                                        // is moved: close the project, move the current cache to
                                        // .bak (overwriting any old backup), copy the chosen file
                                        // into place, reopen it, then push it to the portal.
                                        await Project.Current.InternalCloseAsync(false);
                                        // keep a backup just for the specific situation where copy succeeds closeproject fails
                                        File.Move(localCacheLocation, bakLocalCacheLocation, true);
                                        File.Copy(viewModel.UseSavedCopyPath, localCacheLocation);
                                        await OpenProjectAsync(localCacheLocation);
                                        await Project.Current.PushChangesPortalProjectAsync();
                                    }
                                    catch
                                    {
                                        // If no project is open after the failure, the backup is
                                        // moved back and reopened when a cache file exists. The
                                        // exception is then rethrown through the awaited
                                        // dispatcher task and out of this method, so
                                        // InternalSaveProjectAsync throws it in place of the
                                        // original error.
                                        if (Project.Current == null)
                                        {
                                            if (File.Exists(bakLocalCacheLocation))
                                            {
                                                File.Move(bakLocalCacheLocation, localCacheLocation, true);
                                            }
                                            var retainLocalCacheOpen = File.Exists(localCacheLocation);
                                            if (retainLocalCacheOpen)
                                            {
                                                await OpenProjectAsync(localCacheLocation);
                                            }
                                        }
                                        throw;
                                    }
                                    finally
                                    {
                                        // Runs on success and failure; after a restore the .bak no
                                        // longer exists, so this only removes a backup left
                                        // behind.
                                        if (File.Exists(bakLocalCacheLocation))
                                        {
                                            File.Delete(bakLocalCacheLocation);
                                        }
                                    }
                                }
                            }
                            else if (viewModel.RetrySave)
                            {
                                // A failed retry sets rethrow back to true, so the original save
                                // exception is rethrown and the retry's own exception is
                                // discarded.
                                try
                                {
                                    await Project.Current.PushChangesPortalProjectAsync();
                                }
                                catch (Exception)
                                {
                                    rethrow = true;
                                }
                            }
                        }
                    });
                }
                else if (IsPortalProjectMergingLocal)
                {
                    // Local merge interrupted: after the dialog, whatever its result, the project
                    // is rebuilt from the portal. The URL is read before closing because it comes
                    // from Project.Current; the local cache is then deleted so that opening the
                    // URL fetches a fresh copy.
                    rethrow = false;
                    InterruptedSaveMergeFailViewModel viewModel = null;
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        viewModel = new InterruptedSaveMergeFailViewModel();
                        DialogManager.ShowDialog(viewModel);

                        rethrow = false;
                        var url = await Project.Current.GetProProjectUrlAsync();

                        await Project.Current.InternalCloseAsync(false);
                        File.Delete(localCacheLocation);
                        await OpenProjectAsync(url);
                    });
                }
                else if (isProjectDownloading)
                {
                    // Download interrupted: only an informational dialog is shown, synchronously
                    // on the UI thread, and the original exception is swallowed.
                    rethrow = false;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        InterruptedSaveDownloadFailViewModel viewModel = new InterruptedSaveDownloadFailViewModel();
                        DialogManager.ShowDialog(viewModel);
                    });
                }
            }
            finally
            {
                // Cleared on every exit path, including exceptions from the recovery steps. If no
                // state flag was set, rethrow stays true.
                _isHandlingInterruptedSave = false;
            }
            return rethrow;
        }

        /// <summary>
        /// Same view-state and folder steps as InternalSaveProject, but it writes a separate copy
        /// through SaveACopyProject and has no portal version check or error translation. Every
        /// failure, including folder creation, surfaces as a plain Exception with a fixed message.
        /// </summary>
        internal Task InternalSaveACopyProjectAsync(string path, int projectID, string viewLayoutXml, List<CIMView> cimViews, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                progressor.Message = Resources.SaveProjectProgress;
                try
                {
                    var viewArray = cimViews?.ToArray();
                    var cimViewsString = viewArray != null ? CartoXSerializer.SerializeObject(viewArray) : String.Empty;
                    ProjectService.SaveViewState(projectID, viewLayoutXml, cimViewsString);

                    var directory = System.IO.Path.GetDirectoryName(path);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    ProjectService.SaveACopyProject(projectID, path);

                }
                catch (Exception)
                {
                    throw new Exception("ProjectService::SaveProjectAsync Failed");
                }
            }, progressor);
        }

        /// <summary>
        /// Closes on the worker thread. A repeat close of the id recorded in _lastClosedProjectId,
        /// or an id missing from _projectDict, returns without calling the service. The id is
        /// recorded only after CloseProject succeeds, so a failed close can be attempted again. For
        /// a cloud-drive-locked project the file is unlocked afterwards; unlock failures and its
        /// error message are ignored. COM failures are wrapped with the COMException as the inner
        /// exception.
        /// </summary>
        internal Task InternalCloseProjectAsync(int projectID, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                // This is to resolve an issue where the project close callbacks
                // could be called twice under certain combination of paths through the code.
                // If the id being closed matches the previously closed project, stop.
                // See Bug #2464.
                if (_lastClosedProjectId == projectID)
                    return;

                // We need the project info to be able to unlock at the end
                Project p;
                // The Project object is looked up before closing because its IsCloudDriveLocked
                // and Path are needed after the service has closed it.
                if (!_projectDict.TryGetValue(projectID, out p))
                {
                    return;
                }
                progressor.Message = Resources.CloseProjectProgress;

                try
                {
                    ProjectService.CloseProject(projectID);
                    _lastClosedProjectId = projectID;
                    if (p.IsCloudDriveLocked)
                    {
                        try
                        {
                            string errorMessage;
                            CloudDriveManager.UnlockFile(p.Path, out errorMessage);
                        }
                        catch (Exception)
                        {
                            // No error handling - nothing that the user can do
                        }
                    }
                }
                catch (COMException err)
                {
                    throw new Exception("CoreModule::InternalCloseProjectAsync Failed", err);
                }
            }, progressor);
        }       

        /// <summary>
        /// Runs ImportProjectItem on the worker thread, reporting through the cancelable
        /// progressor.
        /// </summary>
        internal Task<Tuple<string[], string[], string[][]>> ImportProjectItemAsync(int projectID, string[] types, string[] filePaths, ImportParameters parameters, CancelableProgressor progressor)
        {
            return QueuedTask.Run(() => ImportProjectItem(projectID, types, filePaths, parameters, progressor), progressor);
        }

        /// <summary>
        /// Imports each file in filePaths in order. types[i] is paired with filePaths[i], so types
        /// must be at least as long. It returns three arrays with one slot per file: container ids,
        /// CIM ids, and the id array from ImportItem. Files that are skipped leave null in all
        /// three. The loop index i is declared outside the try so the catch can name the failing
        /// file.
        /// </summary>
        internal Tuple<string[], string[], string[][]> ImportProjectItem(int projectID, string[] types, string[] filePaths,
            ImportParameters parameters, CancelableProgressor progressor)
        {
            int i = 0;
            try
            {
                var containerIds = new string[filePaths.Length];
                var cimIds = new string[filePaths.Length];

                var cimIdsArray = new string[filePaths.Length][];
                for (i = 0; i < filePaths.Length; i++)
                {
                    // Cancellation is checked only between files; one already importing runs to
                    // completion.
                    if (progressor.CancellationToken.IsCancellationRequested)
                        throw new OperationCanceledException();

                    var file = filePaths[i];
                    // Files ending in .msd (case-sensitive match) are skipped without import or a
                    // progress update.
                    if (file.EndsWith(".msd"))
                    {
                        continue;
                    }

                    // Unpack the .mpk first so itemInfo is available
                    var itemInfoValue = ItemInfoHelper.GetItemInfoValue(file);
                    var typeId = itemInfoValue.Value.typeID;
                    // Map and basemap package types are unpacked before import, so the service can
                    // read their item information.
                    if ((typeId == "map_mpk") || (typeId == "map_mpkx") || (typeId == "map_mmpk") || (typeId == "map_bpk") || (typeId == "map_bpkx"))
                    {
                        PackagingService.UnpackMapPackage(file);
                    }

                    String containerId = "", cimId = "";
                    ArcGIS.Desktop.Internal.Models.Utilities.Util.LogImportingDoc(file, true);
                    // The import-start and import-end log calls bracket the service call, and the
                    // end call runs even when the import throws.
                    try
                    {
                        cimIdsArray[i] = ProjectService.ImportItem(projectID, types[i], filePaths[i], ref parameters, out containerId, out cimId);
                    }
                    finally
                    {
                        ArcGIS.Desktop.Internal.Models.Utilities.Util.LogImportingDoc(file, false);
                    }

                    // If a .mapx file was loaded, set the DisplayUnitEnvironment
                    if (typeId == "map_mapx" || typeId == "map_mxd")
                    {
                        DisplayUnitEnvironment.GetEnvironment.SyncDisplayUnitSettingsWithCIM();
                    }

                    containerIds[i] = containerId;
                    cimIds[i] = cimId;

                    // Progress counts processed files, e.g. after the third file the value is 3; a
                    // skipped .msd does not advance it.
                    progressor.Value = (uint)(i + 1);
                }
                return new Tuple<string[], string[], string[][]>(containerIds, cimIds, cimIdsArray);
            }
            catch (COMException err)
            {
                // A COM failure caused by cancellation is reported as OperationCanceledException.
                // Otherwise the failing path is attached under the key "file" in Data. Non-COM
                // exceptions propagate unchanged.
                if (progressor.CancellationToken.IsCancellationRequested)
                    throw new OperationCanceledException();

                else throw new Exception("ProjectService::ImportProjectItemAsync", err)
                    { Data = { { "file", filePaths[i] } } };
            }
        }

        /// <summary>
        /// Returns true when both removals succeed and false on any COM failure. The map-container
        /// removal comes first; if the second call fails, the first removal is not undone.
        /// </summary>
        internal bool RemoveProjectItemCIM(int projectID, string type, string path)
        {
            try
            {
                //First remove from any map containers that have it
                ProjectService.RemoveItem(projectID, path);
                //Now remove it from the project
                ProjectService.RemoveProjectItem(projectID, type, path);
                return true;
            }
            catch (COMException)
            { }
            return false;
        }

        /// <summary>
        /// Updates the item's alias on the worker thread; a COM failure becomes a plain Exception
        /// with a fixed message.
        /// </summary>
        internal Task RenameProjectItemAsync(int projectID, string type, string path, string name)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    ProjectService.UpdateProjectItemAlias(projectID, type, path, name);
                }
                catch (COMException)
                {
                    throw new Exception("ProjectService::UpdateProjectItemAliasAsync Error");
                }
            });
        }

        /// <summary>
        /// Builds a new item from the prototype of the container type and adds its CIM state to the
        /// project. A missing container or prototype returns false. A COM failure throws rather
        /// than returning false. The call is synchronous, with no queued-task wrapper of its own.
        /// </summary>
        internal bool AddProjectItemCIM(Project project, string containerType, string path, string name, string data)
        {
            try
            {
                //First create the item from its prototype
                IProjectItemContainer container = ItemCacheFactory.Current.GetProjectItemContainer(containerType);
                if (container == null)
                {
                    return false;
                }
                var item = container.CreateItemPrototype(name, path, containerType, data);
                if (item == null)
                {
                    return false;
                }
                // Items created without an ID get a new GUID string, so the CIM state always
                // carries an identifier.
                if (string.IsNullOrEmpty(item.ID))
                {
                    ((IItemInternal)item).SetID(Guid.NewGuid().ToString());
                }
                // The container type is set both on the ContainerType property and, for editable
                // items, through SetType.
                item.ContainerType = containerType;
                if (item is IProjectItemEdit)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    (item as IProjectItemEdit).SetType(containerType);
                }

                //Get the CIM state
                var cimItemState = ((IItemInternal)item).GetCimItemState();
                ProjectService.AddCIMProjectItem(project.ID, cimItemState);
            }
            catch (COMException)
            {
                throw new Exception("ProjectService::AddProjectItemAsync Error");
            }
            return true;
        }

        /// <summary>
        /// The CIM state is taken outside the try, so an item that does not implement IItemInternal
        /// throws InvalidCastException rather than the wrapped service error.
        /// </summary>
        internal void UpdateProjectItem(int projectID, Item projectItem)
        {   
            //Get the CIM state
            var cimItemState = ((IItemInternal)projectItem).GetCimItemState();
            try
            {
                ProjectService.UpdateProjectItem(projectID, cimItemState);
            }
            catch (COMException)
            {
                throw new Exception("ProjectService::UpdateProjectItemAsync Error");
            }
        }

        /// <summary>
        /// Queued-task wrapper around UpdateProjectItem.
        /// </summary>
        internal Task UpdateProjectItemAsync(int projectID, Item projectItem)
        {
            return QueuedTask.Run(() =>
            {
                UpdateProjectItem(projectID, projectItem);
            });
        }

        /// <summary>
        /// Queued-task wrapper around UpdateProjectItemData.
        /// </summary>
        internal Task UpdateProjectItemDataAsync(int projectID, string type, string path, string data)
        {
            return QueuedTask.Run(() =>
            {
                UpdateProjectItemData(projectID, type, path, data);
            });
        }

        /// <summary>
        /// Writes the item's property data; a COM failure becomes a plain Exception with a fixed
        /// message.
        /// </summary>
        internal void UpdateProjectItemData(int projectID, string type, string path, string data)
        {
            try
            {
                ProjectService.UpdateProjectItemProperties(projectID, type, path, data);
            }
            catch (COMException)
            {
                throw new Exception("ProjectService::UpdateProjectItemPropertiesAsync Error");
            }
        }

        internal Task<string> GetProjectItemDataAsync(int projectID, string type, string path)
        {
            return QueuedTask.Run<string>(() =>
            {
                return GetProjectItemData(projectID, type, path);
            });
        }

        /// <summary>
        /// A COM failure returns an empty string, so callers cannot tell a failed read from an item
        /// whose properties are empty.
        /// </summary>
        internal string GetProjectItemData(int projectID, string type, string path)
        {
            try
            {
                return ProjectService.GetProjectItemProperties(projectID, type, path);
            }
            catch (COMException)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Reports shutdown success as true and a COM failure as false; other exceptions fault the
        /// task.
        /// </summary>
        internal Task<bool> ShutdownAsync(Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    ProjectService.Shutdown();
                    return true;
                }
                catch (COMException)
                {
                }
                return false;
            }, progressor);
        }

        /// <summary>
        /// Creates a file geodatabase on the worker thread; a COM failure yields false instead of
        /// an exception.
        /// </summary>
        internal static Task<bool> CreateGDBAsync(string parentFolder, string gdbName, Progressor progressor)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    ProjectService.CreateGDB(parentFolder, gdbName);
                    return true;
                }
                catch (COMException)
                {
                }
                return false;
            }, progressor);
        }

        /// <summary>
        /// Same pattern as CreateGDBAsync, for a toolbox; the progressor may be omitted.
        /// </summary>
        internal static Task<bool> CreateTBXAsync(string parentFolder, string tbxName, Progressor progressor = null)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    ProjectService.CreateTBX(parentFolder, tbxName);
                    return true;
                }
                catch (COMException)
                {
                }
                return false;
            }, progressor);
        }

        /// <summary>
        /// Registers this module for service callbacks only if ProjectService implements
        /// IDesktopServiceRegisterSync; otherwise it does nothing.
        /// </summary>
        internal void Advise()
        {
            (ProjectService as IDesktopServiceRegisterSync)?.Advise(this);
        }

        #region -- deserialize JSON of projects --

        /// <summary>
        /// Holds the organization name from online JSON.
        /// </summary>
        internal class OnlineOrganizationDeserializeObject
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Holds the portal flag, portal name, id and signed-in user from a portal response.
        /// </summary>
        internal class OnlinePortalResponse
        {
            public bool IsPortal { get; set; }
            public string PortalName { get; set; }
            public string ID { get; set; }
            public OnlineUser User { get; set; }
        }

        /// <summary>
        /// Holds the fields of an online project item. Created is numeric while Modified and the
        /// count and rating fields are strings, so values have to match those types when the JSON
        /// is read.
        /// </summary>
        internal class OnlineProjectDeserializeObject
        {
            public string ID { get; set; }
            public string Owner { get; set; }
            public string OwnerFolder { get; set; }
            public long Created { get; set; }
            public string Modified { get; set; }
            public string GUID { get; set; }
            public string Name { get; set; }
            public string Title { get; set; }
            public string Type { get; set; }
            public List<string> TypeKeywords { get; set; }
            public string Description { get; set; }
            public List<string> Tags { get; set; }
            public string Snippet { get; set; }
            public string Thumbnail { get; set; }
            public string Documentation { get; set; }
            public double[][] Extent { get; set; }
            public string SpatialReference { get; set; }
            public string AccessInformation { get; set; }
            public string LicenseInfo { get; set; }
            public string Culture { get; set; }
            public string Url { get; set; }
            public string Access { get; set; }
            public string Size { get; set; }
            public string NumComments { get; set; }
            public string NumRatings { get; set; }
            public string AvgRating { get; set; }
            public string NumViews { get; set; }
            /// <summary>
            /// Only this class or a subclass can set IsContainer.
            /// </summary>
            public bool IsContainer { get; protected set; }

            /// <summary>
            /// Both type properties return an empty string unless a subclass overrides them.
            /// </summary>
            public virtual string ItemTypeID
            {
                get { return String.Empty; }
            }

            public virtual string ItemType
            {
                get { return String.Empty; }
            }

            public virtual string PortalUrl { get; set; }

            public virtual string ItemJSONAsString { get; set; }
        }

        #endregion

    }
}
