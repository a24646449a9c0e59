/*
 * SLPK point cloud output for the DSM cloud. It requires at least the Standard license, is grouped
 * as CloudDSM, yields ClippedSlpkDSMPointCloud when clipped, and uses the "DSM" results folder
 * with an "slpk" subfolder.
 */
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMSlpkDSMPointCloudOutput : OMSlpkPointCloudOutputBase, IProduct2D
    {
        public override Project.Drone2MapLicenseLevelEnum MinimumLicenseLevel => Project.Drone2MapLicenseLevelEnum.Standard;
        internal OMSlpkDSMPointCloudOutput() : base()
        {
            Type = ProjectProductTypeEnum.SlpkDSMPointCloud;
            // Replaces any label set by the base constructor, which runs first.
            Label = Properties.OutputProductNames.SlpkDSMPointCloud;
        }
        public override string OutputName => "dsm_point_cloud".ToLower();
        public override ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedSlpkDSMPointCloud;

        public override PointCloudGrouping GroupingType => PointCloudGrouping.CloudDSM;

        public override string ResultsFolder => "DSM";

        public override string PointCloudFolder => "slpk";
        
    }
}
