/*
 * Button that brings up the manage data stores dock pane, initializing it first when needed; it
 * does nothing if the pane is not found.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowManageDataStores : Button
  {
    public ShowManageDataStores()
    {

    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      ManageDataStoresPaneViewModel manageDataStoresPane =
          FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;

      if (manageDataStoresPane == null)
        return;

      // InitAsync(null) runs only while the pane is hidden and FirstInitilized is false. The flag
      // is cleared afterwards, so a true flag skips initialization once at most.
      if (!manageDataStoresPane.IsVisible && !manageDataStoresPane.FirstInitilized)
        await manageDataStoresPane.InitAsync(null);

      manageDataStoresPane.FirstInitilized = false;
      manageDataStoresPane.Activate();
    }
  }
}
