using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class ImageListView : UserControl
    {
        public ImageListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Triggered when a double click is triggered on a DataGridRowHeader. Zooms to corresponding image if any.
        /// </summary>
        private async void OnDgRowHeaderDoubleClicked(object sender, RoutedEventArgs e)
        {
            // Returns quietly when the handler is raised by anything other than a row header, or
            // when no ImageListViewModel is bound.
            if (sender is not DataGridRowHeader header)
            {
                return;
            }

            if (DataContext is not ImageListViewModel vm)
            {
                return;
            }

            // A row header inherits its row's DataContext, so the item bound to the double-clicked
            // row is what gets passed for zooming.
            await vm.ZoomToImageAsync(header.DataContext);
            e.Handled = true;
        }
    }
}
