/*
 * Dock pane that hosts the deep learning training wizard, replacing any wizard already shown once
 * the user confirms discarding it.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal class TrainDLModelWizardDockPaneViewModel : RasterDockPaneBase
    {
        public TrainDLModelWizardDockPaneViewModel() : base()
        {
        }

        internal async Task ActivateAsync()
        {
            // The pane is activated before the prompt, so it comes forward even when the user
            // keeps the current wizard.
            Activate();
            if (HostVM != null)
            {
                // Answering No returns early and leaves the existing wizard untouched; Yes
                // uninitializes it before a new one takes its place.
                if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show("Do you want to discard current and start new?", "Train Deep Learning Model", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    return;
                }
                await HostVM.UninitializeAsync();
            }

            HostVM = new TrainDLModelWizardViewModel();
            await HostVM.InitializeAsync(this);
        }

    }
}
