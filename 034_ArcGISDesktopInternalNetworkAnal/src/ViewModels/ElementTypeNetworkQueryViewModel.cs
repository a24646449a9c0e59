/*
 * A tree node for one network element type. It sits between the root and the per-source nodes. Its
 * constructor adds it to the root's children. Only edges count as bidirectional.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  public sealed class ElementTypeNetworkQueryViewModel
    : ContainerNetworkQueryViewModelBase
  {
    #region Constructor

    public ElementTypeNetworkQueryViewModel(RootNetworkQueryViewModel root, esriNetworkElementType elementType)
      : base(root, elementType.ToString(), NetworkElementTypeToLocalizedNameConverter.ElementTypeToLocalizedName(elementType, true))
    {
      ElementType = elementType;

      root.Children.Add(this);
    }

    #endregion Constructor

    #region Public Properties

    public esriNetworkElementType ElementType { get; set; }

    public bool IsBidirectional
    {
      // Element view models read this through their grandparent to decide whether a from/to range
      // and a pair of elevations apply. Junctions and turns get false.
      get { return Equals(ElementType, esriNetworkElementType.esriNETEdge); }
    }
    
    #endregion Public Properties
  }
}
