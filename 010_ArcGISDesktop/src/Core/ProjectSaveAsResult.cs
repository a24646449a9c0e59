namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The answer of the save prompt and of the save-as location dialog: save (to a local path, or
  /// as a project on the portal under a name and in a folder), don't save, or cancel.
  /// </summary>
  internal sealed class ProjectSaveAsResult
  {
    /// <summary>Don't save.</summary>
    public static ProjectSaveAsResult No => new ProjectSaveAsResult(ProjectSaveAsResultStatus.No);

    /// <summary>Cancel what asked for the save.</summary>
    public static ProjectSaveAsResult Cancel => new ProjectSaveAsResult(ProjectSaveAsResultStatus.Cancel);

    private ProjectSaveAsResult(ProjectSaveAsResultStatus status)
    {
      Status = status;
      Path = string.Empty;
    }

    /// <summary>Save to the local path.</summary>
    public ProjectSaveAsResult(string path) : this(path, false)
    {
    }

    /// <summary>Save to the local path, as a template or not.</summary>
    public ProjectSaveAsResult(string path, bool isTemplate) : this(ProjectSaveAsResultStatus.Save)
    {
      Path = path ?? string.Empty;
      IsTemplate = isTemplate;
    }

    /// <summary>Save as a project on the portal: its name and the folder (empty: the user's content root).</summary>
    public ProjectSaveAsResult(string projectLocation, string proProjectName, string folderID) : this(projectLocation, false)
    {
      IsProProject = true;
      ProProjectName = proProjectName ?? string.Empty;
      FolderID = folderID ?? string.Empty;
    }

    public ProjectSaveAsResultStatus Status { get; }
    public string Path { get; }
    public bool IsTemplate { get; }
    public bool IsProProject { get; }
    public string ProProjectName { get; } = string.Empty;
    public string FolderID { get; } = string.Empty;
  }
}
