using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal partial class GenerateAndApplyDSMToMosaicDatasetTask
    {
        private static readonly IReadOnlyList<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>
        {
            ProjectProductTypeEnum.SparsePointCloud,
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset
        };

        /// <summary>
        /// The block adjustment DSM is interpolated from the sparse point cloud of the adjustment.
        /// </summary>
        public override ProjectProductTypeEnum PointCloudSource => ProjectProductTypeEnum.SparsePointCloud;

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        /// <summary>
        /// The DSM options' sparse point cloud settings; null (a DEM error) without them.
        /// </summary>
        protected override CloudGpParameters GetCloudGpParameters(IOrthoMappingProcessingParameters parms)
        {
            if (parms is GenerateDsmParameters dsmParameters && dsmParameters.SparsePointCloudParameters is { } sparse)
            {
                return new CloudGpParameters
                {
                    SurfaceType = sparse.SurfaceType,
                    InterpolationMethod = sparse.InterpolationMethod.ToString(),
                    SmoothingMethod = sparse.SmoothingMethod.ToString()
                };
            }
            return null;
        }
    }
}
