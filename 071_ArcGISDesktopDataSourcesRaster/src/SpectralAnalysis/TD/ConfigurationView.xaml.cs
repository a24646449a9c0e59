/*
 * Code-behind for the configuration page's WPF user control, whose constructor only loads the
 * layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
    /// <summary>
    /// Interaction logic for ConfigurationView.xaml
    /// </summary>
    internal partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
