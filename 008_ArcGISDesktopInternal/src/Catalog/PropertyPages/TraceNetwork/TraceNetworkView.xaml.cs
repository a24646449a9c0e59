/*
 * Code-behind for the trace network property page view. Its only behavior is the constructor
 * loading the XAML-defined layout through InitializeComponent, with no event handling or state of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork
{
    /// <summary>
    /// Interaction logic for TraceNetworkView.xaml
    /// </summary>
    public partial class TraceNetworkView : System.Windows.Controls.UserControl
    {
        #region Constructor & Deconstructor

        public TraceNetworkView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
