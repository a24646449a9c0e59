/*
 * Code-behind for a WPF user control that sorts a spectral library tree list view when a column
 * header is tapped. Each tap moves the tapped column's sort direction one step along a cycle and
 * clears the direction on every other column. The resulting direction is turned into a sort
 * description on the view's item adapter, and the tree is then invalidated from its root so the
 * new order is shown.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewerProperties
{
    /// <summary>
    /// Interaction logic for SpectralSignatureDataView.xaml
    /// </summary>
    internal partial class SpectralSignatureDataView : UserControl
    {
        public SpectralSignatureDataView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the sender is a TreeListView, the tapped column is not null and the
        /// item adapter is a DefaultSpecLibTreeViewItemAdapter.
        /// </summary>
        private void SpecLibTreeListView_ColumnHeaderTapped(object sender, TreeListViewColumnEventArgs e)
        {
            //enable sorting when you click on the headers
            TreeListView treeListView = sender as TreeListView;
            if (treeListView != null && e.Column != null)
            {
                var adapter = treeListView.ItemAdapter as DefaultSpecLibTreeViewItemAdapter;
                if (adapter != null)
                {
                    //Sort Icon...
                    //set to all null to reset
                    ColumnSortDirection? direction = null;

                    // The cycle is unsorted, then Ascending, then Descending, then unsorted again;
                    // for example, a column already Descending goes back to unsorted.
                    switch (e.Column.SortDirection)
                    {
                        case ColumnSortDirection.Ascending:
                            {
                                direction = ColumnSortDirection.Descending;
                                break;
                            }
                        case ColumnSortDirection.Descending:
                            {
                                direction = null;
                                break;
                            }
                        default:
                            {
                                direction = ColumnSortDirection.Ascending;
                                break;
                            }
                    }

                    //update only one column
                    foreach (var tc in treeListView.Columns)
                    {
                        var tlc = tc;
                        // Every column except the tapped one gets null, so at most one header
                        // shows a sort icon; when the new direction is null, the tapped column is
                        // cleared as well.
                        tlc.SortDirection = ((e.Column == tc) && direction.HasValue) ? direction.Value : null;
                    }

                    if (direction.HasValue)
                    {
                        // The column's Tag text is used as the property name the adapter sorts by.
                        adapter.SortDescription = new System.ComponentModel.SortDescription(e.Column.Tag?.ToString(), (direction == ColumnSortDirection.Descending) ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
                    }
                    else
                    {
                        //reset
                        adapter.SortDescription = null;
                    }

                    // This must run after the sort description is set so that the re-sort uses the
                    // new description.
                    treeListView.InvalidateChildren(treeListView.RootItem);//this does the actual sorting
                }
            }

        }

    }
}
