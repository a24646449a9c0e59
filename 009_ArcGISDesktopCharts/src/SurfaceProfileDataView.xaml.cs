/*
 * Code-behind that puts a data grid cell into edit mode as soon as it gets focus, so tabbing or
 * clicking into a cell starts editing.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Charts
{
    partial class SurfaceProfileDataView
    {
        public SurfaceProfileDataView()
        {
            InitializeComponent();
        }

        private void DataGridCell_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is DataGridCell cell)
            {
                cell.IsEditing = true;
            }
        }
    }
}
