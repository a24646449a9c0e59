/*
 * Runs each project service call on the queued worker thread through QueuedTask.Run and hands back
 * its task, so callers await the work instead of calling the service directly. Module settings are
 * strings keyed by project ID and module name, and the source URI is keyed by project ID alone.
 * Thumbnail options go in as three separate values and come back rebuilt into a new options
 * object.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// What a project keeps for its modules and itself through the project service: the modules'
  /// settings, the portal item it was made from, and how its thumbnail is made.
  /// </summary>
  public sealed partial class CoreModule
  {
    internal static Task PutModuleSettingsAsync(int projectID, string moduleName, string moduleSettings) =>
      QueuedTask.Run(() => ProjectService.PutModuleSettings(projectID, moduleName, moduleSettings));

    /// <summary>
    /// Reads the string stored under the same project ID and module name by PutModuleSettingsAsync.
    /// </summary>
    internal static Task<string> GetModuleSettingsAsync(int projectID, string moduleName) =>
      QueuedTask.Run(() => ProjectService.GetModuleSettings(projectID, moduleName));

    internal static Task RemoveModuleSettingsAsync(int projectID, string moduleName) =>
      QueuedTask.Run(() => ProjectService.RemoveModuleSettings(projectID, moduleName));

    internal static Task PutSourceUriAsync(int projectID, string sourceUri) =>
      QueuedTask.Run(() => ProjectService.PutSourceURI(projectID, sourceUri));

    internal static Task<string> GetSourceUriAsync(int projectID) =>
      QueuedTask.Run(() => ProjectService.GetSourceURI(projectID));

    /// <summary>
    /// Options is read only when the queued work runs, so its three values are taken then, not at
    /// the call.
    /// </summary>
    internal static Task PutProjectThumbnailOptionsAsync(int projectID, CIMProjectThumbnailOptions options) =>
      QueuedTask.Run(() => ProjectService.PutProjectThumbnailOptions(projectID, options.GenerationMethod, options.AutomaticGenerationSource, options.MapURI));

    internal static Task<CIMProjectThumbnailOptions> GetProjectThumbnailOptionsAsync(int projectID) =>
      QueuedTask.Run(() =>
      {
        // The service returns the three values through out parameters, and each call builds a new
        // options object from them.
        ProjectService.GetProjectThumbnailOptions(projectID, out var method, out var source, out var mapURI);
        return new CIMProjectThumbnailOptions { GenerationMethod = method, AutomaticGenerationSource = source, MapURI = mapURI };
      });
  }
}
