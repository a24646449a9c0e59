using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
  /// <summary>
  /// Interaction logic for PrivilegesDialogView.xaml
  /// </summary>
  internal partial class PrivilegesDialogView : MetroWindow
  {
    public PrivilegesDialogView()
    {
      // Builds the XAML tree and hooks DataGrid_SelectionChanged; named buttons such as OKButton
      // stay null until this runs.
      InitializeComponent();
    }

    // clear the selection whenever it changes so that no rows stay selected
    private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      (sender as DataGrid)?.UnselectAllCells();
    }
  }
}
