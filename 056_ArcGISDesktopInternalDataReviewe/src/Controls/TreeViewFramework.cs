/*
 * Adapts the import-rules dialog view model to a tree-view framework. A root node exposes the
 * dialog's rule items as top-level children, along with its selection and its ShowSelection
 * setting. Each item view model carries a caption, a check state and the validation rule it stands
 * for. Top-level items get a new root node wrapping the dialog, and child items reuse their
 * parent's root.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  internal class ReviewerTreeViewRootNode : ITreeViewMultipleRootNode, ITreeViewRootNode, IMultiSelectTreeViewModel
  {
    private ImportRulesDialogViewModel _root;

    /// <summary>
    /// The constructor is private so that instances come only from RootNode.
    /// </summary>
    private ReviewerTreeViewRootNode(ImportRulesDialogViewModel root)
    {
      _root = root;
    }

    internal static ITreeViewRootNode RootNode(ImportRulesDialogViewModel root)
    {
      return new ReviewerTreeViewRootNode(root);
    }

    public void ActivateState(string state)
    {
    }

    public void DeactivateState(string state)
    {
    }

    /// <summary>
    /// Focus is kept separate only while the dialog shows selection.
    /// </summary>
    public bool HasSeperateFocus
    {
      get
      {
        if (!_root.ShowSelection)
          return false;

        return true;
      }
    }

    public bool ExpandAncestors
    {
      get
      {
        return true;
      }
    }

    public TreeViewSelection ItemSelection
    {
      get
      {
        return _root.ItemSelection;
      }
    }

    public ReadOnlyObservableCollection<TreeViewItemViewModel> Children
    {
      get
      {
        // A new wrapper is built on every read. OfType drops any RuleItems entry that is not a
        // TreeViewItemViewModel.
        return new ReadOnlyObservableCollection<TreeViewItemViewModel>(ReviewerUtils.ToObservableCollection(
          _root.RuleItems.OfType<TreeViewItemViewModel>()));
      }
    }
  }

  internal class ReviewerRulesTreeViewItemViewModel : TreeViewItemViewModel
  {
    private string _strCaption = string.Empty;
    private bool _isChecked = false;

    /// <summary>
    /// A null parent marks a top-level item, which gets its own new root node. Any other item
    /// shares the root of its parent.
    /// </summary>
    private static ITreeViewRootNode getRoot(ImportRulesDialogViewModel root, TreeViewItemViewModel item)
    {
      if (item != null)
        return item.Root;
      return ReviewerTreeViewRootNode.RootNode(root);
    }

    public ReviewerRulesTreeViewItemViewModel(ImportRulesDialogViewModel root, ReviewerRulesTreeViewItemViewModel parent, bool lazyLoadChildren, CIMReviewerValidationRule reviewerRule, string strCaption)
      : base(getRoot(root, parent), parent, lazyLoadChildren)
    {
      // Whether items can be selected follows the dialog's ShowSelection, read once at
      // construction.
      CanSelect = root.ShowSelection;
      // This sets the class's own Root, which hides the base Root node. getRoot reaches the base
      // node because it types the parent as TreeViewItemViewModel.
      Root = root;
      _strCaption = strCaption;
      ReviewerCIMRule = reviewerRule;
    }

    public ImportRulesDialogViewModel Root { get; private set; }

    protected override void ItemSelected()
    {
      base.ItemSelected();
    }

    public override bool IsCompatibleWithSelection
    {
      get
      {
        return true;
      }
    }

    public string Caption
    {
      get { return _strCaption; }
      set { SetProperty(ref _strCaption, value, () => Caption); }
    }

    public bool IsChecked
    {
      get { return _isChecked; }
      set { SetProperty(ref _isChecked, value, () => IsChecked); }
    }

    public bool IsLastNode
    {
      get
      {
        // An item counts as a leaf when it has no children collection or when that collection is
        // empty.
        if (Children == null)
          return true;
        return Children.Count == 0;
      }
    }

    public CIMReviewerValidationRule ReviewerCIMRule { get; }
  }
}
