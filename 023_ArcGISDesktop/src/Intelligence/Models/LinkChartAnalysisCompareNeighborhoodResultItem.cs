/*
 * Holds one node found when comparing the neighborhoods of two start nodes, together with its
 * distance. Name comes from the node, and both the copy text and ToString join source, target,
 * name and distance, each in its own order. The sort-name set and the fallback sort name are
 * static, built lazily and shared by all instances.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Compare Neighborhood Analysis Results
	/// </summary>
	internal sealed class LinkChartAnalysisCompareNeighborhoodResultItem : LinkChartAnalysisResultItem
	{
		private static HashSet<string> _customSortPropertyNamesSet;

		private static string _customSortFallbackPropertyName;

		/// <summary>
		/// Create a new <see cref="LinkChartAnalysisCompareNeighborhoodResultItem" />.
		/// </summary>
		public LinkChartAnalysisCompareNeighborhoodResultItem(
			INode node,
			string startNode,
			string targetNode,
			int distance)
		{
			NodeItem = node;
			SourceNode = startNode;
			TargetNode = targetNode;
			Distance = distance;
			// Name goes through the base setter, which raises a change notification. CopyResult
			// below is computed once from these values and does not follow later Name changes.
			Name = NodeItem.INodeToString();
			CopyResult =
				$"{SourceNode} | {TargetNode} | {Name} | {Distance}";
		}

		public INode NodeItem { get; }

		public int Distance { get; }

		public string SourceNode { get; }

		public string TargetNode { get; }

		public override string CopyResult { get; protected set; }

		internal static HashSet<string> CustomSortPropertyNamesSet =>
			_customSortPropertyNamesSet ??= new()
				{
					nameof(Name),
					nameof(SourceNode),
					nameof(TargetNode),
					nameof(Distance)
				};

		internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ??= nameof(Name);

		public override string ToString()
		{
			// Formatting is for a better display in the ArcGIS Graph output.
			return $"{Name}"
				+ " : "
				+ $"{SourceNode}"
				+ " : "
				+ $"{TargetNode}"
				+ " : "
				+ $"{Distance}";
		}
	}
}
