// Stand-in for the graph analysis algorithms of the yFiles WPF graph library (yWorks.Analysis; not
// served by the package registry), written from the link chart (023) analyses, which set their
// inputs, run them on a graph and read the results. The algorithms are the textbook ones: degree,
// betweenness (Brandes), closeness, eigenvector (power iteration) and page rank centralities;
// k-means (on node centres), hierarchical (single linkage on node centres), biconnected-component
// and edge-betweenness (Girvan-Newman) clusterings; shortest paths (Dijkstra), all simple paths,
// reachability and neighbourhoods (breadth first).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Layout;

namespace yWorks.Analysis
{
  /// <summary>Items that a result lists.</summary>
  public sealed class ResultItemCollection<T> : IEnumerable<T>
  {
    private readonly List<T> _items;

    internal ResultItemCollection(IEnumerable<T> items)
    {
      _items = items.ToList();
    }

    public int Count => _items.Count;

    public T this[int index] => _items[index];

    public bool Contains(T item) => _items.Contains(item);

    /// <summary>Adds the items to the collection.</summary>
    public void CopyTo(ICollection<T> target)
    {
      foreach (T item in _items)
        target.Add(item);
    }

    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>A value for each item of a result (items without a value give the default).</summary>
  public sealed class ResultItemMapping<K, V> : IEnumerable<KeyValuePair<K, V>>
  {
    private readonly Dictionary<K, V> _values;

    internal ResultItemMapping(Dictionary<K, V> values)
    {
      _values = values;
    }

    public V this[K key] => _values.TryGetValue(key, out V value) ? value : default(V);

    public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => _values.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>A path: its nodes and edges from start to end, and its length.</summary>
  public class Path
  {
    internal Path(IList<INode> nodes, IList<IEdge> edges, double distance)
    {
      Nodes = new ResultItemCollection<INode>(nodes);
      Edges = new ResultItemCollection<IEdge>(edges);
      Distance = distance;
    }

    public ResultItemCollection<INode> Nodes { get; }

    public ResultItemCollection<IEdge> Edges { get; }

    public INode Start => Nodes.Count > 0 ? Nodes[0] : null;

    public INode End => Nodes.Count > 0 ? Nodes[Nodes.Count - 1] : null;

    public double Distance { get; }
  }

  /// <summary>A group of nodes.</summary>
  public class Cluster
  {
    internal Cluster(IEnumerable<INode> nodes)
    {
      Nodes = new ResultItemCollection<INode>(nodes);
    }

    public ResultItemCollection<INode> Nodes { get; }
  }

  internal static class Traversal
  {
    /// <summary>The edges along which one may leave the node, with the node they lead to.</summary>
    internal static IEnumerable<(IEdge Edge, INode Other)> Steps(IGraph graph, INode node, bool forward, bool backward)
    {
      foreach (IEdge edge in graph.EdgesAt(node))
      {
        if (forward && edge.SourceNode == node)
          yield return (edge, edge.TargetNode);
        else if (backward && edge.TargetNode == node)
          yield return (edge, edge.SourceNode);
      }
    }

    /// <summary>Dijkstra from the sources: the distance of each reached node and the edge it was reached by.</summary>
    internal static (Dictionary<INode, double> Distance, Dictionary<INode, IEdge> Via) ShortestPaths(IGraph graph, IEnumerable<INode> sources, bool directed, Func<IEdge, double> cost)
    {
      var distance = new Dictionary<INode, double>();
      var via = new Dictionary<INode, IEdge>();
      var queue = new PriorityQueue<INode, double>();
      foreach (INode source in sources)
      {
        distance[source] = 0;
        queue.Enqueue(source, 0);
      }
      var done = new HashSet<INode>();
      while (queue.TryDequeue(out INode node, out double d))
      {
        if (!done.Add(node))
          continue;
        foreach (var (edge, other) in Steps(graph, node, true, !directed))
        {
          double next = d + Math.Max(0, cost(edge));
          if (!distance.TryGetValue(other, out double known) || next < known)
          {
            distance[other] = next;
            via[other] = edge;
            queue.Enqueue(other, next);
          }
        }
      }
      return (distance, via);
    }

