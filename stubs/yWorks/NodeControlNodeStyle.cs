// Stand-in for the node style of the yFiles WPF graph library (yWorks.Graph.Styles; not served by the
// package registry) that shows a node as a WPF control made from a resource template, written from the
// link chart (023) calls. It keeps the template key; no control is made, so a node's preferred size is
// the size its layout already has.
using yWorks.Controls;
using yWorks.Geometry;

namespace yWorks.Graph.Styles
{
  /// <summary>Shows a node as a control made from the template under a resource key.</summary>
  public class NodeControlNodeStyle : INodeStyle
  {
    public NodeControlNodeStyle(object styleResourceKey)
    {
      StyleResourceKey = styleResourceKey;
    }

    public object StyleResourceKey { get; set; }

    public SizeD GetPreferredSize(IRenderContext context, INode node) => node.Layout.Size;
  }
}
