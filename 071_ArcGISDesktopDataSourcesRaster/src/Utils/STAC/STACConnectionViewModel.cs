using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
  /// <summary>
  /// A STAC connection file's name and address as its views edit them. The file is read and written
  /// through the raster service, which hands its settings as JSON in an "astac" member (as
  /// STACConnectionInfo reads them); members not edited here are written back as read.
  /// </summary>
  internal class STACConnectionViewModel : PropertyChangedBase
  {
    private string _path = string.Empty;
    private Dictionary<string, object> _settings = new Dictionary<string, object>();
    private string _name = string.Empty;
    private string _url = string.Empty;

    public STACConnectionViewModel() { }

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public string URL
    {
      get => _url;
      set
      {
        if (SetProperty(ref _url, value))
          NotifyPropertyChanged(nameof(EnableOK));
      }
    }

    /// <summary>A connection needs an address.</summary>
    public bool EnableOK => !string.IsNullOrWhiteSpace(_url);

    public async Task InitializeAsync(string path)
    {
      _path = path ?? string.Empty;
      var json = await QueuedTask.Run(() => DataSourcesRasterModule.RasterService.ExecuteSTACCommand(esriSTACCommand.LoadFromConnectionFile, _path));
      var file = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
      if (file != null && file.TryGetValueAsString("astac", out var astac))
        _settings = JsonConvert.DeserializeObject<Dictionary<string, object>>(astac) ?? _settings;
      _settings.TryGetValueAsString("name", out var name);
      _settings.TryGetValueAsString("url", out var url);
      Name = name ?? string.Empty;
      URL = url ?? string.Empty;
    }

    public void Uninitialize() { }

    /// <summary>Writes the edited name and address back to the connection file.</summary>
    public void OnOK()
    {
      if (!EnableOK)
        return;
      _settings["name"] = Name;
      _settings["url"] = URL.Trim();
      var input = JsonConvert.SerializeObject(new Dictionary<string, object> { ["path"] = _path, ["astac"] = JsonConvert.SerializeObject(_settings) });
      QueuedTask.Run(() => DataSourcesRasterModule.RasterService.ExecuteSTACCommand(esriSTACCommand.SaveConnectionFile, input));
    }
  }
}
