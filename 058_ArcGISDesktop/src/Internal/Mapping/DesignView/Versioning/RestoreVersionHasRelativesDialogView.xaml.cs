/*
 * Code-behind for the window warning that a version to restore has related versions; it builds its
 * XAML and takes focus once loaded.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  /// <summary>
  /// Interaction logic for RestoreVersionHasRelativesView.xaml
  /// </summary>
  internal partial class RestoreVersionHasRelativesDialogView : MetroWindow
  {
    public RestoreVersionHasRelativesDialogView()
    {
      InitializeComponent();
    }

    private void RestoreVersionHasRelativesDialogView_OnLoaded(object sender, RoutedEventArgs e)
    {
      Focus();
    }
  }
}
