using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// Interaction logic for TableView.xaml
  /// </summary>
  internal partial class TableView : UserControl
  {
    /// <summary>
    /// Hosts the table property page combo boxes; it has no logic of its own.
    /// </summary>
    public TableView( )
    {
      InitializeComponent( );
    }
  }
}
