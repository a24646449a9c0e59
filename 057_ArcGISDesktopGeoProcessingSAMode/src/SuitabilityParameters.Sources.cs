using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability panel's sources: the raster layers of the contents a criterion's data can be taken from, and the
  /// criteria sorted by where their data comes from (local data, image services, criteria not transformed, and
  /// AFRDataParams, which no file fills: no file says which criteria it holds).
  /// </summary>
  internal partial class SuitabilityParameters
  {
    /// <summary>The raster and image service layers of the contents, and their names (the sources a criterion can choose).</summary>
    public ObservableCollection<Layer> SourcesDataLayers { get; set; } = new ObservableCollection<Layer>();
    public ObservableCollection<string> SourcesDataItems { get; set; } = new ObservableCollection<string>();

    public ObservableCollection<SourceDataParam> LocalDataParams { get; set; } = new ObservableCollection<SourceDataParam>();
    public ObservableCollection<SourceDataParam> ServiceDataParams { get; set; } = new ObservableCollection<SourceDataParam>();
    public ObservableCollection<SourceDataParam> NoXFMDataParams { get; set; } = new ObservableCollection<SourceDataParam>();
    public ObservableCollection<SourceDataParam> AFRDataParams { get; set; } = new ObservableCollection<SourceDataParam>();

    /// <summary>Fills the sources from the contents' raster layers and sorts the model's criteria by their data.</summary>
    internal async Task InitializeDataItemsForSources()
    {
      var layers = await QueuedTask.Run(() => new SAModelsUtil().GetAllLayersInContents()
        .Where(l => ((IInternalLayer)l).LayerType == typeof(CIMRasterLayer).Name || ((IInternalLayer)l).LayerType == typeof(CIMImageServiceLayer).Name)
        .ToList());
      SourcesDataLayers = new ObservableCollection<Layer>(layers);
      SourcesDataItems = new ObservableCollection<string>(layers.Select(l => l.Name));

      LocalDataParams = new ObservableCollection<SourceDataParam>();
      ServiceDataParams = new ObservableCollection<SourceDataParam>();
      NoXFMDataParams = new ObservableCollection<SourceDataParam>();
      AFRDataParams = new ObservableCollection<SourceDataParam>();
      if (SuitRows == null)
        return;
      foreach (var row in SuitRows)
      {
        var param = new SourceDataParam { RasterName = row.RasterName, SourceLayer = row.CriterionLayer };
        if (row.TransformCategory < 0 && !row.IsSubmodel)
          NoXFMDataParams.Add(param);
        else if (row.FromPortal)
          ServiceDataParams.Add(param);
        else
          LocalDataParams.Add(param);
      }
    }

    /// <summary>A criterion as the sources list it: its name, its layer and the index of its source in SourcesDataItems (-1: none).</summary>
    internal class SourceDataParam
    {
      public string RasterName { get; set; }
      public Layer SourceLayer { get; set; }
      public int SourceIndex { get; set; } = -1;
    }
  }
}
