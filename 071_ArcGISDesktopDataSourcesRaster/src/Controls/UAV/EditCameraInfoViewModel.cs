using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  /// <summary>
  /// The camera editor's model: the camera's properties as an observable record (with the camera file's
  /// path), the known camera makes and the models of the chosen make. Any edit marks it dirty; with
  /// explicit sync the edits reach the property set only when the updated properties are asked for.
  /// </summary>
  internal class EditCameraInfoViewModel : ViewModelBase
  {
    private readonly INativePropertySet _cameraProperties;
    private readonly bool _hadCameraFilePath;
    private readonly INativePropertySet _allCameraModels;
    private readonly ObservableNativePSWrapper _cameraParameters;
    private string[] _cameraModels = new string[0];

    public EditCameraInfoViewModel(INativePropertySet cameraProperties, string cameraFilePath, string[] cameraMakes, INativePropertySet cameraModels, ONPSWSyncMode syncMode)
    {
      _cameraProperties = cameraProperties;
      _hadCameraFilePath = cameraProperties.ContainsKey(Constants.c_RasterType_UAVUAS_CameraFilePath);
      _allCameraModels = cameraModels;
      CameraMakes = cameraMakes ?? new string[0];
      _cameraParameters = OrthoUtils.MakeObservable(cameraProperties, syncMode);
      _cameraParameters[Constants.c_RasterType_UAVUAS_CameraFilePath] = cameraFilePath;
      ((INotifyPropertyChanged)_cameraParameters).PropertyChanged += OnCameraParameterChanged;
    }

    /// <summary>The camera's properties by their keys (Make, Model, FocalLength, ...) and CameraFilePath.</summary>
    public dynamic CameraParameters => _cameraParameters;

    public string[] CameraMakes { get; }

    /// <summary>The known models of the camera's make.</summary>
    public string[] CameraModels
    {
      get => _cameraModels;
      private set => SetProperty(ref _cameraModels, value, () => CameraModels);
    }

    public bool IsDirty { get; private set; }

    public Task InitializeAsync()
    {
      UpdateCameraModels();
      return Task.CompletedTask;
    }

    /// <summary>The camera's property set with the edits written to it (the file path stays out of it).</summary>
    public INativePropertySet GetUpatedProperties()
    {
      _cameraParameters.Flush();
      if (!_hadCameraFilePath && _cameraProperties.ContainsKey(Constants.c_RasterType_UAVUAS_CameraFilePath))
        _cameraProperties.RemoveKey(Constants.c_RasterType_UAVUAS_CameraFilePath);
      return _cameraProperties;
    }

    private void OnCameraParameterChanged(object sender, PropertyChangedEventArgs e)
    {
      IsDirty = true;
      if (e.PropertyName == Constants.c_RasterType_UAVUAS_CameraMake)
        UpdateCameraModels();
    }

    private void UpdateCameraModels()
    {
      var make = _cameraParameters.HasDynamicMember(Constants.c_RasterType_UAVUAS_CameraMake) ? _cameraParameters[Constants.c_RasterType_UAVUAS_CameraMake] as string : null;
      CameraModels = (!string.IsNullOrEmpty(make) && _allCameraModels != null && _allCameraModels.ContainsKey(make) ? _allCameraModels.GetValue(make) as string[] : null) ?? new string[0];
    }
  }
}
