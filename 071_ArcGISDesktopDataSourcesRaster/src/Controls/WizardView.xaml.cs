using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    /// <summary>
    /// Interaction logic for WizardView.xaml
    /// </summary>
    internal partial class WizardView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view declares no content of its own.
        /// </summary>
        public WizardView()
        {
            InitializeComponent();
        }
    }
}
