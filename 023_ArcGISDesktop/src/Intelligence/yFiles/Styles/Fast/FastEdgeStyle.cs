using System.Windows.Media;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.Fast
{
  /// <summary>
  /// Draws an edge as one straight line of a brush and thickness, leaving out bends below a zoom threshold
  /// and edges shorter than a minimum length.
  /// </summary>
  internal sealed class FastEdgeStyle : IEdgeStyle
  {
    public double DrawBendsThreshold { get; set; }

    public double MinimumEdgeLength { get; set; }

    public Brush BrushColor { get; set; }

    public double Thickness { get; set; } = 1;
  }
}
