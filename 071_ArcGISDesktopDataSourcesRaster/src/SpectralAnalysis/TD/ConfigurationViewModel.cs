/*
 * Tears down the target detection configuration page by detaching its settings listener, releasing
 * each picker and the band table and nulling them, then running base teardown; any wizard data
 * change marks the page as applying.
 */
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
    internal partial class ConfigurationViewModel : TargetDetectionContentsProviderBase
    {
        public override System.Threading.Tasks.Task UninitializeAsync()
        {
            ((System.ComponentModel.INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;

            (Settings.InputImagePicker as LayerListViewModel)?.Dispose();
            Settings.InputImagePicker = null;

            (Settings.BandSelectionTable as RFxTabularData)?.Uninitialize();
            Settings.BandSelectionTable = null;

            (Settings.ProcessingExtentPicker as LayerListViewModel)?.Dispose();
            Settings.ProcessingExtentPicker = null;

            (Settings.TargetSpectraPicker as LayerListViewModel)?.Dispose();
            Settings.TargetSpectraPicker = null;

            return base.UninitializeAsync();
        }

        public override void OnWizardDataChanged()
        {
            Applies = true;
        }
    }
}
