/*
 * Code-behind for a Metro-styled dialog window whose constructor only loads its XAML-defined
 * content through InitializeComponent.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Interaction logic for RFxPropertiesDialogView.xaml
    /// </summary>
    internal partial class RFxPropertiesDialogView : MetroWindow
    {
        public RFxPropertiesDialogView()
        {
            InitializeComponent();
        }
    }
}
