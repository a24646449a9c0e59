/*
 * Holds one node reachable from a named source, with a fractional distance. Unlike the sibling
 * result items, this one rebuilds its copy text from the current properties on every read. The
 * sort names and the fallback sort name are static and built lazily.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Reachability Analysis Results
	/// </summary>
	internal sealed class LinkChartAnalysisReachabilityResultItem : LinkChartAnalysisResultItem
	{
		private static HashSet<string> _customSortPropertyNamesSet;

		private static string _customSortFallbackPropertyName;

		public INode NodeItem { get; }

		public override string CopyResult
		{
			get =>
				$"{SourceNode} | {Name} | {Distance}";
			// The setter discards the value, so the copy text always reflects Name, SourceNode and
			// Distance at the time it is read, for example "S | T | 1.5".
			protected set { }
		}

		public string SourceNode { get; }

		public double Distance { get; }

		internal static HashSet<string> CustomSortPropertyNamesSet =>
			_customSortPropertyNamesSet ??= new()
				{
					nameof(Name),
					nameof(SourceNode),
					nameof(Distance)
				};

		internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ??= nameof(Name);

		/// <summary>
		/// Create a new <see cref="LinkChartAnalysisReachabilityResultItem" />
		/// </summary>
		internal LinkChartAnalysisReachabilityResultItem(
			string sourceNodeName,
			INode targetNode,
			double distance)
		{
			SourceNode = sourceNodeName;
			Name = targetNode.INodeToString();
			NodeItem = targetNode;
			Distance = distance;
		}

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
