namespace ArcGIS.Desktop.Drone2Map.Project.Options.Base
{
  /// <summary>
  /// The processing options entry of a project's options dialog.
  /// </summary>
  internal abstract class ProjectOptionsProcessingViewModel : ProjectOptionEntryViewModel
  {
    internal ProjectOptionsProcessingViewModel(IDroneProject project) : base(project)
    {
    }
  }
}
