/*
 * WPF user control code-behind whose only work is loading its XAML-declared layout when
 * constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    /// <summary>
    /// Interaction logic for OutputGeneratorView.xaml
    /// </summary>
    internal partial class OutputGeneratorView : UserControl
    {
        public OutputGeneratorView()
        {
            // Builds the XAML content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
