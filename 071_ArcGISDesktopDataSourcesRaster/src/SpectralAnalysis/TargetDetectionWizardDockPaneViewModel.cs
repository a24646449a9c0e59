/*
 * Dock pane view model whose ActivateAsync shows the pane and awaits the teardown of any earlier
 * wizard host. It then creates a new target detection wizard and initializes it with this pane as
 * its host.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    internal class TargetDetectionWizardDockPaneViewModel : RasterDockPaneBase
    {
        public TargetDetectionWizardDockPaneViewModel()
        {
        }

        internal async Task ActivateAsync()
        {
            Activate();

            if (HostVM != null)
                await HostVM.UninitializeAsync();

            HostVM = new TargetDetectionWizardViewModel();

            await (HostVM as TargetDetectionWizardViewModel).InitializeAsync(this);
        }
    }
}
