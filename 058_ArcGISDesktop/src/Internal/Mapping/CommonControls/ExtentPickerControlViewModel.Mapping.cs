using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  public partial class ExtentPickerControlViewModel
  {
    private Map _map;

    /// <summary>The map whose extents the picker offers (set by Initialize).</summary>
    public Map Map => _map;

    /// <summary>
    /// Binds the picker to a map; with no extent picked yet it starts from the extent shown by the active view of that map.
    /// </summary>
    public Task Initialize(Map map)
    {
      _map = map;
      var view = MappingModule.ActiveMapView;
      if (Extent == null && map != null && view != null && ReferenceEquals(view.Map, map))
        Extent = view.Extent;
      return Task.CompletedTask;
    }

    /// <summary>The picked extent's bounds in CIM form, null while none is picked.</summary>
    public ArcGIS.Core.Internal.CIM.EnvelopeN Extents
    {
      get
      {
        var e = Extent;
        if (e == null)
          return null;
        return new ArcGIS.Core.Internal.CIM.EnvelopeN
        {
          XMin = e.XMin,
          YMin = e.YMin,
          XMax = e.XMax,
          YMax = e.YMax
        };
      }
    }
  }
}
