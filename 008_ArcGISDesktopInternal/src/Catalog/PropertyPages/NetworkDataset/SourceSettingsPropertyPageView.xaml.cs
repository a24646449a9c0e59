/*
 * Code-behind for a WPF user control whose data grid handler scrolls the newly selected row into
 * view.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Interaction logic for SourceSettingsPropertyPageView.xaml
    /// </summary>
    public sealed partial class SourceSettingsPropertyPageView : UserControl
    {
        public SourceSettingsPropertyPageView()
        {
            InitializeComponent();
        }

        private void DataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the sender is not a DataGrid, the cast yields null and the null-conditional read
            // skips scrolling.
            var dataGrid = sender as DataGrid;
            var selectedItem = dataGrid?.SelectedItem;
            if (selectedItem != null)
            {
                // Layout is brought up to date first so that ScrollIntoView works from current row
                // positions.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(selectedItem);
            }
        }
    }
}
