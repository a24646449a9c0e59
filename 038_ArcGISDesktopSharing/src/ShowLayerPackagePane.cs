/*
 * Button whose click awaits ApplyAsync, which opens the layer package sharing pane through
 * SharingUtilities.OpenSharingPane with every other argument empty or null.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowLayerPackagePane : Button
  {
    public ShowLayerPackagePane()
    {
    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      await SharingUtilities.OpenSharingPane(SharingType.LayerPackage, "", "", "", null, "", "");
    }
  }
}
