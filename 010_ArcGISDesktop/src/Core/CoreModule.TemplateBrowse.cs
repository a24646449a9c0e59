using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  public sealed partial class CoreModule
  {
    /// <summary>Browses for a project template and makes a new project of it, in the place the template gives (no new folder forced).</summary>
    internal Task<Project> OpenProjectTemplateAsyncVM(BrowseTarget browseTarget) => OpenProjectTemplateAsyncVM(browseTarget, false);
  }
}
