/*
 * Supplies the code-behind for a WPF dock pane view whose layout comes from its XAML markup.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera
{
    /// <summary>
    /// Interaction logic for FrameCameraTableBuilderDockPaneView.xaml
    /// </summary>
    internal partial class FrameCameraTableBuilderDockPaneView
    {
        public FrameCameraTableBuilderDockPaneView()
        {
            // Loads the XAML layout; named elements are unavailable until this call completes.
            InitializeComponent();
        }
    }
}
