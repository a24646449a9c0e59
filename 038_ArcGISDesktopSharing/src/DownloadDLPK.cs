/*
 * Button that downloads the package for the item the command was invoked on: each click fetches
 * the context item from the core module and awaits SharingUtilities.DownloadPackage with that item
 * and an empty string.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using System;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class DownloadDLPK : Button
  {
    /// <summary>
    /// Found on the first click and reused on later clicks.
    /// </summary>
    private IInternalCoreModule _coreModule = null;

    public DownloadDLPK()
    {
    }

    protected override async void OnClick()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

      Item item = _coreModule.GetContextItem();
      // With no context item there is nothing to download, so the click ends here.
      if (item == null)
        return;

      await SharingUtilities.DownloadPackage(item, "");
    }
  }
}
