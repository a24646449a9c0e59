/*
 * Code-behind for the OM general settings view. It builds the XAML-defined components and sends
 * hyperlink navigation requests from the view to the shared file utility handler.
 */
using ArcGIS.Desktop.Drone2Map.FileSystem;
using System.Windows.Controls;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Products
{
    /// <summary>
    /// Interaction logic for OMGeneralSettings.xaml
    /// </summary>
    public partial class OMGeneralSettings
    {
        public OMGeneralSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the sender and event arguments unchanged to FileUtils, so all link handling lives
        /// in that utility.
        /// </summary>
        private void LinkOnRequestNavigate(object sender,
                                                System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            FileUtils.Instance.LinkOnRequestNavigate(sender, e);
        }
    }
}
