/*
 * View model for the connectivity info dock pane, built as a tree with a junctions root and an
 * edges root. InitializeAsync clears the tree, sorts each incoming junction or edge under its
 * root, and adds each root only when it has children. Each element node also builds its own
 * AdjacentElements groups (from/to, adjacent, container, content, structure and attached
 * elements), and those group children are built in the same way. Every bound collection is paired
 * with a lock object through EnableCollectionSynchronization, so WPF bindings can follow changes
 * made on other threads.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Tools;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels
{
  /// <summary>
  /// Dock pane that holds the two root nodes for the whole pane lifetime and refills them on each
  /// InitializeAsync.
  /// </summary>
  internal class ConnectivityInfoPaneViewModel : DockPane
  {
    private string _mapPath;
    private string _utilityNetworkLayerPath;
    private NetworkElementViewModel _clickedEl;
    private NetworkElementViewModel _curEl;
    private NetworkElementViewModel _junctionsRoot;
    private NetworkElementViewModel _edgesRoot;
    /// <summary>
    /// Top-level items bound to the tree. They hold at most the junctions root and the edges root,
    /// in that order.
    /// </summary>
    private SortableObservableCollection<NetworkElementViewModel> _networkElements;

    //Multi-threading
    private Object _networkElementsLocks = new object();

    internal ConnectivityInfoPaneViewModel()
    {
      _mapPath = String.Empty;
      _utilityNetworkLayerPath = String.Empty;
      _networkElements = new SortableObservableCollection<NetworkElementViewModel>();

      //Multi-threading
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_networkElements, _networkElementsLocks);

      // initialize root elements.
      _junctionsRoot = new NetworkElementViewModel(ConnectivityInfoPaneViewRes.JunctionsRoot, 0);
      // A map ID of 0 gives the roots no NetworkElement, so they have no context menu and nothing
      // to flash.
      _edgesRoot = new NetworkElementViewModel(ConnectivityInfoPaneViewRes.EdgesRoot, 0);
    }

    protected override Task UninitializeAsync()
    {
      // The roots are dropped after the pane is hidden, and ResetTrees then skips them because of
      // its null checks.
      IsVisible = false;

      _junctionsRoot = null;
      _edgesRoot = null;

      return base.UninitializeAsync();
    }

    /// <summary>
    /// Runs synchronously and returns a completed task. A null map or empty layer path leaves the
    /// pane cleared. Any non-empty input shows the pane, even if none of the elements are junctions
    /// or edges. For example, edges with EIDs 9 and 4 and a junction with EID 7 give the junctions
    /// root (7) followed by the edges root (4, 9).
    /// </summary>
    public Task InitializeAsync(Collection<NetworkElement> networkElements, Map map, string utilityNetworkLayerPath)
    {
      ResetTrees();

      if (map == null || String.IsNullOrEmpty(utilityNetworkLayerPath))
        return Task.CompletedTask;

      _mapPath = map.URI;
      _utilityNetworkLayerPath = utilityNetworkLayerPath;

      if (NAFacilityUtil.IsEmpty(networkElements))
        return Task.CompletedTask;

      foreach (NetworkElement element in NAFacilityUtil.Safe(networkElements))
        AddToTree(element);

      // Add root nodes
      if (!NAFacilityUtil.IsEmpty(_junctionsRoot.Children))
      {
        _junctionsRoot.SortChildren();
        _networkElements.Add(_junctionsRoot);
      }

      if (!NAFacilityUtil.IsEmpty(_edgesRoot.Children))
      {
        _edgesRoot.SortChildren();
        _networkElements.Add(_edgesRoot);
      }

      IsVisible = true;
      return Task.CompletedTask;
    }

    #region Public Properties

    public SortableObservableCollection<NetworkElementViewModel> NetworkElements
    {
      get { return _networkElements; }
    }
    public NetworkElementViewModel CurrentItem
    {
      get
      {
        return _curEl;
      }
      set
      {
        // Stored without side effects, unlike ClickedItem.
        SetProperty(ref _curEl, value, () => CurrentItem);
      }
    }
    public NetworkElementViewModel ClickedItem
    {
      get
      {
        return _clickedEl;
      }
      set
      {
        // The element flashes after every assignment of a non-null value, including a repeat of
        // the current item.
        SetProperty(ref _clickedEl, value, () => ClickedItem);
        if (_clickedEl != null)
          _clickedEl.FlashNetworkElement();
      }
    }

     #endregion Public Properties

    #region Methods

    /// <summary>
    /// Clears the tree, forgets the map and layer path, and hides the pane.
    /// </summary>
    private void CloseConnectivityInfo()
    {
      ResetTrees();
      _mapPath = String.Empty;
      _utilityNetworkLayerPath = String.Empty;
      IsVisible = false;
    }

    private void ResetTrees()
    {
      // The current item is cleared through the field, so no change notification is raised.
      _curEl = null;

      if (_networkElements != null)
        _networkElements.Clear();

      if (_junctionsRoot != null)
        _junctionsRoot.ResetChildren();

      if (_edgesRoot != null)
        _edgesRoot.ResetChildren();
    }

    /// <summary>
    /// Returns null for any type other than junction or edge, and AddToTree filters those types out
    /// beforehand.
    /// </summary>
    private NetworkElementViewModel RootItem(ElementType elType)
    {
      if (elType == ElementType.esriETJunction)
        return _junctionsRoot;

      if (elType == ElementType.esriETEdge)
        return _edgesRoot;
     
      return null;
    }

    private void AddToTree(NetworkElement networkElement)
    {
      if (networkElement == null ||
          (networkElement.Type != ElementType.esriETEdge &&
           networkElement.Type != ElementType.esriETJunction))
        return;

      // Get the main root
      NetworkElementViewModel mainRoot = RootItem(networkElement.Type);
      NetworkElementViewModel netElementViewModel = new NetworkElementViewModel(networkElement, mainRoot);
      mainRoot.AddChild(netElementViewModel);
    }

    #endregion Methods
  }

  /// <summary>
  /// One name and value row for an element's attribute list. A null value leaves Value null, and
  /// the tooltip is always "None".
  /// </summary>
  internal class NetworkAttributeViewModel : ViewModelBase
  {
    public NetworkAttributeViewModel(string name, object value)
    {
      Name = name;
      if (value != null)
        Value = value.ToString();
      Tooltip = "None";
    }

    public string Name { get; private set; }
    public string Tooltip { get; private set; }
    public string Value { get; private set; }
  }

  #region Tree Item ViewModel
  /// <summary>
  /// Tree node. It is either a label node from the string constructor (a pane root or an
  /// association group) or a node wrapping a NetworkElement along with its attributes and
  /// association groups.
  /// </summary>
  internal class NetworkElementViewModel : ViewModelBase
  {
    private SortableObservableCollection<NetworkElementViewModel> _adjacentElements = new SortableObservableCollection<NetworkElementViewModel>();
    private SortableObservableCollection<NetworkElementViewModel> _children = new SortableObservableCollection<NetworkElementViewModel>();
    private string _displayName;
    private string _displayColor;
    private string _tooltip;
    private bool _isSelected;
    private bool _isExpanded;
    private bool _isContainer;
    private bool _isLoadingChildren;
    private NetworkElementViewModel _parent;
    private NetworkElement _networkElement;

    //Multi-threading
    private Object _childrenLocks = new object();
    private Object _adjacentLocks = new object();

    #region Constructor
    public NetworkElementViewModel()
    {
      //Multi-threading
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_children, _childrenLocks);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_adjacentElements, _adjacentLocks);

      // Label nodes keep a null attribute list, and only the element constructor creates one.
      NetworkElementAttributes = null;
    }

    public NetworkElementViewModel(string rootName, int mapID) : this()
    {
      // A positive map ID gives a group node a placeholder root element marked IsRoot. That
      // element collects the group's members in ChildrenOfRoot and selects the root context menu.
      if (mapID > 0)
      {
        _networkElement = new NetworkElement();
        _networkElement.IsRoot = true;
        _networkElement.MapID = mapID;
      }

      _displayName = rootName;
      _displayColor = "Black";
      _isSelected = false;
      _isContainer = false;
    }

    /// <summary>
    /// Builds a three-line label. For example, Source "Device", terminal "A", Oid 12, EID -1 and
    /// spatial give "Device.A", then the upper-case GUID in braces, then "{ObjectID=12,
    /// ElementID=N/A}". That node is drawn DarkGray because its EID is negative.
    /// </summary>
    public NetworkElementViewModel(NetworkElement networkElement, NetworkElementViewModel parent) : this()
    {
      _networkElement = networkElement;
      _parent = parent;
      _displayName = networkElement.Source;
      if (!NAFacilityUtil.IsEmpty(networkElement.TerminalName))
      {
        _displayName += ".";
        _displayName += networkElement.TerminalName;
      }
      _displayName += "\n      {";
      _displayName += networkElement.GUID.ToString().ToUpper();
      _displayName += "}";
      _displayName += "\n      {ObjectID=";
      _displayName += networkElement.Oid < 0 ? "N/A" : networkElement.Oid.ToString();
      _displayName += ", ElementID=";
      _displayName += networkElement.EID < 0 ? "N/A" : networkElement.EID.ToString();
      if (!networkElement.IsSpatial)
        _displayName += ", Nonspatial";
      _displayName += "}";
      _displayColor = networkElement.EID < 0 ? "DarkGray" : "Black";
      _isSelected = false;
      _isContainer = false;

      NetworkElementAttributes = new List<NetworkAttributeViewModel>();
      foreach (var kvp in NAFacilityUtil.Safe(networkElement.Attributes))
      {
        NetworkElementAttributes.Add(new NetworkAttributeViewModel(kvp.Key, kvp.Value));
      }

      // Add "From | To" (for edge) and adjacent / container / content / structure junctions or edge
      LoadFromToJunctions(networkElement, ConnectivityInfoPaneViewRes.AdjacentJunctions);
      LoadAssociatedElements(networkElement.AdjacentJunctions, ConnectivityInfoPaneViewRes.AdjacentJunctions);
      LoadAssociatedElements(networkElement.AdjacentEdges, ConnectivityInfoPaneViewRes.AdjacentEdges);
      LoadAssociatedElements(networkElement.ContainerJunctions, ConnectivityInfoPaneViewRes.ContainerJunctions);
      LoadAssociatedElements(networkElement.ContainerEdges, ConnectivityInfoPaneViewRes.ContainerEdges);
      LoadAssociatedElements(networkElement.ContentJunctions, ConnectivityInfoPaneViewRes.ContentJunctions);
      LoadAssociatedElements(networkElement.ContentEdges, ConnectivityInfoPaneViewRes.ContentEdges);
      LoadAssociatedElements(networkElement.StructureJunctions, ConnectivityInfoPaneViewRes.StructureJunctions);
      LoadAssociatedElements(networkElement.StructureLines, ConnectivityInfoPaneViewRes.StructureLines);
      LoadAssociatedElements(networkElement.AttachedJunctions, ConnectivityInfoPaneViewRes.AttachedJunctions);
      LoadAssociatedElements(networkElement.AttachedEdges, ConnectivityInfoPaneViewRes.AttachedEdges);
    }

    public NetworkElementViewModel(NetworkElement networkElement, NetworkElementViewModel parent, string prefix)
        : this(networkElement, parent)
    {
      // The prefix goes in front of the whole label built by the chained constructor.
      string displayName = prefix + this.DisplayName;
      this.DisplayName = displayName;
    }

    #endregion Constructor

    #region Public properties

    public NetElementInfo NetElementInfo
    {
      get
      {
        if (_networkElement == null)
          return null;

        // A new wrapper is created on each read, so every caller gets its own instance.
        return new NetElementInfo(_networkElement);
      }
    }

    public string DisplayName
    {
      get { return _displayName; }
      set { SetProperty(ref _displayName, value, () => DisplayName); }
    }
    public string DisplayColor
    {
      get { return _displayColor; }
      set { SetProperty(ref _displayColor, value, () => DisplayColor); }
    }
    public string Tooltip
    {
      get { return _tooltip; }
      set { SetProperty(ref _tooltip, value, () => Tooltip); }
    }
    public virtual bool IsContainer
    {
      get { return _isContainer; }
    }
    public bool IsExpanded
    {
      get
      {
        return _isExpanded;
      }
      set
      {
        SetProperty(ref _isExpanded, value, () => IsExpanded);
        // Expanding a node expands its parent through ExpandItem, which recurses up to the root.
        // Collapsing does not propagate.
        if (_isExpanded)
          ExpandItem();
      }
    }
    public bool IsLoadingChildren
    {
      get
      {
        return _isLoadingChildren;
      }
      protected set
      {
        SetProperty(ref _isLoadingChildren, value, () => IsLoadingChildren);
      }
    }
    /// <summary>
    /// Picks the menu by element kind: root, then spatial, then nonspatial. Label nodes without an
    /// element get no menu, and each menu's data callback builds a fresh NetElementInfo.
    /// </summary>
    public System.Windows.Controls.ContextMenu GetMenu
    {
      get
      {
        if (_networkElement != null)
        {
          if (_networkElement.IsRoot)
            return FrameworkApplication.CreateContextMenu("esri_networkanalysis_utility_ConnectivityInfo_RootContextMenu",
                                                           () => { return NetElementInfo; } );

          if (_networkElement.IsSpatial)
            return FrameworkApplication.CreateContextMenu("esri_networkanalysis_utility_Spatial_ConnectivityInfo_ContextMenu", 
                                                           () => { return NetElementInfo; } );

          return FrameworkApplication.CreateContextMenu("esri_networkanalysis_utility_Nonspatial_ConnectivityInfo_ContextMenu", 
                                                         () => { return NetElementInfo; } );
        }

        return null;
      }
    }
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        SetProperty(ref _isSelected, value, () => IsSelected);
      }
    }
    public SortableObservableCollection<NetworkElementViewModel> Children
    {
      get { return _children; }
    }

    public SortableObservableCollection<NetworkElementViewModel> AdjacentElements
    {
      get { return _adjacentElements; }
    }

    public List<NetworkAttributeViewModel> NetworkElementAttributes { get; private set; }
    public NetworkElement NetworkElement
    {
      get { return _networkElement; }
    }

    #endregion Public properties

    #region public methods

    public void FlashNetworkElement()
    {
      if (NetElementInfo != null)
        NetElementInfo.FlashNetworkElement();
    }

    public void ExpandItem()
    {
      // Only an expanded node pushes expansion up to its parent.
      if (!_isExpanded) return;
      
      if (_parent != null)
        _parent.IsExpanded = true;
    }

    public void AddChild(NetworkElementViewModel item)
    {
      // Any added child marks the node as a container, and clearing children does not undo that
      // flag.
      _isContainer = true;
      _children.Add(item);
    }

    public void SortChildren()
    {
      // Loading ends even for a node without children, but only containers are sorted, refreshed
      // and expanded.
      IsLoadingChildren = false;
      if (!_isContainer) return;
      // Orders children by ascending EID, so elements with negative EIDs come first.
      _children.Sort(new NetworkElementEIDSorter());

      // Need to refresh the treeview
      this.NotifyPropertyChanged("Children");
      IsExpanded = true;
    }

    public void ResetChildren()
    {
      RemoveChildren();
      IsLoadingChildren = true;
    }

    public void RemoveChildren()
    {
      // A node that never had children is left untouched apart from the loading flag.
      IsLoadingChildren = false;
      if (!_isContainer) return;
      _children.Clear();

      // Need to refresh the treeview
      this.NotifyPropertyChanged("Children");
    }

    #endregion

    #region private methods

    /// <summary>
    /// Adds one group holding the From and To junctions, each labelled with its prefix. Adding to
    /// ChildrenOfRoot relies on the element's MapID being positive, since only then does the group
    /// node own a NetworkElement.
    /// </summary>
    private void LoadFromToJunctions(NetworkElement networkElement, string rootName)
    {
      if (networkElement == null) return;
      if (networkElement.FromJunction == null && networkElement.ToJunction == null) return;

      // add adjacent element container
      NetworkElementViewModel adjacentContained = new NetworkElementViewModel(rootName, networkElement.MapID);
      _adjacentElements.Add(adjacentContained);

      if (networkElement.FromJunction != null)
      {
        NetworkElementViewModel assocJunction = new NetworkElementViewModel(networkElement.FromJunction, adjacentContained, ConnectivityInfoPaneViewRes.From);
        adjacentContained.AddChild(assocJunction);
        adjacentContained.NetworkElement.ChildrenOfRoot.Add(assocJunction.NetworkElement);
      }

      if (networkElement.ToJunction != null)
      {
        NetworkElementViewModel assocJunction = new NetworkElementViewModel(networkElement.ToJunction, adjacentContained, ConnectivityInfoPaneViewRes.To);
        adjacentContained.AddChild(assocJunction);
        adjacentContained.NetworkElement.ChildrenOfRoot.Add(assocJunction.NetworkElement);
      }

      adjacentContained.IsExpanded = true;
    }

    /// <summary>
    /// Load the associated elements 
    /// </summary>
    /// <param name="elements">Elements to be added to the tree</param>
    /// <param name="rootName">display name indicating the element type</param>
    private void LoadAssociatedElements(Dictionary<string, NetworkElement> elements, string rootName)
    {
      if (NAFacilityUtil.IsEmpty(elements)) return;

      // The group's map ID is taken from the first value in the dictionary.
      int mapID = 0;
      foreach (NetworkElement element in elements.Values)
      {
        mapID = element.MapID;
        break;
      }

      NetworkElementViewModel adjacentContained = new NetworkElementViewModel(rootName, mapID);
      _adjacentElements.Add(adjacentContained); 

      foreach (var kvp in NAFacilityUtil.Safe(elements))
      {
        NetworkElement element = kvp.Value;
        // Null entries are skipped, but the group node has already been added and stays even if
        // every entry is null.
        if (element == null) continue;

        NetworkElementViewModel assocJunction = new NetworkElementViewModel(element, adjacentContained);
        adjacentContained.AddChild(assocJunction);
        adjacentContained.NetworkElement.ChildrenOfRoot.Add(element);
      }

      adjacentContained.IsExpanded = true;
    }

    #endregion
  }

  // NetworkElementViewModelComparer
  internal class NetworkElementEIDSorter : IComparer<NetworkElementViewModel>
  {
    /// <summary>
    /// Sorts by ascending EID and reports equal EIDs as equal, so their relative order after
    /// sorting is not defined by this comparer.
    /// </summary>
    public int Compare(NetworkElementViewModel first, NetworkElementViewModel second)
    {
      if (first.NetworkElement.EID < second.NetworkElement.EID) return -1;
      if (first.NetworkElement.EID > second.NetworkElement.EID) return 1;

      return 0;
    }
  }
}
#endregion Tree Item ViewModel