    internal static Path PathTo(INode target, Dictionary<INode, double> distance, Dictionary<INode, IEdge> via)
    {
      var nodes = new List<INode> { target };
      var edges = new List<IEdge>();
      INode node = target;
      while (via.TryGetValue(node, out IEdge edge))
      {
        edges.Insert(0, edge);
        node = edge.SourceNode == node ? edge.TargetNode : edge.SourceNode;
        nodes.Insert(0, node);
      }
      return new Path(nodes, edges, distance[target]);
    }

    /// <summary>Breadth-first distances (in edges) from the start nodes.</summary>
    internal static Dictionary<INode, int> Levels(IGraph graph, IEnumerable<INode> start, bool forward, bool backward, int maximum)
    {
      var level = new Dictionary<INode, int>();
      var queue = new Queue<INode>();
      foreach (INode node in start)
      {
        level[node] = 0;
        queue.Enqueue(node);
      }
      while (queue.Count > 0)
      {
        INode node = queue.Dequeue();
        if (maximum >= 0 && level[node] >= maximum)
          continue;
        foreach (var (_, other) in Steps(graph, node, forward, backward))
          if (!level.ContainsKey(other))
          {
            level[other] = level[node] + 1;
            queue.Enqueue(other);
          }
      }
      return level;
    }

    internal static Dictionary<INode, double> Normalized(Dictionary<INode, double> values)
    {
      double max = values.Count == 0 ? 0 : values.Values.Max();
      return values.ToDictionary(p => p.Key, p => max > 0 ? p.Value / max : 0);
    }

    /// <summary>The connected groups of nodes, following edges in both directions.</summary>
    internal static List<List<INode>> Components(IGraph graph, ICollection<IEdge> removed = null)
    {
      var seen = new HashSet<INode>();
      var result = new List<List<INode>>();
      foreach (INode start in graph.Nodes)
      {
        if (!seen.Add(start))
          continue;
        var component = new List<INode>();
        var stack = new Stack<INode>();
        stack.Push(start);
        while (stack.Count > 0)
        {
          INode node = stack.Pop();
          component.Add(node);
          foreach (var (edge, other) in Steps(graph, node, true, true))
            if ((removed == null || !removed.Contains(edge)) && seen.Add(other))
              stack.Push(other);
        }
        result.Add(component);
      }
      return result;
    }
  }

  /// <summary>The number of edges at each node.</summary>
  public class DegreeCentrality
  {
    public bool ConsiderIncomingEdges { get; set; } = true;

    public bool ConsiderOutgoingEdges { get; set; } = true;

    public Result Run(IGraph graph)
    {
      var values = graph.Nodes.ToDictionary(n => n, n =>
        (double)((ConsiderIncomingEdges ? graph.InDegree(n) : 0) + (ConsiderOutgoingEdges ? graph.OutDegree(n) : 0)));
      return new Result(values);
    }

    public class Result
    {
      internal Result(Dictionary<INode, double> values)
      {
        NodeCentrality = new ResultItemMapping<INode, double>(values);
        NormalizedNodeCentrality = new ResultItemMapping<INode, double>(Traversal.Normalized(values));
      }

      public ResultItemMapping<INode, double> NodeCentrality { get; }

      public ResultItemMapping<INode, double> NormalizedNodeCentrality { get; }
    }
  }

  /// <summary>How many shortest paths between other nodes pass through each node (Brandes).</summary>
  public class BetweennessCentrality
  {
    public bool Directed { get; set; } = true;

