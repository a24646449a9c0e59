using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Base view model for task assistant tree nodes; holds expansion, visibility and selection state
  /// and raises change notification through SetProperty.
  /// </summary>
  internal class TreeViewItemViewModelBase : ViewModelBase
  {
    private bool _isExpanded;
    private bool _isVisible;
    private bool _isSelected;

    public TreeViewItemViewModelBase()
    {
      // Nodes start expanded, so a new tree shows its children without user action; IsVisible and
      // IsSelected start false.
      IsExpanded = true;     
    }

    /// <summary>
    /// To be overridden by the derived class to indicate whether it will show a contextmenu
    /// </summary>
    public virtual bool ShowContextMenu
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is expanded.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
    /// </value>
    public bool IsExpanded
    {
      get { return _isExpanded; }
      set { SetProperty<bool>(ref _isExpanded, value, "IsExpanded"); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is visible.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
    /// </value>
    public bool IsVisible
    {
      get { return _isVisible; }
      set { SetProperty<bool>(ref _isVisible, value, "IsVisible"); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is selected.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
    /// </value>
    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty<bool>(ref _isSelected, value, "IsSelected"); }
    }

    /// <summary>
    /// Unimplemented. Always returns false.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public bool IsCut
    {
      get { return false; }
      set { }
    }
  }
}
