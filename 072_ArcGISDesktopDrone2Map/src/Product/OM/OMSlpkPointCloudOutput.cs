/*
 * SLPK point cloud output for the 3D cloud. It is grouped as Cloud3D, yields ClippedSlpkPointCloud
 * when clipped, and uses the "Point_Cloud" results folder with an "slpk" subfolder.
 */
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMSlpkPointCloudOutput: OMSlpkPointCloudOutputBase, IProduct3D
    {
        internal OMSlpkPointCloudOutput() : base()
        {
            Type = ProjectProductTypeEnum.SlpkPointCloud;
            Label = Properties.OutputProductNames.Slpk3DPointCloud;
        }
        public override PointCloudGrouping GroupingType => PointCloudGrouping.Cloud3D;

        public override ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedSlpkPointCloud;

        public override string ResultsFolder => "Point_Cloud";

        public override string PointCloudFolder => "slpk";
    }
}
