using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class LayerFactory
  {
    /// <summary>
    /// Makes the feature layer of the data connection in the container at the position, named
    /// layerName (empty lets the engine name it), drawn with the renderer that the definition makes
    /// (the engine's default renderer without one). Null when no feature layer was made. On the worker thread.
    /// </summary>
    public FeatureLayer CreateFeatureLayer(CIMDataConnection dataConnection, ILayerContainerEdit container,
      LayerPosition position = LayerPosition.AutoArrange, string layerName = "", RendererDefinition rendererDefinition = null)
    {
      var layerParams = new LayerCreationParams(dataConnection)
      {
        Name = layerName ?? "",
        MapMemberPosition = position switch
        {
          LayerPosition.AddToTop => MapMemberPosition.AddToTop,
          LayerPosition.AddToBottom => MapMemberPosition.AddToBottom,
          _ => MapMemberPosition.AutoArrange
        }
      };
      FeatureLayer layer = CreateLayer<FeatureLayer>(layerParams, container);
      if (layer != null && rendererDefinition != null)
        layer.SetRenderer(layer.CreateRenderer(rendererDefinition));
      return layer;
    }
  }
}
