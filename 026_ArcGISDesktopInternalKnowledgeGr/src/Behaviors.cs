using Microsoft.Xaml.Behaviors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Catalog;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Keeps a bindable SelectedItem in step with the TreeView selection in both directions; items
  /// must implement ISupportSelection for a bound value to reach the tree.
  /// </summary>
  internal class TreeViewSelectedItemBehavior : Behavior<TreeView>
  {
    #region public properties
    /// <summary>
    /// Indicates if the selected item should be scrolled into view (brought into view). Default = false
    /// </summary>
    public bool ScrollSelectedItemIntoView { get; set; }
    #endregion

    /// <summary>
    /// Registered with a null default, so the first non-null value assigned always raises
    /// OnSelectedItemChanged.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewSelectedItemBehavior), new UIPropertyMetadata(null, OnSelectedItemChanged));

    public object SelectedItem
    {
      get { return (object)GetValue(SelectedItemProperty); }
      set { SetValue(SelectedItemProperty, value); }
    }

    private static void OnSelectedItemChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      TreeViewSelectedItemBehavior item = dp as TreeViewSelectedItemBehavior;

      if (item != null)
      {
        ISupportSelection selectedItem = e.NewValue as ISupportSelection;

        // Skipping items that are already selected stops the loop where the tree's own
        // SelectedItemChanged writes SelectedItem and the callback selects the same item again.
        if ((selectedItem != null) && (!selectedItem.IsSelected))
        {
          selectedItem.IsSelected = true;
          if (item.ScrollSelectedItemIntoView)
          {
            // The lookup only walks expanded branches, so an item under a collapsed parent yields
            // null and is not scrolled to.
            var treeViewItem = item.GetTreeViewItem(item.AssociatedObject, selectedItem);
            if (treeViewItem != null)
            {
              treeViewItem.BringIntoView();
            }
          }
        }
        else if (e.NewValue == null)
        {
          // Null clears the item the TreeView still reports as selected, since the old bound value
          // may not be an ISupportSelection.
          ISupportSelection oldSelectedItem = item.AssociatedObject.SelectedItem as ISupportSelection;
          if (oldSelectedItem != null)
            oldSelectedItem.IsSelected = false;
        }
      }
    }
    protected override void OnAttached()
    {
      base.OnAttached();

      this.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
    }

    protected override void OnDetaching()
    {
      // The base call runs first, so AssociatedObject is checked before unsubscribing.
      base.OnDetaching();

      if (AssociatedObject != null)
      {
        this.AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
      }

    }

    private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> args)
    {
      // Mirrors every view selection back to the property, which re-enters OnSelectedItemChanged
      // with an item the tree has already selected.
      SelectedItem = args.NewValue;
    }
    /// <summary>
    /// Retrieve the selected TreeViewItem
    /// </summary>
    private TreeViewItem GetTreeViewItem(ItemsControl container, object targetViewModel)
    {
      TreeViewItem treeViewItem = null;
      if (container != null)
      {
        // At the root, only top-level items whose view model reports IsExpanded are searched, so a
        // target that is itself a collapsed top-level item is never matched.
        TreeView asTreeView = container as TreeView;
        if (asTreeView != null)
        {
          //iterate through each TreeViewItem and the children contained within that match the view model
          foreach (var item in asTreeView.Items)
          {
            var viewModelItem = item as ISupportExpansion;
            if (viewModelItem != null && viewModelItem.IsExpanded)
            {
              // ContainerFromItem returns null for items whose containers have not been generated
              // yet; such branches are skipped.
              var treeViewContainer = asTreeView.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
              if (treeViewContainer != null)
              {
                treeViewItem = GetTreeViewItem(treeViewContainer, targetViewModel);
                if (treeViewItem != null)
                {
                  break;
                }
              }
            }
          }
        }
        else if (container.DataContext == targetViewModel)
          treeViewItem = container as TreeViewItem;
        else
        {
          //if container is not the specified treeviewItem, expand and continue to iterate to find if one of the children match
          var viewModelContainer = container.DataContext as ISupportExpansion;
          if ((viewModelContainer != null) && viewModelContainer.IsExpanded)
          {
            // Templates are applied by hand so that the ItemsPresenter of an expanded but not yet
            // rendered node exists before its children are read.
            container.ApplyTemplate();
            ItemsPresenter itemsPresenter = container.Template.FindName("ItemsHost", container) as ItemsPresenter;
            if (itemsPresenter != null)
            {
              itemsPresenter.ApplyTemplate();
            }
            else
            {
              itemsPresenter = container.FindVisualChild<ItemsPresenter>();
              if (itemsPresenter == null)
              {
                // A layout pass is forced only when neither the named part nor a visual search
                // finds the presenter.
                container.UpdateLayout();

                itemsPresenter = container.FindVisualChild<ItemsPresenter>();
              }
            }

            // Assumes the presenter's first visual child is the items panel; a null presenter at
            // this point throws.
            Panel itemsPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);

            // Ensure that the generator for this panel has been created.
            var children = itemsPanel.Children;

            VirtualizingStackPanel virtualizingPanel = itemsPanel as VirtualizingStackPanel;

            for (int i = 0, count = container.Items.Count; i < count; i++)
            {
              TreeViewItem subContainer;
              if (virtualizingPanel != null)
              {
                // On a virtualizing panel each index is realized before its container is asked
                // for, otherwise off-screen children have no container.
                virtualizingPanel.BringIndexIntoViewPublic(i);

                subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
              }
              else
              {
                // Without virtualization all containers already exist, so the cast result is used
                // directly.
                subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);

                //bring the item into view to maintain virtualization
                subContainer.BringIntoView();
              }

              if (subContainer != null)
              {
                var resultItem = GetTreeViewItem(subContainer, targetViewModel);
                if (resultItem != null)
                {
                  treeViewItem = resultItem;
                  break;
                }
              }
            }
          }
        }
      }
      return treeViewItem;
    }
  }

  #region TreeViewContextMenuSelectBehavior

  /// <summary>
  /// Enables a TreeView to select an item using the right mouse click
  /// </summary>
  internal class TreeViewContextMenuSelectBehavior : Behavior<TreeView>
  {

    protected override void OnAttached()
    {
      base.OnAttached();

      this.AssociatedObject.ContextMenuOpening += TreeView_OnContextMenuOpening;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();

      if (AssociatedObject != null)
      {
        this.AssociatedObject.ContextMenuOpening -= TreeView_OnContextMenuOpening;
      }
    }

    /// <summary>
    /// If true, select the treeviewitem that was right clicked. Default = true
    /// </summary>
    public bool SetSelected { get; set; } = true;
    /// <summary>
    /// If true, set the focus to the treeviewitem that was right clicked. Default = false
    /// </summary>
    public bool SetFocus { get; set; }

    private void TreeView_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      // The click target is usually a text or border inside the item, so the containing
      // TreeViewItem is found by walking up the visual tree.
      var treeViewItem = (e.OriginalSource as DependencyObject)?.FindVisualParent<TreeViewItem>();
      if (treeViewItem != null)
      {
        // Selecting here makes the context menu act on the clicked item rather than the previous
        // selection.
        if (SetSelected)
          treeViewItem.IsSelected = true;
        if (SetFocus)
          treeViewItem.Focus();
      }
    }
  }
  #endregion

  #region TreeViewMultiSelectionBehavior
  /// <summary>
  /// Adds Ctrl/Shift multi-selection to a TreeView, which natively allows only one selected item,
  /// by keeping the SelectedItems collection and each item's IsSelected in step.
  /// </summary>
  public class TreeViewMultiSelectionBehavior : Behavior<TreeView>
  {
    #region Dependency Properties

    /// <summary>
    /// While true, a view selection is added to the existing ones as if Ctrl were held, and the
    /// clicked item is not itself recorded.
    /// </summary>
    public static DependencyProperty IsInitializingProperty = DependencyProperty.RegisterAttached(
      "IsInitializing", typeof(bool), typeof(TreeViewMultiSelectionBehavior),
      new FrameworkPropertyMetadata(false));

    public bool IsInitializing
    {
      get
      {
        return (bool)GetValue(IsInitializingProperty);
      }
      set
      {
        SetValue(IsInitializingProperty, value);
      }
    }

    /// <summary>
    /// Predicate to allow for handling selection of multiple items from the TreeView
    /// </summary>
    ///<remarks>Predicate's parameter type is SelectionPredicatePayload::CurrentSelection: the list of currently selected item in the TreeView </remarks>
    public static DependencyProperty CanMultiSelectProperty = DependencyProperty.RegisterAttached(
      "CanMultiSelect", typeof(Predicate<SelectionPredicatePayload>), typeof(TreeViewMultiSelectionBehavior),
      new FrameworkPropertyMetadata(null));
    /// <summary>
    /// Null allows every combination; otherwise the predicate is asked both for the new item and
    /// for each item already selected.
    /// </summary>
    public Predicate<SelectionPredicatePayload> CanMultiSelect
    {
      get
      {
        return (Predicate<SelectionPredicatePayload>)GetValue(CanMultiSelectProperty);
      }
      set
      {
        SetValue(CanMultiSelectProperty, value);
      }
    }

    /// <summary>
    /// The set of currently selected items, Tree items that are selected must implement the <see cref="ISupportSelection"/> interface
    /// </summary>
    public static DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
      "SelectedItems", typeof(ObservableCollection<ISupportSelection>), typeof(TreeViewMultiSelectionBehavior),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                    OnSelectedItemsPropertyChanged));
    /// <summary>
    /// Binds two-way by default; the collection is replaced, never edited in place, so every change
    /// goes through OnSelectedItemsPropertyChanged.
    /// </summary>
    public ObservableCollection<ISupportSelection> SelectedItems
    {
      get
      {
        return (ObservableCollection<ISupportSelection>)GetValue(SelectedItemsProperty);
      }
      set
      {
        SetValue(SelectedItemsProperty, value);
      }
    }

    // Used to control the SelectionChanged event of the TreeView
    private static readonly PropertyInfo IsSelectionChangeActiveProperty =
      typeof(TreeView).GetProperty("IsSelectionChangeActive", 
                                    BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// Predicate that returns the scope of items that multiple selections could be inside of.
    /// </summary>
    public static DependencyProperty SelectableItemsProperty = DependencyProperty.RegisterAttached(
      "SelectableItems", typeof(Func<SelectionPredicatePayload, List<ISupportSelection>>), typeof(TreeViewMultiSelectionBehavior),
      new FrameworkPropertyMetadata(null));

    /// <summary>
    /// The predicate used to determine the scope in which multi selections can be performed
    /// </summary>
    public Func<SelectionPredicatePayload, List<ISupportSelection>> SelectableItems
    {
      get
      {
        return (Func<SelectionPredicatePayload, List<ISupportSelection>>)GetValue(SelectableItemsProperty);
      }
      set
      {
        SetValue(SelectableItemsProperty, value);
      }
    }
    #endregion

    protected override void OnAttached()
    {
      base.OnAttached();

      AssociatedObject.SelectedItemChanged += AssociatedObject_SelectedItemChanged;
      AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();

      AssociatedObject.SelectedItemChanged -= AssociatedObject_SelectedItemChanged;
      AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
    }

    /// <summary>
    /// Re-entry guards: a view-driven change must not be re-applied as a view model change, and the
    /// other way round.
    /// </summary>
    private bool _isProcessingViewSelection;
    private bool _isProcessingViewModelSelection;

    /// <summary>
    /// Anchor for Shift-click ranges; cleared whenever SelectedItems is replaced from outside.
    /// </summary>
    private ISupportSelection _lastSelection;
    private void AssociatedObject_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      //internally handled
      if (IsSelectionChangeActiveProperty == null)
        return;

      if (_isProcessingViewModelSelection) return;

      var selectedItem = AssociatedObject.SelectedItem;

      // Selecting a non-ISupportSelection item leaves SelectedItems unchanged.
      if (selectedItem is not ISupportSelection newSelection) return;

      _isProcessingViewSelection = true;

      // Works on a copy so the bound collection is only swapped once, at the end.
      var alreadySelectedItems = new List<ISupportSelection>(SelectedItems);

      var isControlDown = KeyboardHelpers.IsControlDown();
      var isShiftDown = KeyboardHelpers.IsShiftDown();

      // With no predicate set the new item counts as multi-selectable.
      bool newSelectionCanMultiSelect = CanMultiSelect?.Invoke(new SelectionPredicatePayload()
                                                                 {
                                                                   CurrentSelection = alreadySelectedItems.OfType<object>().ToList(), 
                                                                   NewSelection = newSelection
                                                                 }) ?? true;

      // Multi-select applies only when Ctrl or Shift is held or while initializing, and the new
      // item permits it; any other click becomes a single selection.
      if ((isControlDown || isShiftDown || IsInitializing) && newSelectionCanMultiSelect)
      {
        // need this to allow multi-selection, otherwise the new selection in the ui is forced to be a single selection
        var treeViewBindingValue = IsSelectionChangeActiveProperty.GetValue(AssociatedObject);

        // set the internal property to prevent the treeView from overriding the view model selections
        IsSelectionChangeActiveProperty.SetValue(AssociatedObject, true);

        // This changes the View's selected property of the underlying selected items, this change fires the selectionChanged event
        // check if all the selected items can multi-select with the new item
        if ((CanMultiSelect == null) || alreadySelectedItems.All(item => CanMultiSelect(new SelectionPredicatePayload()
                                                                     {
                                                                       CurrentSelection = alreadySelectedItems.OfType<object>().ToList(), 
                                                                       NewSelection = item})))
        {
          //if all are allowed to multi-select, select them all
          alreadySelectedItems.ForEach(item =>
          {
            // Re-selecting the earlier items while IsSelectionChangeActive is true stops the
            // TreeView from clearing them in favour of the new one.
            if (item != null)
              item.IsSelected = true;
          });

          //if shiftdown, select everything in betweeen both sideso treeview objects
          // only enable shift multi-select when SelectableItems is setup with where to search for possibly selectable items
          if (isShiftDown && SelectableItems != null)
            CheckAdditionalSelection(alreadySelectedItems, newSelection);
        }
        else
        {
          // If any existing item refuses to share the selection, the list is emptied so only the
          // new item remains.
          alreadySelectedItems.ForEach(item =>
          {
            if (item != null)
              item.IsSelected = (item == newSelection);
          });
          alreadySelectedItems.Clear();
        }

        // undo the temporary change to the internal property
        IsSelectionChangeActiveProperty.SetValue(AssociatedObject, treeViewBindingValue);
      }
      else
      {
        // This changes the View's selected property of the underlying selected items, this change fires the selectionChanged event 
        alreadySelectedItems.ForEach(item =>
        {
          if (item != null)
          {
            // Deselects every earlier item except the clicked one, which stays selected.
            item.IsSelected = (item == newSelection);
            //expand items on selection, optionally
            if (item.IsSelected)
            {
              var viewModelContainer = item as ISupportExpansion;
              if (viewModelContainer != null)
              {
                if (ExpandOnSelection)
                  viewModelContainer.IsExpanded = (true);
              }
            }
          }
        });
        // we will be adding back the clicked items
        alreadySelectedItems.Clear();
      }

      //if we are initializing, do not modify the view selected state
      if (!IsInitializing)
      {
        //add the last clicked item
        if (!alreadySelectedItems.Contains(newSelection))
        {
          alreadySelectedItems.Add(newSelection);
          // Only a newly added item becomes the Shift anchor.
          _lastSelection = newSelection;
        }
        else if (!newSelectionCanMultiSelect)
        {
          //remove the last clicked item, not all of the internally selected item
          newSelection.IsSelected = false;
          alreadySelectedItems.Remove(newSelection);
        }
      }

      //reevaluate subselection
      foreach (var subItem in alreadySelectedItems)
      {
        if (subItem is ISupportSubSelection)
        {
          ((ISupportSubSelection)subItem).EvaluateSubSelection(true, true);
        }
      }

      //replace the selected items collection with our new selection
      SelectedItems = new ObservableCollection<ISupportSelection>(alreadySelectedItems);

      if (SelectedItems.Count == 1)
      {
        if (ScrollSelectedItemIntoView)
        {
          // Scrolling walks and realizes containers; failures are traced rather than allowed to
          // break selection.
          try
          {
            //bring it into view
            TreeViewItem treeViewItemSlctd = GetTreeViewItem(AssociatedObject, (ISupportSelection)SelectedItems[0]);
            treeViewItemSlctd?.BringIntoView();
          }
          catch (Exception ex)
          {
            Trace.WriteLine("Treeview Behavior caused an exception: " + ex.Message);
          }
        }
      }

      // Not reset in a finally block, so an exception earlier in this method leaves the guard set
      // and later view model changes ignored.
      _isProcessingViewSelection = false;
    }

    private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // This is here to enable messing with the selection on deselect
      if (IsSelectionChangeActiveProperty == null || _isProcessingViewModelSelection) return;


      //are we clicking on a selected item
      var treeViewItem = (e.OriginalSource as DependencyObject)?.FindVisualParent<TreeViewItem>();
      if (treeViewItem == null) 
        return;

      if (treeViewItem.DataContext is not ISupportSelection viewModelItem)
        return;

      // Only a Ctrl-click on an already selected item is treated as deselection; other clicks go
      // to normal selection.
      if (!viewModelItem.IsSelected || !KeyboardHelpers.IsControlDown()) 
        return;

      //if it is control click, deselect the item
      var alreadySelectedItems = new List<ISupportSelection>(SelectedItems);
      alreadySelectedItems.Remove(viewModelItem);

      //replace the selected items collection without the deselected item
      SelectedItems = new ObservableCollection<ISupportSelection>(alreadySelectedItems);
      // Handled stops the TreeView from re-selecting the item just removed.
      e.Handled = true;
    }

    /// <summary>
    /// Sets the view model selected state given the <see cref="SelectedItems"/> collection
    /// </summary>
    private void ApplyViewModelSelection()
    {
      // prevents internal selection from manipulating the selection
      if (IsSelectionChangeActiveProperty == null) return;

      //affect the viewmodel/view selected state
      List<ISupportSelection> alreadySelectedItems = new List<ISupportSelection>(SelectedItems);

      // need this to allow multi-selection, otherwise the new selection in the ui is forced to be a single selection
      var treeViewBindingValue = IsSelectionChangeActiveProperty.GetValue(AssociatedObject);

      // set the internal property to prevent the treeView from overriding the view model selections
      IsSelectionChangeActiveProperty.SetValue(AssociatedObject, true);

      // Done while IsSelectionChangeActive is true so each IsSelected change adds to the tree
      // selection instead of replacing it.
      alreadySelectedItems.ForEach(item =>
      {
        if (item != null)
          item.IsSelected = true;
      });

      // undo the temporary change to the internal property
      IsSelectionChangeActiveProperty.SetValue(AssociatedObject, treeViewBindingValue);

      //reevaluate subselection
      foreach (var subItem in alreadySelectedItems)
      {
        if (subItem is ISupportSubSelection)
        {
          ((ISupportSubSelection)subItem).EvaluateSubSelection(false, true);
        }
      }

      //replace the selected items collection with our new selection
      SelectedItems = new ObservableCollection<ISupportSelection>(alreadySelectedItems);

      if (SelectedItems.Count == 1)
      {
        if (ScrollSelectedItemIntoView)
        {
          //bring it into view
          TreeViewItem treeViewItemSlctd = GetTreeViewItem(AssociatedObject, (ISupportSelection)SelectedItems[0]);
          treeViewItemSlctd?.BringIntoView();
        }
      }

      if (SelectedItems.Any())
      {
        // The last item of the bound collection becomes the Shift anchor, as the clicked-item
        // anchor was cleared.
        _lastSelection = SelectedItems.Last();
      }
    }

    /// <summary>
    /// Selects the items between the last selected item and the current item
    /// </summary>
    private void CheckAdditionalSelection(List<ISupportSelection> alreadySelectedItems, ISupportSelection currentItem)
    {
      // With no anchor, a Shift-click adds only the clicked item.
      if (_lastSelection != null)
      {
        var withinScope = SelectableItems?.Invoke(new SelectionPredicatePayload()
                            {
                              CurrentSelection = alreadySelectedItems.OfType<object>().ToList(),
                              NewSelection = currentItem
                            }) ?? new List<ISupportSelection>();

        if (withinScope.Any())
        {
          //create a list of all items between the last selected item and the current item
          var currentItemIndex = withinScope.IndexOf(currentItem);
          // IndexOf gives -1 for an item outside the scope list; the range is then computed from
          // that value.
          var lastSelectedItemIndex = withinScope.IndexOf(_lastSelection);
          if (currentItemIndex != lastSelectedItemIndex)
          {
            List<ISupportSelection> itemsToSelect;
            if (currentItemIndex < lastSelectedItemIndex)
            {
              // The range includes the lower index but excludes the upper one, e.g. anchor 2 and
              // click 5 select items 2, 3 and 4; the clicked item itself is added afterwards.
              itemsToSelect = withinScope.Skip(currentItemIndex).Take(lastSelectedItemIndex - currentItemIndex).ToList();
            }
            else
            {
              itemsToSelect = withinScope.Skip(lastSelectedItemIndex).Take(currentItemIndex - lastSelectedItemIndex).ToList();
            }

            foreach (var item in itemsToSelect)
            {
              if (!alreadySelectedItems.Contains(item))
              {
                item.IsSelected = true;
                alreadySelectedItems.Add(item);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Retrieve the selected TreeViewItem
    /// </summary>
    private TreeViewItem GetTreeViewItem(ItemsControl container, object targetViewModel)
    {
      TreeViewItem treeViewItem = null;
      if (container != null)
      {
        TreeView asTreeView = container as TreeView;
        if (asTreeView != null)
        {
          //iterate through each TreeViewItem and the children contained within that match the view model
          foreach (var item in asTreeView.Items)
          {
            var viewModelItem = item as ISupportExpansion;
            if (viewModelItem != null && viewModelItem.IsExpanded)
            {
              var treeViewContainer = asTreeView.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
              if (treeViewContainer != null)
              {
                treeViewItem = GetTreeViewItem(treeViewContainer, targetViewModel);
                if (treeViewItem != null)
                {
                  break;
                }
              }
            }
          }
        }
        else if (container.DataContext == targetViewModel)
          treeViewItem = container as TreeViewItem;
        else
        {
          //if container is not the specified treeviewItem, expand and continue to iterate to find if one of the children match
          var viewModelContainer = container.DataContext as ISupportExpansion;
          if ((viewModelContainer != null) && viewModelContainer.IsExpanded)
          {
            container.ApplyTemplate();
            ItemsPresenter itemsPresenter = container.Template.FindName("ItemsHost", container) as ItemsPresenter;
            if (itemsPresenter != null)
            {
              itemsPresenter.ApplyTemplate();
            }
            else
            {
              itemsPresenter = container.FindVisualChild<ItemsPresenter>();
              if (itemsPresenter == null)
              {
                container.UpdateLayout();

                itemsPresenter = container.FindVisualChild<ItemsPresenter>();
              }
            }

            Panel itemsPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);

            // Ensure that the generator for this panel has been created.
            var children = itemsPanel.Children;

            VirtualizingStackPanel virtualizingPanel = itemsPanel as VirtualizingStackPanel;

            for (int i = 0, count = container.Items.Count; i < count; i++)
            {
              TreeViewItem subContainer;
              if (virtualizingPanel != null)
              {
                virtualizingPanel.BringIndexIntoViewPublic(i);

                subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);
              }
              else
              {
                subContainer = (TreeViewItem)container.ItemContainerGenerator.ContainerFromIndex(i);

                //bring the item into view to maintain virtualization
                subContainer.BringIntoView();
              }

              if (subContainer != null)
              {
                var resultItem = GetTreeViewItem(subContainer, targetViewModel);
                if (resultItem != null)
                {
                  treeViewItem = resultItem;
                  break;
                }
              }
            }
          }
        }
      }
      return treeViewItem;
    }

    /// <summary>
    /// Responsible for connecting the view model selection to the view selection
    /// </summary>
    /// <param name="dp"></param>
    /// <param name="e"></param>
    private static void OnSelectedItemsPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      TreeViewMultiSelectionBehavior behavior = dp as TreeViewMultiSelectionBehavior;
      // Ignores changes caused by this behaviour's own updates, breaking the loop between view and
      // view model.
      if (behavior is null || behavior._isProcessingViewSelection || behavior._isProcessingViewModelSelection)
        return;

      behavior._isProcessingViewModelSelection = true;

      try
      {
        //clear the selection of the items in the previous collection
        var oldCollection = e.OldValue as ObservableCollection<ISupportSelection>;
        if (oldCollection is not null)
        {
          foreach (var item in oldCollection)
          {
            if (item is null)
              continue;

            // Every item of the previous collection is deselected before the new one is applied,
            // so items kept in both are deselected and then selected again.
            item.IsSelected = false;

            if (item is ISupportSubSelection)
            {
              ((ISupportSubSelection)item).EvaluateSubSelection(true, true);
            }
          }
        }

        // An outside change drops the Shift anchor; ApplyViewModelSelection sets a new one from
        // the collection.
        behavior._lastSelection = null;
        behavior.ApplyViewModelSelection();
      }
      catch (Exception ex)
      {
        // Exceptions are traced, not rethrown, so a bad binding does not break the view.
        System.Diagnostics.Trace.WriteLine("Processing selected items exception - " + ex.Message);
      }
      finally
      {
        behavior._isProcessingViewModelSelection = false;
      }
    }

    #region public properties
    /// <summary>
    /// Indicates if the selected item should be scrolled into view (brought into view). Default = false
    /// </summary>
    public bool ScrollSelectedItemIntoView { get; set; }

    /// <summary>
    /// Determines if a parent Tree item should expand on selection
    /// </summary>
    public bool ExpandOnSelection { get; set; }

    #endregion
  }

  /// <summary>
  /// Argument passed to the CanMultiSelect and SelectableItems callbacks; CurrentSelection is a
  /// fresh copy each call.
  /// </summary>
  public class SelectionPredicatePayload
  {
    /// <summary>
    /// The list of currenlty selected items
    /// </summary>
    public List<object> CurrentSelection { get; set; }
    /// <summary>
    /// The item that is being added to, or removed from, selection
    /// </summary>
    public object NewSelection { get; set; }
  }
  #endregion

  /// <summary>
  /// Used to enable the in-place editor for a Tree view item that is in edit mode. 
  /// TreeView items that are editable must implement the <see cref="ISupportEditing"/> interface, and return true
  /// for the <see cref="ISupportEditing.CanEdit"/> property
  /// Only allows editable items to be individually selected
  /// </summary>
  internal class TreeViewEditModeBehavior : Behavior<TreeView>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      // The flags are read only here and in OnDetaching, so changing them after attach would leave
      // handlers unbalanced.
      if (this._useKeys)
        this.AssociatedObject.PreviewKeyDown += HandlePreviewKeyDown;
      if (this._useMouse)
        this.AssociatedObject.PreviewMouseDoubleClick += HandleMouseDoubleClick;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();

      if (AssociatedObject != null)
      {
        if (this._useKeys)
          this.AssociatedObject.PreviewKeyDown -= HandlePreviewKeyDown;
        if (this._useMouse)
          this.AssociatedObject.PreviewMouseDoubleClick -= HandleMouseDoubleClick;
      }
    }

    public static DependencyProperty EditableItemsProperty = DependencyProperty.RegisterAttached(
      "EditableItems", typeof(IList), typeof(TreeViewEditModeBehavior),
      new FrameworkPropertyMetadata(null));
    public IList EditableItems
    {
      get
      {
        return (IList)GetValue(EditableItemsProperty);
      }
      set
      {
        SetValue(EditableItemsProperty, value);
      }
    }

    private bool _useKeys = true;
    private bool _useMouse = true;

    private void HandlePreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != System.Windows.Input.Key.F2) return;

      var editableItems = this.EditableItems;
      // Editing starts only when exactly one item is editable; zero or several items do nothing.
      if (editableItems == null || editableItems.Count != 1) return;

      var selectedItem = this.EditableItems[0] as ISupportEditing;

      //if only one item is selected, can the item be edited?
      if (selectedItem != null && selectedItem.CanEdit)
      {
        selectedItem.IsEditing = true;
        // Handled stops F2 from reaching other handlers once editing has begun.
        e.Handled = true;
      }
    }

    private void HandleMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Fires on any double-click in the tree, not only on the item, and edits the single entry of
      // EditableItems.
      var editableItems = this.EditableItems;
      if (editableItems == null || editableItems.Count != 1) return;

      var selectedItem = this.EditableItems[0] as ISupportEditing;

      //if only one item is selected, can the item be edited?
      if (selectedItem != null && selectedItem.CanEdit)
      {
        selectedItem.IsEditing = true;
        e.Handled = true;
      }
    }

  }
}
