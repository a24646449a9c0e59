using System;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem
{
  /// <summary>
  /// Makes the custom projection a coordinate system picker offers for the map at MapCIMPath: a
  /// projection fitted to the extent of the map's layers on the geographic coordinate system of the
  /// picker's (else the map's) spatial reference.
  /// </summary>
  public class CoordinateSystemCustomProjectionProvider : ICustomProjectionProvider
  {
    private readonly string _mapCIMPath;

    public CoordinateSystemCustomProjectionProvider(string mapCIMPath)
    {
      _mapCIMPath = mapCIMPath;
    }

    /// <summary>
    /// Returns (well-known text, name) of the new projection, or null when the name is refused
    /// (validateProjectionName returns a message), there is no map, or the engine makes none.
    /// </summary>
    public async Task<Tuple<string, string>> GetCustomProjection(CoordinateSystemPickerProperties props, string customProjectionName, Func<string, string> validateProjectionName)
    {
      if (!string.IsNullOrEmpty(validateProjectionName?.Invoke(customProjectionName)))
        return null;
      var map = string.IsNullOrEmpty(_mapCIMPath) ? null : MappingModule.Current.FindMap(_mapCIMPath);
      if (map == null)
        return null;
      var gcs = (props?.SpatialReference ?? map.SpatialReference)?.Gcs;
      if (gcs == null)
        return null;
      var extent = await MappingModule.Current.QueryExtentOfAllLayers(map);
      string wkt = await QueuedTask.Run(() => MappingModule.Current.SpatialReferenceService.CreateCustomProjection(
        customProjectionName, extent == null ? string.Empty : XmlUtil.SerializeObject(extent), gcs.ToXml(), ProjectionPropertyType.Compromise));
      return string.IsNullOrEmpty(wkt) ? null : new Tuple<string, string>(wkt, customProjectionName);
    }
  }
}
