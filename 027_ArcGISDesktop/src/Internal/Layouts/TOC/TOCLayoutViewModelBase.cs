using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// The top of a layout view's contents tree in one of its orders (drawing order, by map frame,
  /// by type): the tree's root, which holds its selection, for the layout of the view.
  /// </summary>
  internal abstract partial class TOCLayoutViewModelBase : TOCItemViewModelBase, ITreeViewRootNode
  {
    private readonly TreeViewSelection _itemSelection = new TreeViewSelection();
    private ICommand _filterCmd;

    /// <summary>The layout of the view as the tree was made for it.</summary>
    protected Layout _layout;

    /// <summary>The filter's menu, made once by the order that has one.</summary>
    protected ContextMenu _tocFilterContextMenu;

    protected TOCLayoutViewModelBase(LayoutViewInternal layoutView)
      : base(null, null)
    {
      LayoutViewInternal = layoutView;
      _layout = layoutView?.Layout;
      Root = this;
    }

    /// <summary>The layout view whose contents these are.</summary>
    internal LayoutViewInternal LayoutViewInternal { get; }

    /// <summary>The layout of the view.</summary>
    internal new Layout Layout => LayoutViewInternal?.Layout;

    /// <summary>Set while the contents follow the layout's selection, so the items' selection is not handed back to the layout.</summary>
    internal bool IgnoreSelection { get; set; }

    /// <summary>The name of the order the tree shows.</summary>
    public abstract string Caption { get; }

    /// <summary>Whether items can be dragged and dropped in this order.</summary>
    public virtual bool CanDragDrop => false;

    /// <summary>The menu of the contents' filter for this order; none by default.</summary>
    public virtual ContextMenu TOCFilterContextMenu => null;

    public override string ToString() => Caption;

    /// <summary>The order's context menu, made once.</summary>
    protected ContextMenu _contextMenu;

    /// <summary>The order's drop handler, made once.</summary>
    protected TOCLayoutDropHandler _dropHandler;

    /// <summary>What the contents do with what is dropped on them.</summary>
    public virtual TOCLayoutDropHandler TOCLayoutDropHandler => _dropHandler ??= new TOCLayoutDropHandler(this);

    /// <summary>The icon of the tree's root.</summary>
    public virtual System.Windows.Media.ImageSource ImagePath => System.Windows.Application.Current?.Resources["Layout16"] as System.Windows.Media.ImageSource;

    /// <summary>The layout's context menu.</summary>
    protected virtual ContextMenu GetContextMenu() => _contextMenu ??= FrameworkApplication.CreateContextMenu("esri_layouts_layoutContextMenu");

    /// <summary>Renames the layout the tree shows.</summary>
    protected virtual void UpdateName(string name) => _layout?.SetNameAsync(name);

    #region Filter

    /// <summary>The category of elements the tree shows (an element's category); empty for all.</summary>
    internal string FilterCategory { get; private set; } = string.Empty;

    /// <summary>Shows the elements of the category its parameter names (all for an empty one), and checks that item of the filter's menu.</summary>
    public ICommand FilterCmd => _filterCmd ??= new RelayCommand(parameter =>
    {
      FilterCategory = parameter as string ?? string.Empty;
      if (_tocFilterContextMenu != null)
        foreach (var menuItem in _tocFilterContextMenu.Items.OfType<MenuItem>())
          menuItem.IsChecked = Equals(menuItem.CommandParameter as string ?? string.Empty, FilterCategory);
      RunFilterAndSearch(true);
    }, false);

    /// <summary>Applies the filter to the tree's element items: an item whose element is of another category is hidden; with expand, the shown items' parents are expanded.</summary>
    internal void RunFilterAndSearch(bool expand)
    {
      foreach (var item in Find(i => i is TOCElementViewModel).OfType<TOCElementViewModel>())
      {
        item.MatchesSearch = string.IsNullOrEmpty(FilterCategory) || item.Element?.Category == FilterCategory;
        if (expand && item.MatchesSearch && item.Parent != null && item.Parent != this)
          item.Parent.IsExpanded = true;
      }
    }

    #endregion

    /// <summary>The items of the tree (below the root, at any depth) that match.</summary>
    internal List<TreeViewItemViewModel> Find(Func<TreeViewItemViewModel, bool> match)
    {
      var found = new List<TreeViewItemViewModel>();
      Find(Children, match, found);
      return found;
    }

    private static void Find(IEnumerable<TreeViewItemViewModel> items, Func<TreeViewItemViewModel, bool> match, List<TreeViewItemViewModel> found)
    {
      if (items == null)
        return;
      foreach (var item in items)
      {
        if (match(item))
          found.Add(item);
        Find(item?.Children, match, found);
      }
    }

    #region ITreeViewRootNode

    public TreeViewSelection ItemSelection => _itemSelection;

    public void ActivateState(string state) => FrameworkApplication.State.Activate(state);

    public void DeactivateState(string state) => FrameworkApplication.State.Deactivate(state);

    public bool HasSeperateFocus => false;

    public bool ExpandAncestors => true;

    #endregion
  }
}
