namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A point cloud kept as a LAS dataset (.lasd) with its LAS files.
    /// </summary>
    internal interface ILASPointCloudOutput : IPointCloudOutput
    {
    }
}
