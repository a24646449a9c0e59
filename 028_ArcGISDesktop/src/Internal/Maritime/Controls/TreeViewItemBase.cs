/*
 * Base for tree node view models: it holds expansion and selection state and raises change
 * notifications through SetProperty. The properties are virtual and the fields protected, so
 * derived nodes can extend the setters or set state without notifying.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal class TreeViewItemBase : PropertyChangedBase
  {
    #region Protected

    protected bool _isExpanded;
    protected bool _isSelected;

    #endregion Protected

    #region Public Properties

    public virtual bool IsExpanded
    {
      get { return _isExpanded; }
      set { SetProperty(ref _isExpanded, value, nameof(IsExpanded)); }
    }

    public virtual bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, nameof(IsSelected)); }
    }

    #endregion Public Properties
  }
}
