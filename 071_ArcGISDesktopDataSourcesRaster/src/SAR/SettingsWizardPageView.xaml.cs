/*
 * WPF code-behind for a user control whose visual content is defined in XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
    /// <summary>
    /// Interaction logic for SettingsWizardPageView.xaml
    /// </summary>
    internal partial class SettingsWizardPageView : UserControl
    {
        public SettingsWizardPageView()
        {
            // Loads the XAML-generated layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
