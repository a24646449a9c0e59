/*
 * Wraps one cluster's nodes as a result row. Either constructor fills Nodes and ClusterID, then
 * BuildResultItem derives the node count, the joined node text, the display Name and the copy text
 * from them. The sort-name set and the fallback sort name are static, built on first read and
 * shared by all instances.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using yWorks.Analysis;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Clustering Analysis Results
	/// </summary>
	internal class LinkChartAnalysisClusteringResultItem : LinkChartAnalysisResultItem
	{
		private static HashSet<string> _customSortPropertyNamesSet;

		private static string _customSortFallbackPropertyName;

		public List<INode> Nodes { get; } = new();

		/// <summary>
		/// Create a new <see cref="LinkChartAnalysisClusteringResultItem" />.
		/// </summary>
		public LinkChartAnalysisClusteringResultItem(Cluster cluster, int iterator)
		{
			// Copies into the list that the property initializer created; BuildResultItem must run
			// after this so ClusterCount and the text see the copied nodes.
			cluster.Nodes.CopyTo(Nodes);
			ClusterID = iterator;

			BuildResultItem();
		}

		public LinkChartAnalysisClusteringResultItem(List<INode> nodes, int iterator)
		{
			// Replaces the initialized list with the caller's own list, so later edits by the
			// caller show in Nodes but not in the count and text already computed.
			Nodes = nodes;
			ClusterID = iterator;

			BuildResultItem();
		}

		public int ClusterID { get; private set; }

		public override string CopyResult { get; protected set; }

		public string FullCluster { get; private set; }

		public int ClusterCount { get; private set; }

		internal static HashSet<string> CustomSortPropertyNamesSet =>
			_customSortPropertyNamesSet ??= new()
				{
					nameof(ClusterID),
					nameof(ClusterCount)
				};

		internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ??= nameof(ClusterID);

		private void BuildResultItem()
		{
			ClusterCount = Nodes.Count;
			var (fullCluster, fullClusterWithNewLines) =
				ExtensionsForINode.GetNodesAsStringWithNewLinesAndDelimiter(Nodes);

			FullCluster = fullCluster;
			// Name depends on ClusterID, so ClusterID has to be set before BuildResultItem is
			// called; for example, ClusterID 4 yields the resource prefix followed by " 4".
			Name = $"{LinkChartAnalysisResultsViewRes.ClusterName} {ClusterID}";
			CopyResult =
				$"{Name} | {ClusterCount} | {fullClusterWithNewLines}";
		}

		public override string ToString()
		{
			// Formatting is for a better display in the ArcGIS Graph output.
			return $"{Name} : {ClusterCount}";
		}
	}
}
