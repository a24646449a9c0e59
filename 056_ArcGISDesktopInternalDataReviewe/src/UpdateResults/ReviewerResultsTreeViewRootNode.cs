/*
 * Adapts an UpdateResultsTreeViewModel into the root node that a multi-select tree view expects.
 * Focus and selection queries are forwarded to that model, and its ReviewerResultsTree entries are
 * exposed as the children. Instances come only from the RootNode factory because the constructor
 * is private. The state activation hooks do nothing.
 */
using System.Collections.ObjectModel;
using System.Linq;

using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;


namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
	internal class ReviewerResultsTreeViewRootNode : ITreeViewMultipleRootNode, ITreeViewRootNode, IMultiSelectTreeViewModel
	{
		#region Private Members

		private UpdateResultsTreeViewModel _root;

		#endregion Private Members

		#region Constructors

		private ReviewerResultsTreeViewRootNode(UpdateResultsTreeViewModel root)
		{
			_root = root;
		}

		#endregion Constructors

		#region Internal Methods

		internal static ITreeViewRootNode RootNode(UpdateResultsTreeViewModel root)
		{
			return new ReviewerResultsTreeViewRootNode(root);
		}

		#endregion Internal Methods

		#region ITreeViewRootNode Members

		void ITreeViewRootNode.ActivateState(string state) { }

		void ITreeViewRootNode.DeactivateState(string state) { }

		/// <summary>
		/// Focus is reported as separate from selection exactly when the model's ShowSelection is
		/// set.
		/// </summary>
		bool ITreeViewRootNode.HasSeperateFocus { get { return _root.ShowSelection; } }

		public bool ExpandAncestors
		{
			get { return true; }
		}

		#endregion ITreeViewRootNode Members

		#region IMultiSelectTreeViewModel Members

		TreeViewSelection IMultiSelectTreeViewModel.ItemSelection { get { return _root.ItemSelection; } }
		#endregion IMultiSelectTreeViewModel Members

		#region ITreeViewMultipleRootNode Members

		public ReadOnlyObservableCollection<TreeViewItemViewModel> Children
		{
			get
			{
				// Each get wraps a newly built collection taken from the model's
				// ReviewerResultsTree. Only entries that are TreeViewItemViewModel instances are
				// kept, and other entry types are dropped.
				return new ReadOnlyObservableCollection<TreeViewItemViewModel>(ReviewerUtils.ToObservableCollection(_root.ReviewerResultsTree.OfType<TreeViewItemViewModel>()));
			}
		}

		#endregion ITreeViewMultipleRootNode Members

	}
}