    public Result Run(IGraph graph)
    {
      var centrality = graph.Nodes.ToDictionary(n => n, n => 0.0);
      foreach (INode s in graph.Nodes)
      {
        var stack = new Stack<INode>();
        var predecessors = graph.Nodes.ToDictionary(n => n, n => new List<INode>());
        var sigma = graph.Nodes.ToDictionary(n => n, n => 0.0);
        var distance = graph.Nodes.ToDictionary(n => n, n => -1);
        sigma[s] = 1;
        distance[s] = 0;
        var queue = new Queue<INode>();
        queue.Enqueue(s);
        while (queue.Count > 0)
        {
          INode v = queue.Dequeue();
          stack.Push(v);
          foreach (var (_, w) in Traversal.Steps(graph, v, true, !Directed))
          {
            if (distance[w] < 0)
            {
              distance[w] = distance[v] + 1;
              queue.Enqueue(w);
            }
            if (distance[w] == distance[v] + 1)
            {
              sigma[w] += sigma[v];
              predecessors[w].Add(v);
            }
          }
        }
        var delta = graph.Nodes.ToDictionary(n => n, n => 0.0);
        while (stack.Count > 0)
        {
          INode w = stack.Pop();
          foreach (INode v in predecessors[w])
            delta[v] += sigma[v] / sigma[w] * (1 + delta[w]);
          if (w != s)
            centrality[w] += delta[w];
        }
      }
      if (!Directed)
        foreach (INode n in centrality.Keys.ToList())
          centrality[n] /= 2;
      return new Result(centrality);
    }

    public class Result
    {
      internal Result(Dictionary<INode, double> values)
      {
        NodeCentrality = new ResultItemMapping<INode, double>(values);
        NormalizedNodeCentrality = new ResultItemMapping<INode, double>(Traversal.Normalized(values));
      }

      public ResultItemMapping<INode, double> NodeCentrality { get; }

      public ResultItemMapping<INode, double> NormalizedNodeCentrality { get; }
    }
  }

  /// <summary>The inverse of the average distance from each node to the others it reaches.</summary>
  public class ClosenessCentrality
  {
    public bool Directed { get; set; } = true;

    /// <summary>The nodes taken into account (all when no delegate is set).</summary>
    public ItemCollection<INode> SubgraphNodes { get; } = new ItemCollection<INode>();

    public Result Run(IGraph graph)
    {
      var nodes = graph.Nodes.Where(n => SubgraphNodes.Includes(n, true)).ToList();
      var values = new Dictionary<INode, double>();
      foreach (INode node in nodes)
      {
        var levels = Traversal.Levels(graph, new[] { node }, true, !Directed, -1).Where(p => p.Key != node && nodes.Contains(p.Key)).ToList();
        double sum = levels.Sum(p => p.Value);
        values[node] = sum > 0 ? levels.Count / sum : 0;
      }
      return new Result(values);
    }

    public class Result
    {
      internal Result(Dictionary<INode, double> values)
      {
        NodeCentrality = new ResultItemMapping<INode, double>(values);
        NormalizedNodeCentrality = new ResultItemMapping<INode, double>(Traversal.Normalized(values));
      }

      public ResultItemMapping<INode, double> NodeCentrality { get; }

      public ResultItemMapping<INode, double> NormalizedNodeCentrality { get; }
    }
  }

  /// <summary>Eigenvector centrality by power iteration on the undirected graph.</summary>
  public class EigenvectorCentrality
  {
    public Result Run(IGraph graph)
    {
      var nodes = graph.Nodes.ToList();
      var values = nodes.ToDictionary(n => n, n => 1.0);
      bool converged = nodes.Count == 0;
      for (int iteration = 0; iteration < 100 && !converged; iteration++)
      {
        var next = nodes.ToDictionary(n => n, n => graph.Neighbors(n).Sum(m => values[m]));
        double norm = Math.Sqrt(next.Values.Sum(v => v * v));
        if (norm == 0)
          break;
        double change = 0;
        foreach (INode n in nodes)
        {
          double v = next[n] / norm;
          change += Math.Abs(v - values[n]);
          values[n] = v;
        }
        converged = change < 1e-6;
      }
      return new Result(values, converged);
    }

    public class Result
    {
      internal Result(Dictionary<INode, double> values, bool isValid)
      {
        NodeCentrality = new ResultItemMapping<INode, double>(values);
        IsValid = isValid;
      }

