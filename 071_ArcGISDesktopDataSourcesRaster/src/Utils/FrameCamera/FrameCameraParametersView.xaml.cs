/*
 * WPF user control code-behind with no logic of its own; all layout comes from the paired XAML
 * markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera
{
    /// <summary>
    /// Interaction logic for FrameCameraParametersView.xaml
    /// </summary>
    internal partial class FrameCameraParametersView : UserControl
    {
        public FrameCameraParametersView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
