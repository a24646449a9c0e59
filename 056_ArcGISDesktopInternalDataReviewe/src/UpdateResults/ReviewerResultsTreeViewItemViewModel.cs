/*
 * Base for the update-results tree nodes. Each node keeps the UpdateResultsTreeViewModel it was
 * built for, takes its selectability from that model's ShowSelection and hands selection
 * compatibility checks to it. GroupName is a change-notifying label shared by group and result
 * nodes.
 */
using System.Linq.Expressions;

using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
    abstract class ReviewerResultsTreeViewItemViewModel : TreeViewItemViewModel
    {

        #region Protected Constructors

        /// <summary>
        /// The parameter is typed as TreeViewItemViewModel, so item.Root is the base class's
        /// ITreeViewRootNode, not the Root declared below. A node without a parent gets the root
        /// node built from the model.
        /// </summary>
        private static ITreeViewRootNode getRoot(UpdateResultsTreeViewModel root, TreeViewItemViewModel item)
        {
            if (item != null)
                return item.Root;

            return ReviewerResultsTreeViewRootNode.RootNode(root);
        }

        protected ReviewerResultsTreeViewItemViewModel(UpdateResultsTreeViewModel root, ReviewerResultsTreeViewItemViewModel parent, bool lazyLoadChildren)
            : base(getRoot(root, parent), parent, lazyLoadChildren)
        {
            CanSelect = root.ShowSelection;
            Root = root;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Hides the base Root with the owning model; the private setter fixes it at construction.
        /// </summary>
        public UpdateResultsTreeViewModel Root { get; private set; }

        #endregion

        #region Protected Methods


        protected override void ItemSelected()
        {
            base.ItemSelected();
        }
        #endregion

        #region Public properties
        public override bool IsCompatibleWithSelection
        {
            get
            {
                return Root.IsCompatibleWithSelection(this);
            }
        }

        private string _strGroupName;
        public string GroupName
        {
            get { return _strGroupName; }
            // SetProperty stores the value and raises the change for GroupName.
            set { SetProperty(ref _strGroupName, value, () => GroupName); }
        }
        #endregion
    }
}
