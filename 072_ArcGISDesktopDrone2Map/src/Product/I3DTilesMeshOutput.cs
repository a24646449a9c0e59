namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A mesh written as 3D tiles.
    /// </summary>
    internal interface I3DTilesMeshOutput : IProjectOutput
    {
    }
}
