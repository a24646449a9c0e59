using System.Collections.Generic;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using yWorks.Controls;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools
{
  /// <summary>
  /// The graph behaviour's state that its pieces share: the default colours taken from the first
  /// entity and relationship, the default styles, the layout distances, the entities that
  /// relationships connect, and the flags that keep its graph edits from re-entering.
  /// </summary>
  public partial class GraphControlViewModelBehavior : Behavior<GraphControl>
  {
    private Color _defaultNodeColor;
    private Color _defaultEdgeColor;
    private Color _defaultEdgeLabelColor;

    private INodeStyle _nodeStyle;
    private ILabelStyle _nodeLabelStyle;
    private ILabelStyle _edgeLabelStyle;

    private double _preferredEdgeLength;
    private double _minimumNodeDistance;

    private List<ConnectedEntityInfo> _connectedNodes = new List<ConnectedEntityInfo>();

    private bool _isInitializingGraph;
    private bool _isCollapsingExpanding;
    private bool _isDeletingSelection;
    private bool _isRemovingSelection;
  }
}
