namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The basemap a new map, scene or link chart starts with, or that replaces a map's basemap layers.</summary>
  public enum Basemap
  {
    /// <summary>The basemap set as the default of the project.</summary>
    ProjectDefault,
    /// <summary>No basemap.</summary>
    None,
    /// <summary>The basemap set as the default of the user's organization.</summary>
    Default,
    Streets,
    ImageryHybrid,
    Light,
    Dark,
  }
}
