namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A mesh written as a scene layer package.
    /// </summary>
    internal interface ISlpkMeshOutput : ISlpkOutput
    {
    }
}
