/*
 * Gives the interpolated point cloud DSM task its input rule and its cloud settings. The task
 * needs a DSM point cloud output, and its dense point cloud options become CloudGpParameters, with
 * the interpolation and smoothing methods passed as text.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
  internal partial class GenerateDsmFromDenseMatchingInterpolatedPointCloudTask
  {
    /// <summary>
    /// Static and never changed, so every instance and every read of RequiredTypesForRunning shares
    /// this one list.
    /// </summary>
    private static readonly IReadOnlyList<ProjectProductTypeEnum> _requiredTypesForRunning =
      new List<ProjectProductTypeEnum> { ProjectProductTypeEnum.DSMPointCloud };

    protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

    /// <summary>
    /// The DSM options' dense point cloud settings; null (a DEM error) without them.
    /// </summary>
    protected override CloudGpParameters GetCloudGpParameters(IOrthoMappingProcessingParameters parms)
    {
      // The `{ }` pattern also rejects a null DensePointCloudParameters. So a wrong parameter type
      // and missing dense settings both fall through to null.
      if (parms is GenerateDsmParameters dsmParameters && dsmParameters.DensePointCloudParameters is { } dense)
      {
        return new CloudGpParameters
        {
          SurfaceType = dense.SurfaceType,
          InterpolationMethod = dense.InterpolationMethod.ToString(),
          SmoothingMethod = dense.SmoothingMethod.ToString()
        };
      }
      return null;
    }
  }
}
