/*
 * Models an investigation as the head node of the TOC tree, whose children are graph view models
 * added through AddGraph under _vmLock. It also supports in-place renaming: DoStartRenameCommand
 * opens editing with a copy of the current name, cancel just closes editing, and complete closes
 * editing and runs RenameCommand, which sends TempDisplayName to
 * KnowledgeGraphModule.RenameInvestigation on the QueuedTask thread. Renaming is offered only when
 * this node is the single selected TOC item. Search calls are forwarded to every child graph while
 * holding the lock.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class KnowledgeGraphTreeInvestigationViewModel : KnowledgeGraphTreeBaseViewModel, ITocRenameHelper
    {
        protected ContextMenu _contextMenu;
        private ICommand _renameCommand;
        private bool _isEditingName = false;
        private string _tempDisplayName;

        public KnowledgeGraphTreeInvestigationViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, TreeViewItemViewModel parent, bool lazyLoadChildren = true) :
            base(tocVM, root, parent, lazyLoadChildren)
        {
            TocElementType = KnowledgeGraphTocElementType.Head;
            Dataset = KnowledgeGraphItemType.Investigation;
            Children = new ObservableCollection<TreeViewItemViewModel>();
            new CollectionBindingHelper().EnableCollectionSynchronization((System.Collections.IEnumerable)Children, _vmLock);
        }

        internal override void UpdateVisibilityAndIsBlocked()
        {
            // Unlike the graph node, only IsBroken tracks TocBlocked here; IsVisible is left
            // unchanged.
            IsBroken = ParentTocVM.TocBlocked;
        }

        protected override ContextMenu GetContextMenu()
        {
            _contextMenu ??=
                FrameworkApplication.CreateContextMenu(
                    KnowledgeGraphConstants.KnowledgeGraphTOCInvestigationGraphMenuID);
            return _contextMenu;
        }

        internal override void DoStartRenameCommand()
        {
            // Editing works on a copy, so cancelling leaves DisplayName untouched.
            TempDisplayName = DisplayName;
            IsEditingName = true;
        }

        internal override bool CanDoStartRenameCommand()
        {
            // True only when exactly one TOC item is selected and this node is selected; if any
            // link in the chain is null, Count is null and the comparison is false.
            return ParentTocVM?.KnowledgeGraphViewVM?.SelectedItemInTOC?.Count == 1 && IsSelected;
        }

        public override bool CanRename
        {
            get
            {
                // Uses the same rule as CanDoStartRenameCommand, so the two must be kept in step.
                return ParentTocVM?.KnowledgeGraphViewVM?.SelectedItemInTOC?.Count == 1 && IsSelected;
            }
        }

        internal override bool CanDoCancelRenameCommand()
        {
            return true;
        }

        internal override void DoCancelRenameCommand()
        {
            IsEditingName = false;
        }

        internal override bool CanDoCompleteRenameCommand()
        {
            return true;
        }

        internal override void DoCompleteRenameCommand()
        {
            // Editing is closed before the rename starts; the command body is async, so this
            // method returns before the rename has been applied.
            IsEditingName = false;
            RenameCommand.Execute(this);
        }

        public ICommand RenameCommand
        {
            get
            {
                _renameCommand ??= new RelayCommand(
                        async () => { await DoRenameCommand(); }, () => { return true; });
                return _renameCommand;
            }
        }
        public bool IsEditingName
        {
            get => _isEditingName;
            set => SetProperty(ref _isEditingName, value, nameof(IsEditingName));
        }
        public string TempDisplayName
        {
            get => _tempDisplayName;
            set => SetProperty(ref _tempDisplayName, value, nameof(TempDisplayName));
        }
        private async System.Threading.Tasks.Task DoRenameCommand()
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    // Sends the edited text, not DisplayName; the investigation is identified by
                    // the current project's ID and the view's InvestigationCimPath rather than by
                    // this node itself.
                    KnowledgeGraphModule.RenameInvestigation(ArcGIS.Desktop.Core.Project.Current.ID, ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath, TempDisplayName);
                });
            }
            catch (Exception e)
            {
                // Failures are only traced and not rethrown, so the async command does not fault;
                // editing has already been closed by this point.
                Trace.TraceError($"DoRenameCommand - {e.Message}");
            }
        }

        public override void ApplySearch(string text)
        {
            // Holding _vmLock keeps AddGraph from changing Children while it is being enumerated.
            lock (_vmLock)
            {
                foreach (var item in Children)
                {
                    (item as KnowledgeGraphTreeGraphViewModel).ApplySearch(text);
                }
            }
        }

        public override void ClearSearch()
        {
            lock (_vmLock)
            {
                foreach (var item in Children)
                {
                    (item as KnowledgeGraphTreeGraphViewModel).ClearSearch();
                }
            }
        }
        internal void AddGraph(KnowledgeGraphTreeGraphViewModel temp)
        {
            lock (_vmLock)
            {
                Children.Add(temp);
            }
        }
    }
}
