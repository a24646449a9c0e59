/*
 * Hands the view's ControlGrid to its ControlManagerViewModel when the control loads, and tells
 * that view model each time the grid's selection changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    public partial class ControlManagerView : UserControl
    {
        public ControlManagerView()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not a ControlManagerViewModel when Loaded fires, the grid is
            // not handed over.
            if (DataContext is ControlManagerViewModel vm)
            {
                vm.SourceDataGrid = ControlGrid; // your MultiSelectDataGrid
            }
        }
        private void ControlGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ControlManagerViewModel)?.SelectionCompleted();
        }
    }

}
