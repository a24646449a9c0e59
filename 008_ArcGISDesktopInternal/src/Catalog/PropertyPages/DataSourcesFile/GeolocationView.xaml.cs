/*
 * WPF user control code-behind whose constructor only loads its XAML-declared content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
  public partial class GeolocationView : UserControl
  {
    public GeolocationView()
    {
      InitializeComponent();
    }
  }
}
