namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The DSM scene layer package point cloud clipped to the project's clip area.
    /// </summary>
    internal class ClippedSlpkDSMPointCloudOutput : ClippedPointCloudOutput, ISlpkOutput
    {
        public ClippedSlpkDSMPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.ClippedSlpkDSMPointCloud;
            Label = Properties.OutputProductNames.SlpkDSMPointCloud;
            DefaultExtension = ".slpk";
        }

        public override PointCloudGrouping GroupingType => PointCloudGrouping.ClippedCloudDSM;
    }
}
