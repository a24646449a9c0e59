/*
 * Code-behind for a Metro dialog window that passes its events to the
 * DialogNDDataSourceDefaultChangeViewModel in DataContext. Loading starts the view model's
 * background search for network data sources, double-clicking a list entry accepts it, and closing
 * cancels the search and reactivates the owner window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs
{
    /// <summary>
    /// Interaction logic for DialogNDDataSourceDefaultChangeView.xaml
    /// </summary>
    internal sealed partial class DialogNDDataSourceDefaultChangeView : MetroWindow
    {
        public DialogNDDataSourceDefaultChangeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when DataContext is not the expected view model. Only list items whose
        /// Content is a connection item view model set DialogResult to true, so double-clicks on
        /// other entries are ignored.
        /// </summary>
        private void ListBoxItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DialogNDDataSourceDefaultChangeViewModel vm =
                (this.DataContext as DialogNDDataSourceDefaultChangeViewModel);
            if (vm == null)
            {
                return;
            }
            ListBoxItem asListBoxItem = sender as ListBoxItem;
            if (asListBoxItem?.Content is NDDataSourceConnectionItemViewModel)
            {
                vm.DialogResult = true;
            }
        }

        private void Dialog_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as DialogNDDataSourceDefaultChangeViewModel)?.AddProjectItemsAsync();
        }
        /// <summary>
        /// Cancelling here stops the view model from adding further search batches once the window
        /// is closing.
        /// </summary>
        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
            (this.DataContext as DialogNDDataSourceDefaultChangeViewModel)?.CancelBackgroundSearch();
            Owner?.Activate();
        }
    }
}
