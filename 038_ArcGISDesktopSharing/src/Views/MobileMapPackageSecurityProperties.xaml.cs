/*
 * Code-behind for the mobile map package security properties control; it only loads its XAML and
 * holds no logic of its own.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for MobileMapPackageSecurityProperties.xaml
  /// </summary>
  public partial class MobileMapPackageSecurityProperties : System.Windows.Controls.UserControl
  {
        public MobileMapPackageSecurityProperties()
        {
            InitializeComponent();
        }
    }
}
