/*
 * Builds and drives the query tree in the workflow pane. TOCViewModel creates one root view model
 * per QueryContainer from the JobsManager for its path, then collapses crowded containers. It
 * picks the initial selection (the stored default query, else the first query) and can re-run the
 * selected query. Container view models build their subtree recursively: each node's constructor
 * adds itself to its parent's Children. Containers keep their children in step with the model's
 * InternalChildren by handling Add and Remove. Selecting a leaf query runs it asynchronously and
 * enables the CSV-export state; selecting a container disables that state.
 */
using ArcGIS.Desktop.Workflow.Models.Queries;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;

namespace ArcGIS.Desktop.Workflow.WorkflowPane
{
    /// <summary>
    /// Interaction logic for TOC.xaml
    /// </summary>
	
    internal partial class TOC : UserControl
    {
        public TOC()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// A selection that holds at most one item. It deselects everything it currently holds before
    /// selecting the new item.
    /// </summary>
    class SingleTreeViewSelection : TreeViewSelection
    {
        public SingleTreeViewSelection() : base()
        {

        }
        
        public void SelectItem(TreeViewItemViewModel item)
        {
            if (SelectedItems.Count > 0)
            {
                // Events stay suspended while the old items are deselected, and the finally block
                // turns them back on even if a deselect throws.
                SuspendEvents(true);
                try
                {
                    // The list is copied first because deselecting changes SelectedItems during
                    // the loop.
                    foreach (var itemToDeselect in SelectedItems.ToList())
                    {
                        SelectItem(itemToDeselect, false); //deselect
                    }
                }
                finally
                {
                    SuspendEvents(false);
                }
            }

            //Now select the item.
            SelectItem(item, true);

        }
    }

    class TOCViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The mutable list of root nodes. Callers only see it through the read-only wrapper.
        /// </summary>
        private ObservableCollection<QueryRootViewModel> _tvVMs = new ObservableCollection<QueryRootViewModel>();
        private ReadOnlyObservableCollection<QueryRootViewModel> _roTVVMs;
        /// <summary>
        /// Used only by SelectFirstQuery. It is separate from each root's own ItemSelection.
        /// </summary>
        private SingleTreeViewSelection _itemSelection = new SingleTreeViewSelection();
        /// <summary>
        /// The one node currently showing the default marker. This field is kept in step only
        /// through SetDefaultQueryNodeVM.
        /// </summary>
        private QueryNodeViewModel defaultQueryNodeVM;
        private string path;

        /// <summary>
        /// Write-only. Changing it does not rebuild the tree until Initialize runs again.
        /// </summary>
        internal string Path
        {
            set { path = value; }
        }

        internal TOCViewModel(string path)
        {
            // The wrapper is created once over _tvVMs, so later Clear and Add calls show through
            // ViewModel.
            _roTVVMs = new ReadOnlyObservableCollection<QueryRootViewModel>(_tvVMs);

            this.path = path;

            Initialize();
        }

        /// <summary>
        /// Moves the default marker: the previous node's flag is cleared and the new node's is set.
        /// Passing null only clears.
        /// </summary>
        internal void SetDefaultQueryNodeVM(QueryNodeViewModel QueryNodeVM)
        {
            if (defaultQueryNodeVM != null)
            {
                defaultQueryNodeVM.IsDefault = false;
            }
            defaultQueryNodeVM = QueryNodeVM;
            if (defaultQueryNodeVM != null)
            {
                defaultQueryNodeVM.IsDefault = true;
            }
        }

        internal QueryNodeViewModel GetDefaultQueryNodeVM()
        {
            return defaultQueryNodeVM;
        }

        public ReadOnlyObservableCollection<QueryRootViewModel> ViewModel
        {
            get { return _roTVVMs; }
        }

        protected void Initialize()
        {
            // Clearing first means a repeated Initialize does not duplicate roots. If the
            // connection manager is missing or not initialized, the tree stays empty.
            _tvVMs.Clear();

            var workflowManager = WorkflowModule.GetManager<WorkflowConnectionManager>(path);

            if (workflowManager == null || !workflowManager.IsInitialized)
            {
                return;
            }
                       
            foreach (QueryContainer container in WorkflowModule.GetManager<JobsManager>(path).QueryContainers)
            {
                // The root's constructor builds the whole subtree before collapsing runs on it.
                var rootNode = new QueryRootViewModel(container);
                
                CollapseLargeQuery(rootNode);

                _tvVMs.Add(rootNode);
            }
        }

