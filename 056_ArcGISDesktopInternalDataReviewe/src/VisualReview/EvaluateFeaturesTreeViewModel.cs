/*
 * Holds the state behind the evaluate-features tree: the top-level items, the multi-selection, a
 * context menu, and references to the first, last and last updated item. Layer and feature nodes
 * reach ItemSelection through the root node that wraps this view model, so all of them read and
 * change one shared selection. Changes are published through SetProperty or NotifyPropertyChanged
 * for data binding.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Item = ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
    internal class EvaluateFeaturesTreeViewModel : ViewModelBase, IMultiSelectTreeViewModel
    {
        #region Members

        private ObservableCollection<Item> _items;
        private ContextMenu _itemsContextMenu;
        private Item _firstItem;
        private Item _lastItem;
        private Item _lastUpdatedItem;
        #endregion

        #region Constructor
        public EvaluateFeaturesTreeViewModel()
        {
            // The selection object is only assigned here, so every node sees the same instance for
            // the view model's lifetime.
            this.ItemSelection = new TreeViewSelection();
            // The menu is built by the framework from its registered ID.
            this.ItemsContextMenu = FrameworkApplication.CreateContextMenu("esri_dataReviewer_EvaluateFeaturesContextMenu", null);
        }
        #endregion

        #region IMultiSelectTreeViewModel
        public ObservableCollection<Item> Items
        {
            get { return this._items; }
            set { this.SetProperty(ref this._items, value, () => this.Items); }
        }
        public ContextMenu ItemsContextMenu
        {
            // Returns null instead of a menu that has no entries.
            get { return this._itemsContextMenu.Items.Count <= 0 ? null : this._itemsContextMenu; }
            private set
            {
                // The old menu's entries are cleared before the new menu is stored.
                if (this._itemsContextMenu != null)
                    this._itemsContextMenu.Items.Clear();
                this.SetProperty(ref this._itemsContextMenu, value, () => this.ItemsContextMenu);
            }
        }
        public TreeViewSelection ItemSelection { get; private set; }
        #endregion

        public Item FirstItem
        {
            get { return this._firstItem; }
            set { this.SetProperty(ref this._firstItem, value, () => this.FirstItem); }
        }
        public Item LastItem
        {
            get { return this._lastItem; }
            set { this.SetProperty(ref this._lastItem, value, () => this.LastItem); }
        }
        public Item LastUpdatedItem
        {
            get { return _lastUpdatedItem; }
            set { this.SetProperty(ref this._lastUpdatedItem, value, "LastUpdatedItem"); }
        }
    
        /// <summary>
        /// Writes the field directly and raises the LastUpdatedItem notification on each call, even
        /// when the same item is passed again.
        /// </summary>
        public void Update(Item item)
        {
            _lastUpdatedItem = item;
            NotifyPropertyChanged("LastUpdatedItem");
        }
    }
}
