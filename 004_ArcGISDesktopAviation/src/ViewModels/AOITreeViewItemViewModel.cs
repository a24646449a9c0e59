using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Contracts;
using System.Security.Principal;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  /// <summary>
  /// A node in the area-of-interest tree. Folder nodes use this type and leaves use the subclass
  /// below; ManageAOIVM tells them apart by type.
  /// </summary>
  class AOITreeViewItemViewModel : ViewModelBase
  {
    #region Construction
    private ThreadSafeObservableCollection<AOITreeViewItemViewModel> _children;
    private readonly AOITreeViewItemViewModel _parent;
    private bool _isExpanded;
    private bool _isSelected;

    private string _mapID;
    private string _aoiName = string.Empty;


    /// <summary>
    /// mapID is the full ID of the entry that created the node, so a folder holds a leaf's full ID
    /// rather than its own path.
    /// </summary>
    internal AOITreeViewItemViewModel(AOITreeViewItemViewModel parent, string aoiName, string mapID)
    {
      Disposed = false;
      _parent = parent;
      _children = new ThreadSafeObservableCollection<AOITreeViewItemViewModel>();
      AOIName = aoiName;
      MapID = mapID;

    }

    /// <summary>
    /// private constructor to allow construction of the sentinel node
    /// </summary>
    private AOITreeViewItemViewModel()
    {
      // Children stay null here, which is why Dispose checks _children before use.
      Disposed = false;

    }

    ~AOITreeViewItemViewModel()
    {
      Dispose(true);
    }

    protected bool Disposed { get; set; }

    /// <summary>
    /// Dispose of the node and its children.
    /// </summary>
    /// <param name="garbageCollector"> true to destroy unmanaged resources</param>
    public virtual void Dispose(bool garbageCollector)
    {
      // Disposes the whole subtree. The flag makes repeated calls, including the one from the
      // finalizer, do nothing.
      if (Disposed)
        return;
      if (_children != null)
      {
        _children.ForEachEx(vm =>
        {
          if (vm != null)
            vm.Dispose(garbageCollector);
        });
      }
      Disposed = true;
    }

    #endregion Construction

    #region Properties

    /// <summary>
    /// Returns the child nodes.
    /// </summary>
    public ThreadSafeObservableCollection<AOITreeViewItemViewModel> Children
    {
      get
      {
        return _children;
      }
    }

    /// <summary>
    /// Returns true if the node is selected.
    /// </summary>
    public bool IsSelected
    {
      get
      {
        return this._isSelected;
      }
      set
      {
        SetProperty(ref _isSelected, value, () => this.IsSelected);
      }
    }

    /// <summary>
    /// Returns true if the node is expanded.
    /// </summary>
    public bool IsExpanded
    {
      get
      {
        return this._isExpanded;
      }
      set
      {
        SetProperty(ref _isExpanded, value, () => this.IsExpanded);
      }
    }

    /// <summary>
    /// Returns the parent node.
    /// </summary>
    public AOITreeViewItemViewModel Parent
    {
      get
      {
        return _parent;
      }
    }

    /// <summary>
    /// Returns the node's name.
    /// </summary>
    /// 
    public string AOIName
    {
      get { return _aoiName; }
      set { SetProperty(ref _aoiName, value, () => this.AOIName); }
    }

    public string MapID
    {
      get { return _mapID; }
      set { SetProperty(ref _mapID, value , () => MapID); }
    }
    #endregion
  }

  /// <summary>
  /// Marks selectable leaves. ManageAOIVM accepts a selection only from this type.
  /// </summary>
  class AOIMapIDTreeViewItemViewModel : AOITreeViewItemViewModel
  {
    public AOIMapIDTreeViewItemViewModel(AOITreeViewItemViewModel parent, string aoiName, string mapid) : base(parent, aoiName, mapid)
    {

    }
  }
}
