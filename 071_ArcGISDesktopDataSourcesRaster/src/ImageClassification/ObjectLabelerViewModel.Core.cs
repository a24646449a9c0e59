using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The object labeler: a training samples page over an image collection (its ImageCollectionVM, which it keeps in step
  /// through IObjectLabelerSync); the engine's training samples manager gives each image's samples.
  /// </summary>
  internal partial class ObjectLabelerViewModel
  {
    public ObjectLabelerViewModel(IContentsProviderHost host)
      : base(host, nameof(ObjectLabelerViewModel), string.Empty)
    {
      ImageCollectionVM = new ImageCollectionViewModel(this);
      IsValid = true;
    }

    /// <summary>The host's key commands (the labeling commands' IDs) run the labeling command.</summary>
    public override void OnKeyCommand(string commandID) => AutoSemanticObjectDetectionImplAsync(commandID);

    /// <summary>The current image is shown again for labeling in the space chosen (pixel or map).</summary>
    public void OnLabelInPixelSpace(bool yes)
    {
      var images = ImageCollectionVM;
      if (images.CurrentIndex >= 0 && images.CurrentIndex < images.RasterItems.Count)
        _ = OnSetOperationalItemOfImageCollectionAsync(images.Layer, images.RasterItems[images.CurrentIndex], yes);
    }

    /// <summary>The engine's samples manager works while the image collection's view is the active one.</summary>
    public void OnImageCollectionViewActivated(bool yes)
    {
      QueuedTask.Run(() =>
      {
        if (yes)
          TrainingSampleManager.Activate();
        else
          TrainingSampleManager.Deactivate();
      });
    }

    /// <summary>The catalog items of the layer when it is a mosaic rasters function layer (the engine's text; else empty).</summary>
    public Task<string> OnGetCatalogItemInfosIfMosaicRastersRFxLayerAsync(Layer layer)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return layer == null ? null : TrainingSampleManager.GetCatalogItemInfosFromMosaicRastersRFxLayer(layer.GetFullURI());
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(ObjectLabelerViewModel), nameof(OnGetCatalogItemInfosIfMosaicRastersRFxLayerAsync), ex);
        }
        return null;
      });
    }

    /// <summary>
    /// Makes the collection's item (iid) the operational item, labeled in pixel or map space: the layer becomes the
    /// page's operational layer and the samples manager shows the item's samples.
    /// </summary>
    public async Task OnSetOperationalItemOfImageCollectionAsync(Layer layer, int iid, bool pxlSpace)
    {
      if (layer == null)
        return;
      var sampleIDs = await QueuedTask.Run(() =>
      {
        try
        {
          return TrainingSampleManager.SetOperationalItemOfImageCollection(layer.GetFullURI(), iid, pxlSpace, out _);
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(ObjectLabelerViewModel), nameof(OnSetOperationalItemOfImageCollectionAsync), ex);
        }
        return null;
      });
      SetOperationalLayer(layer);
      SamplesManagerVM.SampleIDs.Clear();
      foreach (var id in sampleIDs ?? Array.Empty<int>())
        SamplesManagerVM.SampleIDs.Add(id);
    }
  }
}
