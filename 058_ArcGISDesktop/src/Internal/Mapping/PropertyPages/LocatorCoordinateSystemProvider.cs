/*
 * Hands a coordinate system picker a locator's coordinate systems under a fixed name, both kept as
 * the constructor got them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>The group of a coordinate system picker that lists a locator's coordinate systems, under the name given.</summary>
  internal class LocatorCoordinateSystemProvider : ICoordinateSystemsProvider
  {
    private readonly List<Tuple<string, ICoordinateSystemInfoInterop>> _coordinateSystems;
    private readonly string _name;

    public LocatorCoordinateSystemProvider(List<Tuple<string, ICoordinateSystemInfoInterop>> coordinateSystems, string name)
    {
      _coordinateSystems = coordinateSystems;
      _name = name;
    }

    public string GetName() => _name;

    /// <summary>
    /// Ignores the picker properties and show type; the completed task holds the very list passed
    /// in, so later changes to that list show here.
    /// </summary>
    public Task<List<Tuple<string, ICoordinateSystemInfoInterop>>> GetCoordinateSystemsInfos(CoordinateSystemPickerProperties props, CoordSystemShowType showType) =>
      Task.FromResult(_coordinateSystems);
  }
}
