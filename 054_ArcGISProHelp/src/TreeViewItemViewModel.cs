/*
 * Base view model for nodes shown in the help tree and tile views. It holds the parent, the
 * children, and expansion and selection state with change notification. Children can be loaded
 * lazily: a shared placeholder child stands in until the first expansion replaces it with what
 * LoadChildren adds. The invoked command turns a click into navigation for a topic, or into
 * showing a book's children in the root view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ArcGIS.Pro.Help
{
    class TreeViewItemViewModel : PropertyChangedBase
    {
        /// <summary>
        /// One shared placeholder instance. HasDummyChild compares by reference, so only this exact
        /// object counts as the placeholder.
        /// </summary>
        static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();

        private readonly TreeViewItemViewModel _parent;
        private readonly ObservableCollection<TreeViewItemViewModel> _children = new ObservableCollection<TreeViewItemViewModel>();
        private bool _isExpanded;
        private bool _isSelected;
        private TreeViewItemViewModel _selectedItem;
        private RelayCommand _itemInvokedCommand;

        protected TreeViewItemViewModel(TreeViewItemViewModel parent, bool lazyLoadChildren)
        {
            _parent = parent;

            // Lazy nodes start with the placeholder so the tree shows them as expandable before
            // their real children exist.
            if (lazyLoadChildren)
            {
                this._children.Add(DummyChild);
            }
        }

        internal TreeViewItemViewModel()
        {
        }

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return this._children; }
        }

        public String TileWidth
        {
            get
            {
                return "248";
            }
        }

        public Boolean HasDummyChild
        {
            get
            {
                // True only when the placeholder is the sole child, meaning the children have not
                // been loaded yet.
                return this.Children.Count == 1 && this.Children[0] == DummyChild;
            }
        }

        public Boolean IsExpanded
        {
            get { return this._isExpanded; }
            set
            {
                this.SetProperty(ref this._isExpanded, value, () => this.IsExpanded);
                // When a tree node is expanded then also expand all of its ancestors
                if (_isExpanded && _parent != null)
                {
                    // Each parent's setter repeats this step, so the whole path to the root opens.
                    // Collapsing leaves ancestors as they are.
                    _parent.IsExpanded = true;
                }

                // Runs on the first expand or collapse alike. The placeholder is removed before
                // LoadChildren runs, so subclasses start from an empty list.
                if (this.HasDummyChild)
                {
                    this.Children.Remove(DummyChild);
                    this.LoadChildren();
                }
            }
        }

        public virtual bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this.SetProperty(ref this._isSelected, value, () => this.IsSelected);
            }
        }

        protected virtual void LoadChildren() { }

        public TreeViewItemViewModel Parent
        {
            get { return this._parent; }
        }

        internal bool ItemDragged { get; set; }

        public TreeViewItemViewModel SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                SetProperty(ref this._selectedItem, value, () => this.SelectedItem);
            }
        }

        public ICommand ItemInvokedCommand
        {
            get
            {
                if (_itemInvokedCommand == null)
                {
                    _itemInvokedCommand = new RelayCommand((param) =>
                    {
                        this.ItemInvoked();
                    });
                }
                return _itemInvokedCommand;
            }
        }

        private void ItemInvoked()
        {
            // A drag ends with an invoke. This flag swallows exactly that one invoke and is then
            // reset.
            if (ItemDragged)
            {
                ItemDragged = false;
                return;
            }

            // A topic selection navigates the root model. A book selection replaces the root
            // view's current children with the book's children and switches to the Book view type.
            if (this.SelectedItem is TopicViewModel)
            {
                RootViewModel.Current.Navigate(this._selectedItem);
            }
            else if (this.SelectedItem is BookViewModel)
            {
                (MainViewModel.Current.CurrentViewModel as RootViewModel).CurrentChildren = this.SelectedItem.Children;
                MainViewModel.Current.ViewType = ViewType.Book;
            }
        }
    }
}
