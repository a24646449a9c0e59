using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using yWorks.Graph;
using yWorks.Graph.Styles;
using yWorks.GraphML;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
	internal static class ExtensionsForGraphControl
	{
		internal static Task<DefaultGraph> GetIntelDefaultGraphAsync(this IGraph graph)
		{
			var graphToCopy = graph;
			// The node list is read on the calling thread; only the copy runs in the background.
			var sourceLinkChartNodes = GetNodesFromGraph(graphToCopy);
			return BackgroundTask.Run<DefaultGraph>(() =>
			{
				var graphToRetun = graphToCopy.GetIntelDefaultGraph(sourceLinkChartNodes);
				return graphToRetun;
			});
		}

        private static DefaultGraph GetIntelDefaultGraph(this IGraph graph, List<LinkChartNode> listOfLinkChartNodes)
			{
				var newDefaultGraph = new DefaultGraph();

				//DeepCopy the graph using the ICopier - instead of a SerializedGraphCopier
				var graphCopier = new GraphCopier();

				graphCopier.Clone = GraphCopier.CloneTypes.All;

				//this dictionary mapper is used to map the nodes in the OLD graph to the nodes in the NEW graph, once the copy has taken place.
				var newGraphLinkChartNodes = newDefaultGraph.CreateLinkChartNodeMapper();

				//do the copy
				graphCopier.Copy(graph, newDefaultGraph);

				int i = 0;
				// Nodes are paired by position, so the list holds one entry per copied node in
				// the same order as newDefaultGraph.Nodes; nodes past the end of the list or with
				// a null entry are left unmapped.
				foreach (INode newNode in newDefaultGraph.Nodes)
				{
					if (i >= listOfLinkChartNodes.Count)
						break;
					//once the copy has taken place, map the new graph nodes using the node mapper we created earlier.
					var linkChartNode = listOfLinkChartNodes[i++];
					if (linkChartNode != null)
						newGraphLinkChartNodes[newNode] = linkChartNode;
				}

				//remove all the edge styles and replace them with a default polyline style
				var edgeStyle = new PolylineEdgeStyle();
				foreach (IEdge newEdge in newDefaultGraph.Edges)
				{
					// All edges share one style instance.
					newDefaultGraph.SetStyle(newEdge, edgeStyle);
				}

				//copy the tags as well
				newDefaultGraph.Tag = ((ITagOwner)graph).Tag;

			return newDefaultGraph;
		}

		internal static Task<string> GetGraphMLAsStringAsync(this IGraph graph, bool copyToDefaultGraphFirst = true)
		{
			var listOfLinkChartNodes = new List<LinkChartNode>();
			// Without the copy, the list stays empty and the source graph is written as it is.
			if(copyToDefaultGraphFirst)
			listOfLinkChartNodes = GetNodesFromGraph(graph);
			return BackgroundTask.Run<string>(() =>
			{
				var graphStr = string.Empty;

				var destinationGraph = (copyToDefaultGraphFirst) ? graph.GetIntelDefaultGraph(listOfLinkChartNodes) : graph;

				using (var stream = new MemoryStream())
				{
					var graphMLIOHandler = new GraphMLIOHandler();

					var linkChartNodeMapper = destinationGraph.GetLinkChartNodeMapper();
					graphMLIOHandler.AddOutputMapper<INode, LinkChartNode>("LinkChartNodeMapperKey", linkChartNodeMapper);
					// Node tags and all styles are left out; linked node data travels through the
					// mapper under "LinkChartNodeMapperKey".
					graphMLIOHandler.SerializationPropertyOverrides.Set(SerializationProperties.DisableUserTags, GraphItemTypes.Node);
					graphMLIOHandler.SerializationPropertyOverrides.Set(SerializationProperties.DisableStyles, GraphItemTypes.All);
					try
					{
						graphMLIOHandler.Write(destinationGraph, stream);
					}
					catch (Exception ex)
					{
						// Write errors are logged and rethrown, which faults the task.
						ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
						throw;
					}

					stream.Flush();
					// Rewind so the reader starts at the beginning of the written data.
					stream.Position = 0;
					using (var reader = new StreamReader(stream))
					{
						graphStr = reader.ReadToEnd();
					}
				}

				return graphStr;
			});
		}

		/// <summary>
		/// Writes the graph out to a GraphML file at the given path.
		/// </summary>		
		internal static Task<bool> WriteGraphMLToFileAsync(this IGraph graph, string graphMLPath, bool copyToDefaultGraphFirst = true)
		{
			var listOfLinkChartNodes = new List<LinkChartNode>();
			if (copyToDefaultGraphFirst)
				listOfLinkChartNodes = GetNodesFromGraph(graph);

			return BackgroundTask.Run<bool>(() =>
			{
				var wroteFile = false;
				var destinationGraph = (copyToDefaultGraphFirst) ? graph.GetIntelDefaultGraph(listOfLinkChartNodes) : graph;

				//setup the handler
				var graphMLIOHandler = new GraphMLIOHandler();

				//required to be able to serialize our custom node/observables as part of the output mapper in GraphML
				var linkChartNodeMapper = destinationGraph.GetLinkChartNodeMapper();
				graphMLIOHandler.AddOutputMapper<INode, LinkChartNode>("LinkChartNodeMapperKey", linkChartNodeMapper);

				//disable node tags
				graphMLIOHandler.SerializationPropertyOverrides.Set(SerializationProperties.DisableUserTags, GraphItemTypes.Node);

				//disable styles
				graphMLIOHandler.SerializationPropertyOverrides.Set(SerializationProperties.DisableStyles, GraphItemTypes.All);
				try
				{
					//write it to the output file
					graphMLIOHandler.Write(destinationGraph, graphMLPath);
					wroteFile = true;
				}
				catch(Exception ex)
				{
					ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
					wroteFile = false;
					// Rethrowing faults the task, so a task that completes always yields true.
					throw;
				}

				return wroteFile;
			});
		}

		private static List<LinkChartNode> GetNodesFromGraph(IGraph graph)
		{
			var graphLinkChartNodesMapper = graph.GetGraphLinkChartNodesDelegateMapper();
			if (graphLinkChartNodesMapper == null)
				return _emptyList;

			// Null entries are kept so positions stay aligned with the graph's nodes.
			return graphLinkChartNodesMapper[graph].ToList();
		}

		private static List<LinkChartNode> _emptyList = new List<LinkChartNode>();
	}
}
