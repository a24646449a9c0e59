/*
 * Handles the code-behind of the knowledge graph table of contents. It caches the last selection
 * sent to the view model in _oldSelection and skips selection events that carry the same items.
 * Changed selections go to TOCControlViewModel.DoSelection and UpdateTOCStates. The view model can
 * raise ClearCachedSelectionInCodeBehindEvent to drop that cache, except while the control itself
 * is inside DoSelection. The control also maps list box clicks to view types, sets the delete
 * state before the context menu opens, and commits inline renames when the name editor loses
 * focus.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TreeView = System.Windows.Controls.TreeView;

// ReSharper disable CheckNamespace
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for TOCControl.xaml
  /// </summary>
  public partial class TOCControl
  {
    #region IssueList
    /// <summary>
    /// Nesting counter read through Interlocked; any value above zero means clearing is suspended.
    /// </summary>
    long _suspendClearCachedSelectionChanges = 0;
    private IList<KnowledgeGraphTreeBaseViewModel> _oldSelection = new List<KnowledgeGraphTreeBaseViewModel>();

    #endregion

    #region Toc Events
    public TOCControl()
    {
      this.InitializeComponent();
    }

    private void TreeView_SelectedItemsChanged(object sender, RoutedEventArgs e)
    {
      var selectionChanged = e as System.Windows.Controls.SelectionChangedEventArgs;
      if (selectionChanged != null)
      {
        // Events that add and remove nothing are ignored.
        if (selectionChanged.AddedItems.Count == 0 && selectionChanged.RemovedItems.Count == 0)
          return;
        var vm = this.DataContext as TOCControlViewModel;
        IList<KnowledgeGraphTreeBaseViewModel> newSelection = vm.ItemSelection.SelectedItems.OfType<KnowledgeGraphTreeBaseViewModel>().ToArray<KnowledgeGraphTreeBaseViewModel>();
        // SequenceEqual compares order as well, so the same items in a different order count as a
        // change.
        if (this._oldSelection != null && this._oldSelection.SequenceEqual(newSelection))
          return;
        this._oldSelection = newSelection;
        // Suspending around DoSelection keeps a clear request raised during it from wiping the
        // selection just cached.
        this.SuspendClearCachedSelectionChanges = true;
        vm.DoSelection(true);
        this.SuspendClearCachedSelectionChanges = false;

        // report state changes to base/parent items
        vm.UpdateTOCStates();
      }
    }

    /// <summary>
    /// Seeds the cache when the indicator loads, so a following event with the same selection is
    /// skipped.
    /// </summary>
    private void SubPanelIndicator_Loaded(object sender, RoutedEventArgs e)
    {
      var vm = this.DataContext as TOCControlViewModel;
      if (vm == null)
        return;
      var newSelection = vm.ItemSelection.SelectedItems.OfType<KnowledgeGraphTreeBaseViewModel>().ToArray<KnowledgeGraphTreeBaseViewModel>();
      this._oldSelection = newSelection;
    }

    private void ListBoxItem_MouseDown(object sender, MouseButtonEventArgs e)
    {
      var vm = this.DataContext as TOCControlViewModel;
      var listBoxitem = sender as ListBoxItem;
      if (listBoxitem != null)
      {
        // Matched on the ListBoxItem's Name; any other name leaves the view type unchanged.
        switch (listBoxitem.Name)
        {
          case "ByType":
            vm.SelectedTocViewType = KnowledgeGraphTOCType.ByType;
            break;
          case "DataModel":
            vm.SelectedTocViewType = KnowledgeGraphTOCType.DataModel;
            break;
          case "Provenance":
            vm.SelectedTocViewType = KnowledgeGraphTOCType.Provenance;
            break;
        }
      }
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      TOCControlViewModel oldViewModel = e.OldValue as TOCControlViewModel;
      if (oldViewModel != null)
        oldViewModel.ClearCachedSelectionInCodeBehindEvent -= this.ClearCachedSelection;

      TOCControlViewModel newViewModel = e.NewValue as TOCControlViewModel;
      if (newViewModel != null)
        newViewModel.ClearCachedSelectionInCodeBehindEvent += this.ClearCachedSelection;
    }

    #endregion

    #region Toc Methods
    /// <summary>
    /// Suspends cached selection changes that can occur if a related selection has changed outside the TOC
    /// ie Main Graph Viewer, Time Viewer, other KG tool
    /// </summary>
    private bool SuspendClearCachedSelectionChanges
    {
      // Example: setting true twice makes the counter 2, and one false leaves it at 1, so clearing
      // stays suspended.
      get { return Interlocked.Read(ref this._suspendClearCachedSelectionChanges) > 0; }
      set
      {
        if (value)
          Interlocked.Increment(ref this._suspendClearCachedSelectionChanges);
        else
          Interlocked.Decrement(ref this._suspendClearCachedSelectionChanges);
      }
    }

    private void ClearCachedSelection(object sender, EventArgs e)
    {
      if (this.SuspendClearCachedSelectionChanges)
        // block changes triggered by the TOC
        return;


      // An empty list never equals a non-empty selection, so the next selection event is always
      // passed on.
      this._oldSelection = new List<KnowledgeGraphTreeBaseViewModel>();
    }
    #endregion

    private void kgTocTree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      // Decided from the cached selection; an empty selection leaves deletion enabled.
      bool canDeleteEntityType = true;
      foreach (var item in this._oldSelection)
      {
        if (!item.CanDelete)
        {
          canDeleteEntityType = false;
          break;
        }
      }
      if (sender is TreeView treeView && treeView.DataContext is TOCControlViewModel vm)
      {
        // The menu is refreshed only when the sender is a TreeView bound to a TOCControlViewModel.
        vm.UpdateContextMenu();
      }

      if (!canDeleteEntityType)
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanDeleteEntityTypeState);
      else
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanDeleteEntityTypeState);
    }

    private void InvestigationNameEditor_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var newValue = Convert.ToBoolean(e.NewValue);
      // When the editor becomes visible, it takes focus and selects all its text so typing
      // replaces the old name.
      if (sender is TextBox textbox && newValue)
      {
        textbox.Focus();
        textbox.SelectAll();
      }
    }

    private void InvestigationNameEditor_LostFocus(object sender, RoutedEventArgs e)
    {
      if (sender is not TextBox textbox)
        return;
      if (textbox.DataContext is ITocRenameHelper vm)
      {
        // Edit mode is cleared before the rename runs, so a later focus loss does not commit
        // again.
        if (vm.IsEditingName)
        {
          vm.IsEditingName = false;
          vm.RenameCommand.Execute(null);
        }
      }
    }
  }
}
