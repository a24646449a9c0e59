/*
 * Builds the property set the engine takes a simple renderer from: a Type entry, then the symbol
 * as CIM XML, the label and the description, each added only when it is set.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A simple renderer's settings: the one symbol that every feature is drawn with, and the label and
  /// description of its single class.
  /// </summary>
  public class SimpleRendererDefinition : RendererDefinition
  {
    public SimpleRendererDefinition() { }

    public SimpleRendererDefinition(CIMSymbolReference symbolTemplate) => SymbolTemplate = symbolTemplate;

    public CIMSymbolReference SymbolTemplate { get; set; }
    public string Label { get; set; }
    public string Description { get; set; }

    internal override INativePropertySet GetProperties()
    {
      // The map authoring service of the current mapping module makes the empty set.
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      // When no set could be made the caller gets null instead of a renderer description.
      if (properties == null)
        return null;
      // The renderer kind is stored as the enum's integer value.
      properties.AddKeyValue("Type", (int)FeatureRendererType.SimpleRenderer);
      // The symbol is written as serialized CIM XML text, not as an object.
      if (SymbolTemplate != null)
        properties.AddKeyValue("SymbolTemplate", XmlUtil.SerializeCartoXObject(SymbolTemplate));
      if (Label != null)
        properties.AddKeyValue("Label", Label);
      if (Description != null)
        properties.AddKeyValue("Description", Description);
      return properties;
    }
  }
}
