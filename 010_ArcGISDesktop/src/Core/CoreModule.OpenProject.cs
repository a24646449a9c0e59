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

      var project = BecomeCurrent(result.projectID, path);
      project.BinaryReferencePath = result.binaryReferencePath;
      if (result.status == OpenProjectStatus.LockNotAcquired)
        project.SetReadOnly(true);
      else if (result.status == OpenProjectStatus.Autorepaired)
        project.SetDirty(true);
      await AnnounceOpenedAsync(project, path, !isPortalProject, ProjectOpenMode.OpenExisting);
      return project;
    }

    /// <summary>
    /// Creates a project from a system template (blank, catalog, map, scene, untitled) at the
    /// template's path, or in its location under its name (in a folder of its own when asked).
    /// The new project gets its default home folder, geodatabase and toolbox; a named one is
    /// saved and kept in the recent projects.
    /// </summary>
    internal async Task<Project> InternalCreateNewProjectAsync(ProjectTemplate template)
    {
      if (CurrentProject != null)
      {
        var closed = await CurrentProject.InternalCloseAsync(true, true);
        if (closed == null || closed.Result == Project.CloseProjectResult.Fail)
          return null;
      }
      string path = template.Path;
      if (string.IsNullOrEmpty(path))
      {
        string folder = template.ProjectLocation ?? string.Empty;
        if (template.CreateProjectFolder)
          folder = System.IO.Path.Combine(folder, string.IsNullOrEmpty(template.CreateProjectFolderName) ? template.ProjectName : template.CreateProjectFolderName);
        System.IO.Directory.CreateDirectory(folder);
        path = System.IO.Path.Combine(folder, template.ProjectName) + ((Application.Current as ProBasedApp)?.ProjectFileExtension ?? ".aprx");
      }
      int projectID = await QueuedTask.Run(() =>
      {
        try
        {
          return ProjectService.CreateProject(path);
        }
        catch (COMException e)
        {
          throw TranslateException(e, false);
        }
      });
      var project = BecomeCurrent(projectID, path);
      bool isUntitled = template.ProjectTemplateType == ProjectTemplate.TemplateType.Untitled;
      await SubstantiateProjectDefaultsAsync(project, true, false, isUntitled);
      if (!isUntitled)
        await project.InternalSaveAsync(true, PortalProjectSyncType.Push);
      await AnnounceOpenedAsync(project, path, !isUntitled, ProjectOpenMode.CreateFromTemplate);
      return project;
    }

    /// <summary>A project of a system template, as the backstage makes it.</summary>
    internal Task<Project> CreateSystemTemplateProject(ProjectTemplate template) => InternalCreateNewProjectAsync(template);

    /// <summary>Opens the project just unpacked from a template as a new project: it gets its defaults and is saved.</summary>
    internal async Task<Project> InternalCreateProjectFromTemplateAsync(string projectPath, string projectName, bool showProgress = true)
    {
      using (var progressDialog = new ProgressDialog(Resources.CreateProjectProgress, false))
      {
        if (showProgress)
          progressDialog.Show();
        try
        {
          var project = await InternalOpenProjectAsync(projectPath);
          if (project == null)
            return null;
          await SubstantiateProjectDefaultsAsync(project, true, true);
          await project.InternalSaveAsync(true, PortalProjectSyncType.Push);
          return project;
        }
        finally
        {
          progressDialog.Hide();
        }
      }
    }

    /// <summary>The project the service opened or created (registered when the service reported it) becomes the current one.</summary>
    private Project BecomeCurrent(int projectID, string path)
    {
      if (!_projectDict.TryGetValue(projectID, out var project) || project == null)
        _projectDict[projectID] = project = new Project(projectID, this, path);
      _project = project;
      return project;
    }

    /// <summary>The window shows the project; a saved one goes to the recent projects; the opened events are raised.</summary>
    private async Task AnnounceOpenedAsync(Project project, string path, bool addToRecent, ProjectOpenMode openMode)
    {
      project.UpdateAppTitle();
      FrameworkApplication.CloseBackstage();
      FrameworkApplication.CloseStartPage();
      if (addToRecent)
      {
        await AddRecentProject(project, 0);
        AddToJumpListRecentDocs(path);
      }
      var args = new ProjectEventArgs(project) { ProjectOpenMode = openMode };
      await ProjectOpenedAsyncEvent.PublishAsync(args);
      ProjectOpenedEvent.Publish(args);
      await StartAutoStartModulesAsync(project);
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
