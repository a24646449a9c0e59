/*
 * Code-behind for a stereo table grid that forwards grid events to the StereoTableViewModel held
 * in DataContext; each handler returns silently when DataContext is not that type. Sorting toggles
 * the column's direction and asks the view model to sort, a source update scrolls to the current
 * pair, and a double-click adds the selection.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Grids;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using Microsoft.Win32;
using System.Xml.XPath;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    /// <summary>
    /// Interaction logic for StereoTableView.xaml
    /// </summary>
    internal partial class StereoTableView : UserControl
    {
        public StereoTableView()
        {
            InitializeComponent();
        }

        private async void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            var st = this.DataContext as StereoTableViewModel;
            if (st == null)
                return;

            // The column's direction is read before the grid changes it. "Ascending" becomes
            // "Descending", and anything else, including no sort (null), becomes "Ascending".
            string newDirection = e.Column.SortDirection?.ToString() == "Ascending" ? "Descending" : "Ascending";

            await st.UpdateSorted(e.Column.SortMemberPath, newDirection);
        }

        private void OnSourceUpdated(object sender, DataTransferEventArgs e)
        {
            var st = this.DataContext as StereoTableViewModel;
            if (st == null)
                return;

            var grid = sender as DataGrid;
            if (grid == null)
                return;

            if (st.CurrentPair == null)
                return;

            // This keeps the current pair visible after bound data is pushed to the source.
            grid.ScrollIntoView(st.CurrentPair);
        }

        private async void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var st = this.DataContext as StereoTableViewModel;
            if (st == null)
                return;

            // SelectedIndex is -1 when no row is selected, so a double-click with no selection
            // does nothing.
            if (st.SelectedIndex > -1)
                await st.OnAddAsync();
        }
    }
}
