namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// The licence levels of the application; a product or task names the lowest level it needs.
    /// </summary>
    internal enum Drone2MapLicenseLevelEnum
    {
        Standard,
        Advanced
    }
}
