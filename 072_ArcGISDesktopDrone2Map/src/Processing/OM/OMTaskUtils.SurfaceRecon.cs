using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    internal partial class OMTaskUtils
    {
        /// <summary>
        /// The area of interest shapefile of the project's surface reconstruction (the project
        /// area's "AreaShape" shapefile in its Inputs folder); null when it has none.
        /// </summary>
        private static string GetSurfaceReconAOIShp(IOMDroneProject project)
        {
            var inputs = string.IsNullOrWhiteSpace(project?.SurfaceReconProjectDirectory) ? null : Path.Combine(project.SurfaceReconProjectDirectory, "Inputs");
            return inputs != null && Directory.Exists(inputs) ? Directory.EnumerateFiles(inputs, "AreaShape*.shp").FirstOrDefault() : null;
        }

        public bool HasSurfaceReconAOIShp(IOMDroneProject project) => GetSurfaceReconAOIShp(project) != null;

        /// <summary>
        /// Clips the features to the surface reconstruction's area of interest into
        /// <paramref name="outputFc"/>, in the spatial reference given; false without an area or
        /// when the clip fails.
        /// </summary>
        public Task<bool> ClipToSurfaceReconAOIAsync(IOMDroneProject project, string inputFc, string outputFc, SpatialReference spatialReference)
        {
            var aoi = GetSurfaceReconAOIShp(project);
            return aoi == null ? Task.FromResult(false) : DatasetUtils.Instance.ClipFeatureClassAsync(project, inputFc, aoi, outputFc, spatialReference);
        }

        /// <summary>
        /// Projects the features into <paramref name="outputFc"/> in the spatial reference given
        /// (the Project tool, its transformation the tool's own); false when the tool fails.
        /// </summary>
        public async Task<bool> ProjectPreprocessingSourceWithTransformationAsync(IOMDroneProject project, string inputFc, string outputFc, SpatialReference spatialReference)
        {
            if (project is not IGeoprocessingProject gpProject || string.IsNullOrWhiteSpace(inputFc) || string.IsNullOrWhiteSpace(outputFc) || spatialReference == null)
                return false;
            var tool = new GPToolInfo(Properties.GeoprocessingLabels.ExportingShapefile, Constants.c_Project_management, ProjectWorkflowCategory.Processing,
                Geoprocessing.MakeValueArray(inputFc, outputFc, spatialReference));
            var result = await gpProject.ExecuteGPToolAsync(tool);
            return result?.Success == true;
        }
    }
}
