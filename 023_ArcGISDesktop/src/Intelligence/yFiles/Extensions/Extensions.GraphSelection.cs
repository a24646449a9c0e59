/*
 * Turns the selected nodes of a yFiles graph control into a map from each node's NodeSetUri to the
 * Oid strings selected in that set. Nodes whose Tag is not a LinkChartNodeViewModel are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Controls;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
    internal static class ExtensionsForGraphSelection
    {
        internal static Dictionary<string, List<string>> GroupByEntityIdAndOID(this IGraphSelection graphSelection)
        {
            // A null or empty selection yields an empty dictionary, never null.
            if (graphSelection?.SelectedNodes == null || graphSelection.SelectedNodes.Count == 0)
            {
                return new Dictionary<string, List<string>>();
            }

            // The set drops duplicate (set, oid) pairs, so each oid is listed once per set.
            var nodeIds = new HashSet<(string id, string oid)>();
            foreach (var item in graphSelection.SelectedNodes)
            {
                if (item.Tag is LinkChartNodeViewModel t)
                {
                    nodeIds.Add((t.NodeSetUri, t.Oid.ToString()));
                }
            }

            // For pairs (A,1), (A,2) and (B,7) this gives {A: [1, 2], B: [7]}.
            return nodeIds.GroupBy(e => e.id).ToDictionary(x => x.Key, j => j.Select(v => v.oid).ToList());
        }
    }
}
