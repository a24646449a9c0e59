/*
 * Nodes of the selection tree. A map member node gets its label from a named property, read by
 * reflection and refreshed when the member raises PropertyChanged for it. An object id node is
 * labelled by the id's ToString until SelectionQueryManager sets DisplayValue to the display
 * expression. Each top node creates its own root wrapping the view model, and every child reuses
 * its parent's root, so a whole layer subtree reads one selection mode and one selection through
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using SMx = ArcGIS.Desktop.Internal.Maritime.Controls.SelectionMode;

namespace ArcGIS.Desktop.Internal.Maritime.ViewModels
{
  /// <summary>
  /// A node of the selection tree: a map member (labelled by its Name, relabelled when it changes)
  /// or one of its selected object ids (labelled by the id until its display expression is read).
  /// </summary>
  internal class SelectionTreeViewObjectViewModel : TreeViewItemViewModel
  {
    private readonly object _item;
    private readonly string _strItemProperty;
    private string _strDisplayValue;

    internal SelectionTreeViewObjectViewModel(SelectionTreeViewVM viewmodel, object item, TreeViewItemViewModel parent, bool lazyLoadChildren = false)
      : base(GetRoot(viewmodel, parent), parent, lazyLoadChildren)
    {
      // The label falls back to the item's ToString, so a null item is refused before it is used.
      _item = item ?? throw new ArgumentNullException(nameof(item));
      CanSelect = true;
      DisplayValue = _item.ToString();
    }

    internal SelectionTreeViewObjectViewModel(SelectionTreeViewVM viewmodel, object item, string itemProperty, TreeViewItemViewModel parent, bool lazyLoadChildren = false)
      : base(GetRoot(viewmodel, parent), parent, lazyLoadChildren)
    {
      _item = item ?? throw new ArgumentNullException(nameof(item));
      CanSelect = true;
      _strItemProperty = itemProperty;
      // The node subscribes only when a property is named; Dispose tests the same condition, so it
      // removes exactly the handler added here.
      if (_item is INotifyPropertyChanged notify && !string.IsNullOrEmpty(itemProperty))
        notify.PropertyChanged += Item_PropertyChanged;
      // If the property is missing or returns null, the item's ToString is the label.
      DisplayValue = GetItemPropertyValue()?.ToString() ?? _item.ToString();
    }

    public object Item => _item;

    public string DisplayValue
    {
      get => _strDisplayValue;
      set => SetProperty(ref _strDisplayValue, value, () => DisplayValue);
    }

    /// <summary>The text the tree's templates show.</summary>
    public string DisplayString => DisplayValue;

    /// <summary>
    /// Single selection takes a node only while nothing else is selected; multi selection only
    /// object ids of the same map member; across groups anything.
    /// </summary>
    public override bool IsCompatibleWithSelection
    {
      get
      {
        var root = Root as SelectionTreeRootNode;
        // Without a selection tree root, the mode defaults to multi selection.
        var selMode = root?.ViewModel.SelectionMode ?? SMx.MultiSelection;
        var selected = (Root as IMultiSelectTreeViewModel)?.ItemSelection?.SelectedItems;
        switch (selMode)
        {
          case SMx.SingleSelection:
            // This is compatible when nothing is selected or the selection holds only this node.
            return selected == null || !selected.Any(item => !item.Equals(this));
          case SMx.MultiSelection:
            // Top nodes have no parent item, so multi selection never takes them. For example, ids
            // 3 and 7 of one layer can be selected together, but id 3 of a second layer cannot
            // join them.
            var parentItem = (Parent as SelectionTreeViewObjectViewModel)?.Item;
            if (parentItem == null)
              return false;
            return selected == null || !selected.Any(item => !parentItem.Equals((item.Parent as SelectionTreeViewObjectViewModel)?.Item));
          case SMx.MultiSelectionAcrossGroups:
            return true;
          default:
            return false;
        }
      }
    }

    public override void Dispose()
    {
      base.Dispose();
      if (_item is INotifyPropertyChanged notify && !string.IsNullOrEmpty(_strItemProperty))
        notify.PropertyChanged -= Item_PropertyChanged;
    }

    /// <summary>
    /// A node without a parent starts a root of its own.
    /// </summary>
    private static ITreeViewRootNode GetRoot(SelectionTreeViewVM viewmodel, TreeViewItemViewModel parent) =>
      parent != null ? parent.Root : new SelectionTreeRootNode(viewmodel);

    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (string.Equals(e.PropertyName, _strItemProperty, StringComparison.OrdinalIgnoreCase))
      {
        var value = GetItemPropertyValue();
        // A null new value keeps the old label rather than clearing it.
        if (value != null)
          DisplayValue = value.ToString();
      }
    }

    /// <summary>
    /// The property is looked up on the item's runtime type; the result is null when no property is
    /// named or none is found.
    /// </summary>
    private object GetItemPropertyValue() =>
      string.IsNullOrEmpty(_strItemProperty) ? null : _item.GetType().GetProperty(_strItemProperty)?.GetValue(_item);

    /// <summary>The root of the selection tree's nodes: the tree's selection and its top nodes.</summary>
    private class SelectionTreeRootNode : ITreeViewMultipleRootNode
    {
      internal SelectionTreeRootNode(SelectionTreeViewVM viewmodel) => ViewModel = viewmodel;

      internal SelectionTreeViewVM ViewModel { get; }

      void ITreeViewRootNode.ActivateState(string state) { }

      void ITreeViewRootNode.DeactivateState(string state) { }

      bool ITreeViewRootNode.HasSeperateFocus => true;

      public bool ExpandAncestors => true;

      TreeViewSelection IMultiSelectTreeViewModel.ItemSelection => ViewModel.ItemSelection;

      /// <summary>
      /// Each read copies the view model's current Items into a new read-only collection, or an
      /// empty one when Items is null, so a copy read earlier does not follow later changes.
      /// </summary>
      public ReadOnlyObservableCollection<TreeViewItemViewModel> Children =>
        new ReadOnlyObservableCollection<TreeViewItemViewModel>(new ObservableCollection<TreeViewItemViewModel>((ViewModel.Items ?? new ObservableCollection<SelectionTreeViewObjectViewModel>()).Cast<TreeViewItemViewModel>()));
    }
  }
}
