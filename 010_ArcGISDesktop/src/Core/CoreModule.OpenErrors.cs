using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using Resources = ArcGIS.Desktop.Internal.Core.Properties.Resources;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// What the core module tells the user when a project can't be opened, and how it makes sure a
  /// project's default geodatabase and home folder exist.
  /// </summary>
  public sealed partial class CoreModule
  {
    /// <summary>
    /// Shows why the project could not be opened: the reason the open failure names (no item,
    /// no permission, no network, locked, corrupted) or the exception's message, then the link the
    /// user can follow, when there is one.
    /// </summary>
    private static void ShowOpenExceptionErrorMsgBox(Exception ex, string link, string projectUrl, string cachePath, string projectName)
    {
      if (string.IsNullOrEmpty(projectName))
        projectName = string.IsNullOrEmpty(projectUrl) ? Path.GetFileNameWithoutExtension(cachePath ?? string.Empty) : Util.GetPortalProjectName(projectUrl);

      string reason = ex switch
      {
        OpenProProjectNotExistException => Resources.ProjectErrorOnOpenNotExist,
        OpenProProjectNotAuthorizedException => Resources.ProjectErrorOnOpenNotAuthorized,
        OpenProProjectNetworkNotAvailabledException => Resources.ProjectErrorOnOpenNetworkNotAvailable,
        OpenProProjectIsLockedException => Resources.ProjectErrorOnOpenCannotAquireLock,
        OpenProProjectPortalCorruptedProjectException => Resources.ProjectErrorOnOpenCorruptedProject,
        _ => null
      };
      if (string.IsNullOrEmpty(reason))
        reason = ex?.Message ?? string.Empty;
      else
        reason = string.Format(CultureInfo.CurrentCulture, reason, projectName, projectUrl, cachePath);

      string message = string.Format(CultureInfo.CurrentCulture, Resources.ProjectErrorOnOpenFMT, projectName) + " " + reason;
      if (!string.IsNullOrEmpty(link))
        message += Environment.NewLine + Environment.NewLine + link;
      DialogManager.ShowMessageBox(message, Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    /// <summary>
    /// The file geodatabase at the path, created when it isn't there yet: the path when it exists
    /// afterwards, else empty with the reason creating it failed.
    /// </summary>
    private async Task<(string, string)> SubstantiateGDBWithMessage(string path)
    {
      string errorMessage = string.Empty;
      if (string.IsNullOrEmpty(path))
        return ("", errorMessage);
      if (Directory.Exists(path) || File.Exists(path))
        return (path, errorMessage);
      var gdbName = Path.GetFileNameWithoutExtension(path);
      var parentFolder = Path.GetDirectoryName(path);
      if (string.IsNullOrEmpty(gdbName) || string.IsNullOrEmpty(parentFolder))
        return ("", errorMessage);
      try
      {
        Directory.CreateDirectory(parentFolder);
        await CreateGDBAsync(parentFolder, gdbName, null);
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
      }
      if (Directory.Exists(path))
        return (path, errorMessage);
      return ("", errorMessage);
    }

    /// <summary>
    /// The project's home folder, created when missing: the administrator's locked folder, else
    /// the project's own (not when the project is being created), else the folder of the project
    /// file; empty when none can be had.
    /// </summary>
    private async Task<string> SubstantiateDefaultFolder(Project project, bool isCreatingProject)
    {
      string folder = isCreatingProject ? string.Empty : await project.GetHomeFolderPathAsync();

      var value = project.IsPortalProject ? ProjectSettings.PortalProject.HomeFolder : ProjectSettings.LocalProject.HomeFolder;
      if (value != null && !string.IsNullOrEmpty(value.GetValue()) && value.IsLocked)
        folder = Environment.ExpandEnvironmentVariables(value.GetValue());

      if (string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(project.URI))
        folder = Path.GetDirectoryName(project.URI);
      if (string.IsNullOrEmpty(folder))
        return string.Empty;
      try
      {
        Directory.CreateDirectory(folder);
      }
      catch (Exception)
      {
        return string.Empty;
      }
      return folder;
    }
  }
}
