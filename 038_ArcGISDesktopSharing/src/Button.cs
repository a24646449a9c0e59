/*
 * Buttons that open the sharing pane for one sharing type: exporting a map, a feature service, or
 * a geocode service. Each OnClick awaits ApplyAsync, which gathers the input and then calls
 * SharingUtilities.OpenSharingPane with empty strings for the unused arguments. The feature
 * service button first makes sure the user is signed in. The geocode buttons get their locator
 * path either from a browse dialog or from the item the context menu was opened on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing.Views;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowWebLayerTab : Button
  {
  }

	/// <summary>
	/// Button ShowSharingAsMapPane implementation
	/// </summary>
	internal class ShowSharingAsMapPane : Button
  {
    public ShowSharingAsMapPane() { }

    /// <summary>
    /// The work sits in ApplyAsync so that it can also be awaited directly as a Task, apart from
    /// the click.
    /// </summary>
    protected override async void OnClick() 
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
			await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.ExportMap, "", "", "");
    }
  }

  internal class ShowSharingAsWebLayerPane : Button
  {
    public ShowSharingAsWebLayerPane() { }

    protected override async void OnClick() 
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      // In test mode the sign-in check is skipped and the pane opens at once.
      if (!FrameworkApplication.TestMode)
      {
        SignOn signon = SharingModule.CoreInternal.GetSignOn();
        if (signon == null)
          return;
        // A sign-in prompt appears only when the user is not signed in. The second check catches a
        // cancelled or failed sign-in, and in that case the pane is not opened.
        if (!await signon.GetIsSignedInAsync(""))
          await signon.SignInAsync(IntPtr.Zero, "");
        if (!await signon.GetIsSignedInAsync(""))
          return;
      }
      await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.FeatureService, "", "", "");
    }
  }

  internal class ShowSharingAsGeocodeServicePane : Button
  {
    public ShowSharingAsGeocodeServicePane() { }

    protected override async void OnClick() 
    {
      await ApplyAsync();
    }

    internal async Task ApplyAsync()
    {

      ItemInfoValue iiv;
      // A cancelled browse ends the method without opening the pane.
      if (!BrowseLocalLocator(out iiv))
        return;
      await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.Geocode, iiv.catalogPath, "", "");
    }

    private bool BrowseLocalLocator(out ItemInfoValue iiv)
    {
      iiv = new ItemInfoValue();
      const string saveFilter = "esri_browseDialogFilters_locators_local_and_project_noserver";
      var browseEnv = new BrowseEnvironment(saveFilter)
                      {
                        Title = SharingPaneViewRes.GS_BrowseLocalShare,
                        IsSaveMode = false,
                        SaveLocation = true,
                        IsMultipleSelect = false
                      };

      bool? results = BrowseDialog.ShowDialog(browseEnv);
      // A null dialog result counts as a cancel.
      if (!(results ?? false))
        return false;

      // Multiple selection is off, so only the first selected item is taken.
      IItemInternal selectedItem = browseEnv.SelectedItems.FirstOrDefault() as IItemInternal;

      iiv = selectedItem.ItemInfoValue;

      return true;
    }
  }
  internal class ShowSharingAsGeocodeServiceContextButton : Button
  {
    /// <summary>
    /// Set once in the constructor by looking up the core module. ApplyAsync uses it to find the
    /// item the context menu was opened on.
    /// </summary>
    private readonly IInternalCoreModule _coreModule;

    public ShowSharingAsGeocodeServiceContextButton()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
    }

    protected override async void OnClick() 
    {
      await ApplyAsync();
    }

    internal async Task ApplyAsync()
    {
      Item item = _coreModule.GetContextMenuProjectItem();
      // Only locator connection and locator file items go on. Any other item, including null, ends
      // the method here.
      if (!(item is LocatorsConnectionProjectItem || item is LocatorFileItem))
        return;

      // ItemInfoValue is held as a nullable value, so a missing value ends the method before the
      // pane opens.
      ItemInfoValue? iiv = null;

      if (item != null)
        iiv = ((IItemInternal)item).ItemInfoValue;
      if (!iiv.HasValue)
        return;
      await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.Geocode, iiv.Value.catalogPath, "", "");
    }
  }
}
