/*
 * Abstract base for the nodes of the launch action target tree. Each node keeps the owning
 * LaunchActionViewModel as Root and links to its parent node. It starts selectable with an empty
 * child collection and exposes Id and Header as notifying properties. The base tree item gets its
 * root node from getRoot: the top node creates one, and every descendant reuses its parent's.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
#pragma warning disable CA1001
    internal abstract class LaunchActionCategory_TreeViewItemViewModel : TreeViewItemViewModel
#pragma warning restore
    {
        #region Fields
        private string _Id = string.Empty;
        private string _header = string.Empty;
        #endregion

        #region Constructor
        protected LaunchActionCategory_TreeViewItemViewModel(LaunchActionViewModel rootVM, LaunchActionCategory_TreeViewItemViewModel parentVM) : base(getRoot(rootVM, parentVM), null, false)
        {
            Root = rootVM;
            Parent = parentVM;
            CanSelect = true;
            // Each node gets its own child collection, so derived nodes can add children without
            // touching their parent's list.
            Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();
        }

        /// <summary>
        /// This runs before the constructor body, so it can only use its arguments. A null parent
        /// marks a top-level node, and that is the only case that wraps the view model in a new
        /// root node. That root node's multi-select ItemSelection is the view model's own.
        /// </summary>
        private static ITreeViewRootNode getRoot(LaunchActionViewModel treeView, TreeViewItemViewModel item)
        {

            if (item != null)
                return item.Root;

            return LaunchActionCategoryRootNode_TreeViewRootNode.RootNode(treeView);
        }
        #endregion
        /// <summary>
        /// Event raised when the item is selected. 
        /// </summary>
        protected override void ItemSelected()
        {
            base.ItemSelected();
        }
        /// <summary>
        /// LaunchActionVM object associated with the site resource item properties.
        /// </summary>
        public LaunchActionViewModel Root { get;private set; }
        /// <summary>
        /// The category Id.
        /// </summary>
        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                SetProperty(ref _Id, value, () => Id);
            }
        }
        /// <summary>
        /// The category display name.
        /// </summary>
        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                SetProperty(ref _header, value, () => Header);
            }
        }
    }
}
