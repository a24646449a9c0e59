using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// This class handles the xaml code and completes the class' partial code using the components from RasterPropertiesDialogView.xaml
    /// </summary>
    internal partial class RasterPropertiesDialogView : MetroWindow
    {
        /// <summary>
        /// Builds the visual tree declared in RasterPropertiesDialogView.xaml.
        /// </summary>
        public RasterPropertiesDialogView()
        {
            InitializeComponent();
        }
    }
}
