/*
 * Button that shares geoprocessing history entries as a web tool. It shows the history selection
 * dialog and, once that is accepted, opens the web tool pane with the first chosen entry as
 * primary and the rest as additionals.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowSharingWebToolPane : Button
  {
    public ShowSharingWebToolPane()
    {
    }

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
      // A null or false dialog result both end the command without launching anything.
      if (context.DialogResult.HasValue)
      {
        if (context.DialogResult.GetValueOrDefault())
        {
          var items = context.SelectedItems;
          var item = items.First();
          // call to GPSharingHelper
          var additionals = items.Skip(1);
          await GPSharingHelper.LaunchPaneAsync(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.WebTool,
            item, "", "", "", null,
            additionals);
        }
      }      
    }
  }
}
