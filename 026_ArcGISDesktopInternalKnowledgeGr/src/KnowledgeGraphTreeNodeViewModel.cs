/*
 * Builds the folder node of a knowledge graph table of contents, which groups type nodes and query
 * definition nodes as its children. Children is an observable collection tied to _vmLock through
 * WPF collection synchronization, and each method that changes it takes that same lock.
 * SortedChildren is the collection's default view, so Sort reorders what the view shows by
 * swapping its comparer without touching Children. Search and clear-search requests go to each
 * child, and the folder's own visibility depends on the selected TOC view, whether it has
 * children, and whether the TOC is blocked.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class KnowledgeGraphTreeNodeViewModel : KnowledgeGraphTreeBaseViewModel
	{
		/// <summary>
		/// Default view over Children, fetched once in the constructor; sorting it changes only
		/// display order, never the order inside Children.
		/// </summary>
		internal ListCollectionView _sortedChildren;

		protected ContextMenu _entityContextMenu;
		protected ContextMenu _relationshipContextMenu;

		public KnowledgeGraphTreeNodeViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeGraphViewModel parent, bool lazyLoadChildren = true)
		  : base(tocVM, root, parent, lazyLoadChildren)
		{
			TocElementType = KnowledgeGraphTocElementType.Node;

			Children = new ObservableCollection<TreeViewItemViewModel>();
			// Lets bindings read Children while other threads change it, provided each change
			// happens inside lock(_vmLock), as AddTypes, AddQuery, ClearTypes and DeleteChildren
			// do.
			BindingOperations.EnableCollectionSynchronization(Children, _vmLock);

			_sortedChildren = CollectionViewSource.GetDefaultView(Children) as ListCollectionView;
		}

		internal override void UpdateVisibilityAndIsBlocked()
		{
			// Hidden in the Provenance view or when blocked; otherwise the DataModel view always
			// shows it, while any other view shows it only if it has at least one child, so an
			// empty folder disappears there.
			IsVisible = (ParentTocVM.SelectedTocViewType != KnowledgeGraphTOCType.Provenance)
				&& ((ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.DataModel) || (Children.Count != 0))
				&& !ParentTocVM.TocBlocked;
			IsBroken = ParentTocVM.TocBlocked;
		}

		public ListCollectionView SortedChildren { get { return _sortedChildren; } }
		public void Sort(TocSortType sort)
		{
			// Removes any property-based sort descriptions so only the comparer chosen below
			// orders the view.
			SortedChildren.SortDescriptions.Clear();

			// A sort value with no case here keeps whatever CustomSort was set before, and the
			// view is still refreshed.
			switch (sort)
			{
				case TocSortType.AlphaAscending:
					SortedChildren.CustomSort = Comparer<TreeViewItemViewModel>.Create(AscendingNameSort);
					break;
				case TocSortType.AlphaDescending:
					SortedChildren.CustomSort = Comparer<TreeViewItemViewModel>.Create(DescendingNameSort);
					break;
				case TocSortType.CountAscending:
					SortedChildren.CustomSort = Comparer<TreeViewItemViewModel>.Create(AscendingCountSort);
					break;
				case TocSortType.CountDescending:
					SortedChildren.CustomSort = Comparer<TreeViewItemViewModel>.Create(DescendingCountSort);
					break;
			}

			// Re-sorts the view with the comparer just set.
			SortedChildren.Refresh();
		}

		/// <summary>
		/// Descending order comes from swapping x and y in the comparison, here and in
		/// DescendingNameSort.
		/// </summary>
		private int DescendingCountSort(TreeViewItemViewModel x, TreeViewItemViewModel y)
		{
			return ((y as KnowledgeGraphTreeTypeViewModel).Count.CompareTo((x as KnowledgeGraphTreeTypeViewModel).Count));
		}

		private int AscendingCountSort(TreeViewItemViewModel x, TreeViewItemViewModel y)
		{
			return ((x as KnowledgeGraphTreeTypeViewModel).Count.CompareTo((y as KnowledgeGraphTreeTypeViewModel).Count));
		}

		private int DescendingNameSort(TreeViewItemViewModel x, TreeViewItemViewModel y)
		{
			// String.CompareTo compares with the current culture, so the resulting name order can
			// differ between cultures.
			return ((y as KnowledgeGraphTreeTypeViewModel).DisplayName.CompareTo((x as KnowledgeGraphTreeTypeViewModel).DisplayName));
		}

		private int AscendingNameSort(TreeViewItemViewModel x, TreeViewItemViewModel y)
		{
			return ((x as KnowledgeGraphTreeTypeViewModel).DisplayName.CompareTo((y as KnowledgeGraphTreeTypeViewModel).DisplayName));
		}

		/// <summary>
		/// Each menu is created on first request and cached on this node; an EntityFolder gets the
		/// entity-types menu, and every other dataset value gets the relationship-types menu.
		/// </summary>
		protected override ContextMenu GetContextMenu()
		{
			if (Dataset == KnowledgeGraphItemType.EntityFolder)
			{
				if (_entityContextMenu == null)
				{
					_entityContextMenu = FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCEntityTypesMenuID);
				}

				return _entityContextMenu;
			}

			if (_relationshipContextMenu == null)
			{
				_relationshipContextMenu = FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCRelationshipTypesMenuID);
			}

			return _relationshipContextMenu;
		}

		public override void ApplySearch(string text)
		{
			foreach (TreeViewItemViewModel child in Children)
			{
				(child as KnowledgeGraphTreeTypeViewModel).ApplySearch(text);
			}
		}

		internal void AddTypes(KnowledgeGraphTreeTypeViewModel temp)
		{
			lock (_vmLock)
			{
				Children.Add(temp);
			}
		}

		internal void AddQuery(KnowledgeGraphTreeQueryDefinitionViewModel temp)
		{
			lock (_vmLock)
			{
				Children.Add(temp);
			}
		}

		public override void ClearSearch()
		{
			foreach (TreeViewItemViewModel child in Children)
			{
				(child as KnowledgeGraphTreeTypeViewModel).ClearSearch();
			}

			// Once the children's search state is reset, the folder recomputes its own visibility,
			// which searching may have forced on.
			UpdateVisibilityAndIsBlocked();
		}

		internal void ClearTypes()
		{
			lock (_vmLock)
			{
				Children.Clear();
			}
		}

		internal void DeleteChildren(HashSet<string> deletedEntities)
		{
			lock(_vmLock)
            {
				// For each name, the children whose Name matches it exactly are removed;
				// string.Equals is ordinal and case-sensitive, so "Person" does not remove
				// "person".
				foreach (string name in deletedEntities)
				{
					Children.Remove(x => (x as KnowledgeGraphTreeTypeViewModel).Name.Equals(name));
				}
			}

		
		}
	}
}
