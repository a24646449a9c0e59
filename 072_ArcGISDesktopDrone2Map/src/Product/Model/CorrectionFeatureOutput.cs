using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The 2D correction features (polygons) drawn or imported for surface reconstruction, stored
    /// as a feature class in the project data geodatabase.
    /// </summary>
    internal class CorrectionFeatureOutput : PreProcessingGeometryOutputBase<Polygon>
    {
        /// <summary>
        /// Processing hands the correction features to surface reconstruction as "cf.shp".
        /// </summary>
        internal override string SurfaceReconProjectShapefilePrefix => @"cf";

        public override string OutputName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.CorrectionFeature);

        internal CorrectionFeatureOutput()
        {
            Type = ProjectProductTypeEnum.CorrectionFeature;
        }

        protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null)
                return false;
            OutputPath = Path.Combine(droneProject.ProjectDataGdbPath, OutputName);
            return await CopySourceOutputFileAsync(droneProject, OutputPath);
        }

        public override string EntityName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.CorrectionFeature);
    }

    /// <summary>
    /// The 3D correction features (multipatches) of surface reconstruction, stored as a feature
    /// class in the project data geodatabase.
    /// </summary>
    internal class MultipatchCorrectionFeatureOutput : PreProcessingGeometryOutputBase<Multipatch>
    {
        internal override string SurfaceReconProjectShapefilePrefix => @"cf";

        public override string OutputName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.MultipatchCorrectionFeature);

        public override bool CreateFeatureClassZAware => true;

        internal MultipatchCorrectionFeatureOutput()
        {
            Type = ProjectProductTypeEnum.MultipatchCorrectionFeature;
        }

        protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            if (droneProject == null)
                return false;
            OutputPath = Path.Combine(droneProject.ProjectDataGdbPath, OutputName);
            return await CopySourceOutputFileAsync(droneProject, OutputPath);
        }

        public override string EntityName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.MultipatchCorrectionFeature);
    }
}
