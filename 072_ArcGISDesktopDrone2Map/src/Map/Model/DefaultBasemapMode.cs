namespace ArcGIS.Desktop.Drone2Map.Map.Model
{
    /// <summary>
    /// The basemap of new maps: the organization's default, world imagery, or a basemap the user
    /// chose (by its portal item).
    /// </summary>
    internal enum DefaultBasemapMode
    {
        OrgDefault,
        WorldImagery,
        Custom
    }
}
