/*
 * Button that opens a package sharing pane chosen from the active map view. Scene maps get the
 * scene layer package pane, and any other map type gets the vector tile package pane.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowSharingAsPackagePane : Button
  {
    public ShowSharingAsPackagePane()
    {
    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      // Without an active map view that holds a map there is no map type to check, so the click
      // does nothing.
      if (SharingModule.MappingInternal.ActiveMapView == null || SharingModule.MappingInternal.ActiveMapView.Map == null)
        return;

      // Vector tile package is the default, and only MapType.Scene replaces it.
      var type = SharingType.VectorTilePackage;
      if (SharingModule.MappingInternal.ActiveMapView.Map.MapType == MapType.Scene)
        type = SharingType.SceneLayerPackage;
      await SharingUtilities.OpenSharingPane(type, "", "", "", null, "", "");
    }
  }
}
