/*
 * Button that overwrites a web image layer with a raster. OnUpdate enables it only while signed in
 * with exactly one context item whose TypeID does not start with "raster_band_". ApplyAsync
 * ensures sign-in outside test mode. It takes the raster path from
 * ShowWebImageLayerPane.CurrentGDBPath, or else from the context item's path. It then lets the
 * user browse online content for the image service to overwrite. Finally it opens the sharing pane
 * with that raster path and the chosen service's item info.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.GeoProcessing;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowOverwriteWebImageLayerPane : Button
  {
    public ShowOverwriteWebImageLayerPane()
    {
    }
    protected override async void OnClick()
    {
      await ApplyAsync();
    }
    public async System.Threading.Tasks.Task ApplyAsync()
    {
      // if not sign in, invite user to sign in
      // not in run time because when raster layer is selected, sign in is not relevant.
      if (!FrameworkApplication.TestMode)
      {
        Internal.Core.SignOn signOn = SharingModule.CoreInternal.GetSignOn();
        if (signOn == null)
          return;
        // If the user is still not signed in after the prompt, the click ends here.
        if (!await signOn.GetIsSignedInAsync())
          await signOn.SignInAsync(IntPtr.Zero);
        if (!await signOn.GetIsSignedInAsync())
          return;
      }

      // The context item is consulted only when CurrentGDBPath returns null. An empty string from
      // it is not replaced and is rejected by the blank check below.
      string path = ShowWebImageLayerPane.CurrentGDBPath();
      if (path == null)
      {
        var contextMenuItem = SharingModule.CoreInternal.GetContextMenuProjectItem();
        if (contextMenuItem != null)
          path = contextMenuItem.Path;
      }
      if (string.IsNullOrWhiteSpace(path))
        return;

      (bool res, ItemInfoValue itemInfo, ItemInfoValue parentInfo) = BrowseForTheServiceToOverwrite();
      if(!res)
        return;

      // The parent folder's name is carried in workspaceFactoryID, and a null name becomes an
      // empty string.
      itemInfo.workspaceFactoryID = parentInfo.name == null ? string.Empty : parentInfo.name;

      await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.Overwrite_WebImageLayerWithRaster, path, "", "", itemInfo, "", "", false);
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
      // Enabled is reset to false first, so every early return below leaves the button disabled.
      Enabled = false;
      if (!FrameworkApplication.State.Contains("esri_core_isSignedIn"))
        return;

      var contextMenuItems = SharingModule.CoreInternal.GetContextMenuProjectItems<ArcGIS.Desktop.Core.Item>();
      // A null list, or a list with zero or several items, keeps the button disabled.
      if (contextMenuItems == null || contextMenuItems.Count() != 1)
        return;

      if (contextMenuItems.First().TypeID.StartsWith("raster_band_"))
        return;

      Enabled = true;
    }
    /// <summary>
    /// Returns false and two freshly created item infos when the dialog is cancelled or returns
    /// null. Otherwise it returns true, the selected service's item info and the parent's item info
    /// when the parent is an online folder.
    /// </summary>
    private (bool, ItemInfoValue, ItemInfoValue) BrowseForTheServiceToOverwrite()
    {
      ItemInfoValue iiv = new ItemInfoValue();
      ItemInfoValue serverII = new ItemInfoValue();
      BrowseEnvironment be = new BrowseEnvironment("esri_browseDialogFilters_imageServices_portalonly")
      {
        IsSaveMode = false,
        SaveLocation = true,
        IsMultipleSelect = false,
        InitialLocation = "esri_browsePlaces_Online_UserContent",
        Title = Properties.Resources.SelectImageWebLyrToOverwrite
      };

      bool? res = BrowseDialog.ShowDialog(be);
      if (!res.GetValueOrDefault())
        return (false, iiv, serverII);

      // A parent that is not an online folder casts to null and leaves serverII as the fresh
      // instance.
      var selectedRoot = be.SelectedParent as Internal.Catalog.OnlineFolder;
      if (selectedRoot != null)
        serverII = (selectedRoot as ArcGIS.Desktop.Internal.Core.IItemInternal).ItemInfoValue;

      iiv = (be.SelectedItems?.FirstOrDefault() as ArcGIS.Desktop.Internal.Core.IItemInternal).ItemInfoValue;

      return (true, iiv, serverII);
    }
  }
}