        /// <summary>
        /// Counts the rows a node shows. Each child counts 1, and an expanded container child also
        /// adds its own count. Example: 3 leaves plus an expanded container of 4 leaves gives 3 +
        /// (4 + 1) = 8. The node's own IsExpanded is not checked.
        /// </summary>
        internal int GetChildCount(TreeViewItemViewModel root)
        {
            int count = 0;

            if (root.Children == null)
            {
                return 0;
            }
            
            foreach(var item in root.Children)
            {
                if(item is QueryContainerViewModel && item.IsExpanded)
                {
                    count = count + GetChildCount(item) + 1;
                }
                else
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Works bottom-up: children are collapsed first, so a crowded inner container then counts
        /// as one row for its parent. Example: a parent with 2 leaves and an expanded child of 12
        /// leaves. The child collapses (12 &gt;= 10), the parent counts 2 + 1 = 3 and stays
        /// expanded. Nodes that are not containers are left alone.
        /// </summary>
        internal void CollapseLargeQuery(TreeViewItemViewModel root)
        {
            if(root is QueryContainerViewModel)
            {
                if (root.Children == null)
                {
                    return;
                }

                foreach(var item in root.Children)
                {
                    CollapseLargeQuery(item);
                }

                if(GetChildCount(root) >= 10)
                {
                    root.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Returns the ID of the query it selects, or -1 when there are no roots or no query is
        /// found.
        /// </summary>
        internal int SelectFirstQuery()
        {
            if (ViewModel != null && ViewModel.Count > 0)
            {
                // -1 stands for "no default": either no connection item or no default stored.
                int defaultID = WorkflowModule.GetConnectionItem(path)?.GetDefaultQuery() ?? -1;             
                QueryNodeViewModel defaultQueryNodeVM = null;
                
                // The default is skipped while offline. The local variable shadows the field, but
                // SetDefaultQueryNodeVM still updates the field. If the ID is not found, null is
                // passed and the old marker is cleared.
                if(defaultID != -1 && !WorkflowModule.IsOffline)
                {
                    defaultQueryNodeVM = FindDefaultQuery(ViewModel, defaultID);
                    SetDefaultQueryNodeVM(defaultQueryNodeVM);
                }

                if(defaultQueryNodeVM == null)
                {
                    // The fallback searches only the first root, depth-first.
                    defaultQueryNodeVM = FindFirstQuery(ViewModel.ElementAt(0));
                }
                
                if (defaultQueryNodeVM != null)
                {
                    _itemSelection.SelectItem(defaultQueryNodeVM);

                    return defaultQueryNodeVM.ID;
                }
            }

            return -1;
        }

        /// <summary>
        /// Uses the global WorkflowModule.Path, not this view model's own path, both for the guard
        /// and for running the query.
        /// </summary>
        internal void RefreshQuery()
        {
            if(ViewModel != null && ViewModel.Count > 0 && !string.IsNullOrEmpty(WorkflowModule.Path))
            {
                //Refresh the currently selected query
                var currentQuery = FindSelectedQuery(ViewModel);
                if(currentQuery != null)
                {
                    WorkflowModule.Current.ExecuteJobQueryAsync(WorkflowModule.Path, currentQuery.ID);
                }
            }
        }

        /// <summary>
        /// Depth-first search for the first leaf query. Containers are tested first because
        /// QueryContainerViewModel derives from QueryNodeViewModel and would otherwise be returned
        /// as a query. An empty container is skipped and the search continues with its next
        /// sibling.
        /// </summary>
        private QueryNodeViewModel FindFirstQuery(QueryContainerViewModel container)
        {
            if (container != null)
            {                                        
                if (container.Children == null)
                {
                    return null;
                }

                foreach (var node in container.Children)
                {
                    if (node is QueryContainerViewModel)
                    {                        
                        var childNode = FindFirstQuery(node as QueryContainerViewModel);
                        if (childNode != null)
                        {
                            return childNode;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if(node is QueryNodeViewModel)
                    {
                        return node as QueryNodeViewModel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Roots are searched in order, and the first node whose ID matches wins.
        /// </summary>
        private QueryNodeViewModel FindDefaultQuery(ReadOnlyObservableCollection<QueryRootViewModel> VM, int id)
        {
            for(int i = 0; i < VM.Count; i++)
            {
                var defaultVM = FindDefaultQueryHelper(VM[i], id);
                if(defaultVM != null)
                {
                    return defaultVM;
                }
            }

            return null;
        }
        
        private QueryNodeViewModel FindDefaultQueryHelper(QueryContainerViewModel container, int id)
        {
            if (container != null)
            {                                        
                if (container.Children == null)
                {
                    return null;
                }

                foreach (var node in container.Children)
                {
                    if (node is QueryContainerViewModel)
                    {                        
                        var childNode = FindDefaultQueryHelper(node as QueryContainerViewModel, id);
                        if (childNode != null)
                        {
                            return childNode;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if(node is QueryNodeViewModel && (node as QueryNodeViewModel).ID == id)
                    {
                        return node as QueryNodeViewModel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first selected leaf found depth-first across all roots. A selected container
        /// is never returned.
        /// </summary>
        private QueryNodeViewModel FindSelectedQuery(ReadOnlyObservableCollection<QueryRootViewModel> VM)
        {
            for (int i = 0; i < VM.Count; i++)
            {
                var viewModel = FindSelectedQuery(VM[i]);
                if (viewModel != null)
                {
                    return viewModel;
                }
            }

            return null;
        }

        private QueryNodeViewModel FindSelectedQuery(QueryContainerViewModel container)
        {
            if (container != null)
            {
                if (container.Children == null)
                {
                    return null;
                }

                foreach (var node in container.Children)
                {
                    if (node is QueryContainerViewModel)
                    {
                        var childNode = FindSelectedQuery(node as QueryContainerViewModel);
                        if (childNode != null)
                        {
                            return childNode;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (node is QueryNodeViewModel && ((QueryNodeViewModel)node).IsSelected)
                    {
                        return node as QueryNodeViewModel;
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// The top of one query tree. The base constructor gets no root or parent, and Root is pointed
    /// at this node once that constructor returns.
    /// </summary>
    class QueryRootViewModel : QueryContainerViewModel, ITreeViewRootNode, IMultiSelectTreeViewModel
    {
        private TreeViewState _state = new TreeViewState();

        internal QueryRootViewModel(QueryContainer container)
           : base(null, null, container)
        {
            base.Root = this;

            // Each root has its own plain TreeViewSelection, separate from TOCViewModel's
            // single-item selection.
            ItemSelection = new TreeViewSelection();
        }

        #region ITreeViewRoot implementation

        void ITreeViewRootNode.ActivateState(string state)
        {
            _state.ActivateState(state);
        }

        /// <summary>
        /// Deactivate a new state for this module.
        /// </summary>
        /// <param name="state">State that should not be considered active anymore.</param>
        void ITreeViewRootNode.DeactivateState(string state)
        {
            _state.DeactivateState(state);
        }

        /// <summary>
        /// Whether this module defines another focus scope for key bindings. 
        /// </summary>
        bool ITreeViewRootNode.HasSeperateFocus { get { return false; } }


        /// <summary>
        /// Whether to automatically expand selectable ancestors in order to select
        /// an item that fails to be selected due because it currently inaccessible
        /// because some of its ancestors are not expanded.
        /// </summary>
        bool ITreeViewRootNode.ExpandAncestors
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Current selection of this TreeView.
        /// </summary>
        public TreeViewSelection ItemSelection { get; set; }
       
    }
	
	/// <summary>
	/// View model for one query in the tree. It is also the base of container nodes, which reuse
	/// its parent wiring and selection handling.
	/// </summary>
	class QueryNodeViewModel : TreeViewItemViewModel
    {
        private QueryNode _item;
        private bool _isDefault;
        private RelayCommand _setDefaultCommand;
        private bool _isEnabled = true;

        

        internal QueryNodeViewModel(ITreeViewRootNode rootNode, QueryContainerViewModel parent, QueryNode node)
            : base(rootNode, parent, false)
        {
            _item = node;

            // Read once at construction. A later switch to or from offline mode does not update
            // it.
            IsEnabled = !WorkflowModule.IsOffline;
           
            // Constructing a node is enough to attach it: the parent's Children is created on
            // first use and the node appends itself. This is why callers discard the result of
            // new.
            if (parent != null)
            {
                if (parent.Children == null)
                {
                    parent.InitializeChildren();
                }
                parent.Children.Add(this);
            }

            // Toggles the stored default query for the connection at the global path. If this node
            // is already the default, the default is set to -1 and the marker cleared. Otherwise
            // this ID is stored and the marker moved here. CanExecute is always true.
            SetDefaultCommand = new RelayCommand(() =>
            {
                var workflowView = WorkflowModule.Current.FindWorkflowPane(WorkflowModule.Path);
                var defaultValue = WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.GetDefaultQuery();

                // defaultValue is null when there is no connection item. Then the comparison is
                // false and the else branch runs; its store is skipped by ?., but the marker still
                // moves.
                if (defaultValue == _item.ID)
                {
                    WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.SetDefaultQuery(-1);

                    if (workflowView != null)
                    {
                        _ = workflowView.TOCViewModel.GetDefaultQueryNodeVM();
                        workflowView.TOCViewModel.SetDefaultQueryNodeVM(null);
                    }
                }
                else
                {
                    WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.SetDefaultQuery(_item.ID);

                    if (workflowView != null)
                    {
                        _ = workflowView.TOCViewModel.GetDefaultQueryNodeVM();
                        workflowView.TOCViewModel.SetDefaultQueryNodeVM(this);
                    }
                }
            }, () =>
            {
                return true;
            }, true, false);
        }

        public RelayCommand SetDefaultCommand
        {
            get { return _setDefaultCommand; }
            private set { SetProperty(ref _setDefaultCommand, value, () => SetDefaultCommand); }
        }

        internal bool IsSameItem(QueryNode item)
        {
            return _item.ID == item.ID;
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            // Name depends on this flag, so a Name change is raised too.
            internal set 
            { 
                SetProperty(ref _isDefault, value, () => IsDefault);
                NotifyPropertyChanged(() => Name);
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            internal set
            {
                SetProperty(ref _isEnabled, value, () => IsEnabled);
            }
        }

        /// <summary>
        /// Leaf nodes append the default label; containers override this and show the bare name.
        /// </summary>
        public virtual string Name
        {
            get
            {
                if (IsDefault)
                {
                    return _item.Name + " " + Resources.Default;
                }
                else
                {
                    return _item.Name;
                }
            }
        }

        public string QueryConName
        {
            get
            {
                return _item.Name;
            }
        }

        public int ID
        {
            get
            {
                return _item.ID;
            }
        }

        /// <summary>
        /// The type check tells leaves apart from containers, which share this class. Only leaves
        /// run their query, asynchronously, and turn on the CSV-export state.
        /// </summary>
        protected override void ItemSelected()
        {
            base.ItemSelected();

            if (!(this is QueryContainerViewModel))
            {
                WorkflowModule.Current.ExecuteJobQueryAsync(WorkflowModule.Path, ID);

                FrameworkApplication.State.Activate("esri_workflow_ExportCSVEnabledState");
            }
            else
                FrameworkApplication.State.Deactivate("esri_workflow_ExportCSVEnabledState");
        }
    }

    /// <summary>
    /// A folder node. Its constructor recursively builds view models for the model's children and
    /// then follows changes to that collection.
    /// </summary>
    class QueryContainerViewModel : QueryNodeViewModel
    {
        private QueryContainer _containerItem;

        internal QueryContainerViewModel(ITreeViewRootNode rootNode, QueryContainerViewModel parent, QueryContainer container)
            : base(rootNode, parent, container)
        {
            _containerItem = container;

            // Starts expanded. CollapseLargeQuery may collapse it after the whole tree is built.
            IsExpanded = true;

            foreach (var child in _containerItem.InternalChildren)
            {
                // Each child view model attaches itself to this container through the base
                // constructor. Nested containers recurse the same way.
                if (child is QueryContainer)
                {
                    new QueryContainerViewModel(Root, this, child as QueryContainer);
                }
                else
                {
                    new QueryNodeViewModel(Root, this, child);
                }
            }

            _containerItem.InternalChildren.CollectionChanged += Children_CollectionChanged;
        }

        /// <summary>
        /// Only Add and Remove are handled. Replace, Move and Reset throw NotSupportedException.
        /// Added items go to the end of Children whatever their index in the model.
        /// </summary>
        internal void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        foreach (var newchild in e.NewItems)
                        {
                            if (newchild is QueryContainer)
                            {
                                new QueryContainerViewModel(Root, this, newchild as QueryContainer);
                            }
                            else
                            {
                                new QueryNodeViewModel(Root, this, newchild as QueryNode);
                            }
                        }

                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var oldchild in e.OldItems)
                        {
                            // Iterates a copy because Children is modified inside the loop.
                            // Matching is by ID, so every child with the removed item's ID is
                            // dropped.
                            foreach (QueryNodeViewModel child in Children.ToList())
                            {
                                if (child.IsSameItem((QueryNode)oldchild))
                                {
                                    Children.Remove(child);
                                }
                            }
                        }
                        break;
                    }
                default:
                    {
                        throw new System.NotSupportedException(Resources.CannotChangeQueryTree);
                    }
            }

        }

        /// <summary>
        /// Lock shared with WPF for the Children collection created in InitializeChildren.
        /// </summary>
        private object _lockObj = new object();
        internal void InitializeChildren()
        {
            this.Children = new ObservableCollection<TreeViewItemViewModel>();
            // Registers the lock so WPF bindings can take change notifications for Children raised
            // from other threads.
            BindingOperations.EnableCollectionSynchronization(this.Children, _lockObj);
        }

        /// <summary>
        /// Containers never show the default label, even when IsDefault is set.
        /// </summary>
        public override string Name
        {
            get
            {
                return QueryConName;
            }
        }
    }
}
