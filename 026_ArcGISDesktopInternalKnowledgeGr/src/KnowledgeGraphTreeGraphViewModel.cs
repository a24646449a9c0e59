/*
 * Represents a knowledge graph as a root-type node in a table-of-contents tree, holding child node
 * view models in an observable collection. The constructor registers Children with _vmLock through
 * CollectionBindingHelper, and AddNode adds children under that same lock. Visibility and the
 * broken state follow the parent TOC's TocBlocked flag and are refreshed each time
 * TocVM_TocChanged fires. Search calls are forwarded to every child, and the context menu is built
 * once and then cached.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class KnowledgeGraphTreeGraphViewModel : KnowledgeGraphTreeBaseViewModel
    {
        protected internal ContextMenu _contextMenu;

        public KnowledgeGraphTreeGraphViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, TreeViewItemViewModel parent, bool lazyLoadChildren = true) :
            base(tocVM, root, parent, lazyLoadChildren)
        {
            TocElementType = KnowledgeGraphTocElementType.Root;
            Dataset = KnowledgeGraphItemType.Graph;
            Children = new ObservableCollection<TreeViewItemViewModel>();
            // Visibility is set at construction so a node created while the TOC is blocked starts
            // hidden; IsBroken is only set later, by UpdateVisibilityAndIsBlocked.
            IsVisible = !ParentTocVM.TocBlocked;
            new CollectionBindingHelper().EnableCollectionSynchronization((System.Collections.IEnumerable)Children, _vmLock);
        }

        internal override void UpdateVisibilityAndIsBlocked()
        {
            IsVisible = !ParentTocVM.TocBlocked;
            IsBroken = ParentTocVM.TocBlocked;
        }

        internal override void TocVM_TocChanged(object sender, EventArgs e)
        {
            UpdateVisibilityAndIsBlocked();
        }

        public override void ApplySearch(string text)
        {
            foreach (var item in Children)
            {
                (item as KnowledgeGraphTreeNodeViewModel).ApplySearch(text);
            }
        }

        public override void ClearSearch()
        {
            foreach (var item in Children)
            {
                (item as KnowledgeGraphTreeNodeViewModel).ClearSearch();
            }
        }

        protected override ContextMenu GetContextMenu()
        {
            // Dataset is Graph after construction, so the menu is normally created; if Dataset
            // were CollectionsFolder the field would stay null and ??= would try again on every
            // call.
            _contextMenu ??= Dataset == KnowledgeGraphItemType.CollectionsFolder ? null :
                FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCGraphMenuID);
            return _contextMenu;
        }

        internal void AddNode(KnowledgeGraphTreeNodeViewModel temp)
        {
            lock (_vmLock)
            {
                Children.Add(temp);
            }
        }
    }
}
