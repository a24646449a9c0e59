using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem
{
  /// <summary>
  /// Lets a coordinate system picker filter what it lists by the map at MapCIMPath: filtering applies
  /// only while that map is open.
  /// </summary>
  public class CoordinateSystemFilterProvider : ICoordinateSystemFilterProvider
  {
    private readonly string _mapCIMPath;

    public CoordinateSystemFilterProvider(string mapCIMPath)
    {
      _mapCIMPath = mapCIMPath;
    }

    public Task<bool> GetCoordinateSystemFilters(CoordinateSystemPickerProperties coordinateSystemPickerProperties, CoordinateSystemFilterProperties coordinateSystemFilterProperties) =>
      Task.FromResult(coordinateSystemPickerProperties != null && coordinateSystemFilterProperties != null
        && !string.IsNullOrEmpty(_mapCIMPath) && MappingModule.Current.FindMap(_mapCIMPath) != null);
  }
}
