using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class TypeFilterGroupInfoModel : PropertyChangedBase
    {
        private string _name = string.Empty;
        private bool _isSelected;
        private ICollectionView _childrenView;
        private object _childrenLock = new object();
        private string _searchTerm;
        private ObservableCollection<TypeFilterInfoModel> _children = new ObservableCollection<TypeFilterInfoModel>();

        public TypeFilterGroupInfoModel()
        {
            // Children may be added from a background thread, so WPF must take this same lock when
            // reading the collection; AddChildren and ToggleChildSelection lock it too.
            BindingOperations.EnableCollectionSynchronization(_children, _childrenLock);
            _childrenView = CollectionViewSource.GetDefaultView(_children);
            _childrenView.Filter = FilterChildren;
        }

        /// <summary>
        /// Whether the Type Filter Group Info Model is selected
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
                // Runs on every set, so setting the group to the same value still overwrites every
                // child's selection.
                ToggleChildSelection();
            }
        }

        /// <summary>
        /// Name of the Type Filter Group Info Model
        /// </summary>
        public string Name
        {
            get { return _name; }
            set 
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// List of children of the Type Filter Group Info Model
        /// </summary>
        public ObservableCollection<TypeFilterInfoModel> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Total number of children of the Type Filter Group Info Model
        /// </summary>
        public int TotalChildrenCount
        {
            get {
                return _children.Count;
            }
        }

        /// <summary>
        /// Total number of selected children of the Type Filter Group Info Model
        /// </summary>
        public int SelectedChildrenCount
        {
            get
            {
                return _children.Count(tf => tf.IsSelected);
            }
        }

        /// <summary>
        /// Adds children to the Type Filter Group
        /// </summary>
        /// <param name="typeFilters">List of type filter objects to add</param>
        public void AddChildren(IEnumerable<TypeFilterInfoModel> typeFilters)
        {
            lock (_childrenLock)
            {
                foreach (var tf in typeFilters)
                {
                    _children.Add(tf);
                    // Need to listen for when the checkbox is clicked. This will update our TotalChildrenCount and SelectedChildrenCount
                    tf.PropertyChanged += TypeFilter_PropertyChanged;
                }
            }
            NotifyPropertyChanged("TotalChildrenCount");
            NotifyPropertyChanged("SelectedChildrenCount");
        }

        /// <summary>
        /// Updates filter based on the search term entered
        /// </summary>
        /// <param name="searchTerm">Search term entered by user</param>
        public void UpdateFilter(string searchTerm)
        {
            // Stored before the dispatch so the queued re-filter reads the latest term, even if
            // several updates queue up.
            _searchTerm = searchTerm;

            // The view is re-filtered on the UI thread because the default view belongs to the
            // dispatcher. Assigning the same predicate again makes the view run it over every
            // child with the new term.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (_childrenView != null)
                {
                    _childrenView.Filter = FilterChildren;
                }
            });
        }

        /// <summary>
        /// Filters children based on the current search term. Returns true if the child's name contains the 
        /// search term.
        /// </summary>
        /// <param name="obj">The child in the _children list that we are checking for a match</param>
        private bool FilterChildren(object obj)
        {
            var retVal = true;
            // The cast assumes the view only ever holds TypeFilterInfoModel items, which holds
            // because it wraps _children.
            var typeFilter = (TypeFilterInfoModel)obj;

            // A null or empty term lets every child through.
            if (!string.IsNullOrEmpty(_searchTerm))
            {
                // Matching ignores case and checks only for containment, so "road" matches a child
                // named "Roads".
                retVal = typeFilter.Name.ToLower().Contains(_searchTerm.ToLower());
            }

            return retVal;
        }

        /// <summary>
        /// The child objects are monitored to respond if any of their properties change. This will call NotifyPropertyChanged 
        /// for the children counts.
        /// </summary>
        private void TypeFilter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any child property change raises both counts, not only IsSelected changes.
            NotifyPropertyChanged("TotalChildrenCount");
            NotifyPropertyChanged("SelectedChildrenCount");
        }

        /// <summary>
        /// When the checkbox next to the group name is clicked, propagate the selection to the children
        /// </summary>
        private void ToggleChildSelection()
        {
            lock(_childrenLock)
            {
                foreach (var tf in _children)
                {
                    // Each child raises PropertyChanged when set, so the counts are raised once
                    // per child.
                    tf.IsSelected = _isSelected;
                }
            }
        }
    }
}
