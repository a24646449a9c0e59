using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The DSM LAS point cloud clipped to the project's clip area; it is made from the DSM point
    /// cloud.
    /// </summary>
    internal class ClippedLASDSMPointCloudOutput : ClippedLasOutput
    {
        private readonly List<ProductDependencySet> _depSet = new List<ProductDependencySet>
        {
            new ProductDependencySet(ProjectProductTypeEnum.DSMPointCloud),
        };

        public ClippedLASDSMPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.ClippedDSMPointCloud;
            Label = Properties.Strings.ClippedDSMPointCloud;
        }

        public override IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;

        public override PointCloudGrouping GroupingType => PointCloudGrouping.ClippedCloudDSM;
    }
}
