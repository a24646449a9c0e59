/*
 * Code-behind for a WPF user control whose constructor builds the content declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for OrthoWksServerProcessView.xaml
    /// </summary>
    internal partial class OrthoWksServerProcessView : UserControl
    {
        public OrthoWksServerProcessView()
        {
            // Loads the XAML markup; the control's named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
