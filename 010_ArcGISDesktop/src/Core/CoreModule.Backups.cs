using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Utilities;

namespace ArcGIS.Desktop.Core
{
  /// <summary>A project's backup (its folder's .backups copy) offered when it is newer than the project.</summary>
  public sealed partial class CoreModule
  {
    /// <summary>Opens the project from its backup when that is newer and the user wants it (see InternalOpenLocalOnlineProjectAsync).</summary>
    internal Task<(Project OpenedProject, bool AttemptedOpen)> OpenRecentBackIfNewer(string path, bool isInUse, bool isPortal, DateTime lastModifiedTime) =>
      InternalOpenLocalOnlineProjectAsync(path, isInUse, lastModifiedTime, isPortal);

    /// <summary>The project has a finished backup written after the project's last modification.</summary>
    private static bool CheckForMoreRecentBackup(string path, DateTime lastModifiedTime)
    {
      string backup = ProjectBackupUtil.GetProjectBackupFilename(path);
      return !string.IsNullOrEmpty(backup) && File.Exists(backup) && File.GetLastWriteTime(backup) > lastModifiedTime;
    }

    /// <summary>
    /// Puts the backup in the project file's place (a local project, or a portal project's
    /// local copy); false when there is no backup or it can't be copied.
    /// </summary>
    private static Task<bool> RestoreBackupProject(string path, bool isLocalProject) => Task.Run(() =>
    {
      string backup = ProjectBackupUtil.GetProjectBackupFilename(path);
      if (string.IsNullOrEmpty(backup) || !File.Exists(backup))
        return false;
      try
      {
        File.Copy(backup, path, true);
        return true;
      }
      catch (IOException)
      {
        return false;
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
    });
  }
}
