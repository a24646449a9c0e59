/*
 * Button that overwrites a geoprocessing service with entries picked from geoprocessing history in
 * a dialog. ApplyAsync first lets the user browse for the target service and then shows the
 * GPServiceHistoryItemViewModel dialog. Only when both are accepted does it open the overwrite
 * pane, with the first chosen history item as primary and the others as additionals. The private
 * BrowseOverwriteService follows the same steps as the static helper in
 * ShowOverwriteSelectionWebToolPane but uses a different title resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowOverwriteWebToolPane : Button
  {
    public ShowOverwriteWebToolPane()
    { }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      // The service is chosen before any history item, so cancelling this browse skips the history
      // dialog entirely.
      var result = BrowseOverwriteService();
      if (!result.Item1)
        return;

      //Create geoprocessing history item pane
      var context = new GPServiceHistoryItemViewModel();
      context.Init();
      DialogManager.ShowDialog(context);
      // DialogResult is a nullable bool: null and false both mean the dialog was dismissed, and
      // nothing is launched.
      if (context.DialogResult.HasValue)
      {
        if (context.DialogResult.GetValueOrDefault())
        {
          var items = context.SelectedItems;
          // An accepted dialog is expected to return at least one item, because First throws on an
          // empty sequence.
          var item = items.First();
          // call to GPSharingHelper
          var additionals = items.Skip(1);
          await GPSharingHelper.LaunchPaneAsync(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.OverwriteGPService,
            item, "", "", "", result.Item2,
            additionals);
        }
      }
    }

    /// <summary>
    /// Returns (accepted, chosen service, containing folder). The folder is filled only when the
    /// selected parent is an OnlineFolder; otherwise it stays a new empty value.
    /// </summary>
    private Tuple<bool, ItemInfoValue, ItemInfoValue> BrowseOverwriteService()
    {
      ItemInfoValue overwriteSelectedService = new ItemInfoValue();
      ItemInfoValue serviceContainingFolder = new ItemInfoValue();

      Internal.Core.BrowseEnvironment browseEnvironment = new Internal.Core.BrowseEnvironment("esri_browseDialogFilters_services_geoprocessing");
      browseEnvironment.Title = @ArcGIS.Desktop.Sharing.Views.SharingPaneViewRes.GPBrowseServiceToOvewrite;
      browseEnvironment.IsSaveMode = false;
      // allow folder selection
      browseEnvironment.SaveLocation = true;
      browseEnvironment.IsMultipleSelect = false;
      browseEnvironment.InitialLocation = "esri_browsePlaces_Online_UserContent";

      bool? dialogResult = Internal.Core.BrowseDialog.ShowDialog(browseEnvironment);
      if (dialogResult.HasValue && dialogResult.Value)
      {
        if (browseEnvironment.SelectedParent is OnlineFolder)
          serviceContainingFolder = ((IItemInternal)browseEnvironment.SelectedParent).ItemInfoValue;
        overwriteSelectedService = ((IItemInternal)browseEnvironment.SelectedItems.FirstOrDefault()).ItemInfoValue;
        return new Tuple<bool, ItemInfoValue, ItemInfoValue>(true, overwriteSelectedService, serviceContainingFolder);
      }
      return new Tuple<bool, ItemInfoValue, ItemInfoValue>(false, overwriteSelectedService, serviceContainingFolder);
    }
  }
}
