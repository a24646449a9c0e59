using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A graduated colors renderer's settings: the field whose values are classed, how and into how many
  /// classes they are broken, and the color ramp the classes take their colors from.
  /// </summary>
  public class GraduatedColorsRendererDefinition : RendererDefinition
  {
    public GraduatedColorsRendererDefinition() { }

    public string ClassificationField { get; set; }
    public ClassificationMethod ClassificationMethod { get; set; } = ClassificationMethod.NaturalBreaks;
    public int BreakCount { get; set; } = 5;
    public CIMColorRamp ColorRamp { get; set; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)FeatureRendererType.GraduatedColorsRenderer);
      if (ClassificationField != null)
        properties.AddKeyValue("ClassificationField", ClassificationField);
      properties.AddKeyValue("ClassificationMethod", (int)ClassificationMethod);
      properties.AddKeyValue("BreakCount", BreakCount);
      if (ColorRamp != null)
        properties.AddKeyValue("ColorRamp", XmlUtil.SerializeCartoXObject(ColorRamp));
      return properties;
    }
  }
}
