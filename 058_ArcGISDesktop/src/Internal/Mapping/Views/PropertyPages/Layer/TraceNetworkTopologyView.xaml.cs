/*
 * Hosts the topology property page markup, which InitializeComponent loads when the control is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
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
