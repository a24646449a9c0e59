/*
 * Button that opens the StageGPServiceAsOfflineSD pane for the valid geoprocessing tools selected
 * in the Catalog. The first tool is the primary item and the rest are additionals; the command
 * does nothing when no tool is valid.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowStageGPServiceAsOfflineSDNonHistoryPaneFromSelection : ShowSelectionWebToolNonHistoryPaneBase
  {

    public ShowStageGPServiceAsOfflineSDNonHistoryPaneFromSelection() : base(SharingType.StageGPServiceAsOfflineSD) { }

    public override async Task ApplyAsync()
    {
      var publishableItems = await GetPublishableMultiSelectFromNonHistory(true);
      if (!publishableItems.Any())
        return;
      await GPSharingHelper.LaunchPaneAsync(m_sharingType,
        publishableItems.First(), "", "", "", null,
        publishableItems.Skip(1));
    }
  }
}
