/*
 * Button that opens the StageGPServiceAsOfflineSD pane for history items from
 * ShowSelectionWebToolPane.GetPublishableMultiSelectFromHistory(true). It returns when none are
 * publishable, and otherwise passes the first item with the rest as additionals.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowStageGPServiceAsOfflineSDPaneFromSelection : Button
  {
    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      var publishableItems = ShowSelectionWebToolPane.GetPublishableMultiSelectFromHistory(true);
      if (!publishableItems.Any())
        return;
      var additionals = publishableItems.Skip(1);
      await GPSharingHelper.LaunchPaneAsync(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.StageGPServiceAsOfflineSD,
        publishableItems.First(), "", "", "", null,
        additionals);
    }
  }
}
