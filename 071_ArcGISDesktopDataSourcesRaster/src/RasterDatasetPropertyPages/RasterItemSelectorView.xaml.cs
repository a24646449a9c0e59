/*
 * Code-behind for the raster item selector view; it forwards ListBox selection changes to the view
 * model that is bound as its DataContext.
 */
using ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    /// <summary>
    /// Interaction logic for  RasterItemSelectorView.xaml
    /// </summary>
    public partial class RasterItemSelectorView : UserControl
    {
        public RasterItemSelectorView()
        {
            InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as System.Windows.Controls.ListBox;
            if (listBox == null)
                return;

            var vm = this.DataContext as RasterItemSelectorViewModel;
            // Only the changed items are passed, as the added and removed lists, not the full
            // selection. If the DataContext is not a RasterItemSelectorViewModel, the event is
            // ignored.
            vm?.OnSelectionChanged(e.AddedItems, e.RemovedItems);
        }
    }
}
