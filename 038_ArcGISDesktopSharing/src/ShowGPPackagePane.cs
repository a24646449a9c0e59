/*
 * Button that opens the web geoprocessing package sharing pane for the first item returned by
 * GPSharingHelper.GetMultiSelectedFromHistory, and does nothing when that list is empty.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowGPPackagePane : Button
  {
    public ShowGPPackagePane()
    {
    }

    protected override async void OnClick()
    {
      var items = GPSharingHelper.GetMultiSelectedFromHistory();
      if (items.Count() == 0)
        return;
      // Only items[0] is passed, and null goes in place of any additional items.
      await GPSharingHelper.LaunchPaneAsync(SharingType.WebGPPackage, items[0], "", "", "", null, null);
    }
  }
}
