/*
 * Code-behind for a WPF user control whose constructor loads the layout defined in its XAML
 * markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork
{
    /// <summary>
    /// Interaction logic for TraceNetworkTopologyView.xaml
    /// </summary>
    public partial class TraceNetworkTopologyView : UserControl
    {
        public TraceNetworkTopologyView()
        {
            InitializeComponent();
        }
    }
}
