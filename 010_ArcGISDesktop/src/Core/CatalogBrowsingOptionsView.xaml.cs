using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for CatalogBrowsingOptionsView.xaml
  /// </summary>
  internal partial class CatalogBrowsingOptionsView : UserControl
  {
    public CatalogBrowsingOptionsView()
    {
      // Creates the named controls declared in the XAML.
      InitializeComponent();
    }
  }
}
