/*
 * Wraps the graph's mapper registry, which holds named mappers that attach extra data to nodes,
 * edges or the graph itself. Fixed string keys pair each Create helper with a Get helper, so a Get
 * finds data only after the matching Create has run on the same graph. The LinkChartNode mapper,
 * keyed by node, also feeds a delegate mapper that builds the graph's full list of LinkChartNode
 * values on demand. A null graph or registry makes these helpers return null rather than throw.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
    /// <summary>
    /// <see href="https://docs.yworks.com/yfileswpf/doc/api/yWorks.Graph.IGraph.html"/>
    /// </summary>
    internal static class ExtensionsForIGraph
    {
        /// <summary>
        /// Gets the tag values, of the desired type, from this Graph.
        /// </summary>
        internal static IEnumerable<T> GetTagObjects<T>(this IGraph graph)
        {
            // The match is on the exact runtime type, so tags of a subclass of T are skipped, and
            // a null tag gives null and is dropped. The query is lazy and reads graph.Nodes again
            // each time it is enumerated.
            return graph.Nodes
                .Where(n => n.Tag?.GetType() == typeof(T))
                .Select(s => (T)s.Tag);
        }

        /// <summary>
        /// <see href="https://docs.yworks.com/yfileswpf/doc/api/yWorks.Graph.MapperRegistryExtensions.html#yWorks_Graph_MapperRegistryExtensions_CreateMapper__2_yWorks_Graph_MapperRegistry_"/>
        /// </summary>
        internal static DictionaryMapper<T, U> CreateMapper<T, U>(this IGraph graph, string key)
        {
            // Both null checks return null, so every Create helper built on this one can return
            // null and callers must check.
            if (graph == null)
            {
                return null;
            }

            // register new mappers with their respective keys
            var mapperRegistry = graph.MapperRegistry;
            if (mapperRegistry == null)
            {
                return null;
            }
            // create a new mapper without initial default value
            return mapperRegistry.CreateMapper<T, U>((object)key);
        }

        /// <summary>
        /// Gets the Mapper for a given key in this Graph.
        /// </summary>
        internal static IMapper<T, U> GetMapper<T, U>(this IGraph graph, string key)
        {
            if (graph == null)
            {
                return null;
            }

            // The key and the T and U types must match those given to CreateMapper for the stored
            // mapper to be found.
            return graph.MapperRegistry?.GetMapper<T, U>((object)key);
        }

        /// <summary>
        /// Removes all mappings from this mapper.
        /// </summary>
        internal static bool ClearMapper<T, U>(this IMapper<T, U> mapper)
        {
            // Only a DictionaryMapper can be cleared; any other mapper, or null, returns false and
            // stays unchanged.
            if (mapper is not DictionaryMapper<T, U> dictionaryMapper)
            {
                return false;
            }
            dictionaryMapper.Clear();

            return true;
        }

        /// <summary>
        /// <see href="https://docs.yworks.com/yfileswpf/doc/api/yWorks.Graph.MapperRegistryExtensions.html#yWorks_Graph_MapperRegistryExtensions_CreateDelegateMapper__2_yWorks_Graph_MapperRegistry_System_Object_yWorks_Graph_MapperDelegate___0___1__"/>
        /// </summary>
        internal static IMapper<IGraph, List<LinkChartNode>> CreateGraphLinkChartNodesDelegateMapper(this IGraph graph)
        {
            if (graph == null)
            {
                return null;
            }

            // register new mappers with their respective keys
            var mapperRegistry = graph.MapperRegistry;
            if (mapperRegistry == null)
            {
                return null;
            }

            // The delegate rebuilds the list from the current nodes whenever the mapper is
            // queried, so it reflects nodes added or removed after creation.
            var graphNodesFunc = new MapperDelegate<IGraph, List<LinkChartNode>>(g =>
            {
                // The LinkChartNodeMapperKey mapper must already be registered on the queried
                // graph; if it is not, lcnm is null and the indexer below throws.
                var lcnm = g.GetLinkChartNodeMapper();
                return g.Nodes.Select(n => lcnm[n]).ToList();
            });

            // GetGraphLinkChartNodesDelegateMapper reads this key. The lambda works on the graph
            // passed to each query, not on the graph this mapper was created on.
            return mapperRegistry.CreateDelegateMapper((object)"GetLinkChartNodes", graphNodesFunc);
        }

        /// <summary>
        /// Creates a DictionaryMapper with the LinkChartNodeMapperKey.
        /// </summary>
        internal static DictionaryMapper<INode, LinkChartNode> CreateLinkChartNodeMapper(this IGraph graph)
        {
            // The delegate mapper from CreateGraphLinkChartNodesDelegateMapper depends on this
            // mapper being created first.
            return graph.CreateMapper<INode, LinkChartNode>("LinkChartNodeMapperKey");
        }

        /// <summary>
        /// Creates a DictionaryMapper with the PartialNodesMapperKey.
        /// </summary>
        internal static DictionaryMapper<INode, bool> CreatePartialNodesMapper(this IGraph graph)
        {
            // The node and edge partial flags use separate keys, so node data and edge data never
            // share a mapper.
            return graph.CreateMapper<INode, bool>("PartialNodesMapperKey");
        }

        /// <summary>
        /// Creates a DictionaryMapper with the PartialEdgesMapperKey.
        /// </summary>
        internal static DictionaryMapper<IEdge, bool> CreatePartialEdgesMapper(this IGraph graph)
        {
            return graph.CreateMapper<IEdge, bool>("PartialEdgesMapperKey");
        }

        /// <summary>
        /// Creates a DictionaryMapper with the MovedNodesMapperKey.
        /// </summary>
        internal static DictionaryMapper<INode, bool> CreateMovedNodesMapper(this IGraph graph)
        {
            // Moved flags follow the same split as partial flags, with one key for nodes and one
            // for edges.
            return graph.CreateMapper<INode, bool>("MovedNodesMapperKey");
        }

        /// <summary>
        /// Creates a DictionaryMapper with the MovedEdgesMapperKey.
        /// </summary>
        internal static DictionaryMapper<IEdge, bool> CreateMovedEdgesMapper(this IGraph graph)
        {
            return graph.CreateMapper<IEdge, bool>("MovedEdgesMapperKey");
        }

        /// <summary>
        /// Each Get helper repeats its Create partner's key and types; a change to one side alone
        /// means the lookup finds nothing.
        /// </summary>
        internal static IMapper<INode, LinkChartNode> GetLinkChartNodeMapper(this IGraph graph)
        {
            return graph.GetMapper<INode, LinkChartNode>("LinkChartNodeMapperKey");
        }

        /// <summary>
        /// Returns null until CreateGraphLinkChartNodesDelegateMapper has run on this graph.
        /// </summary>
        internal static IMapper<IGraph, List<LinkChartNode>> GetGraphLinkChartNodesDelegateMapper(this IGraph graph)
        {
            return graph.GetMapper<IGraph, List<LinkChartNode>>("GetLinkChartNodes");
        }

        internal static IMapper<INode, bool> GetPartialNodesMapper(this IGraph graph)
        {
            return graph.GetMapper<INode, bool>("PartialNodesMapperKey");
        }

        internal static IMapper<IEdge, bool> GetPartialEdgesMapper(this IGraph graph)
        {
            return graph.GetMapper<IEdge, bool>("PartialEdgesMapperKey");
        }

        internal static IMapper<INode, bool> GetMovedNodesMapper(this IGraph graph)
        {
            return graph.GetMapper<INode, bool>("MovedNodesMapperKey");
        }

        internal static IMapper<IEdge, bool> GetMovedEdgesMapper(this IGraph graph)
        {
            return graph.GetMapper<IEdge, bool>("MovedEdgesMapperKey");
        }
    }
}
