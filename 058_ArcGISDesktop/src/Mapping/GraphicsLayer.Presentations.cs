using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class GraphicsLayer
  {
    /// <summary>Unselects every selected element of the layer (as UnselectElements of all the selected names).</summary>
    internal void ClearElementSelection()
    {
      var names = _selectedElementCollection?.GetElements()?.Select(e => e.Name).ToList();
      (this as IElementContainer).UnselectElements(names, true, true);
    }
  }
}
