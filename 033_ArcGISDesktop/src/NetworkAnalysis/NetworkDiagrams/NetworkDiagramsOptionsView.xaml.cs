/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    internal partial class NetworkDiagramsOptionsView : UserControl
    {
        public NetworkDiagramsOptionsView()
        {
            InitializeComponent();
        }
    }
}
