/*
 * Button that finds the sharing status dock pane by its ID and activates it, doing nothing when
 * the pane is not found.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowSharingStatusPane : Button
  {
    public ShowSharingStatusPane()
    {

    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    /// <summary>
    /// Declared async but awaits nothing, so the task it returns is already complete.
    /// </summary>
    public async Task ApplyAsync()
    {
      SharingProcessesPaneViewModel sharingStatusPane =
          FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingStatusPane") as SharingProcessesPaneViewModel;

      if (sharingStatusPane == null)
        return;

      sharingStatusPane.Activate();
    }
  }
}
