// Stand-in for the GraphML reader and writer of the yFiles WPF graph library (yWorks.GraphML; not
// served by the package registry), written from the link chart (023) calls. It writes a graph's
// nodes (with their layout), edges, labels and bends as GraphML; tags and the values of output
// mappers are written as XML of their type when the type can be written that way, and left out
// otherwise. Reading takes back what it wrote; data of other kinds in a file is skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using yWorks.Geometry;
using yWorks.Graph;

namespace yWorks.GraphML
{
  /// <summary>What a GraphML writer may leave out.</summary>
  public enum SerializationProperties
  {
    DisableStyles,
    DisableUserTags
  }

  /// <summary>Settings that override the writer's defaults.</summary>
  public class SerializationPropertyOverrides
  {
    private readonly Dictionary<SerializationProperties, object> _values = new Dictionary<SerializationProperties, object>();

    public void Set(SerializationProperties key, object value)
    {
      _values[key] = value;
    }

    internal GraphItemTypes Disabled(SerializationProperties key)
    {
      return _values.TryGetValue(key, out object value) && value is GraphItemTypes types ? types : GraphItemTypes.None;
    }
  }

  /// <summary>Reads and writes graphs as GraphML.</summary>
  public class GraphMLIOHandler
  {
    private static readonly XNamespace Ns = "http://graphml.graphdrawing.org/xmlns";
    private readonly List<(string Name, Func<INode, object> Get)> _nodeOutputs = new List<(string, Func<INode, object>)>();

    public SerializationPropertyOverrides SerializationPropertyOverrides { get; } = new SerializationPropertyOverrides();

    /// <summary>Writes the values the mapper gives the nodes (or edges) under the name.</summary>
    public void AddOutputMapper<K, V>(string name, IMapper<K, V> mapper)
    {
      // Only mappers keyed by INode are kept in this stub, and a mapper keyed by edges or any
      // other item type is dropped without a word, whereas the library writes the values of those
      // mappers too.
      if (mapper != null && typeof(K) == typeof(INode))
        _nodeOutputs.Add((name, n => mapper[(K)(object)n]));
    }

    public void Write(IGraph graph, string fileName)
    {
      using (var stream = File.Create(fileName))
        Write(graph, stream);
    }

    public void Write(IGraph graph, Stream stream)
    {
      // The DisableStyles setting is never read here, because this stub writes no item styles at
      // all, while the library writes each item's style unless that is disabled.
      bool nodeTags = (SerializationPropertyOverrides.Disabled(SerializationProperties.DisableUserTags) & GraphItemTypes.Node) == 0;
      bool edgeTags = (SerializationPropertyOverrides.Disabled(SerializationProperties.DisableUserTags) & GraphItemTypes.Edge) == 0;
      var ids = new Dictionary<INode, string>();
      var root = new XElement(Ns + "graph", new XAttribute("edgedefault", "directed"));
      if (graph is DefaultGraph dg && Data("tag", dg.Tag) is XElement graphTag)
        root.Add(graphTag);
      // Nodes and edges are written without ports in this stub, so each edge names only its source
      // and target node, whereas the library also writes the ports that edges attach to.
      foreach (INode node in graph.Nodes)
      {
        string id = "n" + ids.Count.ToString(CultureInfo.InvariantCulture);
        ids[node] = id;
        var element = new XElement(Ns + "node", new XAttribute("id", id),
          new XElement(Ns + "data", new XAttribute("key", "layout"), Format(node.Layout)));
        if (nodeTags)
          element.Add(Data("tag", node.Tag));
        foreach (var (name, get) in _nodeOutputs)
          element.Add(Data(name, get(node)));
        foreach (ILabel label in node.Labels)
          element.Add(new XElement(Ns + "data", new XAttribute("key", "label"), label.Text));
        root.Add(element);
      }
      int edgeNumber = 0;
      foreach (IEdge edge in graph.Edges)
      {
        var element = new XElement(Ns + "edge", new XAttribute("id", "e" + (edgeNumber++).ToString(CultureInfo.InvariantCulture)),
          new XAttribute("source", ids[edge.SourceNode]), new XAttribute("target", ids[edge.TargetNode]));
        if (edgeTags)
          element.Add(Data("tag", edge.Tag));
        foreach (ILabel label in edge.Labels)
          element.Add(new XElement(Ns + "data", new XAttribute("key", "label"), label.Text));
        foreach (IBend bend in edge.Bends)
          element.Add(new XElement(Ns + "data", new XAttribute("key", "bend"), Format(bend.Location)));
        root.Add(element);
      }
      new XDocument(new XElement(Ns + "graphml", root)).Save(stream);
    }

