namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The 3D scene layer package point cloud clipped to the project's clip area.
    /// </summary>
    internal class ClippedSlpkPointCloudOutput : ClippedPointCloudOutput, ISlpkOutput
    {
        public ClippedSlpkPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.ClippedSlpkPointCloud;
            Label = Properties.OutputProductNames.Slpk3DPointCloud;
            DefaultExtension = ".slpk";
        }
    }
}
