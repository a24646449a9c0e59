using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.Services.SURE
{
    /// <summary>
    /// The waterbody of a project's surface reconstruction.
    /// </summary>
    internal class WaterBodyService
    {
        internal static WaterBodyService Instance { get; } = new WaterBodyService();

        /// <summary>
        /// Writes the features of the project's waterbody output to a shapefile "wb.shp" of a new
        /// temp folder, in the spatial reference given; the shapefile's path.
        /// </summary>
        internal async Task<string> GenerateWaterbodyFeatureShpAsync(IOMDroneProject project, SpatialReference spatialReference)
        {
            var waterbody = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Waterbody)?.OutputPath;
            var shapefile = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), "wb.shp");
            if (!string.IsNullOrWhiteSpace(waterbody))
                await OMTaskUtils.Instance.ProjectPreprocessingSourceWithTransformationAsync(project, waterbody, shapefile, spatialReference);
            return shapefile;
        }
    }
}
