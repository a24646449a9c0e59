using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Opens a view of the map in a new map pane, in the map's default viewing mode.</summary>
    internal Task OpenViewAsync() => FrameworkApplication.Panes.CreateMapPaneAsync(this, DefaultViewingMode);
  }
}