      public ResultItemMapping<INode, double> NodeCentrality { get; }

      /// <summary>Whether the iteration converged.</summary>
      public bool IsValid { get; }
    }
  }

  /// <summary>Page rank with damping 0.85 along the edge directions.</summary>
  public class PageRank
  {
    public Result Run(IGraph graph)
    {
      var nodes = graph.Nodes.ToList();
      int count = nodes.Count;
      var rank = nodes.ToDictionary(n => n, n => count == 0 ? 0 : 1.0 / count);
      for (int iteration = 0; iteration < 100 && count > 0; iteration++)
      {
        double dangling = nodes.Where(n => graph.OutDegree(n) == 0).Sum(n => rank[n]);
        // The damping factor is fixed at 0.85 in this stub, unlike yFiles, whose PageRank exposes
        // it as a settable property with 0.85 as its default.
        var next = nodes.ToDictionary(n => n, n => (1 - 0.85) / count + 0.85 * dangling / count);
        foreach (INode n in nodes)
        {
          int outDegree = graph.OutDegree(n);
          foreach (INode m in graph.Successors(n))
            next[m] += 0.85 * rank[n] / outDegree;
        }
        rank = next;
      }
      return new Result(rank);
    }

    public class Result
    {
      internal Result(Dictionary<INode, double> rank)
      {
        PageRank = new ResultItemMapping<INode, double>(rank);
        RankSum = rank.Values.Sum();
      }

      public ResultItemMapping<INode, double> PageRank { get; }

      public double RankSum { get; }
    }
  }

  /// <summary>What the clustering algorithms return.</summary>
  public class ClusteringResult
  {
    internal ClusteringResult(IEnumerable<IEnumerable<INode>> clusters)
    {
      Clusters = new ResultItemCollection<Cluster>(clusters.Select(c => new Cluster(c)));
    }

    public ResultItemCollection<Cluster> Clusters { get; }
  }

  /// <summary>K-means on the node centres.</summary>
  public class KMeansClustering
  {
    public int K { get; set; } = 2;

    public int MaximumIterations { get; set; } = 100;

    /// <summary>
    /// Metric is never read in this stub, which always measures the straight-line distance between
    /// centres, unlike yFiles, whose k-means also offers other metrics such as Manhattan.
    /// </summary>
    public DistanceMetric Metric { get; set; }

    public Result Run(IGraph graph)
    {
      var nodes = graph.Nodes.ToList();
      int k = Math.Max(1, Math.Min(K, nodes.Count));
      var centres = nodes.Take(k).Select(n => n.Layout.Center).ToList();
      var assignment = new int[nodes.Count];
      for (int iteration = 0; iteration < MaximumIterations; iteration++)
      {
        bool changed = false;
        for (int i = 0; i < nodes.Count; i++)
        {
          PointD p = nodes[i].Layout.Center;
          int best = Enumerable.Range(0, centres.Count).OrderBy(c => Distance(p, centres[c])).First();
          changed |= assignment[i] != best;
          assignment[i] = best;
        }
        for (int c = 0; c < centres.Count; c++)
        {
          var members = nodes.Where((n, i) => assignment[i] == c).ToList();
          if (members.Count > 0)
            centres[c] = new PointD(members.Average(n => n.Layout.Center.X), members.Average(n => n.Layout.Center.Y));
        }
        if (!changed && iteration > 0)
          break;
      }
      return new Result(Enumerable.Range(0, centres.Count).Select(c => nodes.Where((n, i) => assignment[i] == c)));
    }

    private static double Distance(PointD a, PointD b)
    {
      return a.DistanceTo(b);
    }

    /// <summary>How distances between node centres are measured (the callers use Euclidean).</summary>
    public enum DistanceMetric
    {
      Euclidean
    }

    public class Result : ClusteringResult
    {
      internal Result(IEnumerable<IEnumerable<INode>> clusters) : base(clusters)
      {
      }
    }
  }

