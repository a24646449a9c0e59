/*
 * Turns native link data into link chart edges. Node lookups are built for each entity source URI,
 * and each link record is then resolved on a background task to a source node, a destination node
 * and an edge style. The collected edges are added to FullGraph only after that task finishes.
 * Link records refer to URIs and node keys by index into the string arrays of
 * IntelLinkChartLinkData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;
using ArcGIS.Core.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Helpers;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
  internal partial class LinkChartMapPaneViewModel : TOCMapPaneProviderPane
  {
    #region Private Fields

    private static readonly SimpleNode _simpleNode = new SimpleNode();

    #region Label Node Size Caching Fields

    /// <summary>
    /// Static, so its entries are shared by every pane instance; the key combines owner URI, tag
    /// text, label text, maximum width and font size, so a change in any one of them gives a
    /// separate entry.
    /// </summary>
    private static readonly Dictionary<(string ownerUri, string tagString, string labelString, double maxWidth, double fontSize), SizeD> _displayLabelLength2nodePreferredSizeD = new Dictionary<(string, string, string, double, double), SizeD>();
    #endregion Label Node Size Caching Fields

    #endregion Private Fields

    /// <summary>
    /// Two LinkSet instances are equal when both id and URI match, with the URI compared ordinally
    /// and case-sensitively; the hash is built from the same pair, so equal instances collide as
    /// dictionary keys or set members.
    /// </summary>
    private class LinkSet
    {
      public LinkSet(long id, string uri)
      {
        _id = id;
        _uri = uri;
      }

      public override string ToString()
      {
        return $"({_id}, {_uri})";
      }

      public override int GetHashCode()
      {
        return (_id, _uri).GetHashCode();
      }

      public override bool Equals(object obj)
      {
        if (!(obj is LinkSet otherLinkSet))
        {
          return false;
        }

        return otherLinkSet._id == _id && otherLinkSet._uri == _uri;
      }

      readonly long _id;
      readonly string _uri;
    }

    #region Anchorable event handlers

    private void LinkChartMapPaneViewModel_Anchored()
    {
      SyncMapSelectedOIDsWithLinkChartAsync();
    }
    #endregion Anchorable event handlers

    /// <summary>
    /// Nothing is added when any of the three URI or link arrays is empty or the graph has no
    /// nodes, and links whose URIs are blank or whose endpoints match no node are skipped without
    /// an error.
    /// </summary>
    internal async Task AddEdgesFromNative(IntelLinkChartLinkData intelLinkData)
    {
      //Skip the populating of edges when native arg(s) has no data or are whitespaced
      if (!intelLinkData.EntityRelationshipMapUris.Any() || !intelLinkData.EntitySourceMapUris.Any()
        ||!intelLinkData.TempLinksArray.Any() || !HasNodesVisibleOrHidden)
        return;

      var beforeMilliseconds = Stopwatch.GetTimestamp();

      var edgeStyleDictionary = CurrentLinkChartEdgeStyles;
      var edgeList = new List<(INode sourceNode, INode destinationNode, IEdgeStyle edgeStyle, LinkChartLinkViewModel linkChartLinkViewModel)>();
      var lcnMapper = LinkChartNodeMapper;

      // Each source URI gets a lookup holding only nodes whose NodeSetUri equals it ignoring case,
      // keyed by upper-cased node key plus OID; a node with key "abc" and OID 5 is stored under
      // (ABC, 5) and is found by a link naming "Abc" and 5. ToDictionary throws if
      // EntitySourceMapUris holds the same string twice, and its own key match is case-sensitive.
      var entityUri2LongINodeLookup = intelLinkData.EntitySourceMapUris.ToDictionary(uri => uri, uri =>
      FullGraph.Nodes.Where(n => (n.Tag as LinkChartNodeViewModel)?.NodeSetUri.Equals(uri, StringComparison.OrdinalIgnoreCase) ?? false)
                                .ToLookup(n => new { Key = lcnMapper[n].Key.ToUpper(), Oid = lcnMapper[n].Oid }, n => n));

      var lkupElapsed = Stopwatch.GetElapsedTime(beforeMilliseconds);
      Trace.WriteLine($"Native Links create lookups : {lkupElapsed.TotalMilliseconds}");
      beforeMilliseconds = Stopwatch.GetTimestamp();
      // The loop only reads the prebuilt lookups and the style dictionary and appends to a local
      // list, so the graph is not changed until the background task has completed.
      await BackgroundTask.Run(() =>
      {
        foreach (var link in intelLinkData.TempLinksArray)
        {
          //Use of the stringpool indexes is like a lookup
          var sourceMapURI = intelLinkData.EntitySourceMapUris[link.OriginEntitySourceMapIndex];
          if (string.IsNullOrWhiteSpace(sourceMapURI))
            continue;
          var originNodeKey = intelLinkData.NodeKeys[link.OriginNodeKeyIndex];

          // The lookup key upper-cases the node key to match how the lookup was built; an unmatched key
          // gives an empty group and a null source. The indexer throws KeyNotFoundException if the
          // URI was not among EntitySourceMapUris.
          var source = entityUri2LongINodeLookup[sourceMapURI][new { Key = originNodeKey.ToUpper(), Oid = link.OriginNodeOID }].FirstOrDefault();

          var destinationMapURI = intelLinkData.EntitySourceMapUris[link.DestinationEntitySourceMapIndex];
          if (string.IsNullOrWhiteSpace(destinationMapURI))
            continue;
          // When the two URIs differ only by case, the source lookup is reused, so the destination
          // still resolves even though the dictionary keys are case-sensitive.
          var lookupEntityUri = (sourceMapURI.Equals(destinationMapURI, StringComparison.OrdinalIgnoreCase)) ?
            entityUri2LongINodeLookup[sourceMapURI] : entityUri2LongINodeLookup[destinationMapURI];
          var destinationNodeKey = intelLinkData.NodeKeys[link.DestinationNodeKeyIndex];

          var destination = lookupEntityUri[new { Key = destinationNodeKey.ToUpper(), Oid = link.DestinationNodeOID }]
            .FirstOrDefault();

          // A link is dropped when either endpoint has no matching node in FullGraph.
          if (source == null || destination == null)
            continue;

          var linkmapURI = intelLinkData.EntityRelationshipMapUris[link.EntityRelationshipMapUriIndex];
          if (string.IsNullOrWhiteSpace(linkmapURI))
            continue;
          edgeStyleDictionary.TryGetValue(linkmapURI, out var linkInfo);
          // When the relationship URI yields no EdgeStyle, the default edge style is used.
          var edgeStyle = linkInfo.EdgeStyle ?? GraphStyler.EdgeStyler.DefaultEdgeStyle;

          edgeList.Add((source, destination, edgeStyle,
          new LinkChartLinkViewModel(linkmapURI)));
        }
      }, BackgroundProgressor.None);

      lkupElapsed = Stopwatch.GetElapsedTime(beforeMilliseconds);
      Trace.WriteLine($"Native Links build edge list : {lkupElapsed.TotalMilliseconds}");
      ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"BG edge info, {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");

      beforeMilliseconds = Stopwatch.GetTimestamp();
      // One edge is created for each surviving link, in arrival order, so two links between the
      // same nodes give two edges.
      foreach (var e in edgeList)
        FullGraph.CreateEdge(e.sourceNode, e.destinationNode, e.edgeStyle, e.linkChartLinkViewModel);

      lkupElapsed = Stopwatch.GetElapsedTime(beforeMilliseconds);
      Trace.WriteLine($"Native Links FullGraph.CreateEdge(s) : {lkupElapsed.TotalMilliseconds}");
      ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"edges created {edgeList.Count}, {Stopwatch.GetElapsedTime(startTimeForLog).TotalMilliseconds}");
    }
  }
}
