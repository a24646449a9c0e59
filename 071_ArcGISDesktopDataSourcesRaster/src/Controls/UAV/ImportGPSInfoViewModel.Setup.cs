using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  internal partial class ImportGPSInfoViewModel
  {
    /// <summary>
    /// Fills the dialog's choices (reference directions, delimiters), builds the field mappings and
    /// sample record, parses the GPS file named and starts listening to the parameters' changes; the
    /// browse rows (GPS file, images folder, transformations) come last.
    /// </summary>
    public void Initialize()
    {
      if (OrientationParameters == null)
        return;
      try
      {
        SetupGPSReferenceOptions();
        OrientationParameters.Delimiters = new List<KeyValuePair<string, string>>
        {
          new(",", RasterResources.RTUAVUASGPSFileImportOptionComma),
          new(";", RasterResources.RTUAVUASGPSFileImportOptionSemiColon),
          new(" ", RasterResources.RTUAVUASGPSFileImportOptionSpace),
          new("\t", RasterResources.RTUAVUASGPSFileImportOptionTab),
          new(" \t", RasterResources.RTUAVUASGPSFileImportOptionSpaceAndTab)
        }.AsReadOnly();
        if (OrientationParameters.CanImportGPSInfo)
        {
          bool hadMappings = OrientationParameters.FieldMappings != null;
          ConstructFieldMappings();
          // ConstructFieldMappings listens to mappings it finds, not to those it makes.
          if (!hadMappings)
          {
            foreach (INotifyPropertyChanged mapping in OrientationParameters.FieldMappings)
              mapping.PropertyChanged += OnFieldIndexChanged;
          }
          SwitchItemDisplayName();
          ParseFieldNamesFromGPSFile(OrientationParameters.OrientationFile);
        }
        ((INotifyPropertyChanged)OrientationParameters).PropertyChanged += OnOrientationParametersChanged;
        IsDirty = false;
        EnsureIsValid();

        if (OrientationParameters.CanImportGPSInfo)
        {
          OrientationParameters.GPSFilePropInfo = CreateGPSPropInfo();
          if (IsImportingFrames)
            OrientationParameters.ImagesFolderPropInfo = CreateImageFolderPropInfo();
        }
        if (OrientationParameters.CanDefineGTs)
          OrientationParameters.CSTransformationsPropInfo = CreateGTsPropInfo();
      }
      catch (Exception e)
      {
        OrthoUtils.ProcessException(nameof(ImportGPSInfoViewModel), nameof(Initialize), e);
      }
    }

    /// <summary>The transformations row: Defined or None, its button opens the transformations picker.</summary>
    private dynamic CreateGTsPropInfo()
    {
      return OrthoUtils.CreateBrowsablePropertyInfo(
        OrientationParameters.HorizontalGeoTransformations != null ? RasterResources.Defined : RasterResources.None,
        new CommandInfo(new RelayCommand(() => Util.NonAwaitCall(OnEditGTsAsync), true), RasterResources.GeoTransformations,
          RasterResources.GeoTransformations, Application.Current?.Resources["GenericProperties16"] as System.Windows.Media.ImageSource, "_editGTs", ""),
        "_gpsTransformations", false);
    }

    /// <summary>Parses the GPS file again and checks its image names, as a commit does before reading the parameters back.</summary>
    public async Task ParseGPSFileAsync()
    {
      if (OrientationParameters == null)
        return;
      ParseFieldNamesFromGPSFile(OrientationParameters.OrientationFile);
      await CheckMisMatchAsync(NameIndexOrNone());
    }

    /// <summary>The property set the edits were written to, with the edits not yet written flushed to it.</summary>
    public INativePropertySet GetUpdatedOrientationParameters()
    {
      var parameters = OrientationParameters as ObservableNativePSWrapper;
      parameters?.Flush();
      return parameters?.NativePropertySet ?? _orientationParams;
    }

    /// <summary>
    /// Labels the angle fields by the angle format: Omega, Phi and Kappa for OPK and POK, Roll, Pitch and
    /// Yaw for the roll/pitch/yaw formats.
    /// </summary>
    private void SwitchItemDisplayName()
    {
      object format = OrientationParameters["OrientationAngleFormat"];
      int value = format == null ? 0 : Convert.ToInt32(format);
      bool isOPK = value == (int)esriOrientationAngleFormat.OPK;
      bool isPOK = value == (int)esriOrientationAngleFormat.POK;
      SetDisplayName("Omega", RasterResources.RTUAVUASOmega, RasterResources.RTUAVUASRoll, isOPK, isPOK);
      SetDisplayName("Phi", RasterResources.RTUAVUASPhi, RasterResources.RTUAVUASPitch, isOPK, isPOK);
      SetDisplayName("Kappa", RasterResources.RTUAVUASKappa, RasterResources.RTUAVUASYaw, isOPK, isPOK);
    }

    private void AddOrientationFields()
    {
      AddFields(new (string, string)[]
      {
        ("Omega", RasterResources.RTUAVUASOmega), ("Phi", RasterResources.RTUAVUASPhi), ("Kappa", RasterResources.RTUAVUASKappa)
      }, !HasStripNum, true);
      SwitchItemDisplayName();
    }

    private void AddStdFields()
    {
      AddFields(new (string, string)[]
      {
        ("StdX", RasterResources.DisplayStdX), ("StdY", RasterResources.DisplayStdY), ("StdZ", RasterResources.DisplayStdZ),
        ("StdOmega", RasterResources.DisplayStdOmega), ("StdPhi", RasterResources.DisplayStdPhi), ("StdKappa", RasterResources.DisplayStdKappa)
      }, true, false);
    }

    /// <summary>Adds the mapping rows (listened to, with the file's columns) and sample values that are missing.</summary>
    private void AddFields((string Name, string DisplayName)[] fields, bool isRequired, bool isAngle)
    {
      var mappings = OrientationParameters.FieldMappings as ObservableCollection<object>;
      if (mappings == null)
        return;
      var columns = mappings.Count > 0 ? ((dynamic)mappings[0]).Fields : null;
      foreach (var field in fields)
      {
        if (GetItemFromCollection(mappings, field.Name) == null)
        {
          var record = CreateRecord(field.Name, field.DisplayName, columns, OrientationParameters[field.Name + "Index"], isRequired, isAngle);
          ((INotifyPropertyChanged)record).PropertyChanged += OnFieldIndexChanged;
          mappings.Add(record);
        }
        AddSampleRecordFields(field.Name);
      }
    }

    /// <summary>A new GPS file: every mapping goes back to none and the sample record empties.</summary>
    private void ResetOrientationParameters()
    {
      ResetFieldMappings();
      UpdateSampleRecord(null);
      UpdateIsNameFieldMatch(true);
    }

    private int NameIndexOrNone()
    {
      object index = OrientationParameters["NameIndex"];
      return index == null ? -1 : Convert.ToInt32(index);
    }

    /// <summary>
    /// When frames are imported, whether every image the file names (in its Name column, from ImportRow
    /// on) is an image of the images folder (of ImageFormat, in sub folders too when asked); otherwise
    /// and until both are given, the names count as matching.
    /// </summary>
    private async Task CheckMisMatchAsync(int nameIndex)
    {
      string path = OrientationParameters.OrientationFile as string;
      string folder = IsImportingFrames ? OrientationParameters["ImagesFolder"] as string : null;
      if (nameIndex < 0 || string.IsNullOrEmpty(path) || !File.Exists(path) || string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
      {
        UpdateIsNameFieldMatch(true);
        return;
      }
      string extension = (OrientationParameters["ImageFormat"] as string ?? string.Empty).TrimStart('*', '.');
      var search = OrientationParameters["IncludeImgSubFolder"] is bool sub && sub ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
      int row = Convert.ToInt32(OrientationParameters.ImportRow ?? 1);
      object delimiter = OrientationParameters.Delimiter;
      object consecutive = OrientationParameters.ConsecutiveDelimiters;
      bool match = await Task.Run(() =>
      {
        var images = new HashSet<string>(Directory.EnumerateFiles(folder, extension.Length == 0 ? "*" : "*." + extension, search)
          .Select(Path.GetFileNameWithoutExtension), StringComparer.OrdinalIgnoreCase);
        return CreateGpsLines(path).Skip(Math.Max(row - 1, 0)).Select(line => SplitLine(line, delimiter, consecutive))
          .Where(values => values != null && nameIndex < values.Length && values[nameIndex].Length > 0)
          .All(values => images.Contains(Path.GetFileNameWithoutExtension(values[nameIndex])));
      });
      UpdateIsNameFieldMatch(match);
    }

    private void UpdateIsNameFieldMatch(bool isMatch)
    {
      if (OrientationParameters != null)
        OrientationParameters.IsNameMatch = isMatch;
    }
  }
}
