/*
 * Button that shares the valid geoprocessing tools selected in the Catalog as a web tool. The base
 * class collects and validates the tools, and the command returns early when none qualify.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowSelectionWebToolNonHistoryPane : ShowSelectionWebToolNonHistoryPaneBase
  {

    public ShowSelectionWebToolNonHistoryPane() : base(SharingType.WebTool) { }

    public override async Task ApplyAsync()
    {
      var publishableItems = await GetPublishableMultiSelectFromNonHistory(false);
      if (!publishableItems.Any())
        return;
      // No service is being overwritten, so null goes in that slot; the remaining tools follow the
      // first as additionals.
      await GPSharingHelper.LaunchPaneAsync(m_sharingType,
        publishableItems.First(), "", "", "", null,
        publishableItems.Skip(1));
    }
  }
}
