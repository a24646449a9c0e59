/*
 * Models one node of the change reporter tree, whose branches group change records and whose
 * leaves are CRLastTreeItemViewModel items. Each node owns a thread-safe child collection, exposes
 * that collection's default view for binding, and keeps a link to its parent. Edits to the tree go
 * through AddChild, RemoveChild and ChangeParent, which re-raise ChildrenCount up to the root.
 * Removing the last child prunes the emptied node from its parent, and this repeats upward until
 * an emptied root is dropped from the session's root list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal class CRTreeItemViewModel : ViewModelBase, ICRTreeItem
    {
        public CIMWorkspaceConnection WorkspaceConnection
        {
            get { return _WorkspaceConnection; }
            set
            {
                SetProperty(ref _WorkspaceConnection, value, () => WorkspaceConnection);
            }
        }
        public ICRTreeItem Parent
        {
            get { return _Parent; }
            set
            {
                SetProperty(ref _Parent, value, () => Parent);
            }
        }

        public System.ComponentModel.ICollectionView ChildrenView
        {
            get { return _childrenView; }
            set
            {
                SetProperty(ref _childrenView, value, () => ChildrenView);
            }
        }
        public string ItemName
        {
            get { return _ItemName; }
            set
            {
                SetProperty(ref _ItemName, value, () => ItemName);
            }
        }
        public ThreadSafeObservableCollection<ICRTreeItem> Children
        {
            get { return _Children; }
            set
            {
                SetProperty(ref _Children, value, () => Children);
            }
        }

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                SetProperty(ref _IsSelected, value, () => IsSelected);
            }
        }
        public bool IsExpandable
        {
            get { return _IsExpandable; }
            set
            {
                SetProperty(ref _IsExpandable, value, () => IsExpandable);
            }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                SetProperty(ref _IsExpanded, value, () => IsExpanded);

            }
        }

        public bool HasChildren
        {
            get
            {
                return _HasChildren;
            }
            set
            {
                SetProperty(ref _HasChildren, value, () => HasChildren);
            }
        }
        public bool IsVisited
        {
            get
            {
                return _IsVisited;
            }
            set
            {
                SetProperty(ref _IsVisited, value, () => IsVisited);

            }
        }
        /// <summary>
        /// Holds the node's full path. CreateNodes passes the report Value, whose segments are
        /// joined by "||", and UpdateID rewrites one segment of it.
        /// </summary>
        public string MapID
        {
            get
            {
                return _mapID;
            }
            set
            {
                SetProperty(ref _mapID, value, () => MapID);
            }
        }

        #region Constructors
        /// <summary>
        /// The caller adds the node to its parent's Children only after construction. The view
        /// wraps the same Children collection, so adds and removes show up in it without a rebuild.
        /// Sorting the parent here only takes effect if the parent already holds at least one
        /// child.
        /// </summary>
        internal CRTreeItemViewModel(ICRTreeItem parent, string itemName, string mapID)
        {
            Disposed = false;
            _Parent = parent;
            _Children = new ThreadSafeObservableCollection<ICRTreeItem>();
            ItemName = itemName;
            MapID = mapID;
            IsExpandable = true;
            _childrenView = CollectionViewSource.GetDefaultView(Children);
            if (Parent != null)
                Parent.Sort();
        }

        private CRTreeItemViewModel()
        {
            Disposed = false;
        }
        ~CRTreeItemViewModel()
        {
            Dispose(true);
        }
        protected bool Disposed { get; set; }

        /// <summary>
        /// Disposes the whole subtree depth first. The Disposed flag makes any second call return
        /// at once, including the finalizer's call. Every child must be a CRTreeItemViewModel, or
        /// the cast throws.
        /// </summary>
        public virtual void Dispose(bool garbageCollector)
        {
            if (Disposed)
                return;
            if (_Children != null)
            {
                _Children.ForEachEx((vm) => ((CRTreeItemViewModel)vm).Dispose(garbageCollector));
            }
            Disposed = true;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Counts leaves, not direct children. A node with no children counts as 1; any other node
        /// sums its children's counts. Example: a node whose two children hold 3 and 2 leaves
        /// reports 5. The value is computed on each read, so bound views refresh only on the
        /// notifications from UpdateChildrenCountUpTree.
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                if (Children.Count > 0)
                    return Children.Sum(x => ((CRTreeItemViewModel)x).ChildrenCount);
                else
                    return 1;
            }
        }
        private CIMWorkspaceConnection _WorkspaceConnection;
        private ICRTreeItem _Parent;
        private System.ComponentModel.ICollectionView _childrenView;
        private string _ItemName;
        private ThreadSafeObservableCollection<ICRTreeItem> _Children;
        private bool _IsSelected;
        private bool _IsExpandable;
        private bool _IsExpanded;
        private bool _HasChildren;
        private bool _IsVisited;
        private string _mapID;
        #endregion
        #region Accessor Methods

        /// <summary>
        /// Searches ancestors only, starting at Parent, and compares names case-insensitively. It
        /// returns the nearest match, or null once it passes the root. Example: for a leaf under
        /// "M1" under "To Review", GetParent("to review") skips M1 and returns the root.
        /// </summary>
        public ICRTreeItem GetParent(string itemName)
        {
            ICRTreeItem tempParent = Parent;
            if (tempParent == null) return null;
            if (tempParent.ItemName.ToLower().Equals(itemName.ToLower())) return tempParent;
            return tempParent.GetParent(itemName);
        }
        /// <summary>
        /// Detaches from the old parent first. If this node was that parent's only child, the old
        /// parent is pruned as well. Parent must be non-null here.
        /// </summary>
        public void ChangeParent(ICRTreeItem newParent)
        {
            Parent.RemoveChild(this);
            _Parent = newParent;

            _Parent.AddChild(this);
        }
        /// <summary>
        /// An emptied node removes itself from its own parent, and this recurses upward. An emptied
        /// root is removed from Children2 of the active pane's selected session.
        /// </summary>
        public void RemoveChild(ICRTreeItem child)
        {
            Children.RemoveEx(child);
            UpdateChildrenCountUpTree();
            if (Children.Count() <= 0)
            {
                if (this.Parent != null)
                {
                    Parent.RemoveChild(this);
                }
                else
                {
                    // Only the change reporter pane holds sessions; with any other pane active the
                    // cast yields null and nothing is removed.
                    var crPane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
                    if (crPane != null)
                        crPane.SelectedSession.Children2.RemoveEx(this);
                }
            }
        }


        public void AddChild(ICRTreeItem child)
        {
            Children.AddEx(child);
            UpdateChildrenCountUpTree();
        }
        /// <summary>
        /// Raises ChildrenCount on this node and on every ancestor. Each parent must be a
        /// CRTreeItemViewModel for the cast to succeed.
        /// </summary>
        public void UpdateChildrenCountUpTree()
        {
            this.NotifyPropertyChanged("ChildrenCount");

            if (Parent != null)
            {
                ((CRTreeItemViewModel)Parent).NotifyPropertyChanged("ChildrenCount");
                Parent.UpdateChildrenCountUpTree();
            }
        }
        /// <summary>
        /// Set once a sort description has been added, so each node gets at most one.
        /// </summary>
        private bool _sortSet = false;
        /// <summary>
        /// Splitting on '|' characters and dropping empty entries turns "A||B||C" into A, B and C.
        /// Replacing B with X and rejoining gives "A||X||C". oldValue must be one of the segments;
        /// otherwise IndexOf returns -1 and the indexer throws.
        /// </summary>
        internal void UpdateID(string oldValue, string newValue)
        {
            var list = MapID.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var index = list.IndexOf(oldValue);
            list[index] = newValue;
            MapID = String.Join("||", list);
        }
        /// <summary>
        /// The first child picks the sort key: leaves sort by SourceOID and branches by ItemName,
        /// both ascending. With no children nothing is added, and a later call can try again.
        /// </summary>
        public void Sort()
        {
            if (_sortSet) return;
            if (Children.Count() > 0)
            {
                SortDescription sd;
                if (Children.First() is CRLastTreeItemViewModel)
                    sd = new SortDescription("SourceOID", ListSortDirection.Ascending);
                else
                    sd = new SortDescription("ItemName", ListSortDirection.Ascending);

                _childrenView.SortDescriptions.Add(sd);
                _sortSet = true;
            }
        }
        #endregion

    }
}
