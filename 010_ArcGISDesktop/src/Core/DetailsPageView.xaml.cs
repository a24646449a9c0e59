/*
 * Loads the portal folder list on demand: when the folder combo box gets focus and its
 * PortalProjectInfoViewModel reports that folders are not yet loaded, the view awaits
 * GetPortalFolders.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for DetailsPageView.xaml
  /// </summary>
  internal partial class DetailsPageView : UserControl
  {
    public DetailsPageView()
    {
      InitializeComponent();
    }
    private async void portalFolderCombobox_GotFocus(object sender, RoutedEventArgs e)
    {
      ComboBox cbx = sender as ComboBox;
      if (cbx == null)
        return;

      PortalProjectInfoViewModel vm = cbx.DataContext as PortalProjectInfoViewModel;
      if (vm == null)
        return;

      // Once PortalFoldersLoaded is true, later focus events skip the load.
      if (!vm.PortalFoldersLoaded)
        await vm.GetPortalFolders();
    }
  }
}
