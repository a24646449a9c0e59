/*
 * Adapts an EvaluateFeaturesTreeViewModel to the root-node contract used by the tree items,
 * forwarding the selection and the top-level children to it. Instances come only from RootNode,
 * which creates a new one on each call.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class EvaluateFeaturesTreeViewRootNode : ITreeViewMultipleRootNode
    {
        #region Members
        EvaluateFeaturesTreeViewModel _treeVM;
        #endregion
        #region Constructor
        private EvaluateFeaturesTreeViewRootNode(EvaluateFeaturesTreeViewModel viewmodel)
        {
            _treeVM = viewmodel;
        }
        #endregion
        internal static ITreeViewRootNode RootNode(EvaluateFeaturesTreeViewModel viewmodel)
        {
            return new EvaluateFeaturesTreeViewRootNode(viewmodel);
        }
        #region ITreeViewRootNode
        /// <summary>
        /// State activation needs no handling here, so both calls do nothing.
        /// </summary>
        void ITreeViewRootNode.ActivateState(string state) { }
        void ITreeViewRootNode.DeactivateState(string state) { }
        bool ITreeViewRootNode.HasSeperateFocus
        {
            get
            {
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

        TreeViewSelection IMultiSelectTreeViewModel.ItemSelection
        {
            get { return _treeVM.ItemSelection; }
        }
        public ReadOnlyObservableCollection<TreeViewItemViewModel> Children
        {
            get
            {
                // A new read-only wrapper over the live Items collection is made on each read, so
                // it reflects later additions and removals in that collection.
                return new ReadOnlyObservableCollection<TreeViewItemViewModel>(_treeVM.Items);
            }
        }
        #endregion
    }
}
