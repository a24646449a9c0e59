using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
  /// <summary>
  /// The benchmark comparisons parameters: the input layer that the comparison runs on and its
  /// feature class. The input follows the layer selected in the contents and is dropped when its
  /// layer leaves the map.
  /// </summary>
  internal class PropertiesViewModel : PropertyChangedBase
  {
    private FeatureLayerInputDataset _inputDataset;
    private string _featureClassName;

    private PropertiesViewModel()
    {
      LayersRemovedEvent.Subscribe(OnLayersRemoved);
    }

    public static Task<PropertiesViewModel> CreateAsync()
    {
      return QueuedTask.Run(() => new PropertiesViewModel());
    }

    public FeatureLayerInputDataset InputDataset
    {
      get => _inputDataset;
      private set => SetProperty(ref _inputDataset, value);
    }

    public string FeatureClassName
    {
      get => _featureClassName;
      private set => SetProperty(ref _featureClassName, value);
    }

    /// <summary>
    /// Takes the given layer as the input, or, with none given, the first feature layer selected
    /// in the active map view; the input stays as it was when neither is there.
    /// </summary>
    public async Task UpdateAsync(FeatureLayer selectedFeatureLayer)
    {
      FeatureLayer layer = selectedFeatureLayer ?? MapView.Active?.GetSelectedLayers().OfType<FeatureLayer>().FirstOrDefault();
      if (layer == null || layer == InputDataset?.FeatureLayer)
        return;
      InputDataset = new FeatureLayerInputDataset(layer);
      FeatureClassName = await InputDataset.QueryFeatureClassNameAsync();
    }

    public void Unsubscribe()
    {
      LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
    }

    private void OnLayersRemoved(LayerEventsArgs args)
    {
      if (InputDataset != null && args.Layers.Contains(InputDataset.FeatureLayer))
      {
        InputDataset = null;
        FeatureClassName = null;
      }
    }
  }
}
