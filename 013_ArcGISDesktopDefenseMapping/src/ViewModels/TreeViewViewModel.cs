using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DefenseMapping.Internal;
using ArcGIS.Desktop.DefenseMapping.Internal.Controls;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.DefenseMapping.Internal.Properties;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
  internal class TreeViewRootNode : ITreeViewMultipleRootNode
  {
    #region fields

    private TreeViewModel _treeVM;

    #endregion

    #region ctor

    private TreeViewRootNode(TreeViewModel viewmodel)
    {
      _treeVM = viewmodel;
    }

    #endregion

    #region internal members

    internal static ITreeViewRootNode RootNode(TreeViewModel viewmodel)
    {
      return new TreeViewRootNode(viewmodel);
    }

    #endregion

    #region ITreeViewRootNode members

    /// <summary>
    /// A root node can have application states (not to be confused with ArcGIS.Desktop.SDK states). Zero or more 
    /// state identifiers can be passed here. The node will decide if the states are applicable to it or not
    /// </summary>
    /// <param name="state">State that can be applied to the root node</param>
    void ITreeViewRootNode.ActivateState(string state)
    {
    }

    /// <summary>
    /// A root node can have application states (not to be confused with ArcGIS.Desktop.SDK states). Zero or more 
    /// state identifiers can be passed here. The node will decide if the states are applicable to it or not
    /// </summary>
    /// <param name="state">State that can be removed from the root node</param>
    void ITreeViewRootNode.DeactivateState(string state)
    {
    }

    /// <summary>
    /// Whether or not the root node has a seperate focus. If false, focus will default to the first
    /// item in the tree.
    /// </summary>
    bool ITreeViewRootNode.HasSeperateFocus
    {
      // True means the root keeps its own focus instead of focus falling to the first tree item.
      get { return true; }
    }

    /// <summary>
    /// Whether or not ancestors of selected items should also be marked a IsSelected = true
    /// </summary>
    public bool ExpandAncestors
    {
      get { return true; }
    }

    /// <summary>
    /// Get the selection in the tree
    /// </summary>
    TreeViewSelection IMultiSelectTreeViewModel.ItemSelection
    {
      get { return _treeVM.ItemSelection; }
    }

    /// <summary>
    /// Get the child nodes of the tree. 
    /// </summary>
    public ReadOnlyObservableCollection<TreeViewItemViewModel> Children
    {
      get
      {
        // A new snapshot is built on every access, so later changes to the tree's Items are not
        // seen by a previously returned collection.
        return new ReadOnlyObservableCollection<TreeViewItemViewModel>(
                  (new ObservableCollection<TreeViewItemViewModel>(_treeVM.Items.Cast<TreeViewItemViewModel>()))
                  );
      }
    }

    public TreeViewModel TreeViewModel
    {
      get { return _treeVM; }
    }
    #endregion
  }
  internal partial class TreeViewObjectViewModel : TreeViewItemViewModel
  {
    #region fields

    private object _item;
    private string _strItemProperty;
    private string _strDisplayValue;

    #endregion
    #region ctor

    internal TreeViewObjectViewModel(TreeViewModel viewmodel, object item, TreeViewItemViewModel parent, bool lazyLoadChildren = false)
      : base(getRoot(viewmodel, parent), parent, lazyLoadChildren)
    {
      if (item == null)
      {
        throw new System.ArgumentNullException("item is null");
      }
      CanSelect = true;
      _item = item;
      // In this overload the label is fixed to the item's ToString() and does not follow later
      // changes.
      DisplayValue = _item.ToString();
    }

    internal TreeViewObjectViewModel(TreeViewModel viewmodel, object item, string itemProperty, TreeViewItemViewModel parent, bool lazyLoadChildren = false)
      : base(getRoot(viewmodel, parent), parent, lazyLoadChildren)
    {
      if (item == null)
      {
        throw new System.ArgumentNullException("item is null");
      }
      CanSelect = true;
      _item = item;

      // Item is already stored when these checks throw, but no handler has been attached yet.
      if (string.IsNullOrEmpty(itemProperty))
      {
        throw new System.ArgumentNullException("itemProperty");
      }
      _strItemProperty = itemProperty;
      if (!(item is INotifyPropertyChanged))
      {
        throw new System.ArgumentException("Parameter item must implement INotifyPropertyChanged interface");
      }
      (_item as INotifyPropertyChanged).PropertyChanged += Item_PropertyChanged;
      // A missing property throws here. A null value leaves DisplayValue unset.
      object propValue = GetItemPropertyValue();
      if (propValue != null)
      {
        DisplayValue = propValue.ToString();
      }
    }

    #endregion

    protected override void ItemSelected()
    {
      base.ItemSelected();
    }

    public override bool IsCompatibleWithSelection
    {
      get
      {
        SelectionMode selMode = SelectionMode.MultiSelection;
        TreeViewRootNode rootNode = this.Root as TreeViewRootNode;
        if (rootNode != null)
        {
          selMode = rootNode.TreeViewModel.SelectionMode;
        }

        switch (selMode)
        {
          case SelectionMode.SingleSelection:
            {
              //Only update when the SelectedItems collection has one(or 0 or lesser) item. When there is multi-selection, clicking the button should have no effect.
              int totalCount = ((this.Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Where(item => !item.Equals(this))).Count();
              return totalCount < 1;
            }
          case SelectionMode.MultiSelection:
            {
              // Assumes any parent is a TreeViewObjectViewModel. Any other parent type would throw
              // a NullReferenceException.
              var thisParentItem = this.Parent != null ? (this.Parent as TreeViewObjectViewModel).Item : null;
              //If the parent item is null(means top level), then you cannot multi-select in basic map selection. This is for basic Map
              if (thisParentItem == null)
                return false;
              //Anything that doesn't have the same parent should not be selectable
              int countOtherParentItems = (this.Root as IMultiSelectTreeViewModel).ItemSelection.SelectedItems.Where(item => {
                  // Items are compatible only if every selected item shares the same parent item,
                  // so children of one layer can be multi-selected.
                  var parentItem = item.Parent != null ? (item.Parent as TreeViewObjectViewModel).Item : null;
                  return !thisParentItem.Equals(parentItem); }).Count();
              if (countOtherParentItems > 0)
                return false;

              return true;
            }
          case SelectionMode.MultiSelectionAcrossGroups:
            {
              //anything works 
              return true;
            }
          default:
            return false;
        }
      }
    }

    #region public members
    public string DisplayValue
    {
      get { return _strDisplayValue; }
      set
      {
        SetProperty(ref _strDisplayValue, value, () => DisplayValue);
      }
    }
    public object Item
    {
      get { return _item; }
    }
    #endregion

    #region private methods
    /// <summary>
    /// A child shares its parent's root. A top-level item gets a new root wrapping the view model.
    /// </summary>
    private static ITreeViewRootNode getRoot(TreeViewModel viewmodel, TreeViewItemViewModel item)
    {
      if (item != null)
        return item.Root;
      else
        return TreeViewRootNode.RootNode(viewmodel);
    }

    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // e.PropertyName may be null or empty for an all-properties notification, which also refreshes the label.
      if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName.Equals(_strItemProperty, System.StringComparison.OrdinalIgnoreCase))
      {
        object propValue = GetItemPropertyValue();
        if (propValue != null)
        {
          DisplayValue = propValue.ToString();
        }
      }
    }

    private object GetItemPropertyValue()
    {
      PropertyInfo itemPropertyInfo = _item.GetType().GetProperty(_strItemProperty);

      if (null == itemPropertyInfo)
        throw new System.Exception(string.Format("Property {0} not found on object {1}", _strItemProperty, _item.GetType().Name));

      // Reflection finds public instance properties only, matched case-sensitively, unlike the
      // case-insensitive name check in the change handler.
      return itemPropertyInfo.GetValue(_item);
    }
    #endregion
    public override void Dispose()
    {
      base.Dispose();
      if (_item is INotifyPropertyChanged)
      {
        // Only the property-bound constructor subscribed, and it always stores a non-empty
        // property name, so this check mirrors that subscription.
        if (!string.IsNullOrEmpty(_strItemProperty))
        {
          (_item as INotifyPropertyChanged).PropertyChanged -= Item_PropertyChanged;
        }
      }
    }
  }
  /// <summary>
  /// This manager is used to query the features in the select layers and produces the necessary detail for selection display within the view model.
  /// </summary>
  internal partial class SelectionQueryManager
  {
    private TreeViewModel _treeVM;
    private DefenseMappingManager _defenseManager = new DefenseMappingManager();
    public SelectionQueryManager(TreeViewModel viewmodel)
    {
      _treeVM = viewmodel;
    }
    public ObservableCollection<TreeViewObjectViewModel> GetItems(Dictionary<MapMember, List<long>> selection)
    {
      ObservableCollection<TreeViewObjectViewModel> items = new ObservableCollection<TreeViewObjectViewModel>();
      foreach (KeyValuePair<MapMember, List<long>> kvp in selection)
      {
        // Layers are labeled by their Name and relabeled when Name changes. Object ids start with
        // their numeric text as the label.
        TreeViewObjectViewModel rootItem = new TreeViewObjectViewModel(_treeVM, kvp.Key, "Name", null);
        if (rootItem.Children == null)
        {
          rootItem.Children = new ObservableCollection<TreeViewItemViewModel>();
        }
        foreach (long oid in kvp.Value)
        {
          rootItem.Children.Add(new TreeViewObjectViewModel(_treeVM, oid, rootItem));
        }

        items.Add(rootItem);
      }

      // Display labels are filled in later without awaiting, so the tree is returned immediately
      // with id labels. For example, an item first reads "42" and is later replaced by its display
      // expression.
      Utils.NonAwaitCall(() => this.SetDisplayExpressions(items, selection));
      return items;
    }


    private async Task SetDisplayExpressions(IEnumerable<TreeViewObjectViewModel> items, Dictionary<MapMember, List<long>> selection)
    {
      if (items == null || selection == null)
        return;
      // don't join display expressions unless an item is a display layer and we don't need to know all the settings until inside the MCT

      if (1 > items.Count())
        return;


      // we are going to pass items with display tables and their oid's in a list.    This will all be done on the MCT so we should loop at least once on it with all items and then not again until we return.
      List<Tuple<TreeViewObjectViewModel, System.Collections.Generic.List<long>>> queryInputs = new();
      foreach (var item in items)
      {
        // Only layers that have at least one selected id are queried. Other map members keep their
        // id labels.
        if (item.Item is Layer layer && selection.ContainsKey(layer) && (null != selection[layer]) && selection[layer].Count > 0)
        {
          queryInputs.Add(Tuple.Create(item, selection[layer]));
        }

      }

      // The outer WhenAll is redundant, since awaiting the inner task alone has the same effect.
      // One query runs per layer.
      await Task.WhenAll(Task.WhenAll(queryInputs.Select(t => this.SetDisplayExpressions(t.Item1, t.Item2))));

      return;
    }

    internal async Task SetDisplayExpressions(TreeViewObjectViewModel item, IEnumerable<long> oids)
    {
      if (item == null)
        return;

      // Non-display-table items keep their id labels.
      if (item.Item is not IDisplayTable pTable)
        return;

      // query is most efficient if order ids are sorted.
      var orderedOids = oids.OrderBy(id => id).ToList();

      // The returned array is assumed to align by index with orderedOids.
      string[] strItemDisplayExpressions = await QueuedTask.Run(() => pTable.GetDisplayExpressions(orderedOids).ToArray());

      foreach (var subItem in item.Children.Cast<TreeViewObjectViewModel>())
      {
        var oid = (long)subItem.Item;
        // BinarySearch needs the ascending order produced above. Ids not in the queried set return
        // a negative index and keep their labels.
        var index = orderedOids.BinarySearch(oid);
        if (index > -1)
          subItem.DisplayValue = strItemDisplayExpressions[index];
      }

    }
  }
}
