/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Interaction logic for STACConnectionPropertiesView.xaml
    /// </summary>
    internal partial class STACConnectionPropertiesView : UserControl
    {
        public STACConnectionPropertiesView()
        {
            InitializeComponent();
        }
    }
}
