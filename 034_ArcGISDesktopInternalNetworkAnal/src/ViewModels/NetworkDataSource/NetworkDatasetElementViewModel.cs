/*
 * Wraps a network dataset element as a node in a query tree and, unless the tree is itself an
 * adjacency tree, builds a second tree under it listing the element's adjacent edges, junctions
 * and turns. Constructing from a root first finds or creates the element-type node and the source
 * node beneath it, then attaches the new node to that source. Each adjacent element is built
 * recursively with the same constructor against the new adjacency root and is tagged with its
 * position in the sequence. Detail properties read through to the model or to the element-type
 * node two levels up.
 */
using System;
using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
  public sealed class NetworkDatasetElementViewModel : NetworkQueryViewModelBase
  {
    #region Constructor - Public
    /// <summary>
    /// Delegates to the source-parent constructor once QueryParent has located or built the
    /// element-type and source nodes under root.
    /// </summary>
    public NetworkDatasetElementViewModel(RootNetworkQueryViewModel root, Transportation.NetworkDataSource.NetworkDatasetElement model, Utility.AdjacencyType adjacencyType = Utility.AdjacencyType.None)
      : this(QueryParent(root, model), model, adjacencyType)
    {
    }

    public NetworkDatasetElementViewModel(SourceNetworkQueryViewModel parent, Transportation.NetworkDataSource.NetworkDatasetElement model, Utility.AdjacencyType adjacencyType = Utility.AdjacencyType.None)
      : base(parent)
    {
      Model = model;
      AdjacencyType = adjacencyType;

      // Name is the EID in invariant culture, so EID 1234 is always "1234" whatever the locale.
      Name = EID.ToString(CultureInfo.InvariantCulture);
      // The node registers itself with its parent, which is why the adjacency loops below discard
      // the objects they construct.
      parent.Children.Add(this);

      // Expansion stops when the parent's root is an adjacency root, so adjacencies are expanded
      // only one level deep.
      if (parent.Root.IsAdjacency)
      {
        //Do not expand adjacency of adjacencies
        return;
      }

      AdjacenciesRoot = new RootNetworkQueryViewModel(this);
      // ElementTypeNetworkQueryItem is Parent?.Parent, so it only resolves because base(parent)
      // has already set the parent.
      var ndElementType = ElementTypeNetworkQueryItem.ElementType;

      #region Expand Adjacencies

      var adjacentEdges = NetworkDastasetElement.AdjacentEdges;
      var adjacentEdgesAreCycle = NetworkDastasetElement.AdjacentEdgesAreCycle;

      if ((adjacentEdges?.Length??0) > 0)
      {
        for (int i = 0; i < adjacentEdges.Length; i++)
        {
          var adjacentEdge = adjacentEdges[i];
          var edgeAdjacencyType = Utility.AdjacencyType.None;
          // For a turn, the adjacent edges form its edge sequence: with 3 edges and no cycle the
          // tags are Start, Interior, End; with a cycle they are Start_Cycle, Interior, Interior.
          if (ndElementType == ServiceContract.NDElementType.Turn)
          {
            if (i == 0)
            {
              edgeAdjacencyType = adjacentEdgesAreCycle ? Utility.AdjacencyType.Start_Cycle : Utility.AdjacencyType.Start;
            }
            else if (!adjacentEdgesAreCycle && i == adjacentEdges.Length - 1)
            {
              edgeAdjacencyType = Utility.AdjacencyType.End;
            }
            else
            {
              edgeAdjacencyType = Utility.AdjacencyType.Interior;
            }
          }

          new NetworkDatasetElementViewModel(AdjacenciesRoot, adjacentEdge, edgeAdjacencyType);
        }
      }

      var adjacentJunctions = NetworkDastasetElement.AdjacentJunctions;
      var adjacentJunctionsAreCycle = NetworkDastasetElement.AdjacentJunctionsAreCycle;
      if ((adjacentJunctions?.Length??0) > 0)
      {
        for (int i = 0; i < adjacentJunctions.Length; i++)
        {
          var adjacentJunction = adjacentJunctions[i];
          var junctionAdjacencyType = Utility.AdjacencyType.None;
          // For an edge, the first junction is Start or Start_Cycle and the last is End unless
          // cycled; with 3 junctions and no cycle the middle one stays None.
          if (ndElementType == ServiceContract.NDElementType.Edge)
          {
            if (i == 0)
            {
              junctionAdjacencyType = adjacentJunctionsAreCycle ? Utility.AdjacencyType.Start_Cycle : Utility.AdjacencyType.Start;
            }
            else if (!adjacentJunctionsAreCycle && i == adjacentJunctions.Length - 1)
            {
              junctionAdjacencyType = Utility.AdjacencyType.End;
            }
          }
          else if (ndElementType == ServiceContract.NDElementType.Turn && i == 0)
          {
            junctionAdjacencyType = Utility.AdjacencyType.At;
          }
          new NetworkDatasetElementViewModel(AdjacenciesRoot, adjacentJunction, junctionAdjacencyType);
        }
      }

      var adjacentTurns = NetworkDastasetElement.AdjacentTurns;
      if ((adjacentTurns?.Length??0) > 0)
      {
        foreach (var adjacentTurn in adjacentTurns)
        {
          // Adjacent turns are never tagged with a position.
          new NetworkDatasetElementViewModel(AdjacenciesRoot, adjacentTurn, Utility.AdjacencyType.None);
        }
      }
      #endregion Expand Adjacencies
    }
    #endregion

    #region Properties - Public
    public Transportation.NetworkDataSource.NetworkDatasetElement NetworkDastasetElement
    {
      get { return Model as Transportation.NetworkDataSource.NetworkDatasetElement; }
    }

    public RootNetworkQueryViewModel AdjacenciesRoot
    {
      get; set;
    }

    public long EID
    {
      get { return NetworkDastasetElement.EID; }
    }

    public long BaseDirectionalEID
    {
      // For edges, EID n yields 2n - 1, so EID 5 gives 9; junctions and turns return the EID
      // unchanged.
      get { return NetworkDastasetElement.ElementType != ServiceContract.NDElementType.Edge ? EID : EID * 2 - 1; }
    }

    public long OID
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
      // Partial when the covered span falls short of 1 by more than the epsilon: PosAlong 0.2 and
      // ToPosAlong 1.0 give 0.2, which is partial, while 0 to 1 gives 0, which is not.
      get { return IsBidirectional && 1 - (ToPosAlong - PosAlong) > posAlongEpsilon; }
    }

    public string RangeDescription
    {
      // G2 keeps two significant digits, so 0.25 to 1.0 shows as "[0.25 - 1]"; full elements show
      // nothing.
      get { return IsPartial ? $"[{PosAlong:G2} - {ToPosAlong:G2}]" : string.Empty; }
    }

    private const Double posAlongEpsilon = 1e-5;

    public string LogicalElevationDescription
    {
      get
      {
        if (!Root.SupportsLogicalElevation ||
            ElementTypeNetworkQueryItem.ElementType == ServiceContract.NDElementType.Turn)
        {
          return string.Empty;
        }

        // A null elevation shows the localized null text; other values use the current culture's
        // integer format.
        Func<int?, string> openingNoneValue = v => !v.HasValue ? LocalResources.CommandsRes.NullValue : v.Value.ToString();
        var logicalElevation = openingNoneValue(LogicalElevation);
        if (IsBidirectional)
        {
          var toLogicalElevation = openingNoneValue(ToLogicalElevation);
          // Bidirectional elements show a from/to pair joined by the list delimiter through a
          // three-argument format resource.
          logicalElevation = string.Format(LocalResources.NetworkElementsExploreDockPaneViewRes.OrderedPairFormat3Arg, logicalElevation,
            StringUtility.DefaultListDelimiter(true, true), toLogicalElevation);
        }

        return logicalElevation;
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

    public Utility.AdjacencyType AdjacencyType
    {
      get; set;
    }

    public SourceNetworkQueryViewModel SourceNetworkQueryItem
    {
      get { return Parent as SourceNetworkQueryViewModel; }
    }

    internal ServiceContract.NDElementType ElementType
    {
      get { return ElementTypeNetworkQueryItem.ElementType; }
    }

    public ElementTypeNetworkQueryViewModel ElementTypeNetworkQueryItem
    {
      // Null when the node does not sit directly under a source node that is itself under an
      // element-type node.
      get { return Parent?.Parent as ElementTypeNetworkQueryViewModel; }
    }

    public bool HasLoadedDetails
    {
      get;
      set;
    }

    public bool IsLoadingDetails
    {
      get;
      set;
    }
    #endregion

    #region Private Static Methods
    static SourceNetworkQueryViewModel QueryParent(RootNetworkQueryViewModel root, Transportation.NetworkDataSource.NetworkDatasetElement model)
    {
      if (root == null)
      {
        return null;
      }

      // Reuses the root's existing element-type child that matches the model's type, otherwise
      // constructs a new one under root.
      var etItem = root.Children.FirstOrDefault(et => (et as ElementTypeNetworkQueryViewModel)?.ElementType == model.ElementType) as ElementTypeNetworkQueryViewModel ??
             new ElementTypeNetworkQueryViewModel(root, model.ElementType);

      // Within that element-type node, sources are matched by name, so two models from the same
      // source share one source node.
      var sourceNetworkItem = etItem?.Children.FirstOrDefault(src => (src as SourceNetworkQueryViewModel)?.Name == model.SourceName) as SourceNetworkQueryViewModel ??
        new SourceNetworkQueryViewModel(etItem, model.SourceName, model.IsSystemManagedSource);
      return sourceNetworkItem;
    }
    #endregion
  }
}
