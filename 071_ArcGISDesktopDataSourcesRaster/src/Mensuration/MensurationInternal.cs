using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// The mensuration that the mapping part drives (the module's MensurationInternal): the active map
  /// and source layer go to the engine's service; each map keeps its elevation models and the active one.
  /// </summary>
  internal class MensurationInternal : IInternalMensuration
  {
    /// <summary>An elevation model as the map registered it.</summary>
    internal class ElevationModel
    {
      public Layer Layer { get; set; }
      public string Path { get; set; }
      public bool IsDSM { get; set; }
      public double Accuracy { get; set; }
    }

    private readonly Dictionary<string, List<ElevationModel>> _models = new Dictionary<string, List<ElevationModel>>();
    private readonly Dictionary<string, ElevationModel> _active = new Dictionary<string, ElevationModel>();

    internal IReadOnlyList<ElevationModel> GetElevationModels(string mapURI) =>
      mapURI != null && _models.TryGetValue(mapURI, out var list) ? list : new List<ElevationModel>();

    internal ElevationModel GetActiveElevationModel(string mapURI) =>
      mapURI != null && _active.TryGetValue(mapURI, out var model) ? model : null;

    public Task SetActiveMapAsync(string mapURI, int viewerID) =>
      QueuedTask.Run(() => MensurationManager.Service.SwitchActiveMapView(mapURI, viewerID, null));

    public Task SetSourceLayerAsync(Layer srcLyr) =>
      srcLyr == null ? Task.CompletedTask : QueuedTask.Run(() => MensurationManager.Service.SetSourceRaster(srcLyr.GetFullURI(), srcLyr.Name));

    public void AddElevationModel(string mapURI, Layer elevSrcLyr, string elevSrcPath, bool isDSM, double accuracy)
    {
      if (mapURI == null)
        return;
      if (!_models.TryGetValue(mapURI, out var list))
        _models[mapURI] = list = new List<ElevationModel>();
      // One entry a source: adding it again replaces the earlier one.
      list.RemoveAll(m => m.Path == elevSrcPath && m.Layer == elevSrcLyr);
      list.Add(new ElevationModel { Layer = elevSrcLyr, Path = elevSrcPath, IsDSM = isDSM, Accuracy = accuracy });
    }

    public Task SetActiveElevationModelAsync(string mapURI, Layer elevSrcLyr, string elevSrcPath, bool isDSM, double accuracy)
    {
      AddElevationModel(mapURI, elevSrcLyr, elevSrcPath, isDSM, accuracy);
      if (mapURI != null)
        _active[mapURI] = _models[mapURI][_models[mapURI].Count - 1];
      return RefreshGalleryStateAsync();
    }

    public Task ClearElevationModelsAsync(string mapURI)
    {
      if (mapURI != null)
      {
        _models.Remove(mapURI);
        _active.Remove(mapURI);
      }
      return RefreshGalleryStateAsync();
    }

    // The measure tools' gallery shows whether 3D measurements can be made now.
    public async Task RefreshGalleryStateAsync()
    {
      if (MensurationManager.ToolsGallery is { } gallery)
        gallery.Enabled = await MensurationManager.CanMeasureAsync(true);
    }

    public void ClearMensuration()
    {
      _models.Clear();
      _active.Clear();
      QueuedTask.Run(() => MensurationManager.Service.ClearOverlays());
    }
  }
}
