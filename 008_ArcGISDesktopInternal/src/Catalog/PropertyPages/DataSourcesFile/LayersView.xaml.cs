/*
 * WPF user control code-behind with no logic beyond building its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
  public partial class LayersView : UserControl
  {
    public LayersView()
    {
      // InitializeComponent is generated from the XAML and must run before any named element is
      // used.
      InitializeComponent();
    }
  }
}
