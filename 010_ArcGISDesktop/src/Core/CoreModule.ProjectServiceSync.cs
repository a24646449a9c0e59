using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;
using Properties = ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
  public sealed partial class CoreModule : Module, IProjectServiceSync, IBackStageProjectController, IInternalCoreModule, IPersistModule, ICoreModuleFileHandler, IInternalAGOBrowseServiceProvider, IInternalPackagingServiceProvider
  {
    #region IProjectServiceSync Members

    /// <summary>
    /// Callback to handle a Core Authoritative database update, used to update portal based project items in Pro.
    /// No error message display for all calls on this synchronous interface.
    /// </summary>
    void IProjectServiceSync.OnProjectServiceUpdateProjectItemProperties(int repositoryID, string path, string containerType, string data)
    {
      // Updates apply only to the current project; callbacks for any other repository ID are
      // dropped silently.
      Project project = null;
      if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out project))
        project.OnUpdateProjectItemProperties(path, containerType, data);
    }

    /// <summary>
    /// Threadsafe callback to update the project with the xml layout
    /// </summary>
    void IProjectServiceSync.OnProjectServiceAddCIMGISProject(int repositoryID, string xmlGISProject)
    {
      Project project = null;
      if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out project))
      {
        var serializer = new XmlSerializer(typeof(CIMGISProject));
        var reader = new StringReader(xmlGISProject);
        CIMGISProject gis = null;

        try
        {
          gis = serializer.Deserialize(reader) as CIMGISProject;
        }
        catch (Exception exc)
        {
          // Malformed layout XML leaves the project's views and layout unchanged.
          return;
        }

        project.ViewLayoutXml = gis.ViewLayoutXML;

        // Views are replaced, not merged: the list is cleared even when the new project has no
        // views.
        project.ProjectViews.Clear();
        if (gis.Views != null)
        {
          foreach (var v in gis.Views)
            project.ProjectViews.Add(v);
        }
      }
    }

    /// <summary>
    /// Must run on the UI thread; both native close callbacks marshal here. Unknown or already
    /// removed IDs are ignored, so a repeated close is harmless.
    /// </summary>
    internal void OnProjectClosed(int projectId)
    {
      Project project = null;
      if (!_projectDict.TryGetValue(projectId, out project) || project == null)
        return;

      //Called when a project is being closed. Reset the item cache.
      ItemCacheFactory.Current.Reset();

      //raise project closed event on UI thread
      if (_project == project)
      {
        // The closed event is published before the current project is cleared, so handlers can
        // still read it. It is raised only when the closing project is the current one.
        ProjectClosedEvent.Publish(new ProjectEventArgs(project));
        _project = null;
      }
      _projectOperationManager = null;

      // Removing the entry last means later callbacks for this ID fail the dictionary lookup and
      // return early.
      _projectDict.Remove(projectId);

      //Clear any system notifications associated with the closed project
      NotificationManager.ClearProjectNotifications();
    }

    internal void OnProjectSaved(int projectId)
    {
      Project project = null;
      if (!_projectDict.TryGetValue(projectId, out project) || project == null)
        return;

      // Marks the saved project clean, the one looked up by the saved ID.
      SetProjectCleanLater(project);

      // After a save the file is written in the app's own format, so the version mismatch state
      // and stored doc version are reset.
      project.ProjectVersionLevel = Project.ProjectVersionComparisonResult.SameAsApp;
      project.DocVersion = "";
    }

    /// <summary>
    /// Raised for authenticated client (ArcGIS Pro) to handle a native Core project closed event.
    /// </summary>
    void IProjectServiceSync.OnCloseProject(int projectID)
    {
      //if not UI thread, marshall to UI thread and then call OnProjectClosed.
      if (Application.Current.Dispatcher.CheckAccess() == false)
      {
        Application.Current.Dispatcher.Invoke(() => { OnProjectClosed(projectID); return; });
      }
      else
      {
        OnProjectClosed(projectID);
      }
    }

    void IProjectServiceSync.OnSaveProject(int projectID)
    {
      //if not UI thread, marshall to UI thread and then call OnProjectSaved.
      if (Application.Current.Dispatcher.CheckAccess() == false)
      {
        Application.Current.Dispatcher.Invoke(() => { OnProjectSaved(projectID); return; });
      }
      else
      {
        OnProjectSaved(projectID);
      }
    }

    void IProjectServiceSync.OnInvokeReloadFindProviders()
    {
      ProjectNotificationEvent.Publish(new ProjectNotificationTextEventArgs("Refresh find providers"));
    }


    /// <summary>
    /// Returns the portal action report to apply: the original JSON when nothing conflicts or the
    /// dialog is accepted as is, the revised report after resolution, or the literal "canceled" /
    /// "timedout" when the user closes or the timer ends the dialog.
    /// </summary>
    private string GetConflictResolution(int projectID, PortalProjectConflictUIPayload conflictUIPayload, PortalProjectSyncType syncType, bool showUI)
    {
      // assume we aren't going to make any adjustments to the portal info
      string revisedActionReport = conflictUIPayload.originalJson;

      // if there's at least one conflict
      if (!conflictUIPayload.items.Any(i => i.hasConflict))
      {
        return revisedActionReport;
      }

      if (ArcGIS.Desktop.Internal.Models.Utilities.Util.EnableProProjects())
      {
        var conflictModel = new PortalProjectConflictResolutionDlgViewModel(conflictUIPayload, showUI);

        if (conflictModel.HasConflicts || ArcGIS.Desktop.Internal.Models.Utilities.Util.ShouldAlwaysShowConflictDialog())
        {
          // Unattended sync resolves every conflict in the direction of the sync: pulls take the
          // portal copy, all other sync types take the local copy.
          if (showUI == false)
          // unattended
          {
            if (syncType == PortalProjectSyncType.Pull || syncType == PortalProjectSyncType.ForcePull)
            {
              conflictModel.SetAllToPullCommand.Execute(null);
            }
            else
            {
              conflictModel.SetAllToPushCommand.Execute(null);
            }

            conflictModel.AcceptCommandExecute();
          }
          else
          {
            // The timer starts before the modal dialog opens so that an unanswered dialog can
            // auto-cancel; WasAutoCanceled then separates a timeout from a user cancel.
            conflictModel.StartContinuationTimer();
            DialogManager.ShowDialog(conflictModel);
            if (conflictModel.DialogResult.HasValue && conflictModel.DialogResult.Value == true)
            {
              // no need to adjust the report.
            }
            else
            {
              if (conflictModel.WasAutoCanceled == false)
                return "canceled";
              else 
                return "timedout";
            }
          }

          // Reached for both accepted and unattended paths, so the report always reflects the
          // choices applied in the view model.
          revisedActionReport = conflictModel.RevisedActionReport;
        }
      }

      return revisedActionReport;
    }

    void IProjectServiceSync.OnSavingProProjectStripCredentials(int projectID)
    {
      var e = new ProProjectStripCredentialsEventArgs(projectID);
      ProProjectSavingStripCredentialsEvent.Publish(new ProProjectStripCredentialsEventArgs(projectID));
    }

    string IProjectServiceSync.OnSavingProProjectGetConflictResolution(int projectID, string conflictUIPayload, PortalProjectSyncType syncType, bool showUI)
    {
      // this is synchronous-callback from the native code
      // assert that we are on the right thread
      Interop.ThrowOnWrongThread();

      // parse the payload
      PortalProjectConflictUIPayload payload = new PortalProjectConflictUIPayload(conflictUIPayload);
      // Called on the native callback thread but needs the UI thread for the dialog; Invoke blocks
      // until the resolution is known, because the native caller waits for the returned string.
      return Application.Current.Dispatcher.Invoke(() => GetConflictResolution(projectID, payload, syncType, showUI));

    }

    void IProjectServiceSync.OnSavingProProjectNotifyPull(int projectID, string[] updatedPaths)
    {
      // this is synchronous-callback from the native code
      // assert that we are on the right thread
      Interop.ThrowOnWrongThread();

      Project project;
      if (GetCurrentProjectID() != projectID || !_projectDict.TryGetValue(projectID, out project))
        return;

      if (updatedPaths?.Any() != true)
        return;

      // Only items whose Path matches exactly (case-sensitive) one of the updated paths are
      // refreshed, and of those only portal project items.
      foreach (var projectItem in project.GetItems<Item>().Where(i => updatedPaths.Contains(i.Path)))
      {
        if (projectItem is IPortalProjectItem pItem)
        {
          pItem.OnPull();

          // The metadata module is looked up lazily on first use and cached for later pulls.
          if (_metadataModule == null)
            _metadataModule = ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata;
          _metadataModule.OnItemMetadataUpdated(projectItem);
        }
      }
    }

    void IProjectServiceSync.OnSavingProProjectInvokeDelete(int projectID, string projectItemPath)
    {
      // this is synchronous-callback from the native code
      // assert that we are on the right thread
      Interop.ThrowOnWrongThread();

      Project project;
      if (GetCurrentProjectID() != projectID || !_projectDict.TryGetValue(projectID, out project))
        return;

      // Path matching here ignores case, unlike the pull notification. No match, or a non-portal
      // item, means nothing is deleted.
      var item = project.GetItems<Item>().FirstOrDefault(i => projectItemPath.Equals(i.Path, StringComparison.OrdinalIgnoreCase)) as IPortalProjectItem;
      if (item == null)
        return;

      item.Delete();
    }

    void IProjectServiceSync.OnUpdateProjectDefaultItem(int repositoryID, string containerType, string path)
    {
      Project project = null;
      if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out project))
      {
        project.OnUpdateProjectDefaultItem(containerType, path);
      }
    }

    void IProjectServiceSync.OnPortalProjectIsUploadingChanged(bool isUploading)
    {
      var UIProject = Project.Current;
      if (UIProject == null)
        return;

      UIProject.IsPortalProjectUploading = isUploading;
    }

    void IProjectServiceSync.OnPortalProjectIsMergingLocalChanged(bool isMergingLocal)
    {
      var UIProject = Project.Current;
      if (UIProject == null)
        return;

      UIProject.IsPortalProjectMergingLocal = isMergingLocal;
    }

    void IProjectServiceSync.OnPortalProjectIsDownloadingChanged(bool isDownloading)
    {
      var UIProject = Project.Current;
      if (UIProject == null)
        return;

      UIProject.IsPortalProjectDownloading = isDownloading;
    }

    void IProjectServiceSync.OnCloudDriveSaveAsAttempted(int projectId, bool success, string errorMessage)
    {
      // we've been called back after a SaveAs attempt to a mounted network drive
      // update the project lock state and surface any error back to the UI

      // only interested if we're on the same project
      if (Project.Current != null && Project.Current.ID == projectId)
      {
        // if the Save As succeeded then we're now locked
        if (success)
          Project.Current.IsCloudDriveLocked = true;

        // Pass the status/error message back to the UI
        Project.Current.ProjectStatusMessage = errorMessage;
      }
    }
    #endregion

    /// <summary>
    /// Runs the action inline when already on the UI thread, or in test mode where no dispatcher is
    /// running, and returns a completed task; otherwise queues it asynchronously and returns the
    /// dispatcher task.
    /// </summary>
    internal static Task StartOnUIThread(Action action)
    {
      // in Unit Testing mode there will be no UI thread
      // so just Invoke the Action and return a completed Task
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
      {
        action.Invoke();
        return Task.FromResult(0);
      }
      if (Application.Current.Dispatcher.CheckAccess())
      {
        action.Invoke();
        return Task.FromResult(0);
      }
      else
        return Application.Current.Dispatcher.BeginInvoke(action).Task;
    }

    void IProjectServiceSync.ShowMessage(string caption, string message)
    {

      StartOnUIThread(() =>
      {
        DialogManager.ShowMessageBox(message, caption, MessageBoxButton.OK,
                                     MessageBoxImage.Warning);
      });

    }

    /// <summary>
    /// The lock call is made only when a portal project URL can be resolved for the project; local
    /// projects are left untouched.
    /// </summary>
    internal Task LockProProject(Project project)
    {
      return QueuedTask.Run(() =>
      {
        string PortalProjectUrl;
        // do an address check first
        if (ProjectService.GetProProjectUrl(project.ID, project.Path, out PortalProjectUrl))
        {
          ProjectService.LockProProject(PortalProjectUrl);
        }
      });
    }

    internal Task UnlockProProject(Project project)
    {
      return QueuedTask.Run(() =>
      {
        string PortalProjectUrl;
        // do an address check first
        if (ProjectService.GetProProjectUrl(project.ID, project.Path, out PortalProjectUrl))
        {
          ProjectService.UnlockProProject(PortalProjectUrl);
        }
      });
    }

    /// <summary>
    /// When no portal URL is found, a default LockStatusResult is returned rather than null.
    /// </summary>
    internal Task<LockStatusResult> GetProProjectLockStatus(Project project)
    {
      return QueuedTask.Run(() =>
      {
        var result = new LockStatusResult();
        string PortalProjectUrl;
        // do an address check first
        if (ProjectService.GetProProjectUrl(project.ID, project.Path, out PortalProjectUrl))
        {
          ProjectService.GetProProjectLockStatus(PortalProjectUrl, out result);
        }
        return result;
      });
    }

    internal string GetProProjectBaseUrl(string portalProjectUrl) // should be called on the UI thread only
    {
      Interop.ThrowOnWrongThread();
      string baseUrl;
      ProjectService.GetProProjectBaseUrl(portalProjectUrl, out baseUrl);
      return baseUrl;
    }

    internal string GetProProjectBaseUrlWithoutExistenceCheck(string portalProjectUrl) // should be called on the UI thread only
    {
      Interop.ThrowOnWrongThread();
      string baseUrl;
      ProjectService.GetProProjectBaseUrlWithoutExistenceCheck(portalProjectUrl, out baseUrl);
      return baseUrl;
    }

    /// <summary>
    /// The synchronous version checks the thread, so it has to run inside QueuedTask.Run; calling
    /// it from the UI thread directly throws.
    /// </summary>
    internal Task<string> GetProProjectBaseUrlAsync(string portalProjectUrl) // should be called on the MT
    {
      return QueuedTask.Run(() =>
      {
        return GetProProjectBaseUrl(portalProjectUrl);
      });
    }

    internal Task<string> GetProProjectBaseUrlAsyncWithoutExistenceCheck(string portalProjectUrl) // should be called on the MT
    {
      return QueuedTask.Run(() =>
      {
        return GetProProjectBaseUrlWithoutExistenceCheck(portalProjectUrl);
      });
    }

    internal string GetRemoteManifestJSON(string portalProjectUrl) // should be called on the UI thread only
    {
      Interop.ThrowOnWrongThread();
      string addressManifest;
      ProjectService.GetRemoteManifestJSON(portalProjectUrl, out addressManifest);
      return addressManifest;
    }

    internal Task<string> GetRemoteManifestJSONAsync(string portalProjectUrl) // should be called on the MT
    {
      return QueuedTask.Run(() =>
      {
        return GetRemoteManifestJSON(portalProjectUrl);
      });
    }

    internal string GetBaseManifestJSON(int projectId) // should be called on the UI thread only
    {
      Interop.ThrowOnWrongThread();
      string bmrJson;
      ProjectService.GetBaseManifestJSON(projectId, out bmrJson);
      return bmrJson;
    }

    internal Task<string> GetBaseManifestJSONAsync(int projectId) // should be called on the MT
    {
      return QueuedTask.Run(() =>
      {
        return GetBaseManifestJSON(projectId);
      });
    }

    internal void ShowVersionCompatibilityMessage(InvalidVersionException e)
    {
      DialogManager.ShowMessageBox(e.Message, Properties.Resources.ProjectOpenFailure, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    #region IInternalCoreModule

    List<Item> IInternalCoreModule.OnlineContainers
    {
      get
      {
        return _onlineContainers;
      }
    }

    /// <summary>
    /// Get the item source URI. This is an URI to the REST API entry to the portal/AGOL 
    /// for this item. Eg: https://www.arcgis.com/sharing/rest/content/items/10b98b1ab00b4976a2d565a2aa849036
    /// This URI can be used to update the portal item link.
    /// </summary>
    /// <param name="id">The id of the item. This is the GUID</param>
    /// <returns>The item source uri</returns>
    internal string GetPortalItemSourceURI(string id)
    {
      if (string.IsNullOrEmpty(id))
        return "";

      var itemSourceURI = AGOBrowseService.GetContentItemSourceUri();
      // sanity check
      if (!itemSourceURI.EndsWith("/"))
        itemSourceURI += "/";

      itemSourceURI += @"sharing/rest/content/items/";
      itemSourceURI += id;

      return itemSourceURI;
    }
    /// <summary>
    /// Adds an anchored notification offering update and view actions when a portal-sourced project
    /// is out of sync. Projects without a source URI are skipped, and errors from the check are
    /// swallowed.
    /// </summary>
    async Task CheckProjectUpdateAsync(Project project)
    {
      if (project == null)
        return;

      // Check for an update to the project
      var sourceUri = await project.GetSourceURIAsync();

      if (string.IsNullOrEmpty(sourceUri))
        return;

      await QueuedTask.Run(() =>
      {
        try
        {
          if (ProjectService.IsProjectOutOfSync(project.ID))
          {
            syncPortalProject localAction = CallSyncPortalProject;
            syncPortalProject viewAction = CallOpenPortalItem;

            var subText = string.Format(Properties.Resources.PortalPPKXUpdateMsg, project.Internal.Name);
            var contentText = string.Format(Properties.Resources.PortalPPKXUpdateDetailMsg, project.Internal.Name);

            NotificationManager.AddNotification(
                  new NotificationItem(
                    imageSource: sourceUri,
                    imageIsAvatar: false,
                    title: subText,
                    type: NotificationType.Info,

                    updateActionText: Properties.Resources.UpdateProject,
                    updateAction: localAction,
                    updateActionArgs: new object[] { sourceUri, sourceUri },

                    content: contentText,
                    anchor: true,
                    itemID: "120001277",
                    timeStamp: System.DateTime.Now,
                    timeSpan: "",
                    viewActionText: Properties.Resources.OpenPortalItem,
                    viewAction: viewAction,
                    viewActionArgs: new object[] { sourceUri, sourceUri })
                    );
          }
        }
        catch
        {
          //Do nothing
        }
      });
    }

    async void CallSyncPortalProject(string sourceURI, string notificationID)
    {
      string path = CurrentProject.URI;
      var project = new RecentProject((CurrentProject as IInternalProject).Name, CurrentProject.URI);
      string folder = System.IO.Path.GetDirectoryName(path);

      // if the next folder down is p## 
      // save and cleanly close the project
      // do a save as
      // then copy the ppkx on top of it and close the project
      // then reopen normally

      if (Regex.IsMatch(System.IO.Path.GetFileName(folder), @"^[pP]\d{2}$"))
      {
        folder = System.IO.Path.GetDirectoryName(folder);
      }

      // The notification and the old recent-project entry are removed only after the update
      // succeeds, so a failed update keeps them for retry.
      if (await UpdatePortalProject(sourceURI))
      {
        try
        {
          NotificationManager.RemoveNotification(notificationID);
          RemoveProjectFromList(project, false, false);
        }
        catch (Exception e)
        {
          string msg = e.Message;
        }
      }
    }

    async void CallOpenPortalItem(string sourceURI, string id)
    {
      // Open the item if available. 
      try
      {
        string projectItemID = sourceURI;
        string startOfID = "/items/";
        // Takes the text after the last "/items/" as the item ID; when the marker is missing the
        // whole URI is used. Example: ".../content/items/abc123" gives "abc123".
        int iId = projectItemID.LastIndexOf(startOfID);
        if (iId > 0)
        {
          projectItemID = projectItemID.Substring(iId + startOfID.Length);
        }

        string portal = await SignOn.GetActivePortalAsync();
        // Assumes the active portal URL ends in a slash, because "home/item.html" is appended
        // directly.
        var url = string.Format("{0}home/item.html?id={1}", portal, projectItemID);
        ProcessStartInfo processStartInfo = new ProcessStartInfo { FileName = url, UseShellExecute = true };
        System.Diagnostics.Process.Start(processStartInfo);
      }
      catch (Exception)
      {
        // keep going
        return;
      }
    }

    Task<string> GetProjectSourceURIAsync(int id)
    {
      return QueuedTask.Run(() =>
      {
        var result = "";
        try
        {
          result = ProjectService.GetSourceURI(id);
        }
        catch
        {
          // return empty result
        }
        return result;
      });
    }

    /// <summary>
    /// Updates the project from a portal item. 
    /// </summary>
    static async Task<bool> UpdatePortalProject(string sourceURI)
    {
      if (string.IsNullOrWhiteSpace(sourceURI))
        return false;

      string path = string.Empty;

      path = CurrentProject.URI;

      using (var progDlg = new ProgressDialog(Properties.Resources.DownloadingMessage, Properties.Resources.CancellingMessage, false))
      {
        CancelableProgressorSource ProgressorSource = new CancelableProgressorSource(progDlg);
        progDlg.Show();
        try
        {
          //get the default package path
          string packagePath = null;
          // Fails early when no unpacking location can be set up; the folder is created again
          // below in case the option returns a path that is not there yet.
          if (!LocationOptionsManager.GetUnpackingPPKXLocation(ref packagePath, createIfNotExist: true, soleUser: true))
          {
            return false;
          }
          // exit if path doesn't exist and it couldn't create path
          if (!Directory.Exists(packagePath))
          {
            try
            {
              Directory.CreateDirectory(packagePath);
            }
            catch
            {
              return false;
            }
          }

          //Create a working folder that is under the ElraVo.ppkx folder.
          //Whether it succeeds or not let the PackagingService handle it 
          //to create the folder or fallback to another location (e.g. temp folder)
          string workingPath = packagePath;

          string ppkxFileName = "";
          string pkinfoFilePath = "";
          string portalPPKXID = "";
          string downloadedPkinfoPath = "";
          bool isCancelled = false;
          ItemInfoValue iiv = new ItemInfoValue();
          await QueuedTask.Run(() =>
          {
            try
            {
              //Query the item with the source uri to get the itemInfo.
              AGOBrowseService.GetContentItemItemInfoValue(sourceURI, ref iiv);
              portalPPKXID = iiv.guid;
              ppkxFileName = iiv.name;

              pkinfoFilePath = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), iiv.name), "pkinfo");

              //Download the pkinfo from portal.
              downloadedPkinfoPath = AGOBrowseService.GetContentItemPackInfo(iiv.guid, iiv.typeID, pkinfoFilePath);
            }
            catch (Exception ex)
            {
              // E_ABORT from the download means the user canceled through the progressor; other
              // errors leave the pkinfo path empty and also return false, just without the cancel
              // flag.
              if (ex is COMException && ex.HResult == unchecked((int)0x80004004))  // E_ABORT
              {
                isCancelled = true;
              }
            }
          }, ProgressorSource.Progressor);

          if ((string.IsNullOrEmpty(downloadedPkinfoPath)) || isCancelled)
          {
            progDlg.Hide();
            return false;
          }

          if (File.Exists(downloadedPkinfoPath) == false)
          {
            return false;
          }
          string destFolderName = Path.GetFileNameWithoutExtension(ppkxFileName);
          // The file-time suffix gives each update its own unpack folder, so a repeated update
          // never unpacks over an earlier copy.
          destFolderName = destFolderName + "_" + DateTime.Now.ToFileTime();
          string actualAprxPath = await InternalUnpackProjectPackageAsync(downloadedPkinfoPath, packagePath, workingPath, destFolderName, ProgressorSource.Progressor);

          var openedProject = await OpenProjectAsync(actualAprxPath);

          if (openedProject != null)
          {
            // we need to ensure we don't save over the local copy
            if (openedProject.URI == path)
            {
              var caption = string.Format(Properties.Resources.ProjectCaption, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName);
              DialogManager.ShowMessageBox($"Failed to update {path}", caption, MessageBoxButton.OK, MessageBoxImage.Question);
              return false;
            }

            // Order matters: link info goes in before the forced save so it is written out, and
            // the source URI is put back after the save because the package holds none.
            return await QueuedTask.Run(() =>
            {
              try
              {
                // push the new info
                // set the server name based on the portal URI
                ProjectService.UpdateProjectLinkInfo(openedProject.ID, sourceURI, downloadedPkinfoPath);
                //Now save the project Locally pushing the updated server info
                ProjectService.SaveProject(openedProject.ID, actualAprxPath, PortalProjectSyncType.Push, true);
                // patch in the sourceURI as there won't be one in the aprx/ppkx.
                ProjectService.PutSourceURI(openedProject.ID, sourceURI);
                return true;
              }
              catch
              {
                //Report the update as not completed
                return false;
              }
            });
          }
        }
        catch (Exception ex)
        {
          DialogManager.ShowMessageBox(string.Format(Properties.Resources.ProjectErrorOnOpenFMT, path),
              string.Format(Properties.Resources.ProjectCaption, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName),
              MessageBoxButton.OK, MessageBoxImage.Question);
        }
        finally
        {
          progDlg.Hide();
        }
      }
      return false;
    }

    #endregion IInternalCoreModule

    #region CurrentRootChanged
    internal void CurrentRootChanged(IProjectWindow window, Item item)
    {
    }

    internal async void NotifySelectionChanged(IProjectWindow window, bool force = false)
    {
      // The selected-items event is published only after processing finishes, so subscribers see
      // the processed selection. With a null window the event is not raised, even though the
      // active catalog window may have been processed.
      await ProcessSelectionAsync(window, force);

      if (window != null)
        ProjectWindowSelectedItemsChangedEvent.Publish(new ProjectWindowSelectedItemsChangedEventArgs(window));
    }

    internal bool IsCurrentRootInPortal { get; set; }

    Task ProcessSelectionAsync(IProjectWindow projectWindow, bool force = false)
    {
      // A forced refresh skips the per-window dictionary, so it always starts a new DoWork even
      // while another is still running for the same window.
      if (force && projectWindow != null)
        return DoWork(projectWindow);

      // With no window given, the active catalog window is used; if there is none, a completed
      // task is returned and nothing is processed.
      if (projectWindow == null)
      {
        projectWindow = Project.GetActiveCatalogWindow();
        if (projectWindow == null)
          return Task.FromResult(0);
      }

      // Runs at most one selection task per window: a new DoWork starts only if the stored task is
      // canceled, faulted or complete, otherwise callers share the running one. Rapid selection
      // changes therefore do not queue duplicate work.
      return _runningTasks.AddOrUpdate(
          projectWindow,                                          //the source window
          projectWindow_ => DoWork(projectWindow),                //function to add a new source window key + task to ConcurrentDictionary
          (projectWindow_, existingTask) =>                       //function to update an existing source window key + task to ConcurrentDictionary
              existingTask.Status == TaskStatus.Canceled ||
              existingTask.Status == TaskStatus.Faulted ||
              existingTask.Status == TaskStatus.RanToCompletion
              ? DoWork(projectWindow) : existingTask);            //update the task only if the old task has finished already.
    }

    #endregion CurrentRootChanged
  } // CoreModule
} // ArcGIS.Desktop.Core
