namespace ArcGIS.Desktop.Mapping.DeviceLocation
{
  /// <summary>A map's device location options: how the view follows the location, and whether it turns with the heading.</summary>
  public class MapDeviceLocationOptions
  {
    public MappingDeviceLocationNavigationMode NavigationMode { get; set; }

    public bool TrackUpNavigation { get; set; }
  }
}
