namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A product the user added to the project from elsewhere (kept where it is, not backed up).
    /// </summary>
    internal interface IUserAddedData : IProjectOutput
    {
    }
}
