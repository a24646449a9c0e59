/*
 * Builds the top of the network query tree from an array of network dataset elements. The leading
 * primary elements become view models under this root, and the trailing ones are kept as plain
 * models in AdjacencyOnlyElementModels. A second constructor makes an adjacency root placed under
 * one element view model; it starts initialized and Initialize refuses it. GetElements and
 * GetDescendants collect nodes through the container walk of the base class.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
	public sealed partial class RootNetworkQueryViewModel : ContainerNetworkQueryViewModelBase
	{
		#region Construction

		public static string RootName => "root";

		/// <summary>
		/// The tree's own root: not an adjacency root, and not initialized until its elements are loaded.
		/// </summary>
		public RootNetworkQueryViewModel(bool supportsLogicalElevation = false)
			: base(RootName, LocalResources.NetworkElementsExploreDockPaneViewRes.NetworkElementsTree_NetworkElements)
		{
			SupportsLogicalElevation = supportsLogicalElevation;
			IsAdjacency              = false;
			IsInitialized            = false;
		}

		/// <summary>
		/// Reads SupportsLogicalElevation from the element's Root, so that element must already sit
		/// under a root. Parent is set here, after the chained constructor has left it null.
		/// </summary>
		public RootNetworkQueryViewModel(NetworkDatasetElementViewModel adjacentToNetworkElement) : this(adjacentToNetworkElement.Root
		                                                                                                                     .SupportsLogicalElevation
		                                                                                                 )
		{
			Parent                    = adjacentToNetworkElement;
			IsAdjacency               = true;
			IsInitialized             = true;
		}

		#endregion

		#region Properties

		public bool IsInitialized { get; set; }
		public bool IsLoading     { get; set; }

		public bool SupportsLogicalElevation { get; set; }

		public bool IsAdjacency { get; set; }

		internal List<NetworkDatasetElement> AdjacencyOnlyElementModels { get; set; }

		#endregion

		#region Public methods
		public NetworkDatasetElementViewModel Initialize(NetworkDatasetElement[] networkDatasetElements,
		                                    int                          primaryEltCount,
		                                    int                          iDefaultElt        = -1)
		{
			// A null array or an adjacency root returns null and leaves IsInitialized unchanged.
			if (networkDatasetElements == null ||
			    IsAdjacency)
				return null;

			// An out-of-range default index falls back to the first primary element.
			if (iDefaultElt >= primaryEltCount)
				iDefaultElt = -1;

			// The segments throw if primaryEltCount is negative or larger than the array length.
			var primaryElements = new ArraySegment<NetworkDatasetElement>(networkDatasetElements,
			                                                              0,
			                                                              primaryEltCount);
			var adjacencyOnlyELements = new ArraySegment<NetworkDatasetElement>(networkDatasetElements,
			                                                                    primaryEltCount,
			                                                                    networkDatasetElements.Length - primaryEltCount);

			NetworkDatasetElementViewModel selectElementModel = null;

			var iElt = -1;

			foreach (var element in primaryElements)
			{
				iElt++;

				var item = Insert(element);
				// The first item is chosen at once, and a matching default index overrides it.
				// With five elements, primaryEltCount 3 and iDefaultElt 1, elements 0 to 2 are
				// inserted, element 1's view model is returned, and elements 3 and 4 go to the
				// adjacency-only list. With iDefaultElt 4 the index resets to -1 and element 0 is
				// returned. With primaryEltCount 0, null is returned.
				if (iElt == iDefaultElt || selectElementModel == null)
				{
					selectElementModel = item;
				}
			}

			AdjacencyOnlyElementModels = new List<NetworkDatasetElement>(adjacencyOnlyELements.Count);
			// SetCount sizes the list first so its backing span can be filled in place, in segment
			// order.
			CollectionsMarshal.SetCount(AdjacencyOnlyElementModels, adjacencyOnlyELements.Count);
			var aoeMemory = CollectionsMarshal.AsSpan(AdjacencyOnlyElementModels);

			var iAoe = 0;
			foreach (var nde in adjacencyOnlyELements)
			{
				aoeMemory[iAoe] = nde;
				iAoe++;
			}

			IsInitialized = true;

			return selectElementModel;
		}

		internal          NetworkDatasetElementViewModel Insert(NetworkDatasetElement networkDatasetElement)
		{
			return new NetworkDatasetElementViewModel(this, networkDatasetElement, AdjacencyType.None);
		}

		public System.Collections.Generic.IEnumerable<NetworkDatasetElementViewModel> GetElements()
		{
			return GetDescendants<NetworkDatasetElementViewModel>();
		}

		/// <summary>
		/// Builds a new list on every call, so the result is a snapshot of the tree at call time.
		/// </summary>
		internal System.Collections.Generic.IEnumerable<T> GetDescendants<T>() where T: NetworkQueryViewModelBase
		{
			var descendants = new List<T>();

			QueryDescendants(descendants);

			return descendants;
		}
		#endregion
	}
}
