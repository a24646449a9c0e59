/*
 * Code-behind for a user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Interaction logic for RFxPropertiesView.xaml
    /// </summary>
    internal partial class RFxPropertiesView : UserControl
    {
        public RFxPropertiesView()
        {
            InitializeComponent();
        }
    }
}
