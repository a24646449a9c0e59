/*
 * A node in a hierarchical change reporter tree view, holding a name, a map identifier, an
 * optional source OID, a parent link and observable children shown through a sortable collection
 * view. Adding or removing a child refreshes the ChildrenCount leaf tally on this node and on each
 * ancestor. Removing the last child prunes the node from its parent, or, for a root, from the
 * selected session of each open change reporter pane. Disposal recurses through the children, and
 * a node already marked disposed returns at once.
 */
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;

using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Data;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal class CR_SessionTreeViewItemViewModel : ViewModelBase
    {
        #region properties
        private ThreadSafeObservableCollection<CR_SessionTreeViewItemViewModel> _children;

        private CR_SessionTreeViewItemViewModel _parent;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _sortSet;
        private ICollectionView _childrenView;

        /// <summary>
        /// Used as the children's sort key when the first child is a CR_SourceOIDItemViewModel.
        /// </summary>
        public int SourceOID;

        public ThreadSafeObservableCollection<CR_SessionTreeViewItemViewModel> Children { get { return _children; } }
        public ICollectionView ChildrenView 
        { 
            get { return _childrenView; }
            set { SetProperty(ref _childrenView, value, () => ChildrenView); } 
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value, () => IsSelected); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value, () => IsExpanded); }
        }

        bool _IsExpandable;
        public bool IsExpandable
        {
            get { return _IsExpandable; }
            set { SetProperty(ref _IsExpandable, value, () => IsExpandable); }
        }

        public CR_SessionTreeViewItemViewModel Parent { get { return _parent; } }

        string _itemName = string.Empty;
        public string ItemName
        {
            get { return _itemName; }
            set { SetProperty(ref _itemName, value, () => ItemName); }
        }

        string _mapID;
        public string MapID
        {
            get { return _mapID; }
            set { SetProperty(ref _mapID, value, () => MapID); }
        }
        #endregion properties

        internal CR_SessionTreeViewItemViewModel(CR_SessionTreeViewItemViewModel parent, string itemName, string mapID)
        {
            Disposed = false;

            _parent = parent;

            _children = new ThreadSafeObservableCollection<CR_SessionTreeViewItemViewModel>();

            ItemName = itemName;
            MapID = mapID;
            IsExpandable = true;

            // Sort later adds its SortDescription to this default view of Children, so the tree's
            // ordering lives on the view rather than in the collection itself.
            _childrenView = CollectionViewSource.GetDefaultView(Children);

            // A new node asks its parent to sort; the parent's Sort does nothing until it finds at
            // least one child, and after it adds a sort once it never adds another.
            if (Parent != null)
            {
                Parent.Sort();
            }
        }

        /// <summary>
        /// This constructor leaves _children null, which is why Dispose checks it before recursing.
        /// </summary>
        private CR_SessionTreeViewItemViewModel() : base()
        {
            Disposed = false;
        }

        ~CR_SessionTreeViewItemViewModel() 
        {
            Dispose(true);
        }

        protected bool Disposed { get; set; }

        /// <summary>
        /// Repeated calls return early through the Disposed flag, and each child is disposed with
        /// the same argument before this node is marked.
        /// </summary>
        public virtual void Dispose(bool garbageCollector)
        {
            if (Disposed)
            {
                return;
            }

            if (_children != null)
            {
                _children.ForEachEx(vm =>
                {
                    vm?.Dispose(garbageCollector);
                }, null);
            }

            Disposed = true;
        }

        #region methods
        /// <summary>
        /// Counts leaves, not direct children: a node with no children counts as 1. A root with two
        /// branches holding 3 and 1 leaves reports 3 + 1 = 4.
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                if (Children.Count != 0)
                {
                    return Children.Sum(x => x.ChildrenCount);
                }
                return 1;
            }
        }

        /// <summary>
        /// Walks up the ancestors, never testing this node itself, and returns the nearest one
        /// whose name matches ignoring case, or null at the root.
        /// </summary>
        public CR_SessionTreeViewItemViewModel GetParent(string itemName)
        {
            var parent = Parent;
            if (parent == null)
            {
                return null;
            }

            if (parent.ItemName.ToLower().Equals(itemName.ToLower()))
            {
                return parent;
            }
            else
            {
                return parent.GetParent(itemName);
            }
        }

        /// <summary>
        /// Parent must be non-null here; detaching first can prune the old parent and its emptied
        /// ancestors before this node joins newParent.
        /// </summary>
        public void ChangeParent(CR_SessionTreeViewItemViewModel newParent)
        {
            Parent.RemoveChild(this);
            _parent = newParent;
            _parent.AddChild(this);
        }

        internal void RemoveChild(CR_SessionTreeViewItemViewModel child) 
        {
            Children.RemoveEx(child);
            // Counts are refreshed before the emptiness check, so ancestors are notified even when
            // this node is about to be pruned.
            UpdateChildrenCountUpTree();

            // A branch left with no children removes itself from its own parent, and this can
            // repeat all the way up; a root that empties is taken out of the selected session in
            // each open change reporter pane.
            if (Children.Count() <= 0) // need to remove the node from tree
            {
                if (Parent != null)
                {
                    Parent.RemoveChild(this);
                }
                else
                {
                    foreach (var pane in FrameworkApplication.Panes.OfType<ChangeReporterPaneViewModel>())
                    {
                        pane.SelectedSession?.Children2.RemoveEx(this);
                    }
                }
            }
        }

        internal void AddChild(CR_SessionTreeViewItemViewModel child) 
        {
            Children.AddEx(child, true);
            UpdateChildrenCountUpTree();
        }

        /// <summary>
        /// Each level raises ChildrenCount for itself and for its parent and then recurses, so
        /// every ancestor's binding sees the new leaf total.
        /// </summary>
        private void UpdateChildrenCountUpTree() 
        {
            NotifyPropertyChanged("ChildrenCount");
            if (Parent != null)
            {
                Parent.NotifyPropertyChanged("ChildrenCount");
                Parent.UpdateChildrenCountUpTree();
            }
        }

        internal void UpdateID(string oldValue, string newValue)
        {
            // Splitting on the characters of "||" breaks at every single '|' and drops the empty
            // pieces, so "A||B" yields A and B, which are then joined back with "||". If oldValue
            // is not among the pieces, IndexOf gives -1 and the assignment throws
            // ArgumentOutOfRangeException.
            var mapIDParts = MapID.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var index = mapIDParts.IndexOf(oldValue);
            mapIDParts[index] = newValue;

            MapID = String.Join("||", mapIDParts);
        }

        internal void Sort()
        {
            if (_sortSet)
            {
                return;
            }

            if (Children.Count() > 0)
            {
                // The key is chosen from the first child only: SourceOID for source OID items,
                // otherwise ItemName, both ascending.
                SortDescription sd = Children.First() is CR_SourceOIDItemViewModel ? new SortDescription("SourceOID", ListSortDirection.Ascending) : new SortDescription("ItemName", ListSortDirection.Ascending);
                _childrenView.SortDescriptions.Add(sd);

                _sortSet = true;
            }
        }

        #endregion
    }
}
