using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class SelectionSetInternal
  {
    /// <summary>
    /// Makes the set the selection of its map (the task assistant's calculate step sets the set it works on so);
    /// the view to zoom to and flash in is the active one when none is given.
    /// </summary>
    public Task Set(bool zoomTo, bool flash, MapView mapView) => Set(zoomTo, flash);
  }
}
