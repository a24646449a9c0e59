/*
 * The top of a network element query tree, in one of two roles. As a main root, Initialize turns
 * the leading part of an element array into nodes and keeps the rest as adjacency-only models. As
 * an adjacency root, it is created by an element view model, parented to that element, and marked
 * initialized at once. Element constructors check IsAdjacency to decide whether to build nested
 * adjacencies.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  public sealed class RootNetworkQueryViewModel
    : ContainerNetworkQueryViewModelBase
  {
    #region Constructors

    public RootNetworkQueryViewModel(bool supportsLogicalElevation = false) 
      : base(RootName,
             NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_NetworkElements)
    {
      SupportsLogicalElevation = supportsLogicalElevation;

      IsAdjacency = false;
      IsInitialized = false;
    }

    public static string RootName
    {
      get { return "root"; }
    }

    /// <summary>
    /// The adjacency root takes its logical elevation support from the element's own root, so
    /// elevation text stays consistent at both levels.
    /// </summary>
    public RootNetworkQueryViewModel(NetworkDatasetElementViewModel adjacentToNetworkElement) 
      : this(adjacentToNetworkElement.Root.SupportsLogicalElevation)
    {
      Parent = adjacentToNetworkElement;

      IsAdjacency = true;
      IsInitialized = true;
    }

    #endregion Constructors

    #region Public Properties

    public bool IsInitialized { get; set; }

    public bool IsLoading { get; set; }

    public bool SupportsLogicalElevation { get; set; }

    #endregion Public Properties

    public bool IsAdjacency { get; set; }

    internal List<NetworkDatasetElement> AdjacencyOnlyElementModels { get; set; }

    public void Initialize(NetworkDatasetElement[] networkDatasetElements, int primaryEltCount)
    {
      // A null array, or a call on an adjacency root, leaves the tree untouched and IsInitialized
      // unchanged.
      if (networkDatasetElements == null || IsAdjacency)
        return;

      // With 10 elements and a count of 6, indices 0 through 5 become nodes and 6 through 9 are
      // stored. ArraySegment throws if the count is negative or exceeds the array length.
      var primaryElements = new System.ArraySegment<NetworkDatasetElement>(networkDatasetElements, 0, primaryEltCount);
      var adjacenyOnlyElements = new System.ArraySegment<NetworkDatasetElement>(networkDatasetElements, primaryEltCount,
                                                           networkDatasetElements.Length - primaryEltCount);

      foreach (var networkDatasetElement in primaryElements)
      {
        Insert(networkDatasetElement);
      }

      AdjacencyOnlyElementModels = adjacenyOnlyElements.ToList();

      IsInitialized = true;
    }

    internal NetworkDatasetElementViewModel Insert(NetworkDatasetElement networkDatasetElement)
    {
      // The element view model places itself under the matching element-type and source nodes,
      // creating them when absent.
      return new NetworkDatasetElementViewModel(this, networkDatasetElement);
    }
  }
}
