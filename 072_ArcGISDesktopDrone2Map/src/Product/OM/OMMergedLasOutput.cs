/*
 * Merged LAS tile product for the 3D point cloud. It depends only on LasPointCloud, is grouped as
 * Cloud3D, backs up under "Point_Cloud" and keeps the base constructor's MergedLasTiles label.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMMergedLasOutput : OMMergedLasOutputBase, IProduct3D
    {
        private readonly List<ProductDependencySet> _depSet;

        public override ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.LasPointCloud;
        /// <summary>
        /// Index 0 of the one-entry list, so the source set and the creation dependency are the
        /// same LasPointCloud set.
        /// </summary>
        public override ProductDependencySet SourceDependencySet => _depSet[0];

        public override IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;

        public override PointCloudGrouping GroupingType => PointCloudGrouping.Cloud3D;

        internal override string ResultFolderName => "Point_Cloud";

        public OMMergedLasOutput()
        {
            _depSet = new List<ProductDependencySet>
            {
                new ProductDependencySet(ProjectProductTypeEnum.LasPointCloud)
            };
            Type = ProjectProductTypeEnum.MergedLasPointCloud;
        }
    }

}
