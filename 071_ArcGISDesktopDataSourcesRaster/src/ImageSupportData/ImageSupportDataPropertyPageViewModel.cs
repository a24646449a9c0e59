/*
 * Layer property page that shows a layer's image support data through an ImageSupportDataViewModel
 * it owns. On initialization it works out a data connection XML string and passes it to that view
 * model to load. The page does not write anything back to the layer. Search requests are forwarded
 * to the inner view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  internal class ImageSupportDataPropertyPageViewModel : LayerPropertyPage, IImageSupportDataViewModel
  {
    private ImageSupportDataViewModel _imageSupportDataViewModel;

    public ImageSupportDataPropertyPageViewModel()
    {
      _imageSupportDataViewModel = new ImageSupportDataViewModel();
    }

    /// <summary>
    /// Does nothing and completes at once.
    /// </summary>
    protected override Task CommitAsync()
    {
      return Task.FromResult(0);
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      var dataConnectionXml = "";
      // When Data is an object array of at least two elements, element 1 is used as the connection
      // XML. It becomes null if that element is not a string.
      if ((((object[])Data)?.Length ?? 0) >= 2)
      {
        dataConnectionXml = ((object[])Data)[1] as string;
      }
      else
      {
        if (LayerPropertiesManager?.Layers?.Count >= 1)
        {
          // Each layer overwrites the previous result, so with several layers only the last one's
          // connection is loaded.
          foreach (var layer in LayerPropertiesManager.Layers)
          {
            dataConnectionXml = await ImageSupportDataUtilities.GetDataConnectionXmlFromLayer(LayerPropertiesManager.GetLayerDefinitionToModify(layer));
          }
        }
      }
      await _imageSupportDataViewModel.InitializeImageSupportDataAsync(dataConnectionXml);
    }

    protected override void Uninitialize()
    {
      // The base uninitialize is skipped when there is no layer properties manager. The inner view
      // model's commands are always disconnected.
      if (LayerPropertiesManager != null)
        base.Uninitialize();

      _imageSupportDataViewModel.Uninitialize();
    }

    public ImageSupportDataViewModel ImageSupportDataViewModel
    {
      get { return _imageSupportDataViewModel; }
      set
      {
        SetProperty(ref _imageSupportDataViewModel, value, () => ImageSupportDataViewModel);
      }
    }

    public async void Search()
    {
      await _imageSupportDataViewModel.Search();
    }

  }
}