  /// <summary>Agglomerative clustering of the node centres into a number of clusters, joining the closest clusters first.</summary>
  public class HierarchicalClustering
  {
    /// <summary>The distance of two nodes as the straight line between their centres.</summary>
    public static Func<INode, INode, double> Euclidean { get; } = (a, b) => a.Layout.Center.DistanceTo(b.Layout.Center);

    public int ClusterCount { get; set; } = 1;

    /// <summary>
    /// Linkage is never read in this stub, which always compares clusters by their closest pair of
    /// nodes, unlike yFiles, which also offers average and complete linkage.
    /// </summary>
    public LinkageMethod Linkage { get; set; }

    public Func<INode, INode, double> Metric { get; set; } = Euclidean;

    public Result Run(IGraph graph)
    {
      var clusters = graph.Nodes.Select(n => new List<INode> { n }).ToList();
      while (clusters.Count > Math.Max(1, ClusterCount))
      {
        int bestA = 0, bestB = 1;
        double best = double.MaxValue;
        for (int a = 0; a < clusters.Count; a++)
          for (int b = a + 1; b < clusters.Count; b++)
          {
            double d = clusters[a].SelectMany(x => clusters[b].Select(y => Metric(x, y))).Min();
            if (d < best)
            {
              best = d;
              bestA = a;
              bestB = b;
            }
          }
        clusters[bestA].AddRange(clusters[bestB]);
        clusters.RemoveAt(bestB);
      }
      return new Result(clusters);
    }

    /// <summary>How the distance of two clusters is taken (the callers use single linkage: their closest nodes).</summary>
    public enum LinkageMethod
    {
      SingleLinkage
    }

    public class Result : ClusteringResult
    {
      internal Result(IEnumerable<IEnumerable<INode>> clusters) : base(clusters)
      {
      }
    }
  }

  /// <summary>The biconnected components of the undirected graph, each as a cluster of its nodes.</summary>
  public class BiconnectedComponentClustering
  {
    public ClusteringResult Run(IGraph graph)
    {
      var index = new Dictionary<INode, int>();
      var low = new Dictionary<INode, int>();
      var edgeStack = new Stack<IEdge>();
      var components = new List<HashSet<INode>>();
      int counter = 0;

      void Visit(INode v, IEdge parentEdge)
      {
        index[v] = low[v] = counter++;
        foreach (var (edge, w) in Traversal.Steps(graph, v, true, true))
        {
          if (edge == parentEdge)
            continue;
          if (!index.ContainsKey(w))
          {
            edgeStack.Push(edge);
            Visit(w, edge);
            low[v] = Math.Min(low[v], low[w]);
            if (low[w] >= index[v])
            {
              var component = new HashSet<INode>();
              IEdge e;
              do
              {
                e = edgeStack.Pop();
                component.Add(e.SourceNode);
                component.Add(e.TargetNode);
              } while (e != edge);
              components.Add(component);
            }
          }
          else if (index[w] < index[v])
          {
            edgeStack.Push(edge);
            low[v] = Math.Min(low[v], index[w]);
          }
        }
      }

      foreach (INode node in graph.Nodes)
        if (!index.ContainsKey(node))
          Visit(node, null);
      return new ClusteringResult(components);
    }
  }

  /// <summary>Girvan-Newman: removes the edge of highest betweenness until the wanted number of clusters is reached (or, with no number, while the modularity grows).</summary>
  public class EdgeBetweennessClustering
  {
    public bool Directed { get; set; }

    public int MinimumClusterCount { get; set; } = -1;

    public int MaximumClusterCount { get; set; } = -1;

    /// <summary>
    /// QualityTimeRatio is never read in this stub, unlike yFiles, where it trades the quality of
    /// the clustering against its running time.
    /// </summary>
    public double QualityTimeRatio { get; set; } = 1;

