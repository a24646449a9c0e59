using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using Resources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Core
{
  public sealed partial class CoreModule
  {
    /// <summary>
    /// Opens a project file. The project open now is closed first (its user is asked to save it;
    /// a cancelled close cancels the open and gives null). The project service opens the file; a
    /// project whose lock another instance holds opens read-only, one the service repaired opens
    /// unsaved. The project becomes the current one, a local one goes to the recent projects, and
    /// the opened events are raised.
    /// </summary>
    internal async Task<Project> InternalOpenProjectAsync(string path, bool isPortalProject = false)
    {
      if (CurrentProject != null)
      {
        var closed = await CurrentProject.InternalCloseAsync(true, true);
        if (closed == null || closed.Result == Project.CloseProjectResult.Fail)
          return null;
      }

      var result = await QueuedTask.Run(() =>
      {
        var openResult = default(OpenProjectResult);
        try
        {
          ProjectService.OpenProject(path, false, ref openResult);
        }
        catch (COMException e)
        {
          throw TranslateException(e, false);
        }
        return openResult;
      });

      if (!_projectDict.TryGetValue(result.projectID, out var project) || project == null)
        _projectDict[result.projectID] = project = new Project(result.projectID, this, path);
      _project = project;
      project.BinaryReferencePath = result.binaryReferencePath;
      if (result.status == OpenProjectStatus.LockNotAcquired)
        project.SetReadOnly(true);
      else if (result.status == OpenProjectStatus.Autorepaired)
        project.SetDirty(true);
      project.UpdateAppTitle();

      FrameworkApplication.CloseBackstage();
      FrameworkApplication.CloseStartPage();
      if (!isPortalProject)
      {
        await AddRecentProject(project, 0);
        AddToJumpListRecentDocs(path);
      }

      var args = new ProjectEventArgs(project);
      await ProjectOpenedAsyncEvent.PublishAsync(args);
      ProjectOpenedEvent.Publish(args);
      return project;
    }

    /// <summary>Opens the project (a file, package or portal project) for the backstage and start page: a failure is shown, not thrown.</summary>
    internal async Task<Project> OpenProjectAsyncVM(string path)
    {
      try
      {
        return await OpenProjectAsync(path);
      }
      catch (Exception e)
      {
        DialogManager.ShowMessageBox(string.Format(Resources.ProjectErrorOnOpenFMT, path) + " " + e.Message, Resources.ProjectOpenCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        return null;
      }
    }

    /// <summary>Lets the user browse for a project (on this computer, the portal or both) and opens the one chosen.</summary>
    internal async Task<Project> OpenProjectAsyncVM(BrowseTarget browseTarget)
    {
      string filterID = (Application.Current as ProBasedApp)?.GetBrowseDialogFilterID(false, browseTarget);
      var environment = new BrowseEnvironment(filterID ?? string.Empty) { Title = Resources.ProjectOpenCaption };
      if (BrowseDialog.ShowDialog(environment) != true)
        return null;
      string path = environment.SelectedItems?.FirstOrDefault()?.Path ?? environment.SelectedText;
      return string.IsNullOrEmpty(path) ? null : await OpenProjectAsyncVM(path);
    }
  }
}
