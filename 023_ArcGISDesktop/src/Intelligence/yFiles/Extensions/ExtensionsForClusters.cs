using System.Text;
using yWorks.Analysis;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
  // ReSharper disable once InconsistentNaming
  internal static class ExtensionsForClusters
  {
    /// <summary>
    /// One node per line in cluster order; Trim drops the final line break, so an empty cluster
    /// gives an empty string.
    /// </summary>
    internal static string ClusterAsString(this Cluster cluster)
    {
      // ReSharper disable once ExceptionNotDocumented
      StringBuilder sb = new StringBuilder();
      foreach (INode node in cluster.Nodes)
      {
        sb.AppendLine(node.INodeToString());
      }
      // ReSharper disable once SpecifyStringComparison
      return sb.ToString().Trim();
    }

  }
}
