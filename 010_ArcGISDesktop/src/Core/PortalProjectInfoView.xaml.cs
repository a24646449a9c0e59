/*
 * Code-behind for a window owned by the application's main window. It passes user actions to the
 * PortalProjectInfoViewModel held in the DataContext. Portal folders are fetched when the folder
 * combo box gets focus, unless the view model reports them already loaded. Checking either
 * collaboration radio button clears the group selections and the organization checkbox in the
 * embedded config view. Closing the window resets the view model's sharing session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.Core
{
  internal partial class PortalProjectInfoView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public PortalProjectInfoView()
    {
      InitializeComponent();
      // Setting the owner keeps this window above the main window, and it is minimized and closed
      // along with it.
      this.Owner = Application.Current.MainWindow;
    }

    private void MetroWindow_Closed(object sender, EventArgs e)
    {
      if (this.DataContext is PortalProjectInfoViewModel vm)
      {
        vm.ResetSharingSession();
      }
    }

    private async void portalFolderCombobox_GotFocus(object sender, RoutedEventArgs e)
    {
      if (sender is not ComboBox combo || combo.DataContext is not PortalProjectInfoViewModel vm)
        return;

      //load portal folders
      if (!vm.PortalFoldersLoaded)
        await vm.GetPortalFolders();
    }

    private void CreateNewFolderButton_Click(object sender, RoutedEventArgs e)
    {
      if (sender is not Button btn || btn.DataContext is not PortalProjectInfoViewModel vm)
        return;

      // The new folder entry gets an empty string as its name.
      vm.CreateNewFolderEntry("");
    }

    private void CollabMeRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      ClearSharingSelections();
    }
    private void CollabMultipleDevicesRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      ClearSharingSelections();
    }

    private void ClearSharingSelections()
    {
      //Clear any teams/groups
      try
      {
        // The groups come from the "src" CollectionViewSource, and their Selected property is set
        // by reflection, so any item type with a bool Selected property works. The empty catch
        // ignores a missing resource, a missing property or a non-bool value, so the organization
        // checkbox below is still cleared.
        if (this.PortalProjectConfigView.FindResource("src") is CollectionViewSource cvs &&
          cvs.Source is IEnumerable groupList)
        {
          foreach (var group in groupList)
          {
            bool hasGroupSelected = (bool)group.GetType().GetProperty("Selected").GetValue(group);
            if (hasGroupSelected)
              group.GetType().GetProperty("Selected").SetValue(group, false);
          }
        }
      }
      catch { }

      //Clear 'my team's organization'
      if (this.PortalProjectConfigView.MyOrganizationCheckBox.IsChecked == true)
        this.PortalProjectConfigView.MyOrganizationCheckBox.IsChecked = false;
    }
  }
}
