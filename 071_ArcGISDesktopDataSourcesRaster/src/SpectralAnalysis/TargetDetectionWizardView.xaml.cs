/*
 * Code-behind for the target detection wizard's WPF user control, whose constructor only loads the
 * layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    /// <summary>
    /// Interaction logic for TargetDetectionWizardView.xaml
    /// </summary>
    internal partial class TargetDetectionWizardView : UserControl
    {
        public TargetDetectionWizardView()
        {
            InitializeComponent();
        }       
    }
}
