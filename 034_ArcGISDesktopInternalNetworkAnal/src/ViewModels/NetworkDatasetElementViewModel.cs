/*
 * Builds the tree node for one network element. Through the root constructor, QueryParent finds or
 * creates the element-type and source nodes, so the element ends up under root, then element type,
 * then source. Unless its parent belongs to an adjacency root, the constructor also builds a
 * nested adjacency root. It fills that root with child nodes for the adjacent edges, junctions and
 * turns, each tagged with an adjacency position. Because those children live under an adjacency
 * root, they build no adjacencies of their own, which stops the recursion. The properties read
 * through to the model and format range and logical elevation text.
 */
using System;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  public sealed class NetworkDatasetElementViewModel
    : NetworkQueryViewModelBase
  {
    /// <summary>
    /// This tolerance lets IsPartial ignore floating-point rounding, so an edge spanning about 0 to
    /// 1 is not reported as partial.
    /// </summary>
    private const double posAlongEpsilon = 0.00001;

    #region Constructors

    public NetworkDatasetElementViewModel(RootNetworkQueryViewModel root, NetworkDatasetElement model, AdjacencyType adjacencyType = AdjacencyType.None)
      : this(QueryParent(root, model), model, adjacencyType)
    { }

    public NetworkDatasetElementViewModel(SourceNetworkQueryViewModel parent, NetworkDatasetElement model, AdjacencyType adjacencyType = AdjacencyType.None)
      : base(parent)
    {
      Model = model;
      AdjacencyType = adjacencyType;

      // The element ID is formatted with the invariant culture, so the node name has no
      // culture-specific digits or separators.
      Name = EID.ToString(CultureInfo.InvariantCulture);

      parent.Children.Add(this);

      // Children created for adjacencies land under an adjacency root, so this check keeps them
      // from building adjacencies in turn.
      if (parent.Root.IsAdjacency)
        return;

      // Build adjacency
      AdjacenciesRoot = new RootNetworkQueryViewModel(this);

      // This is this element's own type, found through the grandparent chain set up by
      // base(parent). It is not the type of the adjacent elements.
      var elementType = ElementTypeNetworkQueryItem.ElementType;

      NetworkDatasetElement[] adjacentEdges = NetworkDastasetElement.AdjacentEdges;
      if (adjacentEdges != null && adjacentEdges.Any())
      {
        for (var index = 0; index < adjacentEdges.Length; index++)
        {
          var e = adjacentEdges[index];
          var edgeAdjacencyType = AdjacencyType.None;

          // For a junction, adjacent edges are tagged by array position: first is Start, last is
          // End, the rest are Interior. Three edges give Start, Interior, End. A single edge is
          // Start because the first test wins. Around an edge, adjacent edges stay None.
          if (Equals(elementType, esriNetworkElementType.esriNETJunction))
          {
            if (index == 0)
              edgeAdjacencyType = AdjacencyType.Start;
            else if (index == adjacentEdges.Length - 1)
              edgeAdjacencyType = AdjacencyType.End;
            else
              edgeAdjacencyType = AdjacencyType.Interior;
          }

          // The new node attaches itself to the adjacency tree through QueryParent, so the
          // reference is not kept.
          new NetworkDatasetElementViewModel(AdjacenciesRoot, e, edgeAdjacencyType);
        }
      }

      NetworkDatasetElement[] adjacentJunctions = NetworkDastasetElement.AdjacentJunctions;
      if (adjacentJunctions != null && adjacentJunctions.Any())
      {
        for (var index = 0; index < adjacentJunctions.Length; index++)
        {
          var ej = adjacentJunctions[index];
          var junctionAdjacencyType = AdjacencyType.None;

          // For an edge, two junctions give Start then End. A lone junction is tagged Start.
          if (Equals(elementType, esriNetworkElementType.esriNETEdge))
          {
            // Adjacent junctions: Start(L/U), End(R/D), None(M)             
            if (index == 0)
              junctionAdjacencyType = AdjacencyType.Start;
            else if (index == adjacentJunctions.Length - 1)
              junctionAdjacencyType = AdjacencyType.End;
            else
              junctionAdjacencyType = AdjacencyType.None;
          }
          else if (Equals(elementType, esriNetworkElementType.esriNETJunction))
          {
            // Adjacent junctions: At(M), None(L/U/R/D)
            if (index == 0)
              junctionAdjacencyType = AdjacencyType.At;
          }

          new NetworkDatasetElementViewModel(AdjacenciesRoot, ej, junctionAdjacencyType);
        }
      }

      NetworkDatasetElement[] adjacentTurns = NetworkDastasetElement.AdjacentTurns;
      if (adjacentTurns != null && adjacentTurns.Any())
      {
        foreach (var t in adjacentTurns)
        {
          new NetworkDatasetElementViewModel(AdjacenciesRoot, t, AdjacencyType.None);
        }
      }
    }

    #endregion Constructors

    #region Public Properties

    public NetworkDatasetElement NetworkDastasetElement
    {
      get { return Model as NetworkDatasetElement; }
    }

    public RootNetworkQueryViewModel AdjacenciesRoot { get; set; }

    public long EID
    {
      get { return NetworkDastasetElement.EID; }
    }

    public int OID
    {
      get { return NetworkDastasetElement.OID; }
    }

    public double PosAlong
    {
      get { return NetworkDastasetElement.PosAlong; }
    }

    public double ToPosAlong
    {
      get { return NetworkDastasetElement.ToPosAlong; }
    }

    public bool IsBidirectional
    {
      get { return ElementTypeNetworkQueryItem.IsBidirectional; }
    }

    public bool IsPartial
    {
      // Partial means the edge covers less than its full length. For example, PosAlong 0.25 and
      // ToPosAlong 1.0 give 1 - 0.75 = 0.25, which exceeds the tolerance, so the edge is partial.
      // Values 0 and 1 give 0, so it is not. Non-edges are never partial.
      get { return IsBidirectional && 1.0 - (ToPosAlong - PosAlong) > posAlongEpsilon; }
    }

    public string RangeDescription
    {
      get
      {
        // G2 keeps two significant digits, so 0.25 to 1.0 reads "[0.25 - 1]", and 0.333 shows as
        // 0.33.
        return !IsPartial
            ? String.Empty
            : String.Format("[{0:G2} - {1:G2}]", PosAlong, ToPosAlong);
      }
    }

    public string LogicalElevationDescription
    {
      get
      {
        // Junctions, and trees whose root lacks logical elevation support, show no elevation text.
        if (!Root.SupportsLogicalElevation || Equals(ElementType, esriNetworkElementType.esriNETJunction))
          return String.Empty;

        // A missing level is shown as the localized null text instead of an empty string.
        Func<int?, String> fmt = v => v.HasValue ? v.Value.ToString() : NetworkElementsExploreDockPaneViewRes.NullValue;

        String le = fmt(LogicalElevation);
        // Bidirectional edges show the from and to levels as a pair, using the localized
        // two-argument format.
        if (IsBidirectional)
        {
          String tle = fmt(ToLogicalElevation);
          le = String.Format(NetworkElementsExploreDockPaneViewRes.OrderedPairFormat2Arg, le, tle);
        }

        return le;
      }
    }

    public int? LogicalElevation
    {
      get { return NetworkDastasetElement.LogicalElevation; }
    }

    public int? ToLogicalElevation
    {
      get { return NetworkDastasetElement.ToLogicalElevation; }
    }

    public AdjacencyType AdjacencyType { get; set; }

    public SourceNetworkQueryViewModel SourceNetworkQueryItem
    {
      get { return Parent as SourceNetworkQueryViewModel; }
    }

    public esriNetworkElementType ElementType
    {
      get { return ElementTypeNetworkQueryItem.ElementType; }
    }

    public ElementTypeNetworkQueryViewModel ElementTypeNetworkQueryItem
    {
      // ElementType and IsBidirectional dereference this without a null check, so they need the
      // node to sit two levels below an element-type node.
      get { return Parent?.Parent as ElementTypeNetworkQueryViewModel; }
    }

    public bool HasLoadedDetails { get; set; }

    public bool IsLoadingDetails { get; set; }

    #endregion Public Properties

    #region Private Members

    /// <summary>
    /// This lookup finds or creates the nodes, so repeated inserts of one type and source share
    /// nodes. It returns null when root is null.
    /// </summary>
    private static SourceNetworkQueryViewModel QueryParent(RootNetworkQueryViewModel root, NetworkDatasetElement model)
    {
      if (root == null)
        return null;

      var elementType = root.Children.FirstOrDefault(et => (et as ElementTypeNetworkQueryViewModel)?.ElementType == model.ElementType)
                                     as ElementTypeNetworkQueryViewModel;

      if (elementType == null)
        elementType = new ElementTypeNetworkQueryViewModel(root, model.ElementType);

      // Sources are matched by name only within the chosen element type. The same source name
      // under junctions and edges gives two separate nodes.
      var source = elementType?.Children.FirstOrDefault(src => (src as SourceNetworkQueryViewModel)?.Name == model.SourceName)
                                as SourceNetworkQueryViewModel;

      if (source == null)
        source = new SourceNetworkQueryViewModel(elementType, model.SourceName, model.IsSystemManagedSource);

      return source;
    }

    #endregion Private Members
  }
}
