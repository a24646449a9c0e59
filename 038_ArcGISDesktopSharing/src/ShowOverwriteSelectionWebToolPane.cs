/*
 * Button that overwrites an existing geoprocessing service with publishable items taken from
 * geoprocessing history. It also holds the static BrowseOverwriteService dialog helper, which the
 * Catalog-selection variant calls too. ApplyAsync stops when there are no publishable items or the
 * browse is cancelled. Otherwise it opens the overwrite pane with the first item as primary and
 * the rest as additionals.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowOverwriteSelectionWebToolPane : Button
  {
    public ShowOverwriteSelectionWebToolPane()
    { }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      // The history lookup runs before the browse dialog, so with nothing publishable the user is
      // never asked to pick a service.
      var publishableItems = ShowSelectionWebToolPane.GetPublishableMultiSelectFromHistory(false);
      if (!publishableItems.Any())
        return;

      var result = BrowseOverwriteService();
      if (!result.Item1)
        return;

      await GPSharingHelper.LaunchPaneAsync(SharingType.OverwriteGPService,
        publishableItems.First(), "", "", "",
        result.Item2,
        publishableItems.Skip(1));
    }

    /// <summary>
    /// Returns a tuple of (accepted, selected service, containing folder). Both ItemInfoValue
    /// values start as new empty instances, so a cancelled dialog still returns fresh values. The
    /// folder stays empty unless the selected parent is an OnlineFolder.
    /// </summary>
    public static Tuple<bool, ItemInfoValue, ItemInfoValue> BrowseOverwriteService()
    {
      ItemInfoValue overwriteSelectedService = new ItemInfoValue();
      ItemInfoValue serviceContainingFolder = new ItemInfoValue();

      BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_services_geoprocessing");
      browseEnvironment.Title = @Resources.OverwriteWebToolCaption;
      browseEnvironment.IsSaveMode = false;
      // allow folder selection
      browseEnvironment.SaveLocation = true;
      browseEnvironment.IsMultipleSelect = false;
      // The dialog shows only geoprocessing services and opens on the user's online content.
      browseEnvironment.InitialLocation = "esri_browsePlaces_Online_UserContent";

      bool? dialogResult = BrowseDialog.ShowDialog(browseEnvironment);
      if (dialogResult.HasValue && dialogResult.Value)
      {
        if (browseEnvironment.SelectedParent is OnlineFolder)
          serviceContainingFolder = ((IItemInternal)browseEnvironment.SelectedParent).ItemInfoValue;
        // With multiple selection turned off, the first selected item is taken as the service to
        // overwrite.
        overwriteSelectedService = ((IItemInternal)browseEnvironment.SelectedItems.FirstOrDefault()).ItemInfoValue;
        return new Tuple<bool, ItemInfoValue, ItemInfoValue>(true, overwriteSelectedService, serviceContainingFolder);
      }
      return new Tuple<bool, ItemInfoValue, ItemInfoValue>(false, overwriteSelectedService, serviceContainingFolder);
    }

  }
}
