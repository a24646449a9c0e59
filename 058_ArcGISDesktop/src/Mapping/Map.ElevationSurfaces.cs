using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The map's elevation surfaces as its CIM definition holds them, each with its base elevation sources.</summary>
  public sealed partial class Map
  {
    private List<ElevationSurface> _elevationSurfaces;

    /// <summary>The map's elevation surfaces, each with its base elevation sources.</summary>
    public IReadOnlyList<ElevationSurface> ElevationSurfaces => InternalElevationSurfaces;

    /// <summary>The surfaces, read from the map's definition on first use.</summary>
    internal List<ElevationSurface> InternalElevationSurfaces
    {
      get
      {
        if (_elevationSurfaces == null)
          SyncElevationSurfaces(QueryDefinition());
        return _elevationSurfaces;
      }
    }

    /// <summary>
    /// Brings the surfaces in line with the definition: a surface that stays (by its ID) is the same
    /// object, read again; new ones are made; those the definition no longer holds are let go.
    /// </summary>
    internal void SyncElevationSurfaces(CIMMap definition)
    {
      var old = _elevationSurfaces ?? new List<ElevationSurface>();
      var surfaces = new List<ElevationSurface>();
      foreach (var cim in definition?.ElevationSurfaces ?? new CIMMapElevationSurface[0])
      {
        var surface = old.FirstOrDefault(s => s.MapElevationSurfaceID == cim.MapElevationID) ?? new ElevationSurface();
        surface.InitializeAsElevationSurface(cim, this, null);
        surfaces.Add(surface);
      }
      _elevationSurfaces = surfaces;
    }
  }
}
