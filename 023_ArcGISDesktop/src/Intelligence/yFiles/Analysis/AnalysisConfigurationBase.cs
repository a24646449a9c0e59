/*
 * Holds the shared setup and graph-marking logic for a link chart analysis bound to one link chart
 * URI. Apply checks CanRunAnalysis, publishes a started event and then hands the graph to the
 * subclass's RunAnalysis. Settings and symbology events reach every instance and are filtered by
 * URI before they change its direction, distance, settings or edge styles. The marking helpers set
 * path, source and target flags on the node and link view models held in item tags and restyle
 * edges from EdgeStyles. ResetGraphAnalysisMarkings clears all of that before new results are
 * drawn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.Helpers;
using yWorks.Analysis;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Analysis
{
	internal abstract class AnalysisConfigurationBase
	{
		/// <summary>
		/// Token for the symbology subscription made in the constructor; it is released only in the
		/// finalizer.
		/// </summary>
		private ArcGIS.Core.Events.SubscriptionToken _linkChartLinkSetsSymbologyUpdatedEventToken;

		internal abstract LinkChartAnalysisMethod Method { get; }

		internal LinkChartAnalysisDirection AnalysisDirection { get; set; } = LinkChartAnalysisDirection.AllDirections;
		/// <summary>
		/// Capability flags default to false, and subclasses override the ones they support.
		/// </summary>
		internal virtual bool SupportsDirectedAndUndirected => false;
		internal virtual bool SupportsWeightedEdges => false;
		
		internal virtual bool SupportsSourceNode => false;
		internal virtual bool SupportMultipleSourceNodes => false;

		internal virtual bool SupportsTargetNode => false;
		internal virtual bool SupportMultipleTargetNodes => false;

		internal virtual bool SupportsDistance => false;
		/// <summary>
		/// Virtual, with a default of 1 that the constructor overwrites from the supplied settings.
		/// </summary>
		internal virtual int Distance { get; set; } = 1;

		internal LinkChartAnalysisSettings AnalysisSettings { get; set; } = new LinkChartAnalysisSettings();

		internal string LinkChartUri { get; }
		/// <summary>
		/// Styles keyed by link-set URI, looked up with the URI read from each edge; a symbology
		/// update for this chart replaces the whole dictionary.
		/// </summary>
		internal Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> EdgeStyles { get; private set; }

		protected AnalysisConfigurationBase(string linkChartUri,
			Dictionary<string, (IEdgeStyle EdgeHighlightedInAnalysisStyle, IEdgeStyle EdgePathStyle, IEdgeStyle EdgeSourceTargetStyle, ILabelStyle NormalLabelStyle, ILabelModelParameter NormalLabelModelParameter)> edgeStyles, LinkChartAnalysisSettings analysisSettings)
		{
			LinkChartUri = linkChartUri;
			EdgeStyles = edgeStyles;
			// Each instance starts listening for symbology changes as soon as it is built, and the
			// handler ignores events for other charts.
			_linkChartLinkSetsSymbologyUpdatedEventToken = LinkChartRelationshipsSymbologyUpdatedEvent.Subscribe(OnLinkChartRelationshipsSymbologyUpdatedEvent);

			AnalysisDirection = analysisSettings.Direction;
			// Distance is virtual, so an override's setter runs here before the subclass
			// constructor body has executed.
			Distance = analysisSettings.Distance;
		}

		~AnalysisConfigurationBase()
		{
			if (_linkChartLinkSetsSymbologyUpdatedEventToken != null)
			{
				LinkChartRelationshipsSymbologyUpdatedEvent.Unsubscribe(_linkChartLinkSetsSymbologyUpdatedEventToken);
			}
			_linkChartLinkSetsSymbologyUpdatedEventToken = null;
		}

		/// <summary>
		/// Returns true only when both URIs are non-blank and match exactly in an ordinal,
		/// case-sensitive comparison; null args or a blank URI on either side yields false.
		/// </summary>
		internal bool IsEventForThisLinkChartUri(LinkChartEventArgsBase args)
		{
			if (!string.IsNullOrWhiteSpace(LinkChartUri) && !string.IsNullOrWhiteSpace(args?.LinkChartUri))
			{
				return string.Equals(LinkChartUri, args.LinkChartUri);
			}

			return false;
		}

		private void OnLinkChartRelationshipsSymbologyUpdatedEvent(LinkChartRelationshipsSymbologyUpdatedEventArgs args)
		{
			if (!IsEventForThisLinkChartUri(args))
			{
				return;
			}

			EdgeStyles = args.EdgeStyles;
		}

		/// <summary>
		/// When CanRunAnalysis rejects the graph, no started event is published and an already
		/// completed task is returned, so a caller awaiting Apply sees no error.
		/// </summary>
		public virtual Task Apply(IGraph graph)
		{
			if (CanRunAnalysis(graph))
			{
				LinkChartAnalysisStartedEvent.Publish(new LinkChartAnalysisEventArgsBase(LinkChartUri, Method));
				return RunAnalysis(graph);
			}
			return Task.CompletedTask;
		}
		/// <summary>
		/// The default accepts any graph, including null; the centrality and clustering bases
		/// require at least one node.
		/// </summary>
		protected virtual bool CanRunAnalysis(IGraph graph) => true;
		protected abstract Task RunAnalysis(IGraph graph);

		public virtual void OnItemClicked(object sender, ItemClickedEventArgs<IModelItem> itemClickedEventArgs) { }

		internal virtual void HandleOnLinkChartAnalysisSettingsUpdatedEvent(LinkChartAnalysisSettingsUpdatedEventArgs args)
		{
			if (!IsEventForThisLinkChartUri(args))
			{
				return;
			}
			// Settings are stored for any event on this chart, even one for a different method,
			// because this runs before the method check below.
			AnalysisSettings = args.AnalysisSettings;

			if (args.Method != Method)
			{
				return;
			}

			// Only the named property is copied; the selection-mode names and any unrecognised
			// name leave direction and distance unchanged.
			switch (args.PropertyUpdated)
			{
				case "SelectSourceNodeMode":
				case "SelectTargetNodeMode":
					break;
				case "Direction":
					AnalysisDirection = args.AnalysisSettings.Direction;
					break;
				case "Distance":
					Distance = args.AnalysisSettings.Distance;
					break;
			}
		}

		internal virtual double GetEdgeWeight(IEdge edge)
		{
			// Every edge gets unit weight unless a subclass overrides this.
			return 1.0;
		}

		/// <summary>
		/// Clears all three node flags and the link in-path flag. Each edge gets the
		/// EdgeHighlightedInAnalysisStyle of its link set, or the default edge style when the link
		/// set has no entry.
		/// </summary>
		internal virtual void ResetGraphAnalysisMarkings(IGraph graph)
		{
			if (graph == null)
			{
				return;
			}

			var defaultStyle = GraphStyler.EdgeStyler.DefaultEdgeStyle;
			foreach (INode node in graph.Nodes)
			{
				if (node.Tag is LinkChartNodeViewModel linkChartNode)
				{
					linkChartNode.IsInPath = false;
					linkChartNode.IsSourceInPath = false;
					linkChartNode.IsTargetInPath = false;
				}
			}
			foreach (IEdge edge in graph.Edges)
			{
				var linkSetUri = edge.GetLinkSetUri();
				graph.SetStyle(edge, EdgeStyles.TryGetValue(linkSetUri, out var value) ? value.EdgeHighlightedInAnalysisStyle : defaultStyle);
				if (edge.Tag is LinkChartLinkViewModel linkChartLink)
				{
					linkChartLink.IsInPath = false;
				}
			}
		}
		internal virtual void ResetGraphAnalysisSettings() { }
		internal virtual void HandleOnLinkChartAnalysisMarkResultsEvent(LinkChartAnalysisResultsEventArgsBase args, IGraph graph) { }

		protected void MarkPaths(IGraph graph, IEnumerable<LinkChartPathResultItem> pathResults)
		{
			foreach (var path in pathResults)
			{
				MarkEdges(graph, path.Edges);
				MarkPathNodes(path.Nodes);
			}
		}

		/// <summary>
		/// Marks a single path. The endpoints are cleared after being marked as path nodes, so they
		/// end up flagged only as source or target, not as in-path.
		/// </summary>
		internal void MarkPath(IGraph graph, LinkChartPathResultItem pathResult)
		{
			MarkEdges(graph, pathResult.Edges);
			MarkPathNodes(pathResult.Nodes);
			ClearNodeMarkings(pathResult.SourceINode);
			ClearNodeMarkings(pathResult.TargetINode);
			MarkSourceNode(pathResult.SourceINode);
			MarkTargetNode(pathResult.TargetINode);
		}

		/// <summary>
		/// Each edge on a result gets its link set's EdgeSourceTargetStyle, or the default style if
		/// the link set is unknown, and its link view model is flagged in-path.
		/// </summary>
		protected void MarkEdges(IGraph graph, IEnumerable<IEdge> edges)
		{
			var defaultStyle = GraphStyler.EdgeStyler.DefaultEdgeStyle;
			foreach (var edge in edges)
			{
				var linkSetUri = edge.GetLinkSetUri();
				graph.SetStyle(edge, EdgeStyles.TryGetValue(linkSetUri, out var value) ? value.EdgeSourceTargetStyle : defaultStyle);
				if (edge.Tag is LinkChartLinkViewModel linkChartLink)
				{
					linkChartLink.IsInPath = true;
				}
			}
		}

		protected void MarkSourceNodes(IEnumerable<INode> nodes)
		{
			foreach (var node in nodes)
			{
				MarkSourceNode(node);
			}
		}

		protected void MarkTargetNodes(IEnumerable<INode> nodes)
		{
			foreach (var node in nodes)
			{
				MarkTargetNode(node);
			}
		}

		protected void MarkPathNodes(IEnumerable<INode> nodes)
		{
			foreach (var node in nodes)
			{
				MarkPathNode(node);
			}
		}

		protected void ClearNodeMarkings(IEnumerable<INode> nodes)
		{
			foreach (var node in nodes)
			{
				ClearNodeMarkings(node);
			}
		}

		/// <summary>
		/// The static node helpers change only nodes whose tag is a LinkChartNodeViewModel and
		/// leave all other nodes untouched.
		/// </summary>
		protected static void MarkSourceNode(INode node)
		{
			if (node.Tag is LinkChartNodeViewModel linkChartNode)
			{
				linkChartNode.IsSourceInPath = true;
			}
		}
		protected static void MarkTargetNode(INode node)
		{
			if (node.Tag is LinkChartNodeViewModel linkChartNode)
			{
				linkChartNode.IsTargetInPath = true;
			}
		}
		protected static void MarkPathNode(INode node)
		{
			if (node.Tag is LinkChartNodeViewModel linkChartNode)
			{
				linkChartNode.IsInPath = true;
			}
		}
		/// <summary>
		/// MarkPath uses this to strip all flags from an endpoint before re-marking it as source or
		/// target.
		/// </summary>
		protected static void ClearNodeMarkings(INode node)
		{
			if (node.Tag is LinkChartNodeViewModel linkChartNode)
			{
				linkChartNode.IsInPath = false;
				linkChartNode.IsSourceInPath = false;
				linkChartNode.IsTargetInPath = false;
			}
		}
	}
}
