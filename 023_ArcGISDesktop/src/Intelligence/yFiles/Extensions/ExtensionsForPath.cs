/*
 * Turns a yFiles path into text, either one node per line or as a single comma-separated line,
 * each node rendered by INodeToString.
 */
using System.Linq;
using System.Text;
using yWorks.Analysis;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
  // ReSharper disable once InconsistentNaming
  internal static class ExtensionsForPath
  {
    internal static string PathAsString(this Path path)
    {
      // ReSharper disable once ExceptionNotDocumented
      StringBuilder sb = new StringBuilder();
      foreach (INode node in path.Nodes)
      {
        sb.AppendLine(node.INodeToString());
      }
      // Trim drops the newline AppendLine leaves after the last node.
      return sb.ToString().Trim();
    }
    internal static string CopyPathAsString(this Path path)
    {
      // ReSharper disable once ExceptionNotDocumented
      StringBuilder sb = new StringBuilder();
      // Empty before the first node and a comma afterwards, so nodes A, B, C give "A,B,C" with no
      // leading comma; an empty path gives "".
      string delimiter = "";
      foreach (INode node in path.Nodes)
      {
        sb.Append(delimiter);
        sb.Append(node.INodeToString());
        delimiter = ",";
      }
      return sb.ToString().Trim();
    }

  }
}
