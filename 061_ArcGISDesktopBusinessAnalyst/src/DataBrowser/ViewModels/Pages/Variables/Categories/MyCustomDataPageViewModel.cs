/*
 * Custom data page for the "MyData" group, named from PagesRes.CustomData unless a name is passed
 * in. Refresh clears the custom data collection cache on the queued task, cancels work on the
 * current data provider, resets the root model and then drops the child pages. The page uses the
 * Custom image at 16 pixels.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Commands;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Images;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.DataBrowser;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  internal class MyCustomDataPageViewModel : CustomDataPageViewModelBase, IRefreshablePage
  {
    public MyCustomDataPageViewModel(PageViewModelBase parent, string name = null) :
      base(parent, name ?? PagesRes.CustomData, "MyData")
    {
    }

    public async Task<bool> Refresh()
    {
      // The cache is cleared and awaited before the model is reset, so the children rebuilt
      // afterwards do not read cached entries.
      await QueuedTask.Run(DataCollections.ClearCustomDCCache);

      // When no root model has loaded yet, Value is null and there is no provider work to cancel.
      RootViewModel.RootModel.Value?.DataProvider.Cancel();
      RootViewModel.ResetModel();
      ResetChildren();

      // Every call that finishes returns true, and there is no other return path.
      return true;
    }

    public override ImageSource ItemImageSource
    {
      get
      {
        return ResourceImages.DataBrowser.Custom.CreateImageSource16();
      }
    }
  }
}
