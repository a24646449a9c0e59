using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
  /// <summary>
  /// Shared base of the video export dialogs (see ExportDialogUtility): it is filled from the
  /// export's parameters before it is shown and writes them back only on OK. The output location is
  /// browsed with the given filter; a geodatabase output needs a prefix that starts with a letter.
  /// </summary>
  internal abstract class ExportDialogViewModelBase : ViewModelBase
  {
    private bool? _dialogResult;
    private string _outputPrefix;
    private string _outputLocation;
    private int _exportFrequency;
    private PulseType _exportFrequencyUnit;
    private bool _addToMap;

    protected ExportDialogViewModelBase(string browseFilter, bool isGDBPrefix)
    {
      BrowseFilter = browseFilter;
      IsGDBPrefix = isGDBPrefix;
    }

    public string BrowseFilter { get; }

    public bool IsGDBPrefix { get; }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public string OutputPrefix
    {
      get => _outputPrefix;
      set => SetProperty(ref _outputPrefix, value, () => OutputPrefix);
    }

    public string OutputLocation
    {
      get => _outputLocation;
      set => SetProperty(ref _outputLocation, value, () => OutputLocation);
    }

    public int ExportFrequency
    {
      get => _exportFrequency;
      set => SetProperty(ref _exportFrequency, value, () => ExportFrequency);
    }

    public PulseType ExportFrequencyUnit
    {
      get => _exportFrequencyUnit;
      set => SetProperty(ref _exportFrequencyUnit, value, () => ExportFrequencyUnit);
    }

    /// <summary>The units the frequency can be given in, with their captions; the dialogs add theirs.</summary>
    public Dictionary<PulseType, string> ExportFrequencyUnits { get; } = new Dictionary<PulseType, string>();

    public bool AddToMap
    {
      get => _addToMap;
      set => SetProperty(ref _addToMap, value, () => AddToMap);
    }

    /// <summary>Why the values can't be used (null: they can).</summary>
    public string Error
    {
      get
      {
        if (string.IsNullOrEmpty(OutputLocation) || !(Directory.Exists(OutputLocation) || File.Exists(OutputLocation)))
          return FMVResources.ExportDialog_OutputLocationError;
        if (IsGDBPrefix && !string.IsNullOrEmpty(OutputPrefix) && !char.IsLetter(OutputPrefix[0]))
          return FMVResources.ExportDialog_OutputPrefixError_FirstCharacter;
        if (!string.IsNullOrEmpty(OutputPrefix) && OutputPrefix.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
          return FMVResources.ExportDialog_OutputPrefixError_General;
        if (ExportFrequencyUnits.Count > 0 && ExportFrequency <= 0)
          return FMVResources.ExportDialog_ExportFrequencyError;
        return null;
      }
    }

    /// <summary>Fills the dialog from the export's parameters; the result of the last showing is cleared.</summary>
    internal virtual void SetDialogDefaultValues(ExportParams @params)
    {
      DialogResult = null;
      OutputPrefix = @params.FilePrefix;
      OutputLocation = @params.LocationPath;
      ExportFrequency = @params.Rate;
      ExportFrequencyUnit = ExportFrequencyUnits.ContainsKey(@params.RateUnit) || ExportFrequencyUnits.Count == 0 ? @params.RateUnit : ExportFrequencyUnits.Keys.First();
      AddToMap = @params.AddToMap;
    }

    /// <summary>Writes the dialog's values back into the export's parameters.</summary>
    internal virtual void UpdateConfigurationValues(ref ExportParams @params)
    {
      @params.FilePrefix = OutputPrefix;
      @params.LocationPath = OutputLocation;
      if (ExportFrequencyUnits.Count > 0)
      {
        @params.Rate = ExportFrequency;
        @params.RateUnit = ExportFrequencyUnit;
      }
      @params.AddToMap = AddToMap;
    }
  }

  /// <summary>Metadata to a CSV file in a folder, each metadata packet or each interval of seconds.</summary>
  internal class MetadataToCSVDialogViewModel : ExportDialogViewModelBase
  {
    public MetadataToCSVDialogViewModel() : base(ItemFilters.Folders, false)
    {
      ExportFrequencyUnits.Add(PulseType.Data, FMVResources.ExportDialog_FreqUnit_Metadata);
      ExportFrequencyUnits.Add(PulseType.Time, FMVResources.ExportDialog_FreqUnit_Seconds);
    }
  }

  /// <summary>Metadata to feature classes in a geodatabase: which of the frame and platform features are written.</summary>
  internal class MetadataToFeatureDialogViewModel : ExportDialogViewModelBase
  {
    private bool _frameCenter;
    private bool _frameOutline;
    private bool _platformPosition;
    private bool _platformTrail;

    public MetadataToFeatureDialogViewModel() : base(ItemFilters.Geodatabases, true)
    {
      ExportFrequencyUnits.Add(PulseType.Data, FMVResources.ExportDialog_FreqUnit_Metadata);
      ExportFrequencyUnits.Add(PulseType.Time, FMVResources.ExportDialog_FreqUnit_Seconds);
    }

    public bool FrameCenterEnabled { get => _frameCenter; set => SetProperty(ref _frameCenter, value, () => FrameCenterEnabled); }
    public bool FrameOutlineEnabled { get => _frameOutline; set => SetProperty(ref _frameOutline, value, () => FrameOutlineEnabled); }
    public bool SensorPositionEnabled { get => _platformPosition; set => SetProperty(ref _platformPosition, value, () => SensorPositionEnabled); }
    public bool SensorPositionTrailEnabled { get => _platformTrail; set => SetProperty(ref _platformTrail, value, () => SensorPositionTrailEnabled); }

    internal override void SetDialogDefaultValues(ExportParams @params)
    {
      base.SetDialogDefaultValues(@params);
      FrameCenterEnabled = @params.FrameCenterEnabled;
      FrameOutlineEnabled = @params.FrameOutlineEnabled;
      SensorPositionEnabled = @params.SensorPositionEnabled;
      SensorPositionTrailEnabled = @params.SensorPositionTrailEnabled;
    }

    internal override void UpdateConfigurationValues(ref ExportParams @params)
    {
      base.UpdateConfigurationValues(ref @params);
      @params.FrameCenterEnabled = FrameCenterEnabled;
      @params.FrameOutlineEnabled = FrameOutlineEnabled;
      @params.SensorPositionEnabled = SensorPositionEnabled;
      @params.SensorPositionTrailEnabled = SensorPositionTrailEnabled;
    }
  }

  /// <summary>Frames to image files in a folder, with the image format and the mosaic dataset they may be added to.</summary>
  internal class FrameToImageDialogViewModel : ExportDialogViewModelBase
  {
    private int _imageFormat;
    private string _mosaicDatasetPath;
    private bool _isAddToMosaicDatasetEnabled;

    public FrameToImageDialogViewModel() : base(ItemFilters.Folders, false)
    {
      ExportFrequencyUnits.Add(PulseType.Data, FMVResources.ExportDialog_FreqUnit_Frames);
      ExportFrequencyUnits.Add(PulseType.Time, FMVResources.ExportDialog_FreqUnit_Seconds);
    }

    public int ImageFormat { get => _imageFormat; set => SetProperty(ref _imageFormat, value, () => ImageFormat); }
    public string MosaicDatasetPath { get => _mosaicDatasetPath; set => SetProperty(ref _mosaicDatasetPath, value, () => MosaicDatasetPath); }
    public bool IsAddToMosaicDatasetEnabled { get => _isAddToMosaicDatasetEnabled; set => SetProperty(ref _isAddToMosaicDatasetEnabled, value, () => IsAddToMosaicDatasetEnabled); }

    internal override void SetDialogDefaultValues(ExportParams @params)
    {
      base.SetDialogDefaultValues(@params);
      ImageFormat = @params.ImageFormat;
      MosaicDatasetPath = @params.MosaicDatasetPath;
      IsAddToMosaicDatasetEnabled = @params.IsAddToMosaicDatasetEnabled;
    }

    internal override void UpdateConfigurationValues(ref ExportParams @params)
    {
      base.UpdateConfigurationValues(ref @params);
      @params.ImageFormat = ImageFormat;
      @params.MosaicDatasetPath = MosaicDatasetPath;
      @params.IsAddToMosaicDatasetEnabled = IsAddToMosaicDatasetEnabled;
    }
  }

  /// <summary>A live stream recorded to video files in a folder, in segments of the given length in seconds.</summary>
  internal class RecordLiveStreamDialogViewModel : ExportDialogViewModelBase
  {
    public RecordLiveStreamDialogViewModel() : base(ItemFilters.Folders, false)
    {
      ExportFrequencyUnits.Add(PulseType.Time, FMVResources.ExportDialog_FreqUnit_Seconds);
    }
  }
}
