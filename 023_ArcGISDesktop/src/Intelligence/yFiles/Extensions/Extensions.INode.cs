using System.Collections.Generic;
using System.Text;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
       /// <summary>
    /// <see href="https://docs.yworks.com/yfileswpf/doc/api/yWorks.Graph.INode.html"/>
    /// </summary>
    internal static class ExtensionsForINode
    {
        /// <summary>
        /// <para>
        /// These values will be of the form <value>&lt;branch geodatabase name&gt;</value>
        /// concatenated with <value>&lt;qualified OID&gt;</value>
        /// </para>
        /// <para>
        /// If the value isn't a <see cref="LinkChartNodeViewModel"/> it will just
        /// try and cast it to a string and return that.
        /// </para>
        /// </summary>
        internal static string INodeToString(this INode node)
        {
            // View models give their full name, plain string tags are returned as they are, and
            // any other tag gives "<Not Found>".
            if (node.Tag is LinkChartNodeViewModel lv)
            {
                return lv.FullName;
            }

            if (node.Tag is string s)
            {
                return s;
            }

            return "<Not Found>";
        }

        /// <summary>
        /// Returns string of existing INode items seperated by new lines.
        /// The first item in the tuple contains N INode strings seperated by newlines.
        /// The second item in the tuple contains N INode stringrs seperated by commas.
        /// </summary>
        internal static (string fullNames, string setalOids) GetNodesAsStringWithNewLinesAndDelimiter(this IList<INode> nodes)
        {
            // Each name is preceded by a comma and the leading one is removed afterwards, so
            // ["a","b"] gives "a,b".
            var sbQualifiedOids = new StringBuilder();
            var sbInfoWindow = new StringBuilder();
            for (var i = 0; i < nodes.Count; i++)
            {
                var n = nodes[i];
                sbInfoWindow.AppendLine(n.INodeToString());

                sbQualifiedOids.Append(',');
                sbQualifiedOids.Append(n.INodeToString());
            }

            // The check stops Remove from throwing on an empty list, which gives two empty
            // strings.
            if (sbQualifiedOids.Length > 0)
            {
                sbQualifiedOids.Remove(0, 1);
            }

            // Trim drops the newline after the last entry; for ["a","b"] the first string is "a"
            // and "b" on separate lines.
            return new(sbInfoWindow.ToString().Trim(), sbQualifiedOids.ToString().Trim());
        }
    }
}
