using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
  /// <summary>The configuration page's core: its settings (input image, bands, extent, target spectra) and their change.</summary>
  internal partial class ConfigurationViewModel : TargetDetectionContentsProviderBase
  {
    public ConfigurationViewModel(IContentsProviderHost host) : base(host, "ID_TDWZPG_CONFIG", "Configure")
    {
      Settings = new ObservableDynamicObject();
      Settings.InputImage = string.Empty;
      Settings.SelectedBands = string.Empty;
      Settings.BandSelectionMethod = BandSelectionMethod.All;
      Settings.InputImagePicker = null;
      Settings.BandSelectionTable = null;
      Settings.ProcessingExtentPicker = null;
      Settings.TargetSpectraPicker = null;
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
    }

    public dynamic Settings { get; private set; }

    /// <summary>Settings changed since the page last made the detection's input.</summary>
    protected bool IsDirty { get; set; } = true;

    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      IsDirty = true;
      IsValid = !string.IsNullOrEmpty(Settings.InputImage as string);
    }
  }

  /// <summary>The threshold page: one threshold a target.</summary>
  internal partial class ThresholdSetterViewModel : TargetDetectionContentsProviderBase
  {
    public ThresholdSetterViewModel(IContentsProviderHost host) : base(host, "ID_TDWZPG_THRESHOLD", "Thresholds") { }

    public override void OnWizardDataChanged() =>
      IsValid = TDWizardData?.TargetNames != null && TDWizardData.TargetThresholds?.Length == TDWizardData.TargetNames.Length;
  }

  /// <summary>The detection page: the input image against the target spectra, with the method chosen.</summary>
  internal class DetectTargetsViewModel : TargetDetectionContentsProviderBase
  {
    public DetectTargetsViewModel(IContentsProviderHost host) : base(host, "ID_TDWZPG_DETECT", "Detect Targets") { }

    public override void OnWizardDataChanged() =>
      IsValid = !string.IsNullOrEmpty(TDWizardData?.TDToolInputImage) && !string.IsNullOrEmpty(TDWizardData?.TDToolInputSpectra);
  }

  /// <summary>The thematic raster page: applies only where a thematic output is asked for.</summary>
  internal class DefineThematicRasterViewModel : TargetDetectionContentsProviderBase
  {
    public DefineThematicRasterViewModel(IContentsProviderHost host) : base(host, "ID_TDWZPG_THEMATIC", "Thematic Raster") { }

    public override void OnWizardDataChanged()
    {
      Applies = TDWizardData?.DefineThematicOutput == true;
      IsValid = !Applies || !string.IsNullOrEmpty(TDWizardData?.ThematicRaster);
    }
  }

  /// <summary>The output page: the detection's output raster.</summary>
  internal class OutputGeneratorViewModel : TargetDetectionContentsProviderBase
  {
    public OutputGeneratorViewModel(IContentsProviderHost host) : base(host, "ID_TDWZPG_OUTPUT", "Output") { }

    public override void OnWizardDataChanged() => IsValid = !string.IsNullOrEmpty(TDWizardData?.TDToolOutputRaster);
  }
}
