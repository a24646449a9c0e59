/*
 * Gathers a proportional renderer's settings and, through GetProperties, hands them to the map
 * authoring service as one native property set keyed by setting name and tagged with the
 * proportional renderer type; symbols go in as serialized XML and enums as integers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A proportional renderer's settings: the field whose values size the symbols, the template and background
  /// symbols, the normalization, the symbol size range, Flannery compensation and the units of the values.
  /// </summary>
  public class ProportionalRendererDefinition : RendererDefinition
  {
    public ProportionalRendererDefinition() { }

    public string Field { get; set; }
    public CIMSymbolReference SymbolTemplate { get; set; }
    public DataNormalizationMethod NormalizationType { get; set; }
    public string NormalizationField { get; set; }
    public double MinimumSymbolSize { get; set; }
    public double MaximumSymbolSize { get; set; }
    public CIMPolygonSymbol BackgroundSymbol { get; set; }
    public bool FlanneryCompensation { get; set; }
    public esriUnits Units { get; set; }

    internal override INativePropertySet GetProperties()
    {
      // When the service gives no property set, null is returned and nothing is written.
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)FeatureRendererType.ProportionalRenderer);
      // Null strings and symbols are left out of the set rather than written as empty values.
      if (Field != null)
        properties.AddKeyValue("Field", Field);
      if (SymbolTemplate != null)
        properties.AddKeyValue("SymbolTemplate", XmlUtil.SerializeCartoXObject(SymbolTemplate));
      properties.AddKeyValue("NormalizationType", (int)NormalizationType);
      if (NormalizationField != null)
        properties.AddKeyValue("NormalizationField", NormalizationField);
      // The minimum is always written, even when it is zero, but the maximum goes in only when
      // above zero, so a maximum of 0 or -1 is left out.
      properties.AddKeyValue("MinimumSymbolSize", MinimumSymbolSize);
      if (MaximumSymbolSize > 0)
        properties.AddKeyValue("MaximumSymbolSize", MaximumSymbolSize);
      if (BackgroundSymbol != null)
        properties.AddKeyValue("BackgroundSymbol", XmlUtil.SerializeCartoXObject(BackgroundSymbol));
      // Flannery compensation and units are written whatever their values.
      properties.AddKeyValue("FlanneryCompensation", FlanneryCompensation);
      properties.AddKeyValue("Units", (int)Units);
      return properties;
    }
  }
}
