using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// The selected items of a tree view model. Selecting an item marks it and calls its
  /// ItemSelected; unselecting calls ItemUnSelected. A read-only selection does not change.
  /// </summary>
  public class TreeViewSelection
  {
    public ObservableCollection<TreeViewItemViewModel> SelectedItems { get; } = new ObservableCollection<TreeViewItemViewModel>();

    /// <summary>The item selected last.</summary>
    public TreeViewItemViewModel AnchorItem { get; set; }

    public bool ReadOnly { get; set; }

    public bool HasFocus { get; set; }

    /// <summary>Adds the item to the selection or takes it out.</summary>
    public void SelectItem(TreeViewItemViewModel item, bool select)
    {
      if (item == null || ReadOnly || (select && !item.IsSelectable))
        return;
      if (select)
      {
        AnchorItem = item;
        if (SelectedItems.Contains(item))
          return;
        // An item that cannot join the items selected now is selected alone.
        if (SelectedItems.Count > 0 && !item.IsCompatibleWithSelection)
        {
          while (SelectedItems.Count > 0)
          {
            TreeViewItemViewModel other = SelectedItems[SelectedItems.Count - 1];
            SelectedItems.RemoveAt(SelectedItems.Count - 1);
            other.SetSelected(false);
          }
          AnchorItem = item;
        }
        SelectedItems.Add(item);
        item.SetSelected(true);
      }
      else if (SelectedItems.Remove(item))
      {
        if (AnchorItem == item)
          AnchorItem = null;
        item.SetSelected(false);
      }
    }

    /// <summary>Scrolls the tree view to the item selected last (its ancestors' containers are made as it goes down).</summary>
    public void BringSelectedItemIntoView(System.Windows.Controls.TreeView treeView)
    {
      TreeViewItemViewModel item = AnchorItem ?? SelectedItems.LastOrDefault();
      if (treeView == null || item == null)
        return;
      var path = new Stack<TreeViewItemViewModel>();
      for (TreeViewItemViewModel node = item; node != null; node = node.Parent)
        path.Push(node);
      System.Windows.Controls.ItemsControl container = treeView;
      while (path.Count > 0 && container != null)
      {
        TreeViewItemViewModel node = path.Pop();
        if (container.ItemContainerGenerator.ContainerFromItem(node) is not System.Windows.Controls.TreeViewItem treeItem)
          continue;
        if (path.Count == 0)
          treeItem.BringIntoView();
        else
          treeItem.UpdateLayout();
        container = treeItem;
      }
    }

    /// <summary>Unselects every selected item.</summary>
    public void ClearSelection()
    {
      if (ReadOnly)
        return;
      SuspendEvents(true);
      while (SelectedItems.Count > 0)
        SelectItem(SelectedItems[SelectedItems.Count - 1], false);
      AnchorItem = null;
      SuspendEvents(false);
    }

    /// <summary>Begins (true) or ends (false) a batch of selection changes; a derived selection acts on the batch as it ends.</summary>
    public virtual void SuspendEvents(bool suspend)
    {
    }
  }

  /// <summary>
  /// A node of a tree view model. With lazy loading a node starts with a placeholder child and
  /// loads its children (LoadChildren, then LoadChildrenAsync) the first time it is expanded.
  /// Its selection goes through the tree's <see cref="TreeViewSelection"/>.
  /// </summary>
  public class TreeViewItemViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase, IDisposable
  {
    /// <summary>The placeholder child of a node whose children are not loaded yet (so that it shows as expandable).</summary>
    protected static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();
    /// <summary>The children; derived nodes change them under their own lock.</summary>
    protected ObservableCollection<TreeViewItemViewModel> _children;
    /// <summary>The expanded state; a node that loads its own children on expanding sets it directly.</summary>
    protected bool _isExpanded;
    private bool _inEditMode;
    private bool _isSelected;
    private bool _isLoaded;

    protected TreeViewItemViewModel()
    {
      Children = new ObservableCollection<TreeViewItemViewModel>();
    }

    protected TreeViewItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool lazyLoadChildren = false) : this()
    {
      Root = root;
      Parent = parent;
      if (lazyLoadChildren)
        Children.Add(DummyChild);
      else
        _isLoaded = true;
    }

    /// <summary>The tree this node belongs to; a node moved into another tree (a map's contents put in a layout's) takes that tree's root.</summary>
    public ITreeViewRootNode Root { get; set; }

    public TreeViewItemViewModel Parent { get; set; }

    /// <summary>The nearest node above this one that is of the type; null when none is.</summary>
    public T FindParent<T>() where T : class
    {
      for (TreeViewItemViewModel node = Parent; node != null; node = node.Parent)
      {
        if (node is T found)
          return found;
      }
      return null;
    }

    public virtual ObservableCollection<TreeViewItemViewModel> Children
    {
      get => _children;
      set => _children = value;
    }

    /// <summary>Gives the node the placeholder child, so that it shows as expandable until it loads.</summary>
    public void AddDummyNode()
    {
      if (!Children.Contains(DummyChild))
        Children.Add(DummyChild);
      _isLoaded = false;
    }

    /// <summary>True while the node's name is being edited in the tree.</summary>
    public bool InEditMode
    {
      get => _inEditMode;
      set => SetProperty(ref _inEditMode, value);
    }

    /// <summary>Whether the tree's selection may take the node; the node sets it.</summary>
    public bool CanSelect { get; set; } = true;

    /// <summary>False for a node that the tree's selection passes over (a heading, for one).</summary>
    public virtual bool IsSelectable => CanSelect;

    /// <summary>True when the node's children load asynchronously (expanding it goes through ExpandAsync).</summary>
    public virtual bool RequiresAsyncExpansion => false;

    /// <summary>The node above this one as the tree shows it: the last shown node under the sibling before it, else its parent; null at the top.</summary>
    public TreeViewItemViewModel Previous()
    {
      if (Parent == null)
        return null;
      int index = Parent.Children.IndexOf(this);
      if (index <= 0)
        return Parent;
      TreeViewItemViewModel node = Parent.Children[index - 1];
      while (node.IsExpanded && node.Children.Count > 0 && !node.HasDummyChild)
        node = node.Children[node.Children.Count - 1];
      return node;
    }

    /// <summary>The node below this one as the tree shows it: its first child when expanded, else the next sibling of it or of a node above it; null at the end.</summary>
    public TreeViewItemViewModel Next()
    {
      if (IsExpanded && Children.Count > 0 && !HasDummyChild)
        return Children[0];
      for (TreeViewItemViewModel node = this; node.Parent != null; node = node.Parent)
      {
        int index = node.Parent.Children.IndexOf(node);
        if (index >= 0 && index + 1 < node.Parent.Children.Count)
          return node.Parent.Children[index + 1];
      }
      return null;
    }

    /// <summary>Whether the item can be selected together with the items selected now (else it is selected alone).</summary>
    public virtual bool IsCompatibleWithSelection => true;

    /// <summary>False while a search of the tree leaves the node out.</summary>
    public virtual bool MatchesSearch { get; set; } = true;

    /// <summary>The labels that typing in the tree finds the node by; none unless the node gives them.</summary>
    public virtual string[] LabelsForKeySearch => Array.Empty<string>();

    /// <summary>Shows the node's properties; nodes that have properties override it.</summary>
    public virtual void ItemProperties() { }

    /// <summary>True until a lazily loaded node has loaded its children.</summary>
    public bool HasDummyChild => Children.Count == 1 && Children[0] == DummyChild;

    public bool IsLoaded => _isLoaded;

    /// <summary>Expanding a node loads its children the first time.</summary>
    public virtual bool IsExpanded
    {
      get => _isExpanded;
      set
      {
        if (SetProperty(ref _isExpanded, value) && value)
          _ = EnsureLoaded();
      }
    }

    /// <summary>Expands or collapses the node; expanding waits for its children to load.</summary>
    public virtual async Task ExpandAsync(bool expand)
    {
      if (expand)
        await EnsureLoaded();
      IsExpanded = expand;
    }

    /// <summary>Expands or collapses the node and the nodes beside it (its parent's other children).</summary>
    public virtual async Task ExpandThisItemAndNeighborsAsync(bool expand)
    {
      if (Parent == null)
      {
        await ExpandAsync(expand);
        return;
      }
      foreach (TreeViewItemViewModel node in Parent.Children.ToList())
      {
        if (node != DummyChild)
          await node.ExpandAsync(expand);
      }
    }

    /// <summary>Expands or collapses the node and the nodes beside it, without waiting for them to load.</summary>
    public virtual void ExpandThisItemAndNeighbors(bool expand) => _ = ExpandThisItemAndNeighborsAsync(expand);

    /// <summary>True when a node below this one (at any depth) is selected.</summary>
    public bool IsChildSelected() =>
      Children != null && Children.Any(child => child != DummyChild && (child.IsSelected || child.IsChildSelected()));

    /// <summary>Selects or unselects the node through its tree's selection.</summary>
    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        TreeViewSelection selection = Root?.ItemSelection;
        if (selection != null)
          selection.SelectItem(this, value);
        else
          SetSelected(value);
      }
    }

    internal void SetSelected(bool selected)
    {
      if (!SetProperty(ref _isSelected, selected, nameof(IsSelected)))
        return;
      if (selected)
      {
        ItemSelected();
        Parent?.ChildSelected();
      }
      else
        ItemUnSelected();
    }

    /// <summary>Loads the children of a lazily loaded node, once.</summary>
    public virtual async Task EnsureLoaded()
    {
      if (_isLoaded)
        return;
      _isLoaded = true;
      if (HasDummyChild)
        Children.Remove(DummyChild);
      LoadChildren();
      await LoadChildrenAsync();
    }

    protected virtual void LoadChildren() { }

    protected virtual Task LoadChildrenAsync() => Task.CompletedTask;

    protected virtual void ItemSelected() { }

    /// <summary>Called on each node above one that is selected.</summary>
    public virtual void ChildSelected() => Parent?.ChildSelected();

    protected virtual void ItemUnSelected() { }

    /// <summary>True once the node has been disposed.</summary>
    protected bool _disposed;

    /// <summary>Whether the node may be renamed; false unless the node sets it.</summary>
    protected bool _canRename;

    /// <summary>True when the user may rename the node.</summary>
    public virtual bool CanRename => _canRename;

    /// <summary>The id that UI automation finds the node's row by.</summary>
    public string AutomationId { get; set; }

    /// <summary>
    /// The items whose selection goes with this node's: for Descendants, the loaded descendants
    /// that are selected; a plain node selects and unselects only itself.
    /// </summary>
    public virtual ICollection<TreeViewItemViewModel> QueryDependentSelection(SelectionIntent intent = SelectionIntent.Select)
    {
      var result = new List<TreeViewItemViewModel>();
      if (intent == SelectionIntent.Descendants)
        AddSelectedDescendants(this, result);
      return result;
    }

    private static void AddSelectedDescendants(TreeViewItemViewModel node, List<TreeViewItemViewModel> result)
    {
      foreach (TreeViewItemViewModel child in node.Children)
      {
        if (child == DummyChild)
          continue;
        if (child.IsSelected)
          result.Add(child);
        AddSelectedDescendants(child, result);
      }
    }

    /// <summary>Disposes the node's loaded children.</summary>
    protected void DisposeChildren()
    {
      foreach (TreeViewItemViewModel child in Children.ToList())
      {
        if (child != DummyChild)
          child.Dispose();
      }
    }

    /// <summary>Disposes the node's loaded children and takes them all out.</summary>
    public virtual void DisposeAndClearChildren()
    {
      DisposeChildren();
      Children.Clear();
    }

    public virtual void Dispose()
    {
      if (_disposed)
        return;
      DisposeChildren();
      _disposed = true;
    }
  }
}
