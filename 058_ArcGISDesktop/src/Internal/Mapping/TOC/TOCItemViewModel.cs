using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// A node of a map's contents tree: it knows the contents control it is shown in, the model it
  /// stands for, its context menu and its expander, and takes part in the control's search and
  /// filter.
  /// </summary>
  public abstract class TOCItemViewModel : ConnectedTreeViewItemViewModel
  {
    protected Visibility _expanderVisibility = Visibility.Visible;

    /// <summary>The id of the node's context menu (<see cref="ContextMenuID"/>).</summary>
    protected string _contextMenuID;

    /// <summary>
    /// Whether the node is expanded; a node sets it directly to start expanded without loading
    /// its children through <see cref="IsExpanded"/>.
    /// </summary>
    protected bool _isExpanded;

    protected TOCItemViewModel(TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent, bool lazyLoadChildren)
      : base(root, parent, lazyLoadChildren)
    {
      TOCControlViewModel = control;
    }

    /// <summary>The contents control the node is shown in.</summary>
    public TOCControlViewModel TOCControlViewModel { get; }

    /// <summary>What the node stands for (a map, a map member, ...).</summary>
    public new object Model { get => base.Model; protected set => base.Model = value; }

    /// <summary>The id of the node's context menu; empty for none.</summary>
    public string ContextMenuID
    {
      get => _contextMenuID;
      set => _contextMenuID = value;
    }

    /// <summary>Expanding a node loads its children the first time.</summary>
    public override bool IsExpanded
    {
      get => _isExpanded;
      set
      {
        if (SetProperty(ref _isExpanded, value) && value)
          _ = EnsureLoaded();
      }
    }

    /// <summary>The tree the node belongs to; a node moves into another tree (a layout's) with its map.</summary>
    public new ITreeViewRootNode Root
    {
      get => base.Root;
      set => base.Root = value;
    }

    /// <summary>The id the node's automation peer gets.</summary>
    protected string _automationId
    {
      get => AutomationId;
      set => AutomationId = value;
    }

    /// <summary>Whether the node may be dragged (to move what it stands for); false unless the node says so.</summary>
    public virtual bool CanDrag => false;

    /// <summary>Whether the node's expander shows.</summary>
    public Visibility ExpanderVisibility
    {
      get => _expanderVisibility;
      set => SetProperty(ref _expanderVisibility, value);
    }

    /// <summary>The nodes above this one, its parent first.</summary>
    protected IList<TreeViewItemViewModel> GetAncestors()
    {
      var ancestors = new List<TreeViewItemViewModel>();
      for (var node = Parent; node != null; node = node.Parent)
        ancestors.Add(node);
      return ancestors;
    }

    /// <summary>Takes every child out, the placeholder too.</summary>
    protected virtual void ClearChildren()
    {
      Children.Clear();
    }

    /// <summary>Checks the node's state and its children's; nodes with state of their own override it.</summary>
    public virtual void Validate()
    {
      foreach (var child in Children.OfType<TOCItemViewModel>())
        child.Validate();
    }

    /// <summary>
    /// Sets <see cref="TreeViewItemViewModel.MatchesSearch"/> from the control's search text and
    /// filter: a node matches when its text holds the search text and no filter is set.
    /// </summary>
    internal virtual void SetFilter()
    {
      var searchText = (TOCControlViewModel?.SearchText ?? string.Empty).Trim();
      var text = ToString() ?? string.Empty;
      if (TOCControlViewModel?.IsFilterSet != true && text.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
        DeclareMatchAndEnsureVisible(true);
      else
        MatchesSearch = false;
    }

    /// <summary>
    /// Marks the node as a match and every node above it too, so that it shows; expands the
    /// nodes above when <paramref name="expandAncestors"/> is set.
    /// </summary>
    protected void DeclareMatchAndEnsureVisible(bool expandAncestors)
    {
      MatchesSearch = true;
      for (var node = Parent; node != null; node = node.Parent)
      {
        node.MatchesSearch = true;
        if (expandAncestors)
          node.IsExpanded = true;
      }
    }
  }
}
