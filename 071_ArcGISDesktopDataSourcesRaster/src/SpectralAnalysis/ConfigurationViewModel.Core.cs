using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    /// <summary>
    /// The anomaly detection wizard's configuration page's core: its settings (input image, band selection,
    /// processing extent), the band table that follows the image's bands, and the debug previews.
    /// </summary>
    internal partial class ConfigurationViewModel
    {
        private (int, string[], double[]) _bandsInfo;

        public ConfigurationViewModel(IContentsProviderHost host) : base(host, "ID_ADWZPG_CONFIG", "Configure")
        {
            Settings = new ObservableDynamicObject();
            Settings.InputImage = string.Empty;
            Settings.SelectedBands = string.Empty;
            Settings.BandSelectionMethod = BandSelectionMethod.All;
            Settings.UseSelectedBands = false;
            Settings.AllBandValues = null;
            Settings.InputImagePicker = null;
            Settings.BandSelectionTable = null;
            Settings.ProcessingExtentPicker = null;
            Settings.ProcessingExtent = null;
            Settings.CanUseIndividualFeatures = false;
            Settings.UseIndividualFeatures = false;
            ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
        }

        public dynamic Settings { get; private set; }

        /// <summary>
        /// The band table starts over (one empty range row) offering the input image's bands as the selection
        /// method names them: their numbers (from 1), wavelengths or names; none for all bands. The image's
        /// bands are read again only when the image changed.
        /// </summary>
        private async Task<bool> SyncBandSelectionTableAsync(bool imageChanged)
        {
            if (imageChanged)
                _bandsInfo = await _GetRasterBandsInfoAsync();
            var (numBands, names, wavelengths) = _bandsInfo;
            Settings.AllBandValues = (BandSelectionMethod)Settings.BandSelectionMethod switch
            {
                BandSelectionMethod.ID => Enumerable.Range(1, numBands).Select(i => i.ToString(CultureInfo.InvariantCulture)).ToArray(),
                BandSelectionMethod.Wavelength => wavelengths?.Select(w => w.ToString(CultureInfo.InvariantCulture)).ToArray(),
                BandSelectionMethod.Name => names,
                _ => null
            };
            (Settings.BandSelectionTable as RFxTabularData)?.Uninitialize();
            Settings.BandSelectionTable = new RFxTabularData(new[] { CreateBandSelRecord() });
            return true;
        }

        /// <summary>The intermediate images are added to the map as preview layers only while a debugger is attached.</summary>
        private static bool IsDebugEnabled() => Debugger.IsAttached;

        /// <summary>A preview layer's name: the input image's name and the step, e.g. "scene1 - Preprocessing".</summary>
        private string MakePreviewLayerName(string step) => $"{ADWizardData?.InputImageName} - {step}";
    }
}
