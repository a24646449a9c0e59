using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Import
{
  /// <summary>
  /// This class is an abstract base class of GroundControlPointImporters
  /// that imports control points from a feature class (inherits from ImportGcpBaseViewModel).  
  /// 
  /// Sub-Classes override the method
  /// GetGdbConnectionAndParseInfo(). The implemnation is particular to 
  /// the layer source the method is being invoked for. 
  /// </summary>
  internal abstract class ImportGcpFromGdbBaseViewModel : ImportGcpBaseViewModel
  {
    /// <summary>
    /// Base for importers that read control points from a feature class; subclasses supply the
    /// connection and parse settings through GetGdbConnectionAndParseInfo.
    /// </summary>
    private FeatureClassInfo _selectedFeatureClassInfo;
    private bool _useFeatureGeometry;
    private bool _useFeatureZ;
    private bool _useFeatureAttachments;
    private FeatureClassFieldInfo _selectedAccuracyHorzField;
    private FeatureClassFieldInfo _selectedAccuracyVertField;
    private FeatureClassFieldInfo _selectedLabelField;
    private FeatureClassFieldInfo _selectedLongitudeField;
    private FeatureClassFieldInfo _selectedElevationField;
    private FeatureClassFieldInfo _selectedLatitudeField;
    private GdbGcpSampleRecord _sampleRecord;
    private bool _isBusyDownloadingAttachments = false;

    private bool _importImageLinks = true;
    private bool _hasImageLinks;

    public ObservableCollection<FeatureClassFieldInfo> CurrentFieldInfos { get; set; } = new ObservableCollection<FeatureClassFieldInfo>();

    internal ImportGcpFromGdbBaseViewModel() : base()
    {
      InitListeners();
    }

    //Used by those sub-classes that import from a feature layer. 
    //In the case of feature layer, new temporary files are created for the swatch on the file system and it is the folder path where they will all be downloaded. 
    //This method will then take those files and locate them on the swatch path of each added GCP.
    // This is done for layers because to import the layer feature attachments, the whole collection of feature attachments must be downloaded to parse the attachment id.
    public virtual async Task TrySaveGroundControlPointsAttachmentsAsync(string swatchFolder, IList<GdbImportedGroundControlPoint> importedGcps)
    {
      Drone2MapLogger.Debug("Attempting to save control point attachments...", nameof(ImportGcpFromGdbBaseViewModel), nameof(TrySaveGroundControlPointsAttachmentsAsync), ApplicationLoggerType.Main);
      if (importedGcps == null) return;

      // The busy flag disables the attachments checkbox through CanUseFeatureAttachmants while the
      // download runs. The flag is reset even when the service call throws.
      IsBusyDownloadingAttachments = true;
      try
      {
        await ControlPointFromGdbService.Instance.ImportAttachmentsIntoGcpsAsync(swatchFolder, GetGdbConnectionAndParseInfo(), importedGcps);
      }
      finally
      {
        IsBusyDownloadingAttachments = false;
      }
    }

    public virtual async Task<IList<ImportedGroundControlPoint>> GetGcpsAsync()
    {
      // For feature layers the attachment images were already written to disk by
      // TrySaveGroundControlPointsAttachmentsAsync, so only folder swatches are matched here.
      IList<GdbImportedGroundControlPoint> gcps = null;//For feature layers features, when this function is invoked GCP images have already been downloaded in previous function to disk.

      // A null result from the service becomes an empty list, so an empty import returns an empty
      // list and never null.
      gcps = await ControlPointFromGdbService.Instance.ParseGroundControlPointsAsync(GetGdbConnectionAndParseInfo(), ImportImageLinks); //Parse the GCPS but don't add the Swatch yet. the links are added in the next step.
      if(gcps == null)
        gcps = Enumerable.Empty<GdbImportedGroundControlPoint>().ToList();

      //To avoid unnecasary iterations, determine extension strings needed for GCP swatches once prior to the loop.
      var extString = !IsExtensionInLabel && string.IsNullOrWhiteSpace(SwatchExtension) ? string.Empty : "."; //When in-label selected, SwatchExtension value ignored.

      //To avoid unnecasary iterations, determine whether folder exists prior to the loop.
      bool swatchFolderExists = Directory.Exists(GcpSwatchesInputFolderPath);

      // The extension separator and the folder check are computed once before the loop. With the
      // extension in the label, the name is used as the file name as it is. Otherwise a label
      // "GCP1" with SwatchExtension "jpg" looks for "GCP1.jpg".
      foreach (var gcp in gcps)
      {
        var gcpImported = gcp?.Gcp;
        if (gcpImported == null) continue;

        //Single swatch, use the same user input for all points. 
        if (!UseFeatureAttachments && swatchFolderExists && !string.IsNullOrWhiteSpace(gcpImported.Name))
        {
          // Swatches are only taken from the folder when attachments are not used and the point
          // has a name; a missing file is skipped silently.
          var swatchPath = Path.Combine(GcpSwatchesInputFolderPath, IsExtensionInLabel ? gcpImported.Name : (gcpImported.Name + extString + SwatchExtension));

          if (File.Exists(swatchPath))
            gcpImported.AddImageSwatch(swatchPath);
        }

        // Manual accuracies override values parsed from fields, but only the ones that were
        // entered. A value left empty keeps the parsed one.
        if (IsManuallyEnterAccuracyMode)
        {
          if (ManualHorizontalAccuracy.HasValue)
            gcp.Gcp.XYAccuracy = ManualHorizontalAccuracy.Value;

          if (ManualVerticalAccuracy.HasValue)
            gcp.Gcp.ZAccuracy = ManualVerticalAccuracy.Value;
        }
      }

      return gcps.Cast<ImportedGroundControlPoint>().ToList();
    }




    /// <summary>
    /// When Z and XY geometry is used, the 
    /// Z is not displayed or editable. 
    /// </summary>
    public bool UseFeatureZ
    {
      get => _useFeatureZ;
      set
      {
        SetProperty(ref _useFeatureZ, value);
        UpdateSampleRecord();
        ValidateFunction?.Invoke();

        NotifyPropertyChanged(() => ShowZField);

      }
    }
    public bool ShowZField
    {
      get
      {
        // Z is hidden only when all of these hold: a feature class is selected, it has Z, and both
        // geometry and Z are in use. In that case elevation comes from the geometry.
        if (SelectedFeatureClassInfo != null && UseFeatureGeometry && SelectedFeatureClassInfo.FeatureGeometryHasZ && UseFeatureZ)
          return false;

        return true;
      }
    }

    public bool ImportImageLinks
    {
      // Returns false whenever the source has no image links, whatever the user chose.
      get => _hasImageLinks && _importImageLinks;
      set => SetProperty(ref _importImageLinks, value);
    }
    public bool HasImageLinks
    {
      get => _hasImageLinks;
      set => SetProperty(ref _hasImageLinks, value);
    }

    /// <summary>
    /// The selected feature class where the points must be imported from.
    /// </summary>
    public FeatureClassInfo SelectedFeatureClassInfo
    {
      get => _selectedFeatureClassInfo;
      set
      {
        // Order matters here. Field guesses run before the sample refresh so the preview uses the
        // guessed fields. The blank entry at the top of CurrentFieldInfos lets the user pick no
        // field. Geometry and Z are reset on each selection, and attachments default to on only
        // when the source has them.
        SetProperty(ref _selectedFeatureClassInfo, value);
        GuessDefaultFields();
        UpdateSampleRecord();
        ValidateFunction?.Invoke();
        
        CurrentFieldInfos.Clear();
        if (value != null)
        {
          CurrentFieldInfos.Add(new FeatureClassFieldInfo { Name = "", Alias = null });
          CurrentFieldInfos.AddRange(value.FieldInfos);
        }

        UseFeatureGeometry = false;
        UseFeatureZ = false;
        NotifyPropertyChanged(() => ShowZField);

        UseFeatureAttachments = HasFeatureAttachments;

        NotifyPropertyChanged(() => CanUseFeatureAttachmants);
        NotifyPropertyChanged(() => UseFeatureAttachments);
        NotifyPropertyChanged(() => HasFeatureAttachments);
      }
    }
    protected void UpdateSpatialReference(FeatureClassInfo info)
    {

      // The feature class reference is applied when geometry is used or no system is set yet.
      // Without a feature class reference, WGS84 is the fallback.
      if(UseFeatureGeometry || GcpCoordinateSystemInfo?.HorizontalCoordinateSystem == null)
      {
        if (info?.SpatialReference != null)
          GcpCoordinateSystemInfo.HorizontalCoordinateSystem = info.SpatialReference;
        else
          GcpCoordinateSystemInfo.HorizontalCoordinateSystem = SpatialReferences.WGS84;
      }
    }

    public bool UseFeatureAttachments
    {
      get
      {
        // Shapefiles never use attachments, even when the backing flag is set.
        if (_useFeatureAttachments)
          return SelectedFeatureClassInfo?.Name?.EndsWith(".shp") != true; //Cannot use attachments if shapefile. 
        else
          return false;
      }
      set
      {
        // Turning attachments on without any available shows a warning and leaves the value
        // unchanged. Because of this, a two-way binding can show a check that the property does
        // not hold.
        if (value && !HasFeatureAttachments)
        {
          UIUtils.ShowMessageBox(Messages.NoAttachmentsOnGDBFeatureClass, Strings.NoFeatureAttachments, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }

        SetProperty(ref _useFeatureAttachments, value);
        //When geometry is not used, newly entered Latitude and Longitude
        //fields are set to UI. THis is a work around to the TwoWay Binding setting.
        UpdateSampleRecord();
      }
    }
    public bool HasFeatureAttachments => _selectedFeatureClassInfo?.HasFeatureAttachments ?? false;
    public bool CanUseFeatureAttachmants => !IsBusyDownloadingAttachments && SelectedFeatureClassInfo?.Name?.EndsWith(".shp") != true; //Cannot use attachments if shapefile. 

    public bool IsBusyDownloadingAttachments
    {
      get => _isBusyDownloadingAttachments;
      set
      {
        SetProperty(ref _isBusyDownloadingAttachments, value);
        NotifyPropertyChanged(() => CanUseFeatureAttachmants);
        
      }
    }

    public override bool SwatchInputsValid()
    {
      // With attachments the swatches come from the features, so the folder and extension inputs
      // are not checked.
      if (UseFeatureAttachments)
        return true;

      return base.SwatchInputsValid();
    }


    /// <summary>
    /// Sample record after geometry, Z are inferred. Used for presentation in UI.
    /// </summary>
    public GdbGcpSampleRecord SampleRecord
    {
      get => _sampleRecord;
      set
      {
        SetProperty(ref _sampleRecord, value);
      }
    }
    public FeatureClassFieldInfo SelectedLatitudeField
    {
      get => _selectedLatitudeField;
      set
      {
        SetProperty(ref _selectedLatitudeField, value);
        UpdateSampleRecord();
        ValidateFunction?.Invoke();
      }
    }
    public FeatureClassFieldInfo SelectedLongitudeField
    {
      get => _selectedLongitudeField;
      set
      {
        SetProperty(ref _selectedLongitudeField, value);
        UpdateSampleRecord();
        ValidateFunction?.Invoke();
      }
    }
    public FeatureClassFieldInfo SelectedElevationField
    {
      get => _selectedElevationField;
      set
      {
        SetProperty(ref _selectedElevationField, value);
        UpdateSampleRecord();
        ValidateFunction?.Invoke();
      }
    }
    public FeatureClassFieldInfo SelectedAccuracyHorzField
    {
      get => _selectedAccuracyHorzField;
      set
      {
        SetProperty(ref _selectedAccuracyHorzField, value);
        UpdateSampleRecord();
      }
    }
    public FeatureClassFieldInfo SelectedAccuracyVertField
    {
      get => _selectedAccuracyVertField;
      set
      {
        SetProperty(ref _selectedAccuracyVertField, value);
        UpdateSampleRecord();
      }
    }
    public FeatureClassFieldInfo SelectedLabelField
    {
      get => _selectedLabelField;
      set
      {
        SetProperty(ref _selectedLabelField, value);
        UpdateSampleRecord();
      }
    }

    public bool UseFeatureGeometry
    {
      get => _useFeatureGeometry;
      set
      {
        // The early return stops repeated sample and spatial reference refreshes when the value
        // does not change. Turning geometry off also clears UseFeatureZ.
        if (_useFeatureGeometry == value)
          return;

        SetProperty(ref _useFeatureGeometry, value);
        if (!value)
          UseFeatureZ = false; //WHen not using geometry, can't use Z if it exists. 

        UpdateSampleRecord();
        ValidateFunction?.Invoke();
        NotifyPropertyChanged(() => ShowZField);

        if (value)
        {
          // With geometry, the coordinate system follows the feature class when it has one. In
          // every other case the selector is refreshed without waiting.
          if(SelectedFeatureClassInfo?.SpatialReference != null)
            GcpCoordinateSystemInfo.HorizontalCoordinateSystem = SelectedFeatureClassInfo.SpatialReference;
          else 
            Drone2MapModule.NonAwaitCall(RefreshSpatialReferenceSelectorAsync);
        }
        else 
          Drone2MapModule.NonAwaitCall(RefreshSpatialReferenceSelectorAsync);
      }
    }


    protected override void OnManualEnterAccuracyToggled()
    {
      UpdateSampleRecord();
    }

    protected override void OnManualVerticalAccuracyChanged()
    {
      // The preview is only updated live while manual mode is on; toggling the mode rebuilds the
      // whole sample.
      if (SampleRecord != null && IsManuallyEnterAccuracyMode)
        SampleRecord.AccuracyVertical = ManualVerticalAccuracy;
    }

    protected override void OnManualHorizontalAccuracyChanged()
    {
      if (SampleRecord != null && IsManuallyEnterAccuracyMode)
        SampleRecord.AccuracyHorizontal = ManualHorizontalAccuracy;
    }

    /// <summary>
    /// Builds a new preview record from the selected class's first sample. A field that is missing
    /// or cannot be parsed leaves that value null, because the empty catch blocks swallow the
    /// error. Non-double values are parsed from their text.
    /// </summary>
    protected void UpdateSampleRecord()
    {
      var rec = new GdbGcpSampleRecord();

      if (IsManuallyEnterAccuracyMode)
      {
        rec.AccuracyHorizontal = ManualHorizontalAccuracy;
        rec.AccuracyVertical = ManualVerticalAccuracy;
      }

      if (UseFeatureAttachments)
      {
        if (_selectedFeatureClassInfo?.SampleRecord?.AttachmentInfos != null)
        {
          // Prefers the first attachment whose type starts with "image", case-insensitive. If
          // there is none, it falls back to the first attachment of any type.
          rec.ImageSwatch = _selectedFeatureClassInfo?.SampleRecord?.AttachmentInfos?.FirstOrDefault(x => x.Type.StartsWith("image",StringComparison.InvariantCultureIgnoreCase))?.Name;
        
          if(string.IsNullOrWhiteSpace(rec.ImageSwatch))
            rec.ImageSwatch = _selectedFeatureClassInfo?.SampleRecord?.AttachmentInfos?.FirstOrDefault()?.Name;
        }
      }

      if (_selectedFeatureClassInfo?.SampleRecord?.Attributes != null)
      {
        //When accuracies manually entered, do not attempt to parse.
        if (!IsManuallyEnterAccuracyMode)
        {
          //Horizontal accuracy
          if (!string.IsNullOrWhiteSpace(SelectedAccuracyHorzField?.Name))
          {
            if (_selectedFeatureClassInfo.SampleRecord.Attributes.TryGetValue(SelectedAccuracyHorzField.Name, out var horzAccObj))
            {
              try
              {
                if (horzAccObj is double)
                  rec.AccuracyHorizontal = (double)horzAccObj;
                else
                  rec.AccuracyHorizontal = horzAccObj == null ? null : StringUtils.Instance.ToDouble(horzAccObj.ToString()); //Attempt to parse as a string.
              }
              catch { }
            }
          }

          //Vertical Accuracy
          if (!string.IsNullOrWhiteSpace(SelectedAccuracyVertField?.Name))
          {
            if (_selectedFeatureClassInfo.SampleRecord.Attributes.TryGetValue(SelectedAccuracyVertField.Name, out var vertAccObj))
            {
              try
              {
                if (vertAccObj is double)
                  rec.AccuracyVertical = (double)vertAccObj;
                else
                  rec.AccuracyVertical = vertAccObj == null ? null : StringUtils.Instance.ToDouble(vertAccObj.ToString()); //Attempt to parse as a string.
              }
              catch { }
            }
          }
        }

        //Z
        if (UseFeatureGeometry && UseFeatureZ && _selectedFeatureClassInfo.FeatureGeometryHasZ && _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint?.HasZ == true)
        {
          if (_selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint != null && _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint.HasZ)
            rec.Elevation = _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint.Z;
        }

        //Elevation
        if (!UseFeatureGeometry || !UseFeatureZ || !_selectedFeatureClassInfo.FeatureGeometryHasZ || _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint?.HasZ != true)
        {
          if (!string.IsNullOrWhiteSpace(SelectedElevationField?.Name))
          {
            if (_selectedFeatureClassInfo.SampleRecord.Attributes.TryGetValue(SelectedElevationField.Name, out var elevationObj))
            {
              try
              {
                if (elevationObj is double)
                  rec.Elevation = (double)elevationObj;
                else
                  rec.Elevation = elevationObj == null ? null : StringUtils.Instance.ToDouble(elevationObj.ToString()); //Attempt to parse as a string.
              }
              catch { }
            }
          }
        }

        //Label
        if (!string.IsNullOrWhiteSpace(SelectedLabelField?.Name))
        {
          if (_selectedFeatureClassInfo.SampleRecord.Attributes.TryGetValue(SelectedLabelField.Name, out var labelObj))
          {
            try
            {
              rec.Name = labelObj?.ToString() ?? String.Empty; ;
            }
            catch { }
          }
        }

        // Coordinates come from the fields when geometry is off or the sample has no point.
        // Otherwise X is used as longitude and Y as latitude.
        if (!UseFeatureGeometry || _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint == null)
        {
          if (SelectedLatitudeField != null && !string.IsNullOrWhiteSpace(SelectedLatitudeField.Name))
          {
            if (_selectedFeatureClassInfo.SampleRecord.Attributes.TryGetValue(SelectedLatitudeField.Name, out var latitudeObj))
            {
              try
              {
                if (latitudeObj is double)
                  rec.Latitude = (double)latitudeObj;
                else
                  rec.Latitude = latitudeObj == null ? null : StringUtils.Instance.ToDouble(latitudeObj.ToString()); //Attempt to parse as a string.
              }
              catch { }
            }
          }

          if (SelectedLongitudeField != null && !string.IsNullOrWhiteSpace(SelectedLongitudeField.Name))
          {
            if (_selectedFeatureClassInfo.SampleRecord.Attributes.TryGetValue(SelectedLongitudeField.Name, out var longitudeObj))
            {
              try
              {
                if (longitudeObj is double)
                  rec.Longitude = (double)longitudeObj;
                else
                  rec.Longitude = longitudeObj == null ? null : StringUtils.Instance.ToDouble(longitudeObj.ToString()); //Attempt to parse as a string.
              }
              catch { }
            }

          }
        }
        else
        {
          //Geometry assigned x/y
          rec.Longitude = _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint.X;
          rec.Latitude = _selectedFeatureClassInfo.SampleRecord.FeatureGeometryPoint.Y;
        }
      }

      // An accuracy of exactly 0 is replaced by the default from settings. Null stays null.
      rec.AccuracyVertical = rec.AccuracyVertical == 0 ? Settings.Default.ControlZAccuracy : rec.AccuracyVertical;
      rec.AccuracyHorizontal = rec.AccuracyHorizontal == 0 ? Settings.Default.ControlXYAccuracy : rec.AccuracyHorizontal;
      rec.SpatialReference = GcpCoordinateSystemInfo.HorizontalCoordinateSystem;
      SampleRecord = rec;
    }

    public override void ClearInputs()
    {
      // The extension checkbox is reset to its default, true, and fields are cleared before the
      // class so the bindings still see a valid source.
      GcpSwatchesInputFolderPath = string.Empty;
      if (!IsExtensionInLabel)
        IsExtensionInLabel = true;

      //Bindings still prior to clear.
      SelectedElevationField = null;
      SelectedAccuracyHorzField = null;
      SelectedAccuracyVertField = null;
      SelectedLabelField = null;
      SelectedLongitudeField = null;
      SelectedLatitudeField = null;
      SelectedFeatureClassInfo = null;
      UseFeatureGeometry = false;
      UseFeatureZ = false;

      SampleRecord = null;

      base.ClearInputs();

    }

    protected void GuessDefaultFields()
    {
      // Every mapping is cleared first, so nothing from the previous class carries over. When
      // several fields guess to the same type, the last one in field order wins.
      SelectedLatitudeField = null;
      SelectedLongitudeField = null;
      SelectedElevationField = null;
      SelectedAccuracyHorzField = null;
      SelectedAccuracyVertField = null;
      SelectedLabelField = null;
      if (SelectedFeatureClassInfo?.FieldInfos != null)
      {
        foreach (var field in SelectedFeatureClassInfo.FieldInfos)
        {
          if (!string.IsNullOrWhiteSpace(field.Name))
          {
            // Names are lowercased before guessing, so the match ignores case.
            var guessType = DatasetUtils.Instance.GuessFieldType(field.Name.ToLower());
            switch (guessType)
            {
              case DatasetStringFieldType.Unknown:
                break;
              case DatasetStringFieldType.AcccuracyXY:
                SelectedAccuracyHorzField = field; break;

              case DatasetStringFieldType.AcccuracyZ:
                SelectedAccuracyVertField = field; break;

              case DatasetStringFieldType.Latitude:
                SelectedLatitudeField = field; break;

              case DatasetStringFieldType.Longitude:
                SelectedLongitudeField = field; break;

              case DatasetStringFieldType.AltitudeElevation:
                SelectedElevationField = field; break;

              case DatasetStringFieldType.Label:
                SelectedLabelField = field; break;
            }
          }
        }
      }
    }

    public abstract GcpFromGdbParseInfo GetGdbConnectionAndParseInfo();
  }
}
