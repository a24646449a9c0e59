namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A 2.5D mesh made from the DSM.
    /// </summary>
    internal interface IDSMMeshOutput : IProjectOutput
    {
    }
}
