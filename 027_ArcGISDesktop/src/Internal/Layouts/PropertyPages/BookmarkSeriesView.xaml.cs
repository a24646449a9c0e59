using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
    /// <summary>
    /// Interaction logic for BookmarkSeriesView.xaml
    /// </summary>
    public partial class BookmarkSeriesView : ResourceDictionary
    {
        public BookmarkSeriesView()
        {
            InitializeComponent();
        }

        #region Methods

        #region Event Handlers

        /// <summary>
        /// called when the ExtentExpander is expanded
        /// </summary>
        /// <remarks>the extent expander is bound to two properties IsCurrentExtentExpanded/IsOutlineViewExpanded
        /// Using IsExpanded DependencyPropertyDescriptor.AddValueChanged causes a ton a performance issues in the UI
        /// Hence for now that property will continue to be bound once we we will need to find a better way to monitor whenever
        /// the IsExpanded property is toggled in Xaml.
        /// </remarks>
        public void OnExpanderExpanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            // Only the expander named ExtentExpander scrolls into view. Other expanders that share
            // this handler do nothing here.
            if (expander.Name == "ExtentExpander")
            {
                expander.BringIntoView(CoreUtil.GetExtent(expander, "_mapSeriesPage"));
            }
        }

        /// <summary>
        /// Called when the 'Add' ListBox is loaded.
        /// This clears the selected items in the ListBox in case we are
        /// opening this dockpane again - The Add list doesn't maintain
        /// the highlight as the user navigates to another dockpane, so we
        /// should reset the selections for that list
        /// </summary>
        private void OnAddListLoaded(object sender, RoutedEventArgs e)
        {
            var view = sender as ListBox;
            if (view == null)
                return;
            // This resets any leftover highlight each time the list loads.
            view.SelectedItems.Clear();
        }

        /// <summary>
        /// Called when the user selects new items in the 'Add' ListBox.
        ///
        /// The 'Add' ListBox has a hierarchical structure, grouped by category
        /// and allows multi-selection.
        ///
        /// If the user selects a category from this list, we'll also select
        /// all of the items that are under that category.
        /// </summary>
        private void OnAddListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early during the loop's own additions, so nested events do not rerun the
            // category expansion.
            if (_selecting)
                return;
            var view = sender as ListBox;
            if (view == null)
                return;

            // Acts only when exactly one item is selected and it is a category string. The
            // bookmarks that follow it in the flat list are then added to the selection. Selecting
            // two items never triggers the expansion.
            if (view.SelectedItems?.Count == 1 && view.SelectedItem is string)
            {
                // Adding to SelectedItems raises SelectionChanged again while the loop runs. The
                // flag makes those nested calls return at once.
                _selecting = true; // prevent recursion
                // The list is flat, and a category's bookmarks sit right after its string entry.
                // The scan stops at the first item that is not a CIMBookmarkMapSeriesPage, which
                // is normally the next category. A category at the end of the list with no
                // bookmarks adds nothing.
                for (var i = view.SelectedIndex + 1; i < view.Items.Count; i++)
                {
                    var o = view.Items[i];
                    if (!(o is CIMBookmarkMapSeriesPage))
                        break;
                    view.SelectedItems.Add(view.Items[i]);
                }
                // The flag must be cleared, or later selections would be ignored.
                _selecting = false;
            }
        }

        #endregion

        private bool _selecting;
        private ListBox _itemsList;

        /// <summary>
        /// The list is kept so the view model's reload notification can scroll it. The handler is
        /// subscribed on each Loaded event, replacing any earlier subscription.
        /// </summary>
        private void _itemsList_Loaded(object sender, RoutedEventArgs e)
        {
            var oldVm = _itemsList?.DataContext as BookmarkSeriesViewModel;
            if (oldVm != null)
                oldVm.PropertyChanged -= Vm_PropertyChanged;
            _itemsList = sender as ListBox;
            var vm = _itemsList?.DataContext as BookmarkSeriesViewModel;
            if (vm != null)
            {
                vm.PropertyChanged -= Vm_PropertyChanged;
                vm.PropertyChanged += Vm_PropertyChanged;
            }
        }

        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A reload keeps the current selection but can leave it off-screen. The first selected
            // item is scrolled back into view.
            if (e.PropertyName == "Items") // we're reloading
            {
                if (_itemsList?.SelectedItems != null && 0 < _itemsList.SelectedItems.Count) // lets scroll the first selected item into view
                {
                    _itemsList.ScrollIntoView(_itemsList.SelectedItems[0]);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// utility class use to show a bookmark category and its bookmarks in the bookmark property view
    /// </summary>
    internal class BookmarkCategoryItem : PropertyChangedBase
    {
        /// <summary>
        /// construct a category item
        /// </summary>
        /// <param name="category"> he name of the category (for the category group)</param>
        public BookmarkCategoryItem(string category)
        {
            Category = category;
        }

        #region Properties

        /// <summary>
        /// the name of the category
        /// </summary>
        public string Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value, () => Category); }
        }

        /// <summary>
        /// true if this category name is being edited
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            set { SetProperty(ref _isEditing, value, () => IsEditing); }
        }

        #endregion

        #region Fields
        private string _category;
        private bool _isEditing;
        #endregion
    }
}
