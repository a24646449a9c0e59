/*
 * Keeps the output web item in step with remote processing: switching to remote output loads task
 * info if it is absent, copies the tiled-imagery choice onto the item and stores it in the wizard
 * data, and moving to the next page copies the item's URI into its remote output location.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class WizardConfigurationViewModel : WizardPageBase
    {
        public override async void OnOutputTypeChanged(bool isRemoteOutput)
        {
            base.OnOutputTypeChanged(isRemoteOutput);
            if (isRemoteOutput)
            {
                if (Settings.RPMTaskInfo == null)
                    await Host.RunWithBusyStateAsync((Func<Task<bool>>)(() => InitWebItemPropsAsync()));
                // Checked again because loading can leave the task info null, in which case
                // nothing is stored.
                if (Settings.RPMTaskInfo != null)
                {
                    var item = Settings.RPMTaskInfo.OutputWebItemInfo;
                    if (item != null)
                    {
                        item.TilesOnly = Host.OutputAsTiledImageryLayer;
                        HostAsWizard.WizardData.SetOutputWebItemInfo(item);
                    }
                }
            }
            // Runs for both output types, so switching back to local hides the web item
            // properties.
            Settings.ShowOutputWebItemProps = isRemoteOutput;
        }

        public override Task<bool> OnBeforeWizardMovingToNextPageAsync()
        {
            if (Host.IsRemoteProcessingMode && Settings.RPMTaskInfo != null)
            {
                var item = Settings.RPMTaskInfo.OutputWebItemInfo;
                if (item != null)
                {
                    item.RemoteOutputLocation = item.URI;

                    HostAsWizard.WizardData.SetOutputWebItemInfo(item);
                }
            }
            // Returns true on every path, so this step never blocks moving to the next page.
            return Task.FromResult(true);
        }
    }
}
