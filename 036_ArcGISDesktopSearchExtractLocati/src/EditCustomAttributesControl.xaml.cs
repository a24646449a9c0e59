/*
 * Relays list-box events to whatever view model is the DataContext, through small interfaces.
 * Selection changes go to IItemSelectionVM, double-clicks to IItemDoubleClickedVM and dropped
 * ".lxtca" files to IFilesDroppedVM. If the DataContext does not implement an interface, that
 * event is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for EditCustomAttributesControl.xaml
    /// </summary>
    internal partial class EditCustomAttributesControl : UserControl
    {
        public EditCustomAttributesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reports newly selected items before deselected ones. Each item is reported on its own,
        /// so a multi-item change makes several calls.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var itemSelectionVM = this.DataContext as IItemSelectionVM;

            foreach (object itm in e.AddedItems)
            {
                if (itemSelectionVM != null)
                    itemSelectionVM.SetItemSelection(itm, true);
            }

            foreach (object itm in e.RemovedItems)
            {
                if (itemSelectionVM != null)
                    itemSelectionVM.SetItemSelection(itm, false);
            }
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Passes the item content, which is null if the sender is not a ListBoxItem.
            object item = (sender as ListBoxItem)?.Content;
            (this.DataContext as IItemDoubleClickedVM)?.ItemDoubleClicked(item);
        }

        private void ListBox_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Accepts or rejects the drag for ".lxtca" files only, using the same filter as the
            // drop handler.
            Utils.FileFolder_DragEnterOver(sender, e, false, ".lxtca");
        }

        private void ListBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            (this.DataContext as IFilesDroppedVM)?.filesDropped(Utils.FileFolder_Drop(sender, e, false, ".lxtca"));
        }
    }
}
