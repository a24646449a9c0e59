/*
 * WPF user control code-behind whose constructor just builds the visual tree declared in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Pages
{
  internal partial class UtilityNetworkMappingView : UserControl
  {
    public UtilityNetworkMappingView()
    {
      InitializeComponent();
    }
  }
}
