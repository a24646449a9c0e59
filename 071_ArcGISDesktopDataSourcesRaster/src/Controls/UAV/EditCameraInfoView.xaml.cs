/*
 * Code-behind for a user control whose constructor only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    /// <summary>
    /// Interaction logic for EditCameraInfoView.xaml
    /// </summary>
    internal partial class EditCameraInfoView : UserControl
    {
        public EditCameraInfoView()
        {
            InitializeComponent();
        }
    }
}
