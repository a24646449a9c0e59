/*
 * Gives the inspector view model a reference to the viewer control declared in this view's XAML
 * whenever the DataContext changes to a RasterItemInspectorViewModel, so that view model can drive
 * the control.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
    /// <summary>
    /// Interaction logic for RasterItemInspectorView.xaml
    /// </summary>
    internal partial class RasterItemInspectorView : UserControl
    {
        public RasterItemInspectorView()
        {
            InitializeComponent();

            this.DataContextChanged += (sender, e) =>
            {
                if (this.DataContext is RasterItemInspectorViewModel inspectorVM)
                {
                    inspectorVM.SetViewerControl(_viewerControl);
                }
            };
        }
    }
}
