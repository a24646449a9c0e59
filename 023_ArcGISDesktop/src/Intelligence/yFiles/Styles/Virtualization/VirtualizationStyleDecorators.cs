using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.Virtualization
{
  /// <summary>
  /// Draws a node with the wrapped style, and drops its visual when the zoom falls below the threshold.
  /// </summary>
  internal sealed class VirtualizationNodeStyleDecorator : INodeStyle
  {
    public VirtualizationNodeStyleDecorator(double threshold, INodeStyle style)
    {
      Threshold = threshold;
      Style = style;
    }

    public double Threshold { get; }

    public INodeStyle Style { get; }
  }

  /// <summary>
  /// Draws an edge with the wrapped style, and drops its visual when the zoom falls below the threshold.
  /// </summary>
  internal sealed class VirtualizationEdgeStyleDecorator : IEdgeStyle
  {
    public VirtualizationEdgeStyleDecorator(double threshold, IEdgeStyle style)
    {
      Threshold = threshold;
      Style = style;
    }

    public double Threshold { get; }

    public IEdgeStyle Style { get; }
  }
}
