/*
 * Window code-behind that copies the data grid's selected rows into the view model's
 * SelectedRecords whenever the selection changes.
 */
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
    internal partial class ImageNameComposerView : MetroWindow
    {
        public ImageNameComposerView()
        {
            InitializeComponent();
        }

        private async void OnDgSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ToList snapshots the selection so later grid changes don't alter the list handed
            // over.
            var items = (sender as DataGrid).SelectedItems.OfType<object>().ToList();

            if (DataContext is not ImageNameComposerViewModel viewModel)
                return;

            //to handle selection change for multiselect datagrid 
            if (viewModel.SelectedRecords?.Count == 1 && items.Count == 1)
            {
                // CameraID is read through dynamic binding, so reselecting the same single row
                // leaves SelectedRecords untouched.
                if (viewModel.SelectedRecords[0].CameraID == ((dynamic)items[0]).CameraID)
                    return;
            }
            viewModel.SelectedRecords = items;
        }
    }
}
