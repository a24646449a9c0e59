/*
 * Merged LAS tile product built from the DSM point cloud. It has one creation dependency, on
 * DSMPointCloud, and is grouped as CloudDSM. Its "DSM" result folder feeds the base class's backup
 * path, for example <results>\DSM\backup\las_merged.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMMergedDSMLasOutput : OMMergedLasOutputBase, IProduct2D
    {
        private readonly List<ProductDependencySet> _depSet;
        public override PointCloudGrouping GroupingType => PointCloudGrouping.CloudDSM;

        /// <summary>
        /// ToLower on an already lowercase literal leaves "dsm_point_cloud" unchanged.
        /// </summary>
        public override string OutputName => "dsm_point_cloud".ToLower();
        public override ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.DSMPointCloud;

        /// <summary>
        /// Both this and CreationDependencies read the same one-entry list, so the source set is
        /// also the only creation dependency.
        /// </summary>
        public override ProductDependencySet SourceDependencySet => _depSet[0];

        public override IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;

        internal override string ResultFolderName => "DSM";

        public OMMergedDSMLasOutput() 
        {
            _depSet = new List<ProductDependencySet>
            {
                new ProductDependencySet(ProjectProductTypeEnum.DSMPointCloud)
            };
            // The base constructor runs first and sets the generic MergedLasTiles label, so this
            // assignment replaces it.
            Label = OutputProductNames.MergedDSMLasTiles;
            Type = ProjectProductTypeEnum.MergedDSMLasPointCloud;
        }
    }

}
