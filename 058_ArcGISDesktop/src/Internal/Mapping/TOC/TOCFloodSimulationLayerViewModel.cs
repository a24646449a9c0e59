using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>The node of a flood simulation layer in the contents.</summary>
  public class TOCFloodSimulationLayerViewModel : TreeViewItemViewModel
  {
    public TOCFloodSimulationLayerViewModel(SimulationLayer layer, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      Layer = layer;
    }

    public SimulationLayer Layer { get; }
  }
}
