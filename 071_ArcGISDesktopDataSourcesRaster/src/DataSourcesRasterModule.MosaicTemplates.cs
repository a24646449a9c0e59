using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The mosaic dataset's function templates: a template's thumbnail drawn by the engine over the
  /// active map's current extent.
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>The thumbnail's path (empty when the engine draws none).</summary>
    internal static Task<string> GenerateMosaicThumbnailFromCurrentExtentAsync(CIMDataConnection mdConnection, string templateName,
      string tempRFTPath, bool refreshConnectedLayers)
    {
      var extentXml = MapView.Active?.Extent?.ToXml();
      return QueuedTask.Run(() => RasterFunctionEditorService.GenerateMosaicThumbnailFromExtent(Project.Current.GetID(),
        mdConnection?.ToXml(), templateName, extentXml, tempRFTPath, refreshConnectedLayers));
    }
  }
}
