/*
 * Window code-behind with no logic of its own; its layout is built from the XAML.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
    /// <summary>
    /// Interaction logic for DataLicenseView.xaml
    /// </summary>
    public partial class DataLicenseView : MetroWindow
    {

        public DataLicenseView()
        {
            // Without this call, the named XAML elements stay null.
            InitializeComponent();
        }
    }
}
