namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A product of the 3D products step (shown in scenes).
    /// </summary>
    internal interface IProduct3D : IProjectOutput
    {
    }
}
