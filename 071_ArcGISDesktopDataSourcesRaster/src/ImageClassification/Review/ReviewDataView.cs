/*
 * Code-behind for a WPF control: wheel turns over the preview image step the view model's
 * PreviewZoom up or down, and each selection change in the paged image list scrolls the chosen
 * item into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    #region EmbeddedContentProvider

    internal partial class ReviewDataView : UserControl
    {
        public ReviewDataView()
        {
            InitializeComponent();

            this.PreviewImageControl.PreviewMouseWheel += PreviewImageControl_PreviewMouseWheel;

            this.PagedImagesListBox.SelectionChanged += PagedImagesListBox_SelectionChanged;
        }

        private void PreviewImageControl_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // If the DataContext is not a ReviewDataViewModel, the cast gives null and the wheel
            // turn changes nothing.
            var vm = DataContext as ReviewDataViewModel;
            if (vm != null)
            {
                // Each event moves zoom by a fixed 0.1 whatever the Delta size; a zero Delta
                // counts as zoom out, and no bound is applied here.
                if (e.Delta > 0)
                    vm.PreviewZoom += 0.1;
                else
                    vm.PreviewZoom -= 0.1;
            }
        }

        private void PagedImagesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped when the selection is cleared, so only an actual item is scrolled to.
            if (this.PagedImagesListBox.SelectedItem != null)
                this.PagedImagesListBox.ScrollIntoView(this.PagedImagesListBox.SelectedItem);
        }
    }

    #endregion
}
