using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The options of a new portal project (shown by ProjectOptionsView): its name and the folder of its offline copy,
  /// as the create project dialog hands them over.
  /// </summary>
  internal class ProjectOptionsViewModel : PropertyChangedBase
  {
    public ProjectOptionsViewModel(string projectName, string offlineLocation)
    {
      ProjectName = projectName;
      OfflineLocation = offlineLocation;
    }

    public string ProjectName { get; }

    public string OfflineLocation { get; }
  }
}
