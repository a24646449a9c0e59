/*
 * Code-behind for a WPF user control whose layout lives in its XAML markup; the only code loads
 * that markup when the control is built.
 */
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewerProperties
{
    /// <summary>
    /// Interaction logic for SpectralSignatureAxesView.xaml
    /// </summary>
    internal partial class SpectralSignatureAxesView : UserControl
    {
        public SpectralSignatureAxesView()
        {
            // Loads the markup-defined elements, so they exist only after this call returns.
            InitializeComponent();
        }
    }
}
