using ArcGIS.Desktop.Intelligence.yFiles.Styles.LevelOfDetail;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.Wrapper
{
  /// <summary>
  /// Draws a node with the wrapped style; its preferred size is that of the wrapped style's most detailed control.
  /// </summary>
  internal sealed class WrapperNodeStyle : INodeStyle
  {
    public WrapperNodeStyle(INodeStyle style)
    {
      Style = style;
    }

    public INodeStyle Style { get; }

    public SizeD GetPreferredSize(IRenderContext context, INode node)
    {
      var style = Style is LevelOfDetailNodeStyle levelOfDetail && levelOfDetail.Styles.Count > 0
        ? levelOfDetail.Styles.Values[levelOfDetail.Styles.Count - 1]
        : Style;
      return style is NodeControlNodeStyle nodeControl ? nodeControl.GetPreferredSize(context, node) : node.Layout.Size;
    }
  }
}
