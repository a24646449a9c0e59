namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>What a renderer's picker works on: the layer's renderer, the kind of renderer it picks for and the renderer target.</summary>
  public class RendererPickerProperties
  {
    public IInternalFeatureRendererInfo FeatureRendererInfo { get; private set; }
    public FeatureRendererType RendererType { get; private set; }
    public RendererTarget RendererTarget { get; private set; }

    public static RendererPickerProperties CreateFromFeatureRendererInfo(IInternalFeatureRendererInfo featureRendererInfo,
      FeatureRendererType rendererType, RendererTarget rendererTarget)
    {
      return new RendererPickerProperties { FeatureRendererInfo = featureRendererInfo, RendererType = rendererType, RendererTarget = rendererTarget };
    }
  }
}
