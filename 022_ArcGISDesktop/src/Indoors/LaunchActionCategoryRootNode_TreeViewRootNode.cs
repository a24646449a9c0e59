using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Tree root that hands the launch action form's shared selection to the multi-select tree.
    /// </summary>
    internal class LaunchActionCategoryRootNode_TreeViewRootNode : ITreeViewRootNode, IMultiSelectTreeViewModel
    {
        #region Fields
        private LaunchActionViewModel _root;

        private LaunchActionCategoryRootNode_TreeViewRootNode(LaunchActionViewModel root)
        {
            _root = root;
        }

        #endregion

        #region ITreeViewRootNode Implement
        /// <summary>
        /// Is ctrl key required to make multiple selections.
        /// </summary>
        public bool HasSeperateFocus
        {
            // Always true, so multiple selections need the ctrl key.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Should parents be expanded when the an item is revealed.
        /// </summary>
        public bool ExpandAncestors
        {
            get
            {
                return true;
            }
        }

        internal static ITreeViewRootNode RootNode(LaunchActionViewModel root)
        {
            return new LaunchActionCategoryRootNode_TreeViewRootNode(root);
        }


        #endregion

        /// <summary>
        /// Every node in the tree shares the form view model's single selection object.
        /// </summary>
        TreeViewSelection IMultiSelectTreeViewModel.ItemSelection
        {
            get
            {
                return _root.ItemSelection;
            }
        }

        /// <summary>
        /// Re-Activate items for a state after it had been suspended
        /// </summary>
        /// <param name="state">state</param>
        public void ActivateState(string state)
        {

        }

        /// <summary>
        /// Suspend any changes being pushed to a state for performance reasons
        /// </summary>
        /// <param name="state">state</param>
        public void DeactivateState(string state)
        {

        }
    }
}
