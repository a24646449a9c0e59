using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The members of the module's internal interfaces that go straight to the engine: the cloud
  /// store's folders, a dataset's statistics and histograms from file, the current stereo model's
  /// images and a cell size in another spatial reference. They are public so that they answer the
  /// interfaces that the module's class declares.
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    private static IStereoMappingService _stereoMappingService;

    internal static IStereoMappingService StereoMappingService => FindService(ref _stereoMappingService);

    #region Cloud folders

    public bool CloudFolderExists(string folder) => RasterService.CloudFolderExists(folder);

    public bool CreateCloudFolder(string folder) => RasterService.CreateCloudFolder(folder);

    public bool DeleteCloudFolder(string folder) => RasterService.DeleteCloudFolder(folder);

    public bool RenameCloudFolder(string oldPath, string newPath) => RasterService.RenameCloudFolder(oldPath, newPath);

    #endregion

    /// <summary>The statistics and histograms stored with the dataset, one of each a band.</summary>
    public Task<Tuple<RasterStatistics[], RasterHistogram[]>> ReadStatsHistogramFromFileAsync(ItemInfoValue iiv) =>
      BackgroundTask.Run(() =>
      {
        RasterFunctionEditorService.ReadStatsHistogramsFromFile(Project.Current.GetID(), iiv, out string[] statsXmlArr, out string[] histXmlArr);
        return Tuple.Create(statsXmlArr?.Select(xml => xml.DeserializeXMLObject<RasterStatistics>()).ToArray(),
                            histXmlArr?.Select(xml => xml.DeserializeXMLObject<RasterHistogram>()).ToArray());
      }, BackgroundProgressor.None);

    /// <summary>Whether the map shows a stereo model, and the names of its left and right images.</summary>
    public Task<Tuple<bool, string, string>> GetCurrentStereoModelImageNamesAsync(int projectId, string mapPath) =>
      Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        bool found = StereoMappingService.GetCurrentStereoModelImageNames(projectId, mapPath, out string leftImageName, out string rightImageName);
        return Tuple.Create(found, leftImageName, rightImageName);
      });

    /// <summary>The cell size (cx, cy) over the extent given, projected from inSR to outSR.</summary>
    public Task<Tuple<double, double>> ProjectCellsizeAsync(double cx, double cy, SpatialReference inSR, SpatialReference outSR, string extentXml) =>
      BackgroundTask.Run(() =>
      {
        RasterPropertiesService.ProjectCellSize(cx, cy, inSR.SerializeCartoXObject(), outSR.SerializeCartoXObject(), extentXml, out double outCX, out double outCY);
        return Tuple.Create(outCX, outCY);
      }, BackgroundProgressor.None);
  }
}