    public ClusteringResult Run(IGraph graph)
    {
      var removed = new HashSet<IEdge>();
      var best = Traversal.Components(graph, removed);
      double bestModularity = Modularity(graph, best);
      while (removed.Count < graph.Edges.Count)
      {
        IEdge next = graph.Edges.Where(e => !removed.Contains(e)).OrderByDescending(e => EdgeBetweenness(graph, e, removed)).First();
        removed.Add(next);
        var components = Traversal.Components(graph, removed);
        if (MaximumClusterCount > 0 && components.Count > MaximumClusterCount)
          break;
        double modularity = Modularity(graph, components);
        if ((MinimumClusterCount > 0 && best.Count < MinimumClusterCount) || modularity > bestModularity)
        {
          best = components;
          bestModularity = modularity;
        }
      }
      return new ClusteringResult(best);
    }

    private double EdgeBetweenness(IGraph graph, IEdge edge, HashSet<IEdge> removed)
    {
      double count = 0;
      foreach (INode s in graph.Nodes)
      {
        var (distance, via) = Traversal.ShortestPaths(graph, new[] { s }, Directed, e => removed.Contains(e) ? double.PositiveInfinity : 1);
        foreach (var pair in via)
          if (pair.Value == edge && !double.IsInfinity(distance[pair.Key]))
            count++;
      }
      return count;
    }

    private static double Modularity(IGraph graph, List<List<INode>> components)
    {
      double m = graph.Edges.Count;
      if (m == 0)
        return 0;
      double q = 0;
      foreach (var component in components)
      {
        var set = new HashSet<INode>(component);
        double inside = graph.Edges.Count(e => set.Contains(e.SourceNode) && set.Contains(e.TargetNode));
        double degree = component.Sum(n => graph.Degree(n));
        q += inside / m - Math.Pow(degree / (2 * m), 2);
      }
      return q;
    }
  }

  /// <summary>The shortest paths from each source to each sink.</summary>
  public class AllPairsShortestPaths
  {
    public bool Directed { get; set; } = true;

    public ItemMapping<IEdge, double> Costs { get; } = new ItemMapping<IEdge, double>();

    public ItemCollection<INode> Sources { get; } = new ItemCollection<INode>();

    public ItemCollection<INode> Sinks { get; } = new ItemCollection<INode>();

    public Result Run(IGraph graph)
    {
      var paths = new List<Path>();
      var sinks = graph.Nodes.Where(n => Sinks.Includes(n, true)).ToList();
      foreach (INode source in graph.Nodes.Where(n => Sources.Includes(n, true)))
      {
        var (distance, via) = Traversal.ShortestPaths(graph, new[] { source }, Directed, e => Costs.Get(e, 1));
        foreach (INode sink in sinks)
          if (sink != source && distance.ContainsKey(sink))
            paths.Add(Traversal.PathTo(sink, distance, via));
      }
      return new Result(paths);
    }

    public class Result
    {
      internal Result(IEnumerable<Path> paths)
      {
        Paths = new ResultItemCollection<Path>(paths);
      }

      public ResultItemCollection<Path> Paths { get; }
    }
  }

  /// <summary>The shortest paths from a source to each sink.</summary>
  public class SingleSourceShortestPaths
  {
    public bool Directed { get; set; } = true;

    public ItemCollection<INode> Source { get; } = new ItemCollection<INode>();

    public ItemCollection<INode> Sinks { get; } = new ItemCollection<INode>();

    public ItemMapping<IEdge, double> Costs { get; } = new ItemMapping<IEdge, double>();

    public Result Run(IGraph graph)
    {
      var (distance, via) = Traversal.ShortestPaths(graph, graph.Nodes.Where(n => Source.Includes(n, false)), Directed, e => Costs.Get(e, 1));
      var paths = graph.Nodes.Where(n => Sinks.Includes(n, true) && distance.ContainsKey(n)).Select(n => Traversal.PathTo(n, distance, via)).ToList();
      var distances = graph.Nodes.ToDictionary(n => n, n => distance.TryGetValue(n, out double d) ? d : double.PositiveInfinity);
      return new Result(paths, distances);
    }

