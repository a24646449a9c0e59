using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
  /// <summary>The data source a colour-coded layer was made from: its stored string and the kind of source.</summary>
  internal class ColorCodedLayerSettings
  {
    public string DataSource { get; set; }

    public CalcSource CurrentSourceType { get; set; }
  }

  internal partial class SelectedGroupLayerManager
  {
    /// <summary>
    /// The selected colour-coded layer's data source as the engine keeps it for the layer; no data
    /// source where there is no layer or no colour-coded layer service. Call it on the queued task.
    /// </summary>
    public ColorCodedLayerSettings ColorCodedLayerSettings
    {
      get
      {
        var settings = new ColorCodedLayerSettings();
        IColorCodedLayerService service = BAServicesManager.Instance.ColorCodedLayerService;
        IDataSourceService dataSourceService = BAServicesManager.Instance.DataSourceService;
        if (service == null || dataSourceService == null || SelectedLayer == null)
          return settings;
        DataSourceInfo info = service.GetColorCodedLayerDataSourceInfo(ProjectID, LayerURI);
        settings.DataSource = dataSourceService.SerializeDataSource(info);
        settings.CurrentSourceType = info.source;
        return settings;
      }
    }
  }
}
