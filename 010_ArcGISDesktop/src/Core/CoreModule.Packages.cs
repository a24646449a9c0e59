using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Project packages and templates unpacked by the packaging service, and files and portal item
  /// files (.pitemx) opened in an untitled project.
  /// </summary>
  public sealed partial class CoreModule
  {
    /// <summary>
    /// Unpacks a project package into a folder of destFolderName under packageLocation (the
    /// callers pass the same folder as workingPath) and gives the unpacked project's path.
    /// </summary>
    internal static Task<string> InternalUnpackProjectPackageAsync(string packagePath, string packageLocation, string workingPath,
      string destFolderName, Progressor progressor)
    {
      string targetPath = Path.Combine(packageLocation ?? workingPath, destFolderName ?? string.Empty);
      return QueuedTask.Run(() => PackagingService.UnpackProjectPackage(packagePath, targetPath), progressor);
    }

    /// <summary>
    /// Unpacks a project template into the location (in a folder of projectFolderName when one is
    /// given) and gives the unpacked project's path.
    /// </summary>
    internal static Task<string> InternalUnpackProjectTemplateAsync(string templatePath, string location, string projectFolderName,
      Progressor progressor)
    {
      string targetPath = string.IsNullOrEmpty(projectFolderName) ? location : Path.Combine(location, projectFolderName);
      return QueuedTask.Run(() => PackagingService.UnpackProjectPackage(templatePath, targetPath), progressor);
    }

    /// <summary>Opens the portal item file (.pitemx) in the current project, or in a new untitled one.</summary>
    internal async Task<Project> OpenPitemxInUntitledModeAsync(string pitemxPath)
    {
      var project = CurrentProject ?? await CreateUntitledProjectAsync();
      if (project != null)
        await Project.CatalogModule.InternalOpenPitemx(pitemxPath);
      return project;
    }

    /// <summary>Opens the file item (layer, map, layout, report file, ...) in the current project, or in a new untitled one.</summary>
    internal async Task<Project> OpenFileItemInUntitledModeAsync(string fileItemPath)
    {
      var project = CurrentProject ?? await CreateUntitledProjectAsync();
      if (project != null)
        await Project.CatalogModule.InternalOpenFileItem(fileItemPath);
      return project;
    }
  }
}
