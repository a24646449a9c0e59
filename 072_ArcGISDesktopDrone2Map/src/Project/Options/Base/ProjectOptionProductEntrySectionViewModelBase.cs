using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Base
{
  /// <summary>
  /// A section (2D or 3D products) of the products entry of a project's options dialog: it edits its
  /// product parameters.
  /// </summary>
  internal abstract class ProjectOptionProductEntrySectionViewModelBase : PropertyChangedBase
  {
    internal ProjectOptionProductEntrySectionViewModelBase(IDroneProject project)
    {
      Project = project;
    }

    public IDroneProject Project { get; }

    public abstract ProductParameters Parameters { get; protected set; }

    public abstract bool HasChange();

    /// <summary>
    /// Called once the section's changes are applied.
    /// </summary>
    public abstract Task SetAppliedAsync();
  }
}
