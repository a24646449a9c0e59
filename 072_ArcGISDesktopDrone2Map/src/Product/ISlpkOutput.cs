namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A product written as a scene layer package (.slpk).
    /// </summary>
    internal interface ISlpkOutput : IProjectOutput
    {
    }
}
