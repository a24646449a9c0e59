/*
 * A WPF user control whose content is defined in paired XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
    internal sealed partial class NetworkAnalystLayerSymbologyView : UserControl
    {
        public NetworkAnalystLayerSymbologyView()
        {
            // Builds the XAML-declared content; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
