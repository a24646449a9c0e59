/*
 * Turns an unclassed colors renderer's settings into a native property set for the map authoring
 * service. GetProperties asks the service for an empty set, writes the renderer type, then adds
 * each setting that is not null. The color ramp and template symbol are serialized through
 * XmlUtil, while the fields and labels go in as strings.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// An unclassed colors renderer's settings: the field whose values take colors along the color ramp, the labels
  /// of the ramp's ends, the template symbol and the normalization field.
  /// </summary>
  public class UnclassedColorsRendererDefinition : RendererDefinition
  {
    public UnclassedColorsRendererDefinition() { }

    public string Field { get; set; }
    public string UpperLabel { get; set; }
    public string LowerLabel { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
    public CIMSymbolReference SymbolTemplate { get; set; }
    public string NormalizationField { get; set; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      // When the service gives no property set, null is returned and no setting is written.
      if (properties == null)
        return null;
      // The type key is written whatever the other settings hold, while a null setting is left out
      // rather than written as an empty value.
      properties.AddKeyValue("Type", (int)FeatureRendererType.UnclassedChoroplethRenderer);
      if (Field != null)
        properties.AddKeyValue("Field", Field);
      if (UpperLabel != null)
        properties.AddKeyValue("UpperLabel", UpperLabel);
      if (LowerLabel != null)
        properties.AddKeyValue("LowerLabel", LowerLabel);
      // CIM objects are stored as their serialized text, so only a ramp or symbol that is set
      // costs a serialization.
      if (ColorRamp != null)
        properties.AddKeyValue("ColorRamp", XmlUtil.SerializeCartoXObject(ColorRamp));
      if (SymbolTemplate != null)
        properties.AddKeyValue("SymbolTemplate", XmlUtil.SerializeCartoXObject(SymbolTemplate));
      if (NormalizationField != null)
        properties.AddKeyValue("NormalizationField", NormalizationField);
      return properties;
    }
  }
}
