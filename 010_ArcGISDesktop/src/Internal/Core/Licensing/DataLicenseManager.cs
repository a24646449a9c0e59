using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// Installs, removes and exports data licences through the data licence service, off the UI
  /// thread with the progressor shown. The service reports failures to its advised listener
  /// (IDataLicenseSync.OnErrorMessage); without the service nothing is done and false comes back.
  /// </summary>
  internal static class DataLicenseManager
  {
    private static IDataLicenseService Service => ServiceManager.Find<IDataLicenseService>();

    internal static Task<bool> InstallAsync(string fileName, bool overwrite, Progressor progressor)
      => QueuedTask.Run(() => Service?.Install(fileName, overwrite) ?? false, progressor);

    /// <summary>
    /// The licence is found by its product name, or by its index in the list when no name is given.
    /// </summary>
    internal static Task<bool> UninstallAsync(string productName, int index, Progressor progressor)
      => QueuedTask.Run(() => Service?.Uninstall(productName, index) ?? false, progressor);

    internal static Task<bool> ExportAsync(string fileName, Progressor progressor)
      => QueuedTask.Run(() => Service?.Export(fileName) ?? false, progressor);
  }
}
