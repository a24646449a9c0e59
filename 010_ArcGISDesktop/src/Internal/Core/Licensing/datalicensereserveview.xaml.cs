/*
 * Code-behind that adds no logic; the window's content comes from its paired XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
namespace ArcGIS.Desktop.Internal.Core.Licensing
{
    /// <summary>
    /// Interaction logic for DataLicenseReserveView.xaml
    /// </summary>
    public partial class DataLicenseReserveView : MetroWindow
    {
        public DataLicenseReserveView()
        {
            // Loads the XAML-defined content into this window.
            InitializeComponent();
        }
    }
}
