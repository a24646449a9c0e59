/*
 * Releases the configuration page's settings resources when it is uninitialized, and flags the
 * page as applying whenever wizard data changes.
 */
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    internal partial class ConfigurationViewModel : AnomalyDetectionContentsProviderBase
    {
        public override Task UninitializeAsync()
        {
            ((INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;

            (Settings.InputImagePicker as LayerListViewModel)?.Dispose();
            Settings.InputImagePicker = null;
            (Settings.BandSelectionTable as RFxTabularData)?.Uninitialize();
            Settings.BandSelectionTable = null;
            (Settings.ProcessingExtentPicker as LayerListViewModel)?.Dispose();
            Settings.ProcessingExtentPicker = null;

            return base.UninitializeAsync();
        }

        public override void OnWizardDataChanged()
        {
            Applies = true;
        }
    }
}
