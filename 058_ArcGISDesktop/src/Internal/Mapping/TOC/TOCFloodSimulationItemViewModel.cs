using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>A node under a flood simulation layer in the contents (one of the simulation's items).</summary>
  public class TOCFloodSimulationItemViewModel : TreeViewItemViewModel
  {
    public TOCFloodSimulationItemViewModel(ITreeViewRootNode root, TOCFloodSimulationLayerViewModel parent)
      : base(root, parent)
    {
    }

    /// <summary>The flood simulation layer the item belongs to.</summary>
    public SimulationLayer FloodSimLayer => (Parent as TOCFloodSimulationLayerViewModel)?.Layer;
  }
}
