using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Base
{
  /// <summary>
  /// One entry (tab) of a project's options dialog: it edits the options of its project, tells whether
  /// they were changed and applies them.
  /// </summary>
  internal abstract class ProjectOptionEntryViewModel : PropertyChangedBase
  {
    internal ProjectOptionEntryViewModel(IDroneProject project)
    {
      Project = project;
    }

    public IDroneProject Project { get; }

    public abstract bool HasChange();

    public abstract Task ApplyChangesAsync();

    /// <summary>
    /// Called when processing of the project has finished.
    /// </summary>
    public abstract void SetProcessingFinished();
  }
}
