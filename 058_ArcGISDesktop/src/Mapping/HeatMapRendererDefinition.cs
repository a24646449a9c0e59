using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A heat map renderer's settings: the field that weighs each point, the radius the heat spreads (in points),
  /// the rendering quality (0 fastest to 10 best) and the color ramp.
  /// </summary>
  public class HeatMapRendererDefinition : RendererDefinition
  {
    public HeatMapRendererDefinition() { }

    public string WeightField { get; set; }
    public int Radius { get; set; }
    public int RendereringQuality { get; set; }
    public CIMColorRamp ColorRamp { get; set; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)FeatureRendererType.HeatMapRenderer);
      if (WeightField != null)
        properties.AddKeyValue("WeightField", WeightField);
      properties.AddKeyValue("Radius", Radius);
      properties.AddKeyValue("RenderingQuality", RendereringQuality);
      if (ColorRamp != null)
        properties.AddKeyValue("ColorRamp", XmlUtil.SerializeCartoXObject(ColorRamp));
      return properties;
    }
  }
}
