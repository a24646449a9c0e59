using System.Collections.Generic;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.LevelOfDetail
{
  /// <summary>
  /// Draws a node with the style whose zoom threshold is the greatest one not above the current zoom;
  /// below the smallest threshold nothing is drawn.
  /// </summary>
  internal sealed class LevelOfDetailNodeStyle : INodeStyle
  {
    public SortedList<double, INodeStyle> Styles { get; } = new SortedList<double, INodeStyle>();
  }

  /// <summary>
  /// Draws an edge with the style whose zoom threshold is the greatest one not above the current zoom.
  /// </summary>
  internal sealed class LevelOfDetailEdgeStyle : IEdgeStyle
  {
    public SortedList<double, IEdgeStyle> Styles { get; } = new SortedList<double, IEdgeStyle>();
  }

  /// <summary>
  /// Draws a label with the style whose zoom threshold is the greatest one not above the current zoom.
  /// </summary>
  internal sealed class LevelOfDetailLabelStyle : ILabelStyle
  {
    public SortedList<double, ILabelStyle> Styles { get; } = new SortedList<double, ILabelStyle>();
  }
}
