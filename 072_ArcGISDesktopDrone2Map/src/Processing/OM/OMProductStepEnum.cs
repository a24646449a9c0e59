namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    /// <summary>
    /// The product a processing task makes; NonProduct for tasks that make none.
    /// </summary>
    public enum OMProductStepEnum
    {
        NonProduct,
        Dsm,
        Dtm,
        PointCloud,
        Mesh3D,
        DSMMesh
    }
}
