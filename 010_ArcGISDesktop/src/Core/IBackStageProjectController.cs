/*
 * Three OpenProject overloads each return a Task yielding the opened Project, one per source kind;
 * project templates go through OpenTemplateDialog instead, which can be forced to open in a new
 * folder.
 */
namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Opens projects and templates from the backstage
  /// </summary>
  internal interface IBackStageProjectController
  {
    System.Threading.Tasks.Task<Project> OpenProject(RecentProject recentProject);
    System.Threading.Tasks.Task<Project> OpenProject(OnlineProject onlineProject);
    System.Threading.Tasks.Task<Project> OpenProject(OnlineTemplate onlineTemplate);
    void OpenTemplateDialog(ProjectTemplate projectTemplate, bool forceOpenInNewFolder = false);
    bool IsTemplate();
  }
}
