/*
 * Represents one path result. Either constructor records the node and edge lists, the two end
 * nodes and a path number, then BuildResultItem derives the end-node labels, the counts, the
 * joined path text, the display Name and the copy text. The constructor that takes a Path copies
 * its collections into the initialized lists, while the other keeps the caller's lists. The sort
 * names and the fallback sort name are static and built on first access.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using yWorks.Analysis;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Internal class holding Path Analysis Results
	/// </summary>
	internal class LinkChartPathResultItem : LinkChartAnalysisResultItem
	{
		private static HashSet<string> _customSortPropertyNamesSet;

		private static string _customSortFallbackPropertyName;

		public List<INode> Nodes { get; } = new();

		public List<IEdge> Edges { get; } = new();

		internal LinkChartPathResultItem(
			Path path,
			int iterator)
		{
			// BuildResultItem must run after every assignment here, since it reads Nodes, Edges,
			// both end nodes and PathId.
			path.Nodes.CopyTo(Nodes);
			path.Edges.CopyTo(Edges);
			SourceINode = path.Start;
			TargetINode = path.End;
			PathId = iterator;

			BuildResultItem();
		}

		internal LinkChartPathResultItem(
			INode sourceNode,
			INode targetNode,
			List<INode> pathNodes,
			List<IEdge> pathEdges,
			int iterator)
		{
			SourceINode = sourceNode;
			TargetINode = targetNode;
			// These replace the initialized lists with the caller's references, so the counts
			// computed below are not updated if the caller later edits the lists.
			Nodes = pathNodes;
			Edges = pathEdges;
			PathId = iterator;

			BuildResultItem();
		}

		internal int PathId { get; }

		public override string CopyResult { get; protected set; }

		public INode SourceINode { get; }

		public INode TargetINode { get; }

		public string SourceNode { get; private set; }

		public string TargetNode { get; private set; }

		/// <summary>
		/// Stores Nodes.Count as a double, so a three-node path still prints as 3 in the copy text
		/// and in ToString.
		/// </summary>
		public double TotalNodes { get; private set; }

		public int TotalEdges { get; private set; }

		public string FullPath { get; private set; }

		internal static HashSet<string> CustomSortPropertyNamesSet =>
			_customSortPropertyNamesSet ??= new()
				{
					nameof(PathId),
					nameof(TargetNode),
					nameof(SourceNode),
					nameof(TotalNodes),
					nameof(TotalEdges),
					nameof(Name)
				};

		internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ??= nameof(PathId);

		private void BuildResultItem()
		{
			SourceNode = SourceINode.INodeToString();
			TargetNode = TargetINode.INodeToString();
			TotalNodes = Nodes.Count;
			TotalEdges = Edges.Count;
			var (fullPath, fullPathWithNewLines) =
				ExtensionsForINode.GetNodesAsStringWithNewLinesAndDelimiter(Nodes);

			FullPath = fullPath;
			Name = $"{LinkChartAnalysisResultsViewRes.Path} {PathId}";
			// The copy text gives the source, then the multi-line path text, the node count, and
			// finally the target; for example, nodes A, B, C give "A | path text | 3 | C".
			CopyResult =
				$"{SourceNode} | {fullPathWithNewLines} | {TotalNodes} | {TargetNode}";
		}

		public override string ToString()
		{
			// Formatting is for a better display in the ArcGIS Graph output.
			return $"{Name}"
				+ " : "
				+ $"{SourceNode}"
				+ " : "
				+ $"{TargetNode}"
				+ " : "
				+ $"{TotalNodes}"
				+ " : "
				+ $"{TotalEdges}";
		}
	}
}
