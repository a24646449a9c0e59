using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal class HostedImageryWizardDockPaneViewModel : RasterDockPaneBase
  {
    public HostedImageryWizardDockPaneViewModel() : base()
    {
      // enable the help string
      HasHelp = true;
    }

    internal async System.Threading.Tasks.Task ActivateAsync()
    {
      // Activated first, so the pane shows even when a busy session is kept.
      Activate();

      // check for existing vm
      HostedImageryWizardViewModel oldVM = HostVM as HostedImageryWizardViewModel;
      if (oldVM != null)
      {
        // if it is running anything, just return
        if (oldVM.IsActiveAndProcessing)
          return;

        // An idle session is torn down before HostVM is replaced by a new one.
        await oldVM.UninitializeAsync();
      }

      // create the new viewmode
      HostVM = new HostedImageryWizardViewModel();
      await HostVM.InitializeAsync(this);
    }
  }
}
