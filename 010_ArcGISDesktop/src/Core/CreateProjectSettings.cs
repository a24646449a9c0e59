using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This class contains the settings used to create a new ArcGIS project.
  /// </summary>
  public class CreateProjectSettings
  {
    private string _templatePath;
    private bool _overwriteExisting;
    /// <summary>
    /// Starts from the user's saved CreateNewProjectFolder setting, so each new instance picks up
    /// the stored preference unless the caller overrides it.
    /// </summary>
    private bool _bCreateFolder = Settings.Default.CreateNewProjectFolder;

    /// <summary>
    /// Every other member starts at its default: Name, LocationPath and TemplatePath are null,
    /// TemplateType holds its first value.
    /// </summary>
    public CreateProjectSettings()
    {
    }

    /// <summary>The new project name</summary>
    public virtual string Name { get; set; }

    /// <summary>The local path where the new project will be created, not including the project name</summary>
    public string LocationPath { get; set; }

    /// <summary>The new project template type</summary>
    public TemplateType TemplateType { get; set; }

    /// <summary>The new project template path</summary>
    public string TemplatePath { get => _templatePath; set => _templatePath = value; }

    /// <summary>A bool for whether to create a project container folder </summary>
    public bool CreateNewProjectFolder { get => _bCreateFolder; set => _bCreateFolder = value; }
  }
}
