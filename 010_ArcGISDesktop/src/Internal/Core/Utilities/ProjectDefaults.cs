namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  /// <summary>
  /// What a new project starts from (ProjectUtil.GetProjectOptionDefaults): its location, template
  /// and name, the folder made for it, and its home folder, geodatabase and toolbox, each either
  /// made new (Create...) or the existing one the options name.
  /// </summary>
  public class ProjectDefaults
  {
    public string LocationPath { get; set; } = string.Empty;
    public string TemplatePath { get; set; } = string.Empty;
    public string DefaultProjectName { get; set; } = string.Empty;
    public string CreateFolderName { get; set; } = string.Empty;
    public bool CreateSubfolder { get; set; }
    public string DefaultFolderName { get; set; } = string.Empty;
    public bool CreateDefaultFolder { get; set; }
    public string DefaultGDBName { get; set; } = string.Empty;
    public bool CreateDefaultGDB { get; set; }
    public string DefaultToolboxName { get; set; } = string.Empty;
    public bool CreateDefaultToolbox { get; set; }
  }
}
