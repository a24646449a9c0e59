using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>
    /// Downloads the data of the portal item itemID to folder\fileName through the engine's style service and returns
    /// the path it gives; null when the download fails.
    /// </summary>
    public static Task<string> DownloadGenericPortalItem(string folder, string fileName, string itemID, Progressor progressor = null) =>
      QueuedTask.Run(() =>
      {
        if (progressor != null)
          progressor.Message = fileName;
        Directory.CreateDirectory(folder);
        try { return MappingModule.Current.StyleService.DownloadGenericPortalItem(folder, fileName, itemID); }
        catch (COMException) { return null; }
      });
  }
}
