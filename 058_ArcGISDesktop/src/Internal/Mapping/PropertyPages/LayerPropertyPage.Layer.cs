using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  public partial class LayerPropertyPage
  {
    /// <summary>The layer the page edits: the sheet's first layer (null before the manager is set).</summary>
    public Layer Layer => LayerPropertiesManager?.Layers?.FirstOrDefault();

    /// <summary>Marks the page changed, so the sheet commits it (the elevation modes call it on their page).</summary>
    internal void SetPageModified()
    {
      IsModified = true;
    }
  }
}
