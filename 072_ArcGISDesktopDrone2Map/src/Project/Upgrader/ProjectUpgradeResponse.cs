/*
 * Holds the outcome of a project upgrade: whether it was cancelled or done, the chosen mode, and
 * the old and new project file paths. Every folder, name, geodatabase and toolbox path is computed
 * from those two file paths on each read, so changing NewProjectPath updates all the New* values.
 * ValidateNewProjectPath picks a project path whose folder does not yet exist.
 */
using System.IO;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Drone2Map.Project.Upgrader
{
  #region UpgradeProject Classes

  internal class ProjectUpgradeResponse
  {
    public bool WasCancelled { get; set; }

    public bool WasUpgraded { get; set; }

    public ProjectUpgradeModeEnum Mode { get; set; }



    public string OldProjectPath { get; private set; }
    public string NewProjectPath { get; set; }

    /// <summary>
    /// Two GetDirectoryName calls step up past the folder holding the project file, so
    /// C:\A\proj\proj.ext gives C:\A.
    /// </summary>
    public string OldProjectFolder => Path.GetDirectoryName(Path.GetDirectoryName(OldProjectPath));
    public string NewProjectFolder => Path.GetDirectoryName(Path.GetDirectoryName(NewProjectPath));

    public string OldProjectFileName => Path.GetFileName(OldProjectPath);
    public string NewProjectFileName => Path.GetFileName(NewProjectPath);

    public string OldProjectName => Path.GetFileNameWithoutExtension(OldProjectPath);
    public string NewProjectName => Path.GetFileNameWithoutExtension(NewProjectPath);

    /// <summary>
    /// Rebuilds the project's own folder from the parent folder and project name, so
    /// C:\A\proj\proj.ext gives C:\A\proj\proj.gdb.
    /// </summary>
    public string OldGDBPath => Path.Combine(OldProjectFolder, OldProjectName, OldProjectName + ".gdb");
    public string NewGDBPath => Path.Combine(NewProjectFolder, NewProjectName, NewProjectName + ".gdb");
    public string OldTBXPath => Path.Combine(OldProjectFolder, OldProjectName, OldProjectName + ".tbx");
    public string NewTBXPath => Path.Combine(NewProjectFolder, NewProjectName, NewProjectName + ".tbx");

    public ProjectUpgradeResponse(string oldProjectPath)
    {
      OldProjectPath = oldProjectPath;
      // The new path starts equal to the old one until a caller sets it.
      NewProjectPath = oldProjectPath;
    }

    /// <summary>
    /// Appends a rising counter to the file's directory until that directory does not exist, then
    /// gives the file name the same counter.
    /// </summary>
    internal static string ValidateNewProjectPath(string path)
    {
      string fileName = Path.GetFileNameWithoutExtension(path);
      string projectFileName = Path.GetFileName(path);
      string fileExtension = Path.GetExtension(path);
      int extensionCount = 0;

      string folderName = Path.GetDirectoryName(path);
      string projectFolder = Path.GetDirectoryName(path);
      while (Directory.Exists(projectFolder))
      {
        // The counter is added to the original directory each time, not stacked, so C:\A\proj
        // tries C:\A\proj1, then C:\A\proj2.
        projectFolder = $"{folderName}{++extensionCount}";
      }
      // A folder that is already free keeps the original file name; otherwise C:\A\proj2 holds
      // proj2.ext.
      if (extensionCount > 0)
      {
        projectFileName = $"{fileName}{extensionCount}{fileExtension}";
      }
      return Path.Combine(projectFolder, projectFileName);
    }
  }

  #endregion
}
