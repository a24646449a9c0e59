/*
 * Button that overwrites a geoprocessing service with tools selected in the Catalog rather than
 * picked from history. It collects the valid selected tools, asks the user to browse for the
 * service to overwrite, and then opens the overwrite pane.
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
  internal class ShowOverwriteSelectionWebToolNonHistoryPane : ShowSelectionWebToolNonHistoryPaneBase
  {

    public ShowOverwriteSelectionWebToolNonHistoryPane() : base(SharingType.OverwriteGPService) { }

    public override async Task ApplyAsync()
    {
      var publishableItems = await GetPublishableMultiSelectFromNonHistory(false);
      if (!publishableItems.Any())
        return;

      var result = ShowOverwriteSelectionWebToolPane.BrowseOverwriteService();
      if (!result.Item1)
        return;

      // The first tool is the primary item and the rest are additionals; result.Item2 is the
      // chosen service, and the folder in Item3 is not passed.
      await GPSharingHelper.LaunchPaneAsync(m_sharingType,
        publishableItems.First(), "", "", "",
        result.Item2,
        publishableItems.Skip(1));
    }
  }
}
