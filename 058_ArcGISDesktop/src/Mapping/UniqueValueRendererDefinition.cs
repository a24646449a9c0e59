using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A unique value renderer's settings: the fields whose values make the classes, the symbol each class is
  /// drawn from, and the symbol of the values no class holds (written only when UseDefaultSymbol is on).
  /// </summary>
  public class UniqueValueRendererDefinition : RendererDefinition
  {
    public UniqueValueRendererDefinition() { }

    public UniqueValueRendererDefinition(List<string> valueFields, CIMSymbolReference symbolTemplate = null)
    {
      ValueFields = valueFields;
      SymbolTemplate = symbolTemplate;
    }

    public List<string> ValueFields { get; set; }
    public CIMSymbolReference SymbolTemplate { get; set; }
    public CIMSymbolReference DefaultSymbol { get; set; }
    public bool UseDefaultSymbol { get; set; }
    public CIMColorRamp ColorRamp { get; set; }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;
      properties.AddKeyValue("Type", (int)FeatureRendererType.UniqueValueRenderer);
      if (ValueFields != null && ValueFields.Count > 0)
        properties.AddKeyValue("ValueFields", ValueFields.ToArray());
      if (SymbolTemplate != null)
        properties.AddKeyValue("SymbolTemplate", XmlUtil.SerializeCartoXObject(SymbolTemplate));
      if (ColorRamp != null)
        properties.AddKeyValue("ColorRamp", XmlUtil.SerializeCartoXObject(ColorRamp));
      properties.AddKeyValue("UseDefaultSymbol", UseDefaultSymbol);
      if (UseDefaultSymbol && DefaultSymbol != null)
        properties.AddKeyValue("DefaultSymbol", XmlUtil.SerializeCartoXObject(DefaultSymbol));
      return properties;
    }
  }
}
