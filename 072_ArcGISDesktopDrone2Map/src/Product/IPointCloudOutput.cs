namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Interface denoting a <see cref="IProjectOutput"/> is a point cloud with a specified
    /// <see cref="PointCloudGrouping"/>
    /// </summary>
    internal interface IPointCloudOutput : IProjectOutput
    {
        /// <summary>
        /// Which point cloud group this output belongs to, clipped or not and DSM or 3D.
        /// </summary>
        PointCloudGrouping GroupingType { get; }
    }
}
