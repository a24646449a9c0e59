/*
 * Builds a small yFiles graph with a root, a branch a to b whose two edges form a cycle, and a
 * leaf c. It asks the link chart layout service for mindmap layout data on a worker task with a
 * ten-second limit. It then checks the tree root and which nodes the primary-node delegate assigns
 * to one side.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Services;
using Xunit;
using yWorks.Geometry;
using yWorks.Graph;
using TreeLayoutData = yWorks.Layout.Tree.TreeLayoutData;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class LinkChartLayoutTests
  {
    // Job: a mindmap layout splits the chart's nodes below the root into a left and a right side, even where they form a cycle.
    [Fact]
    public void CreateLayoutData_MindmapSplitsACyclicChart()
    {
      var graph = new DefaultGraph();
      INode root = graph.CreateNode(new PointD(0, 0)), a = graph.CreateNode(new PointD(0, 0)), b = graph.CreateNode(new PointD(0, 0)), c = graph.CreateNode(new PointD(0, 0));
      graph.CreateEdge(root, a, null, null);
      graph.CreateEdge(root, c, null, null);
      graph.CreateEdge(a, b, null, null);
      // Together with the edge from a to b, this edge closes a cycle between a and b.
      graph.CreateEdge(b, a, null, null);

      // Task.Run together with Wait bounds the call, so a layout that never returns fails the test
      // instead of hanging it.
      var layout = Task.Run(() => (TreeLayoutData)LinkChartService.yFilesService.LayoutService.CreateLayoutData(graph, null, null, LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight));

      Assert.True(layout.Wait(TimeSpan.FromSeconds(10)));
      Assert.Same(root, layout.Result.TreeRoot.Item);
      // Both a and the cycle node b land on the primary side while c does not, so a's branch stays
      // on one side as a whole.
      Assert.True(layout.Result.DelegatingNodePlacerPrimaryNodes.Delegate(a) && layout.Result.DelegatingNodePlacerPrimaryNodes.Delegate(b));
      Assert.False(layout.Result.DelegatingNodePlacerPrimaryNodes.Delegate(c));
    }
  }
}
