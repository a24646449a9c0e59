using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The waterbody polygons drawn or imported for surface reconstruction, stored as a feature
    /// class in the project data geodatabase.
    /// </summary>
    internal class WaterbodyOutput : PreProcessingGeometryOutputBase<Polygon>
    {
        /// <summary>
        /// Processing hands the waterbody to surface reconstruction as "wb.shp".
        /// </summary>
        internal override string SurfaceReconProjectShapefilePrefix => @"wb";

        public override string OutputName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.Waterbody);

        internal WaterbodyOutput()
        {
            Type = ProjectProductTypeEnum.Waterbody;
        }

        protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null)
                return false;
            OutputPath = Path.Combine(droneProject.ProjectDataGdbPath, OutputName);
            return await CopySourceOutputFileAsync(droneProject, OutputPath);
        }

        public override string EntityName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.Waterbody);
    }
}
