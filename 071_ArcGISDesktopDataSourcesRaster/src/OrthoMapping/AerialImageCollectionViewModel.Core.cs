using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// What the aerial page's pieces call and no piece holds: the scanned check, the settings hook, the
  /// Vexcel aux inputs table (its header records, import, export and loader string), the adjusted
  /// images support, the page's validity, the project file patterns and the Applanix camera editor's answer.
  /// </summary>
  internal partial class AerialImageCollectionViewModel
  {
    /// <summary>Scanned and digital aerial share the class; the workspace type given to the constructor tells them apart.</summary>
    internal bool IsScannedType() => _wksType == esriOrthoWksType.AerialScanned;

    /// <summary>The base reports each settings change here; the page's own handler (.4) takes it.</summary>
    protected override void OnSettingsChanged(PropertyChangedEventArgs e) => OnSettingsChanged(Settings, e);

    /// <summary>The raster types whose input carries its own coordinates (a project or a dataset), not frame camera tables.</summary>
    private bool CanEditGeoTransformations => !string.IsNullOrEmpty(Settings.RasterType) && !IsFrameCameraRasterType();

    private bool IsFrameCameraRasterType() => Settings.RasterType == "Frame Camera" || Settings.RasterType == "Scanned Aerial Imagery";

    public ICommand ImportVexcelAuxOptionCmd => _importAuxCmd ??= new RelayCommand(() => OnImportVexcelAux());

    public ICommand ExportVexcelAuxOptionCmd => _exportAuxCmd ??= new RelayCommand(() => OnExportVexcelAux(),
      () => AuxInputsTable?.Records.Count > 0);

    /// <summary>The aux inputs table, null until the camera count or an import makes one.</summary>
    private RFxTabularData AuxInputsTable => (Settings as ObservableDynamicObject)?["AuxInputs"] as RFxTabularData;

    /// <summary>
    /// Prepared (already adjusted) images can come only from the photogrammetric projects; other raster
    /// types clear the choice.
    /// </summary>
    private void SetupAdjustedImagesSupport()
    {
      string rasterType = Settings.RasterType;
      Settings.SupportsAdjustedImages = _wksType == esriOrthoWksType.AerialDigital && !string.IsNullOrEmpty(rasterType)
        && !IsFrameCameraRasterType() && rasterType != "Raster Dataset";
      if (!Settings.SupportsAdjustedImages)
        Settings.ImagesAreAdjusted = false;
    }

    /// <summary>One row of the aux inputs table: the camera's name, what it stands for and its aux value.</summary>
    private dynamic CreateHeaderRecord(string name, object info, string value)
    {
      dynamic record = new ObservableDynamicObject();
      record.Name = name;
      record.Info = info;
      record.Value = value;
      ((INotifyPropertyChanged)record).PropertyChanged += OnCustomHeaderChanged;
      return record;
    }

    /// <summary>An edited row renews the table's loader string (AuxInputTable), which the settings handler hands on.</summary>
    private void OnCustomHeaderChanged(object sender, PropertyChangedEventArgs e)
    {
      Settings.AuxInputTable = AuxInputsAsParams();
    }

    /// <summary>The rows with a value as the raster type's additional options: "Name=Value" pairs joined by ";".</summary>
    private string AuxInputsAsParams()
    {
      var records = AuxInputsTable?.Records;
      if (records == null)
        return string.Empty;
      return string.Join(";", records.Cast<dynamic>()
        .Where(rec => !string.IsNullOrEmpty(rec.Value as string))
        .Select(rec => (string)(rec.Name + "=" + rec.Value)));
    }

    /// <summary>Reads a camera info file of "Name=Value" lines into the aux inputs table; a file without one shows the failure message.</summary>
    private void OnImportVexcelAux()
    {
      try
      {
        string filePath = RFxEditorUtils.ShowFileBrowser(OrthoMappingResources.ImportVexcelCameraInfo, "All Files (*.*)|*.*");
        if (string.IsNullOrEmpty(filePath))
          return;

        var records = File.ReadAllLines(filePath)
          .Select(line => line.Split('=', 2))
          .Where(pair => pair.Length == 2 && !string.IsNullOrWhiteSpace(pair[0]))
          .Select(pair => (object)CreateHeaderRecord(pair[0].Trim(), null, pair[1].Trim()))
          .ToList();
        Settings.VexcelImportFailedMessageVisible = records.Count == 0;
        if (records.Count == 0)
          return;

        Settings.AuxInputs = new RFxTabularData(records);
        Settings.AuxInputTable = AuxInputsAsParams();
      }
      catch (Exception ex)
      {
        Settings.VexcelImportFailedMessageVisible = true;
        OrthoUtils.ProcessException(nameof(AerialImageCollectionViewModel), nameof(OnImportVexcelAux), ex);
      }
    }

    /// <summary>Writes the aux inputs table as "Name=Value" lines, the form the import reads.</summary>
    private void OnExportVexcelAux()
    {
      try
      {
        var saveDlg = new Microsoft.Win32.SaveFileDialog { Title = OrthoMappingResources.ExportVexcelCameraInfo, Filter = "All Files (*.*)|*.*" };
        if (saveDlg.ShowDialog() != true)
          return;

        var records = AuxInputsTable?.Records.Cast<dynamic>() ?? Enumerable.Empty<dynamic>();
        File.WriteAllLines(saveDlg.FileName, records.Select(rec => (string)(rec.Name + "=" + (rec.Value ?? string.Empty))));
      }
      catch (Exception ex)
      {
        OrthoUtils.ProcessException(nameof(AerialImageCollectionViewModel), nameof(OnExportVexcelAux), ex);
      }
    }

    /// <summary>
    /// The page is valid with a raster type and, where the type reads a project or dataset, its input.
    /// </summary>
    private Task OnParametersChanged()
    {
      var settings = Settings as ObservableDynamicObject;
      bool valid = !string.IsNullOrEmpty(Settings.RasterType);
      if (valid && !IsFrameCameraRasterType() && settings.HasDynamicMember("PrimaryInput"))
        valid = !string.IsNullOrEmpty(Settings.PrimaryInput);
      IsValid = valid;
      return Task.CompletedTask;
    }

    /// <summary>The project file pattern of the raster type that reads one; empty for the others (nothing to browse).</summary>
    private string GetRasterTypeFileFilter()
    {
      switch ((string)Settings.RasterType)
      {
        case "MOD": return "*.mod";
        case "PAR": return "*.par";
        case "SOCET SET":
        case "ADS": return "*.sup";
        case "Leica HxMap": return "*.hxp";
        case "Vexcel UltraCam": return "*.*";
        default: return string.Empty;
      }
    }

    /// <summary>The camera editor's answer: the edited camera properties of that camera model, handed to the loader.</summary>
    private void OnOKEditCameraProperties(INativePropertySet applanixProps, int index)
    {
      var cameraProps = applanixProps?.GetValue("CameraProperties") as INativePropertySet;
      _dssCameraPropertiesLookup[index] = cameraProps;
      Settings.ApplanixCameraProperties = cameraProps;
    }
  }
}
