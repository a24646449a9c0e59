/*
 * Button whose ApplyAsync awaits SharingUtilities.OpenSharingPane with SharingType.ElraVo, empty
 * strings for every string argument, null and false.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using System;
using System.Threading.Tasks;
using System.Windows;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowProjectPackagePane : Button
  {
    public ShowProjectPackagePane()
    {
    }

    /// <summary>
    /// OnClick only awaits ApplyAsync, which is public and can also be called directly.
    /// </summary>
    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      await SharingUtilities.OpenSharingPane(SharingType.ElraVo, "", "", "", null, "", "", false);
    }
  }
}
