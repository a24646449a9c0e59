/*
 * Button that lets the user pick geoprocessing history entries in the
 * GPServiceHistoryItemViewModel dialog and then opens the StageWebToolAsOfflineSD pane, with the
 * first entry as primary and the others as additionals.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowStageWebToolAsOfflineSDPaneWithSelectionDialog : Button
  {
    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      //Create geoprocessing history item pane
      var context = new GPServiceHistoryItemViewModel();
      context.Init();
      DialogManager.ShowDialog(context);
      if (context.DialogResult.HasValue)
      {
        // Both a null result and a false result leave the command without launching a pane.
        if (context.DialogResult.GetValueOrDefault())
        {
          var items = context.SelectedItems;
          // An accepted dialog is expected to hold at least one selected item, because First
          // throws on an empty sequence.
          var item = items.First();
          // call to GPSharingHelper
          var additionals = items.Skip(1);
          await GPSharingHelper.LaunchPaneAsync(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.StageWebToolAsOfflineSD,
            item, "", "", "", null,
            additionals);
        }
      }
    }
  }
}
