/*
 * Binds the type column's visibility to a flag on the current view model and handles column header
 * taps to cycle the tree list's sorting. Before the sort is applied it saves the selected sample
 * nodes and their brushes. It then invalidates the tree and queues a callback on the dispatcher
 * that reselects those nodes with their saved brushes. While the reselection runs, the view model
 * is switched to cached colours, and it is switched back to calculated colours afterwards.
 */
using QuaneniaSoftware.Windows.Controls.Grids;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
    /// <summary>
    /// Interaction logic for SpectralLibraryBrowseView.xaml
    /// </summary>
    internal partial class SpectralLibraryBrowseView : UserControl
    {
        public SpectralLibraryBrowseView()
        {
            InitializeComponent();

            // The source is the control itself, so the path reaches whatever object is currently
            // set as its DataContext.
            var BindingInfoObject = new System.Windows.Data.Binding("DataContext.InputSpectralLibraryIsNotEsriOrEnvi");
            BindingInfoObject.Source = this;
            BindingOperations.SetBinding(TypeColumn, TreeListViewColumn.IsVisibleProperty, BindingInfoObject);
        }
        private void SpecLibTreeListView_ColumnHeaderTapped(object sender, TreeListViewColumnEventArgs e)
        {
            if (sender is not TreeListView listView || e.Column is null)
                return;

            if (listView.ItemAdapter is not DefaultSpecLibTreeViewItemAdapter adapter)
                return;

            // The selection and its brushes are captured before sorting so that they can be put
            // back after the tree is invalidated. Each brush sits at the same index as its item.
            var savedSelectedItems = listView.SelectedItems.Cast<SampleTreeInfoNodeViewModel>().ToList();
            var savedColors = savedSelectedItems.Select(item => item.SampleBrush).ToList();

            // Emulate WPF sort toggling
            var newDirection = (e.Column.SortDirection) switch
            {
                null => ColumnSortDirection.Ascending,
                ColumnSortDirection.Ascending => ColumnSortDirection.Descending,
                ColumnSortDirection.Descending => (ColumnSortDirection?)null,
                _ => (ColumnSortDirection?)null
            };

            // Only the tapped column gets the new direction and every other column is cleared, so
            // at most one column shows a sort. For example, tapping a Descending column gives
            // null, which clears all columns.
            foreach (TreeListViewColumn column in listView.Columns)
                column.SortDirection = ReferenceEquals(e.Column, column) && newDirection is { } newDir
                    ? newDir
                    : default(ColumnSortDirection?);

            // The column's Tag supplies the sort property name. A null direction removes the sort
            // description entirely.
            adapter.SortDescription = newDirection is not null
                ? new SortDescription(e.Column.Tag?.ToString(), newDirection == ColumnSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending)
                : default(SortDescription?);

            listView.InvalidateChildren(listView.RootItem);

            // Queued at Render priority so the reselection runs after this handler returns and the
            // invalidation has been processed.
            Dispatcher.BeginInvoke(() =>
            {
                (DataContext as SpectralLibraryBrowseViewModel).UseSampleTreeViewModelCachedColor();

                using (listView.CreateSelectionBatch())
                {
                    // Restore selected sample colors
                    foreach (var item in savedSelectedItems)
                    {
                        // IndexOf returns the first match, which pairs each item with its saved
                        // brush.
                        var index = savedSelectedItems.IndexOf(item);
                        item.CachedBrush = savedColors[index];
                        adapter.SetIsSelected(listView, item, true);
                    }
                    savedSelectedItems = null;
                }
                (DataContext as SpectralLibraryBrowseViewModel).UseSampleTreeViewModelCalculatedColor();

            }, System.Windows.Threading.DispatcherPriority.Render);
        }
    }
}
