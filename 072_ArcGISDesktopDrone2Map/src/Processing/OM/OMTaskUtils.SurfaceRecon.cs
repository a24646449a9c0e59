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
        /// The area of interest shapefile of the project's surface reconstruction (see
        /// RealityUtils.GetSurfaceReconAreaShape).
        /// </summary>
        private static string GetSurfaceReconAOIShp(IOMDroneProject project) => Reality.RealityUtils.Instance.GetSurfaceReconAreaShape(project);

        public bool HasSurfaceReconAOIShp(IOMDroneProject project) => GetSurfaceReconAOIShp(project) != null;

        /// <summary>
        /// Whether the project's processing area reaches beyond the extent of the solution points
        /// (what the block adjustment covers); false without either.
        /// </summary>
        public async Task<bool> DoesProjectAreaExistOutsideOfSolutionPoints(IOMDroneProject project)
        {
            var area = project?.ProcessingArea;
            var solutionPoints = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == Product.ProjectProductTypeEnum.SolutionPointTable);
            if (area == null || area.IsEmpty || string.IsNullOrWhiteSpace(solutionPoints?.OutputPath))
                return false;
            var extent = await DatasetUtils.Instance.GetFeatureClassExtentAsync(solutionPoints.OutputPath);
            if (extent == null || extent.IsEmpty)
                return false;
            if (extent.SpatialReference != null && area.SpatialReference != null && !extent.SpatialReference.IsEqual(area.SpatialReference))
                area = (Polygon)GeometryEngine.Instance.Project(area, extent.SpatialReference);
            return !GeometryEngine.Instance.Contains(extent, area);
        }

        /// <summary>
        /// The images' orientations file and the spatial reference file that the dense matching
        /// wrote with the raw point cloud (kept as its oriPath and srsPath properties), for the runs
        /// on the surface reconstruction; null before there is a raw point cloud.
        /// </summary>
        public Task<System.Tuple<string, string>> PrepareDenseMatchingTaskAsync(IOMDroneProject project)
        {
            var rawPointCloud = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == Product.ProjectProductTypeEnum.RawPointCloud);
            if (rawPointCloud?.Properties == null)
                return Task.FromResult<System.Tuple<string, string>>(null);
            rawPointCloud.Properties.TryGetValue(Product.OM.OMLasOutput.OrientationsPath, out var oriFile);
            rawPointCloud.Properties.TryGetValue(Product.OM.OMLasOutput.SRSPath, out var srsFile);
            return Task.FromResult(System.Tuple.Create(oriFile?.ToString() ?? string.Empty, srsFile?.ToString() ?? string.Empty));
        }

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
