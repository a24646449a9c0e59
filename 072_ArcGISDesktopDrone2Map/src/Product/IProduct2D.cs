namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A product of the 2D products step (shown in maps).
    /// </summary>
    internal interface IProduct2D : IProjectOutput
    {
    }
}
