/*
 * Holds one node reached from a start node in a neighborhood search, along with its distance. The
 * constructor derives Name from the node and fixes the pipe-separated copy text once. The sort
 * names and the fallback sort name are static and created on first access.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Neighborhood Analysis Results
	/// </summary>
	internal sealed class LinkChartAnalysisNeighborhoodResultItem : LinkChartAnalysisResultItem
	{
		private static HashSet<string> _customSortPropertyNamesSet;

		private static string _customSortFallbackPropertyName;

		/// <summary>
		/// Create a new <see cref="LinkChartAnalysisNeighborhoodResultItem" />.
		/// </summary>
		public LinkChartAnalysisNeighborhoodResultItem(INode node, string startNode, int distance)
		{
			NodeItem = node;
			Name = NodeItem.INodeToString();
			SourceNode = startNode;
			Distance = distance;
			// Built from the values set just above, so it must stay after them; for example,
			// source A, node B and distance 2 give "A | B | 2".
			CopyResult =
				$"{SourceNode} | {Name} | {Distance}";
		}

		public INode NodeItem { get; }

		public int Distance { get; }

		public string SourceNode { get; }

		public override string CopyResult { get; protected set; }

		internal static HashSet<string> CustomSortPropertyNamesSet =>
			_customSortPropertyNamesSet ??= new()
				{
					nameof(Name),
					nameof(SourceNode),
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
				+ $"{Distance}";
		}
	}
}
