using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map
{
  /// <summary>
  /// The map's transformation page: reads a stored coordinate system pair (the horizontal system's name,
  /// id and text, the vertical one's under the VCS_ keys) back into the page's coordinate systems.
  /// </summary>
  internal class TransformationViewModel
  {
    internal static (CoordinateSystem xy, CoordinateSystem z) InitializeCoordinateSystems(INativePropertySet csProps)
    {
      if (csProps == null)
        return (null, null);

      return (Read(csProps, PropertyNames.NAME, PropertyNames.WKID, PropertyNames.WKT),
              Read(csProps, PropertyNames.VCS_NAME, PropertyNames.VCS_WKID, PropertyNames.VCS_WKT));
    }

    // A part without an id and without a text is absent.
    private static CoordinateSystem Read(INativePropertySet csProps, string nameKey, string wkidKey, string wktKey)
    {
      int wkid = csProps.ContainsKey(wkidKey) && csProps.GetValue(wkidKey) is int id ? id : 0;
      string wkt = csProps.ContainsKey(wktKey) ? csProps.GetValue(wktKey) as string : null;
      if (wkid <= 0 && string.IsNullOrEmpty(wkt))
        return null;

      string name = csProps.ContainsKey(nameKey) ? csProps.GetValue(nameKey) as string : null;
      return new CoordinateSystem(name, wkid, wkt ?? string.Empty);
    }
  }
}
