/*
 * A middle tree node that groups elements from one named source under an element-type node. It
 * records whether the source is system-managed, has an empty second label, and adds itself to its
 * parent's children.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  public sealed class SourceNetworkQueryViewModel
    : ContainerNetworkQueryViewModelBase
  {
    #region Constructor

    public SourceNetworkQueryViewModel(ElementTypeNetworkQueryViewModel parent, String name, Boolean isSystemManaged = false)
      : base(parent, name, String.Empty)
    {
      IsSystemManaged = isSystemManaged;

      parent.Children.Add(this);
    }

    #endregion Constructor

    #region Public Properties
    
    public bool IsSystemManaged { get; set; }

    public ElementTypeNetworkQueryViewModel ElementTypeNetworkQueryItem
    {
      get { return Parent as ElementTypeNetworkQueryViewModel; }
    }

    #endregion Public Properties
  }
}
