/*
 * Relays list-box selection changes and item double-clicks to the DataContext, through
 * IItemSelectionVM and IItemDoubleClickedVM. If the DataContext does not implement an interface,
 * that event is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for EditKeywordsControl.xaml
    /// </summary>
    internal partial class EditKeywordsControl : UserControl
    {
        public EditKeywordsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reports newly selected items first and deselected ones after, one call for each item.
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
            object item = (sender as ListBoxItem)?.Content;
            (DataContext as IItemDoubleClickedVM)?.ItemDoubleClicked(item);
        }
    }
}