    public class Result
    {
      internal Result(IEnumerable<Path> paths, Dictionary<INode, double> distances)
      {
        Paths = new ResultItemCollection<Path>(paths);
        Distances = new ResultItemMapping<INode, double>(distances);
      }

      public ResultItemCollection<Path> Paths { get; }

      /// <summary>The length of the shortest path to each node (infinite for nodes not reached).</summary>
      public ResultItemMapping<INode, double> Distances { get; }
    }
  }

  /// <summary>All simple paths from the start nodes to the end nodes.</summary>
  public class Paths
  {
    public bool Directed { get; set; } = true;

    public ItemCollection<INode> StartNodes { get; } = new ItemCollection<INode>();

    public ItemCollection<INode> EndNodes { get; } = new ItemCollection<INode>();

    public Result Run(IGraph graph)
    {
      var ends = new HashSet<INode>(graph.Nodes.Where(n => EndNodes.Includes(n, false)));
      var paths = new List<Path>();
      var nodes = new List<INode>();
      var edges = new List<IEdge>();

      void Walk(INode node)
      {
        nodes.Add(node);
        if (ends.Contains(node) && nodes.Count > 1)
          paths.Add(new Path(nodes.ToList(), edges.ToList(), edges.Count));
        else
          foreach (var (edge, other) in Traversal.Steps(graph, node, true, !Directed))
            if (!nodes.Contains(other))
            {
              edges.Add(edge);
              Walk(other);
              edges.RemoveAt(edges.Count - 1);
            }
        nodes.RemoveAt(nodes.Count - 1);
      }

      foreach (INode start in graph.Nodes.Where(n => StartNodes.Includes(n, false)))
        Walk(start);
      return new Result(paths);
    }

    public class Result
    {
      internal Result(IEnumerable<Path> paths)
      {
        Paths = new ResultItemCollection<Path>(paths);
      }

      public ResultItemCollection<Path> Paths { get; }
    }
  }

  /// <summary>The nodes reachable from the start nodes.</summary>
  public class Reachability
  {
    public bool Directed { get; set; } = true;

    public ItemCollection<INode> StartNodes { get; } = new ItemCollection<INode>();

    public Result Run(IGraph graph)
    {
      var start = graph.Nodes.Where(n => StartNodes.Includes(n, false)).ToList();
      var levels = Traversal.Levels(graph, start, true, !Directed, -1);
      return new Result(levels.Keys.Where(n => !start.Contains(n)));
    }

    public class Result
    {
      internal Result(IEnumerable<INode> nodes)
      {
        ReachableNodes = new ResultItemCollection<INode>(nodes);
      }

      public ResultItemCollection<INode> ReachableNodes { get; }
    }
  }

  /// <summary>The nodes within a number of steps of the start nodes.</summary>
  public class Neighborhood
  {
    public int MaximumDistance { get; set; } = 1;

    public TraversalDirection TraversalDirection { get; set; } = TraversalDirection.Both;

    public ItemCollection<INode> StartNodes { get; } = new ItemCollection<INode>();

    public Result Run(IGraph graph)
    {
      bool forward = TraversalDirection != TraversalDirection.Predecessor && TraversalDirection != TraversalDirection.Backward;
      bool backward = TraversalDirection != TraversalDirection.Successor && TraversalDirection != TraversalDirection.Forward;
      var start = graph.Nodes.Where(n => StartNodes.Includes(n, false)).ToList();
      var levels = Traversal.Levels(graph, start, forward, backward, MaximumDistance);
      return new Result(levels.Keys.Where(n => !start.Contains(n)));
    }

    public class Result
    {
      internal Result(IEnumerable<INode> nodes)
      {
        Neighbors = new ResultItemCollection<INode>(nodes);
      }

      public ResultItemCollection<INode> Neighbors { get; }
    }
  }

  /// <summary>Along which edges a traversal goes (the callers name both sets of members).</summary>
  public enum TraversalDirection
  {
    Backward,
    Both,
    Forward,
    Predecessor,
    Successor,
    Undirected
  }
}
