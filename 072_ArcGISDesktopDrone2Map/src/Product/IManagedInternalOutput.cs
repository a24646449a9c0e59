namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A product the project keeps for its own use and does not show in its contents.
    /// </summary>
    internal interface IManagedInternalOutput : IProjectOutput
    {
    }
}