    public void Read(IGraph graph, string fileName)
    {
      using (var stream = File.OpenRead(fileName))
        Read(graph, stream);
    }

    /// <summary>Adds the graph of the document to the graph.</summary>
    public void Read(IGraph graph, Stream stream)
    {
      XDocument document = XDocument.Load(stream);
      XElement root = document.Root?.Element(Ns + "graph");
      if (root == null)
        return;
      if (graph is DefaultGraph dg && Value(root, "tag") is object graphTag)
        dg.Tag = graphTag;
      var nodes = new Dictionary<string, INode>();
      foreach (XElement element in root.Elements(Ns + "node"))
      {
        RectD layout = ParseRect(root == null ? null : DataText(element, "layout"));
        INode node = graph.CreateNode(layout, null, Value(element, "tag"));
        foreach (string text in DataTexts(element, "label"))
          graph.AddLabel(node, text);
        nodes[(string)element.Attribute("id")] = node;
      }
      foreach (XElement element in root.Elements(Ns + "edge"))
      {
        if (!nodes.TryGetValue((string)element.Attribute("source") ?? "", out INode source) || !nodes.TryGetValue((string)element.Attribute("target") ?? "", out INode target))
          continue;
        IEdge edge = graph.CreateEdge(source, target, null, Value(element, "tag"));
        foreach (string text in DataTexts(element, "label"))
          graph.AddLabel(edge, text);
        foreach (string text in DataTexts(element, "bend"))
        {
          RectD point = ParseRect(text + ",0,0");
          graph.AddBend(edge, new PointD(point.X, point.Y));
        }
      }
    }

    private static string Format(RectD r) => string.Join(",", new[] { r.X, r.Y, r.Width, r.Height }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

    private static string Format(PointD p) => p.X.ToString("R", CultureInfo.InvariantCulture) + "," + p.Y.ToString("R", CultureInfo.InvariantCulture);

    private static RectD ParseRect(string text)
    {
      double[] v = (text ?? "").Split(',').Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0).ToArray();
      return v.Length >= 4 ? new RectD(v[0], v[1], v[2], v[3]) : new RectD(0, 0, 30, 30);
    }

    private static string DataText(XElement element, string key) => DataTexts(element, key).FirstOrDefault();

    private static IEnumerable<string> DataTexts(XElement element, string key) =>
      element.Elements(Ns + "data").Where(d => (string)d.Attribute("key") == key).Select(d => d.Value);

    /// <summary>A data element holding the value as XML of its type, or null when it cannot be written so.</summary>
    private static XElement Data(string key, object value)
    {
      if (value == null)
        return null;
      try
      {
        var xml = new XDocument();
        using (XmlWriter writer = xml.CreateWriter())
          new XmlSerializer(value.GetType()).Serialize(writer, value);
        return new XElement(Ns + "data", new XAttribute("key", key), new XAttribute("type", value.GetType().AssemblyQualifiedName), xml.Root);
      }
      catch (InvalidOperationException)
      {
        return null;
      }
    }

    private static object Value(XElement element, string key)
    {
      XElement data = element.Elements(Ns + "data").FirstOrDefault(d => (string)d.Attribute("key") == key && d.Attribute("type") != null);
      Type type = data == null ? null : Type.GetType((string)data.Attribute("type"), false);
      if (type == null || data.FirstNode == null)
        return null;
      try
      {
        using (XmlReader reader = data.Elements().First().CreateReader())
          return new XmlSerializer(type).Deserialize(reader);
      }
      catch (InvalidOperationException)
      {
        return null;
      }
    }
  }
}
