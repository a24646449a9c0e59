using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The image classification wizard's segmentation page: the mean shift segmentation's spectral and
  /// spatial detail, minimum segment size and boundaries-only choice (each a setting with a Value),
  /// and where the segmented image goes; its run command runs the segmentation.
  /// </summary>
  internal partial class SegmentationViewModel
  {
    private readonly dynamic _settings = new ObservableDynamicObject();

    /// <summary>The colorized segmented image the local run makes once and reuses.</summary>
    private string _colorizedAfrFile;

    public SegmentationViewModel(IContentsProviderHost host)
      : base(host, nameof(SegmentationViewModel), ImageClassificationResources.SegmentationToolName)
    {
      _settings.SpectralDetail = Setting(15.5);
      _settings.SpatialDetail = Setting(15);
      _settings.MinPixelsPerSegment = Setting(20);
      _settings.SegmentBoundariesOnly = Setting(false);
      _settings.OutputLocation = null;
      _settings.OutputWebItemID = null;
      _settings.OutputServiceURL = null;
      Settings = _settings;
      RunProcessingCommand = new CommandInfo(new RelayCommand(() => OnExecuteSegmentationGPToolAsync(), true),
        ImageClassificationResources.SegmentationToolName);
      IsValid = true;
    }

    private static dynamic Setting(object value)
    {
      dynamic setting = new ObservableDynamicObject();
      setting.Value = value;
      return setting;
    }

    /// <summary>
    /// The page applies while the wizard's classification needs a segmented image; the segmented
    /// image goes into the wizard's output location.
    /// </summary>
    public override void OnWizardDataChanged()
    {
      var data = ICWizardData;
      Applies = data?.DoesRequireSegmentationPhase() == true;
      if (Applies)
        _settings.OutputLocation = data.GetFileInfoInOutputLocation("Segmented", "tif", false);
    }
  }
}
